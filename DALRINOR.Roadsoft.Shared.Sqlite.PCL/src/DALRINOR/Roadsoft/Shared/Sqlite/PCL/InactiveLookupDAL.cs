/*
 * Updates, deletes and adds rows in a lookup table whose name comes from the value's Table
 * property. Each such table is expected to have Code, Inactive and Description columns, with Code
 * as the key.
 */
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    public class InactiveLookupDAL : DALBase, IInactiveLookupDAL
    {

        public InactiveLookupDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }
        
        public void Update(InactiveLookupValue val)
        {
            string query = "UPDATE " + val.Table + " SET Inactive=@Inactive, Description=@Description WHERE Code=@ID;";
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, query, "@Inactive", val.Inactive,
                "@Description", val.Description, "@ID", val.ID);
        }

        public void Delete(InactiveLookupValue val)
        {
            string query = "DELETE FROM " + val.Table + "  WHERE Code=@ID;";
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, query, "@ID", val.ID);
        }

        public int Create(InactiveLookupValue val)
        {
            // The new Code is one above the table's current largest, and the trailing SELECT
            // Max(Code) hands that Code back. For a current Max of 14, the row is added as 15 and
            // 15 is returned.
            string query = "INSERT INTO " + val.Table + @" 
                             (Code, Inactive, Description) 
                        VALUES((SELECT Max(Code) + 1 FROM " + val.Table + @"), @Inactive, @Description); 
                        SELECT Max(Code) FROM " + val.Table + @" AS [Code];";
            return int.Parse(DAL.Inline.GetScalar(ConnectionProvider,
               query, "@Inactive", val.Inactive, "@Description", val.Description).ToString());
        }
    }
}
