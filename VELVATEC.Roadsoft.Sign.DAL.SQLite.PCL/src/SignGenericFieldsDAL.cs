/*
 * Reads and writes the four generic field values stored for each sign-and-support pair in
 * SIGN_GenericFields. GetGenericFields returns the matching rows as a DataTable with a preset
 * schema. Save replaces that pair's row with one built from the object's Generic IDs, then flags
 * the matching SIGN row as updated. Both methods go through the connection provider inherited from
 * DALBase.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Data;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    class SignGenericFieldsDAL : DALBase, ISignGenericFieldsDAL
    {
        public SignGenericFieldsDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        public DataTable GetGenericFields(int SignID, int SupportID)
        {
            // The columns are declared before loading, so the table keeps these names and types
            // even when the query returns no rows. An unknown sign/support pair therefore yields
            // an empty table with this same shape.
            DataTable table = new DataTable();
            table.Columns.Add("SupportID", typeof(Int32));
            table.Columns.Add("SignID", typeof(Int32));
            table.Columns.Add("Generic1", typeof(Int16));
            table.Columns.Add("Generic2", typeof(Int16));
            table.Columns.Add("Generic3", typeof(Int16));
            table.Columns.Add("Generic4", typeof(Int16));
            table.Columns.Add("IsNew", typeof(Boolean));
            using (var connection = ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = @"SELECT g.SupportID, g.SignID, g.Generic1, g.Generic2, g.Generic3, g.Generic4, g.IsNew
                                       FROM SIGN_GenericFields g 
                                       WHERE (g.SignID = @SignID AND g.SupportID = @SupportID)";

                    // The parameters are bound by name, so adding @SupportID before @SignID does
                    // not affect the query.
                    command.AddParameterWithValue("@SupportID", SupportID);
                    command.AddParameterWithValue("@SignID", SignID);

                    using (var reader = command.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
                connection.Close();
            }
            return table;
        }

        public void Save(SignGenericFields SignGenerics)
        {
            // Deleting first means the insert below leaves a single row for this SignID and
            // SupportID instead of adding to any existing rows.
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_GenericFields WHERE SignID = @SignID AND SupportID = @SupportID",
                "@SignID", SignGenerics.SignID, "@SupportID", SignGenerics.SupportID);
            // Only the ID of each Generic object is stored, and IsNew is not given a value here.
            Inline.ExecuteNonQuery(ConnectionProvider, true, "INSERT INTO SIGN_GenericFields(SignID, SupportID, Generic1, Generic2, Generic3, Generic4) VALUES(@SignID, @SupportID, @Generic1, @Generic2, @Generic3, @Generic4)",
                "@SignID", SignGenerics.SignID, "@SupportID", SignGenerics.SupportID, "@Generic1", SignGenerics.Generic1.ID, "@Generic2", SignGenerics.Generic2.ID, "@Generic3", SignGenerics.Generic3.ID, 
                "@Generic4", SignGenerics.Generic4.ID);
            // Marks the sign itself as changed, matching it on both its ID and its SupportID.
            Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE SIGN SET IsUpdated=1 WHERE SIGN.ID = @SignID AND SIGN.SupportID = @SupportID", "@SignID", SignGenerics.SignID, "@SupportID", SignGenerics.SupportID);
        }
    }
}
