/*
 * Loads and stores the rating rows of one curve in MS_CurveDetail, kept in a CurveDetail as three
 * parallel lists where the same index holds one row's Rating, Years and MaintCost.
 */
using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;
using DAL = DALRINOR.Common.DB.PCL.DALUtils.DAL;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class CurveDetailDAL : DALBase, ICurveDetailDAL
    {
        public CurveDetailDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public CurveDetail Load(int curveID)
        {
            string query = @"SELECT Rating, Years, MaintCost
                                       FROM MS_CurveDetail
	                                    WHERE CurveID=@CurveID";

            DataTable dt = ((DAL)Inline).GetDataTable(ConnectionProvider, query, "@CurveID", curveID);

            CurveDetail cd = new CurveDetail();
            cd.CurveID = (short)curveID;

            // Rows are appended in the order the query returns them, which has no ORDER BY; the
            // direct casts need non-null byte and decimal values, else InvalidCastException. No
            // rows gives empty lists.
            foreach (DataRow dr in dt.Rows)
            {
                cd.Rating.Add((byte)dr["Rating"]);
                cd.Years.Add((byte)dr["Years"]);
                cd.MaintCost.Add((Decimal)dr["MaintCost"]);
            }

            return cd;
        }

        public void Save(CurveDetail cd)
        {
            string query = @"INSERT INTO MS_CurveDetail
                           (CurveID
		                     ,Rating
		                     ,Years 
		                     ,MaintCost)
                        SELECT
                           @id AS CurveID,
                           @Rating,
                           @Years,
                           @MaintCost";

            // One INSERT per index; Years and MaintCost need at least as many entries as Rating.
            // Existing rows for the curve are not removed here; CurveDAL.Save clears them before
            // its detail save.
            for (int i = 0; i < cd.Rating.Count; i++)
            {
                ((DAL)Inline).ExecuteNonQuery(ConnectionProvider, query,
                   "@id", cd.CurveID,
                   "@Rating", cd.Rating[i],
                   "@Years", cd.Years[i],
                   "@MaintCost", cd.MaintCost[i]);
            }
        }
    }
}
