/*
 * Writes Abbreviation and Description rows of a lookup table keyed by Code. The table is chosen
 * per call by val.Table. Update and Delete bind val.ID to Code, while Create lets SQLite assign
 * the key and returns last_insert_rowid().
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for DefaultLookup table </summary>
    public class DefaultLookupDAL : DALBase, IDefaultLookupDAL
    {
        #region Public Instance Constructors
        public DefaultLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(DefaultLookupValue val)
        {
            // The parameter is named @ID but is compared with the Code column, and the table name
            // is spliced in because it cannot be bound.
            string sqlStatement = @"
                        UPDATE " + val.Table.ToString() + " " +
                @"SET Abbreviation=@Abbreviation, 
                                             Description=@Description " +
                @"WHERE Code=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@ID", val.ID);
        }
        public void Delete(DefaultLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table.ToString() + @" " +
                @" WHERE Code=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(DefaultLookupValue val)
        {
            // Code is not listed in the INSERT, so the database fills it; the trailing SELECT, run
            // in the same batch and on the same connection, gives the rowid of this insert.
            string sqlStatement = @"
                        INSERT INTO " + val.Table.ToString() + @" 
                             (Abbreviation, Description) 
                        VALUES(@Abbreviation, @Description); 
                        SELECT last_insert_rowid() AS [ID]";

            // That rowid is parsed from its text form and returned as the key.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description
                ).ToString());
        }
        #endregion
    }
}
