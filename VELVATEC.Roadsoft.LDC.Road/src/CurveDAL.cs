/*
 * Reads, writes and lists curves stored as a header row in MS_Curve with rating rows in
 * MS_CurveDetail. Load turns one header row into a Curve, or for a negative ID an unsaved
 * template; Save upserts the header, clearing detail rows on update, then has the curve's detail
 * object save itself. The row with ID 30 is left out of the list and of new-ID numbering.
 */
using System;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;
using DAL = DALRINOR.Common.DB.PCL.DALUtils.DAL;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class CurveDAL : DALBase, ICurveDAL
    {
        public CurveDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public Curve Load(short curveID)
        {
            string query;
            // A negative ID builds a template: -1 gives 10 points with cDP 5, -2 gives 5 with cDP
            // 6, and other negatives keep the stored values; Alpha, DSL and cDPPrime come from
            // whatever row TOP 1 returns, since the WHERE then compares ID with itself.
            if (curveID < 0)
            {
                query = @"SELECT TOP 1
                     'New Curve' AS Description,
		               0 AS CurveModel,
		               CASE @CurveID WHEN -1 THEN 10 WHEN -2 THEN 5 ELSE NumPoints END AS NumPoints,
		               CASE @CurveID WHEN -1 THEN 5 WHEN -2 THEN 6 ELSE cDP END AS cDP,
		               Alpha,
		               DSL,
		               cDPPrime
                  FROM dbo.MS_Curve
                  WHERE ID = CASE WHEN @CurveID < 0 THEN ID ELSE @CurveID END";
            }
            else
            {
                query = @"SELECT TOP 1
                     Description,
		               CurveModel,
		               NumPoints,
		               cDP,
		               Alpha,
                     DSL,
                     cDPPrime
                   FROM dbo.MS_Curve
                   WHERE ID = @CurveID";
            }

            DataTable dt = ((DAL)Inline).GetDataTable(ConnectionProvider, true,
                    query,
                    "@CurveID", curveID);
            // A positive ID with no match, or an empty MS_Curve for a template, gives 0 rows and
            // raises RoadOMException.
            if (dt.Rows.Count != 1)
            {
                throw new RoadOMException(dt.Rows.Count.ToString() + " rows returned when 1 was expected.");
            }

            DataRow dr = dt.Rows[0];
            Curve c = new Curve();

            // Any negative request becomes -1 so Save treats the curve as new.
            c.ID = (curveID < 0) ? (short)(-1) : curveID;
            c.Description = dr["Description"].ToString();
            c.CriticalDistressPoint = Convert.ToInt16(dr["cDP"]);
            c.CurveModel = Convert.ToByte(dr["CurveModel"]);
            c.RatingScale = Convert.ToInt16(dr["NumPoints"]);

            c.CurveDetail = new CurveDetail(c);

            // Only Alpha is null-checked; when it is null the curve gets Alpha 1.0, DSL from the
            // first entry of its RSL map and cDPPrime equal to the critical distress point.
            if (!dr.IsNull("Alpha"))
            {
                c.Alpha = Convert.ToDouble(dr["Alpha"]);
                c.DSL = Convert.ToDouble(dr["DSL"]);
                c.CriticalDistressPointPrime = Convert.ToDouble(dr["cDPPrime"]);
            }
            else
            {
                c.Alpha = 1.0;
                c.DSL = (double)c.RSLRatingMap[0].RSL;
                c.CriticalDistressPointPrime = (double)c.CriticalDistressPoint;
            }
            return c;
        }

        public void Save(Curve curve)
        {
            // Example: with IDs 1 to 5 and 30, MAX(ID + 1) over rows other than 30 gives 6.
            if (curve.ID == -1)
            {
                // get the next best ID assuming none have been deleted
                curve.ID = Convert.ToInt16(((DAL)Inline).GetScalar(ConnectionProvider, "SELECT MAX(ID + 1) FROM MS_Curve WHERE ID != 30"));
            }
            // Alpha, DSL and cDPPrime are saved from ModelCurvePopt at the chosen model's index,
            // not from the properties Load filled.
            object[] parameters =
            {
                "@id", curve.ID,
                "@Description", curve.Description,
		          "@CurveModel", curve.CurveModel,
		          "@NumPoints", curve.RatingScale,
		          "@cDP", curve.CriticalDistressPoint,
		          "@Alpha", curve.ModelCurvePopt[(int)curve.CurveModel][0],
                "@DSL",curve.ModelCurvePopt[(int)curve.CurveModel][1],
                "@cDPPrime",curve.ModelCurvePopt[(int)curve.CurveModel][2]
            };

            string query = @"IF EXISTS (SELECT 1 FROM [dbo].[MS_Curve] WHERE [ID] = @id)					
                        BEGIN
               			   UPDATE [dbo].[MS_Curve]
			                  SET [Description] = @Description
			                     ,[CurveModel] = @CurveModel
			                     ,[NumPoints] = @NumPoints
			                     ,[cDP] = @cDP
			                     ,[Alpha] = @Alpha
			                     ,[DSL] = @DSL
			                     ,[cDPPrime] = @cDPPrime
			                  WHERE [ID] = @id
			
			                  DELETE FROM MS_CurveDetail WHERE[CurveID] = @id
                        END 
	                     ELSE 
                        BEGIN
      	                  INSERT INTO [dbo].[MS_Curve]
			                     ([ID]
			                     ,[Description]
			                     ,[CurveModel]
			                     ,[NumPoints]
			                     ,[cDP]
			                     ,[Alpha]
			                     ,[DSL]
			                     ,[cDPPrime])
			                  VALUES
			                     (@id
			                     ,@Description
			                     ,@CurveModel
			                     ,@NumPoints
			                     ,@cDP
			                     ,@Alpha
			                     ,@DSL 
			                     ,@cDPPrime)
                        END";

            ((DAL)Inline).ExecuteNonQuery(ConnectionProvider, query, parameters);
            // This must follow the header query, whose update branch deletes this curve's
            // MS_CurveDetail rows; if it ran earlier, the new detail rows would be wiped.
            curve.CurveDetail.Save();
        }

        /// <summary>
        /// Detail rows are deleted before the header, both in one command text.
        /// </summary>
        public void Delete(short curveID)
        {
            ((DAL)Inline).ExecuteNonQuery(ConnectionProvider, @"DELETE FROM MS_CurveDetail WHERE[CurveID] = @id
                                                               DELETE FROM MS_Curve WHERE[ID] = @id", "@id", curveID);
        }

        public DataTable GetCurveList()
        {
            DataTable dt = new DataTable();

            dt = ((DAL)Inline).GetDataTable(ConnectionProvider,
                   @"SELECT ID, Description, CurveModel, NumPoints, cDP
                                                                        FROM dbo.MS_Curve");

            // AcceptChanges after Delete drops the ID 30 rows from Rows, so callers see neither
            // the row nor a pending change.
            foreach (DataRow dr in dt.Select("ID = 30"))
            {
                dr.Delete();
            }

            dt.AcceptChanges();
            return dt;
        }
    }
}
