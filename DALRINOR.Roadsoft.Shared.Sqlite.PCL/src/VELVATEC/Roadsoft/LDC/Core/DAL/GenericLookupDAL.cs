/*
 * Writes rows holding Name, Abbreviation, Description and a UserDefined value into a lookup table
 * keyed by ID. The table is named per call by val.Table. Update overwrites all four columns of the
 * row matching val.ID, Delete removes it, and Create inserts and returns the key SQLite assigned.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for GenericLookup table </summary>
    public class GenericLookupDAL : DALBase, IGenericLookupDAL
    {
        #region Public Instance Constructors
        public GenericLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(GenericLookupValue val)
        {
            // All four data columns are written on every call, so a caller changing one field must
            // pass the others unchanged or their stored values are replaced.
            string sqlStatement = @"
                        UPDATE " + val.Table.ToString() + " " +
                @"SET Name=@Name, 
                                             Abbreviation=@Abbreviation, 
                                             Description=@Description, 
                                             UserDefined=@UserDefined " +
                @"WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Name", val.Name,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@UserDefined", val.UserDefined,
                "@ID", val.ID);
        }
        public void Delete(GenericLookupValue val)
        {
            // Only the row whose ID equals val.ID is removed from the table named by val.Table.
            string sqlStatement = @"
                        DELETE FROM " + val.Table.ToString() + @" " +
                @" WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(GenericLookupValue val)
        {
            // No ID is supplied; last_insert_rowid() reads the rowid of the most recent insert on
            // this connection, which is why it runs in the same batch as the INSERT.
            string sqlStatement = @"
                        INSERT INTO " + val.Table.ToString() + @" 
                             (Name, Abbreviation, Description, UserDefined) 
                        VALUES(@Name, @Abbreviation, @Description, @UserDefined); 
                        SELECT last_insert_rowid() AS [ID]";

            // The returned scalar is parsed from its text form into the new key.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Name", val.Name,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@UserDefined", val.UserDefined
                ).ToString());
        }
        #endregion
    }
}
