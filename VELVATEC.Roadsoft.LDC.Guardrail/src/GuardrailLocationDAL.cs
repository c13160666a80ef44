/*
 * Deletes a guardrail together with its dependent records, and reads the location details of one
 * guardrail. Both methods take only a guardrail ID and reach the database through the
 * ConnectionProvider handed to the base class. Delete sends each statement separately through
 * DAL.Inline.ExecuteNonQuery. GetGuardrailLocation opens its own connection, runs one
 * parameterized query and loads the result into a DataTable whose columns are declared first. No
 * other state is shared, and the two methods need no particular call order.
 */
using System.Linq;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class GuardrailLocationDAL : DALBase, VELVATEC.Roadsoft.Guardrail.OM.IGuardrailLocationDAL
    {
        public GuardrailLocationDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IGuardrailLocationDAL Members

        /// <summary>
        /// Removes the child records first and the parent last. Each statement runs as its own
        /// call, so a failure partway through leaves the earlier deletes done.
        /// </summary>
        public void Delete(int guardrailID)
        {
            //-------------------------
            // Child tables
            //-------------------------

            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, 
                    @"DELETE FROM GRAIL_Inspection WHERE GrailID = @GuardrailID",
                    "@GuardrailID", guardrailID);

            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                    @"DELETE FROM GRAIL_Maintenance WHERE GrailID = @GuardrailID",
                    "@GuardrailID", guardrailID);

            // Clears the same GRAIL_GenericFields rows that GenericFieldsDAL.Save replaces; both
            // statements key on GrailID.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"DELETE FROM GRAIL_GenericFields WHERE GrailID = @GuardrailID",
                "@GuardrailID", guardrailID);

            // The custom-fields delete runs only when the existence check passes, so a database
            // without that table skips this step instead of failing on a missing table.
            if (VELVATEC.Common.DB.CommonDBUtils.TableExists(ConnectionProvider, "dbo.GrailCustomFields"))
                DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                    @"DELETE FROM [dbo.GrailCustomFields] WHERE ID=@GuardrailID ",
                        "@GuardrailID", guardrailID);

            // Work orders must be deleted before GRAIL_WOGrail, because the subquery finds them
            // through those link rows.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"DELETE FROM GRAIL_WorkOrder Where ID in (select woItemID from GRAIL_WOGrail WHERE GrailID = @GuardrailID)",
                "@GuardrailID", guardrailID);

            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"DELETE FROM GRAIL_WOGrail WHERE GrailID = @GuardrailID",
                "@GuardrailID", guardrailID);

            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, 
                @"DELETE FROM GRAIL_Material WHERE GrailID = @GuardrailID",
                "@GuardrailID", guardrailID);
            //-------------------------
            //  Parent
            //-------------------------

            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, 
                @"DELETE FROM GRAIL WHERE ID=@GuardrailID AND IsNew=1 ",
                    "@GuardrailID", guardrailID);

            // The two parent statements split on IsNew. A row with IsNew=1 is removed outright. A
            // row with IsNew=0 stays in place but gets IsDeleted=1, which the IsDeleted=0 filter
            // in GetGuardrailLocation then hides.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, 
                @"UPDATE Grail SET IsDeleted=1 WHERE ID=@GuardrailID AND IsNew=0",
                    "@GuardrailID", guardrailID);

        }


        /// <summary>
        /// Returns no row when the guardrail is marked deleted, or when it has no matching
        /// intersection or route-name row, because both of those are inner joins.
        /// </summary>
        public DataTable GetGuardrailLocation(int guardrailID)
        {
            DataTable tbl;
            tbl = new DataTable();
            // Declaring the columns before Load fixes their CLR types, for example MP as decimal
            // and the four coordinates as double. Load fills them by name, which is why the query
            // aliases RefPRNo, RefEndMP and RefPtID to PRNo, MP and PtID.
            tbl.Columns.Add("PRNo", typeof(int));
            tbl.Columns.Add("FWSegID", typeof(int));
            tbl.Columns.Add("MP", typeof(decimal));
            tbl.Columns.Add("UID", typeof(int));
            tbl.Columns.Add("PtID", typeof(string));
            tbl.Columns.Add("IntName", typeof(string));
            tbl.Columns.Add("PRName", typeof(string));
            tbl.Columns.Add("bGPS", typeof(bool));
            tbl.Columns.Add("AppLong", typeof(double));
            tbl.Columns.Add("AppLat", typeof(double));
            tbl.Columns.Add("DepLong", typeof(double));
            tbl.Columns.Add("DepLat", typeof(double));

            // The using block creates a new connection on each call and disposes it at the end, so
            // nothing stays open between calls.
            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The LEFT JOIN keeps the row even when it has no TTK_Grail_FEA match, and UID
                    // is then null.
                    cmd.CommandText =
        @"SELECT Grail.RefPRNo as PRNo, Grail.FWSegID, Grail.RefEndMP as MP, s.UID, Grail.RefPtID as PtID, 
                                          FWIntersection.Name as [IntName], FWPRNames.Name as PRName, 
                                          Grail.bGPS, Grail.AppLong, Grail.AppLat, Grail.DepLong, Grail.DepLat
	                                    FROM Grail 
		                                    INNER JOIN FWIntersection ON Grail.RefPtID=FWIntersection.PtID AND Grail.RefPRNo=FWIntersection.PRNo
			                                 LEFT JOIN TTK_Grail_FEA s ON Grail.ID=s.ID
                                          INNER JOIN FWPRNames ON Grail.RefPRNo=FWPRNames.PRNo
	                                    WHERE Grail.ID=@ID AND IsDeleted=0 ";
                    cmd.AddParameterWithValue("@ID", guardrailID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Load appends every row the reader returns. If FWIntersection holds two
                        // rows with the same PtID and PRNo, the join yields two rows for one
                        // guardrail ID.
                        tbl.Load(reader);
                    }
                }
                conn.Close();
            }

            // When no row matches, the caller still gets all twelve declared columns with zero
            // rows.
            return tbl;
        }
    #endregion
  }
}
