/*
 * Reads and writes the four generic field values stored for each support in
 * SIGN_SuppGenericFields, keyed on SupportID alone. GetGenericFields loads the support's rows into
 * a DataTable with a fixed schema. Save replaces the support's row and then flags the SIGN_Support
 * record as updated. Both methods use the connection provider inherited from DALBase.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Data;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    class SuppGenericFieldsDAL : DALBase, ISuppGenericFieldsDAL
    {
        public SuppGenericFieldsDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        public DataTable GetGenericFields(int SupportID)
        {
            // Defining the columns up front fixes these names and types, so a support with no
            // stored fields returns an empty table with the same shape.
            DataTable table = new DataTable();
            table.Columns.Add("SupportID", typeof(Int32));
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
                    command.CommandText = @"SELECT g.SupportID, g.Generic1, g.Generic2, g.Generic3, g.Generic4, g.IsNew
                                       FROM SIGN_SuppGenericFields g 
                                       WHERE (g.SupportID = @SupportID)";

                    command.AddParameterWithValue("@SupportID", SupportID);

                    using (var reader = command.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
                connection.Close();
            }
            return table;
        }

        public void Save(SuppGenericFields SuppGenerics)
        {
            // Removing every row for the support first means the following insert leaves exactly
            // one row for this SupportID.
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_SuppGenericFields WHERE SupportID = @SupportID", "@SupportID", SuppGenerics.SupportID);
            // Only each Generic's ID is stored, and IsNew is left out of the insert.
            Inline.ExecuteNonQuery(ConnectionProvider, true, "INSERT INTO SIGN_SuppGenericFields(SupportID, Generic1, Generic2, Generic3, Generic4) VALUES(@SupportID, @Generic1, @Generic2, @Generic3, @Generic4)",
                "@SupportID", SuppGenerics.SupportID, "@Generic1", SuppGenerics.Generic1.ID, "@Generic2", SuppGenerics.Generic2.ID, "@Generic3", SuppGenerics.Generic3.ID, 
                "@Generic4", SuppGenerics.Generic4.ID);
            // Flags the support record, matched by its ID, as changed.
            Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE SIGN_Support SET IsUpdated=1 WHERE SIGN_Support.ID = @SupportID", "@SupportID", SuppGenerics.SupportID);
        }
    }
}
