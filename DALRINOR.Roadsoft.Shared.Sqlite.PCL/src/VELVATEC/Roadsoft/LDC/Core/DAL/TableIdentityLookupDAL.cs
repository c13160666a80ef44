/*
 * Writes Abbreviation and Description rows of a lookup table keyed by ID. The table is named per
 * call by val.Table converted with ToString. Update and Delete match on ID, and Create lets SQLite
 * assign the key and returns it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for TableIdentityLookup table </summary>
    public class TableIdentityLookupDAL : DALBase, ITableIdentityLookupDAL
    {
        #region Public Instance Constructors
        public TableIdentityLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(TableIdentityLookupValue val)
        {
            // The table name is spliced in because identifiers cannot be bound; the values and the
            // key go through named parameters.
            string sqlStatement = @"
                        UPDATE " + val.Table.ToString() + " " +
                @"SET Abbreviation=@Abbreviation, 
                                             Description=@Description " +
                @"WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@ID", val.ID);
        }
        public void Delete(TableIdentityLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table.ToString() + @" " +
                @" WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(TableIdentityLookupValue val)
        {
            // No ID is supplied; last_insert_rowid() gives the rowid of the latest insert on this
            // connection, so it is sent in the same batch as the INSERT.
            string sqlStatement = @"
                        INSERT INTO " + val.Table.ToString() + @" 
                             (Abbreviation, Description) 
                        VALUES(@Abbreviation, @Description);
                        SELECT last_insert_rowid() AS[ID]";

            // The rowid is parsed from its text form and returned as the new key.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description
                ).ToString());
        }
        #endregion
    }
}
