/*
 * Reads and replaces the one set of four generic field values kept for a guardrail.
 * GetGenericFields returns the raw rows for a guardrail ID. Save deletes any existing row, inserts
 * the new values and then sets IsUpdated on the parent GRAIL row. These are three separate
 * DAL.Inline calls through the same connection provider.
 */
using System.Data;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;

using static DALRINOR.Common.DB.PCL.DALUtils;


namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class GenericFieldsDAL : DALBase, VELVATEC.Roadsoft.Guardrail.OM.IGenericFieldsDAL
    {
        public GenericFieldsDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IGenericFieldsDAL Members

        public DataTable GetGenericFields(int grailID)
        {
            DataTable tbl;
            tbl = new DataTable();
            tbl.Columns.Add("GrailID", typeof(int));
            tbl.Columns.Add("Generic1", typeof(short));
            tbl.Columns.Add("Generic2", typeof(short));
            tbl.Columns.Add("Generic3", typeof(short));
            tbl.Columns.Add("Generic4", typeof(short));
            // IsNew is read back here, but the insert in Save does not supply it.
            tbl.Columns.Add("IsNew", typeof(bool));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText =
        @"SELECT g.GrailID, g.Generic1, g.Generic2, g.Generic3, g.Generic4, g.IsNew
                                       FROM GRAIL_GenericFields g 
                                       WHERE (g.GrailID = @GrailID)";
                    // A guardrail with no saved set gives an empty table with these columns.
                    cmd.AddParameterWithValue("@GrailID", grailID);

                    using (var reader = cmd.ExecuteReader())
                    {
                        tbl.Load(reader);
                    }
                }

                conn.Close();
            }

            return tbl;
        }


        public void Save(int grailID, GenericFields generics)
        {
            //----------------------------------------------------------------------
            // delete the old and insert the new, since there is no guarantee that
            // there will be a set row.
            //----------------------------------------------------------------------


            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM GRAIL_GenericFields WHERE GrailID = @GrailID",
                "@GrailID", grailID);

            // Generic1 to Generic4 must all be non-null, because their IDs are read only after the
            // delete above has already run. The parameters follow the SQL as alternating name and
            // value pairs.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                    "INSERT INTO GRAIL_GenericFields(GrailID, Generic1, Generic2, Generic3, Generic4) " +
                    "VALUES(@GrailID, @Generic1, @Generic2, @Generic3, @Generic4)",
                    //-----------------
                    //  Parameters
                    //-----------------
                    "@GrailID", grailID,
                    "@Generic1", generics.Generic1.ID,
                    "@Generic2", generics.Generic2.ID,
                    "@Generic3", generics.Generic3.ID,
                    "@Generic4", generics.Generic4.ID);

            // Sets IsUpdated on the parent guardrail row. Unlike the two calls above, this one is
            // made without the boolean argument.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID", "@GrailID", grailID);
        }
        #endregion
    }
}
