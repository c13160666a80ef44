/*
 * Writes Abbreviation and Description rows of a lookup table keyed by ID. The table is named by
 * val.Table on each call. Update and Delete match on ID, and Create lets SQLite assign the key and
 * returns it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for DefaultIDLookup table </summary>
    public class DefaultIDLookupDAL : DALBase, IDefaultIDLookupDAL
    {
        #region Public Instance Constructors
        public DefaultIDLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(DefaultIDLookupValue val)
        {
            // val.Table is converted with ToString and spliced in as the table name, since a table
            // cannot be a bound parameter.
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
        public void Delete(DefaultIDLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table.ToString() + @" " +
                @" WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(DefaultIDLookupValue val)
        {
            // No key is supplied, so SQLite assigns one; last_insert_rowid() reports the rowid of
            // the latest insert on the same connection, so the INSERT and SELECT are sent together
            // for the returned value to belong to this row.
            string sqlStatement = @"
                        INSERT INTO " + val.Table.ToString() + @" 
                             (Abbreviation, Description) 
                        VALUES(@Abbreviation, @Description); 
                        SELECT last_insert_rowid() AS [ID]";

            // The rowid comes back as a scalar and is parsed from its text form into the returned
            // int.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description
                ).ToString());
        }
        #endregion
    }
}
