/*
 * Writes rows with Name, Abbreviation, Description, UserDefined and Multiplier values into a
 * lookup table keyed by ID. The table is named per call by val.Table. Update overwrites all five
 * columns for the matching ID, Delete removes that row, and Create lets SQLite assign the ID and
 * returns it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for MultiplierLookup table </summary>
    public class MultiplierLookupDAL : DALBase, IMultiplierLookupDAL
    {
        #region Public Instance Constructors
        public MultiplierLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(MultiplierLookupValue val)
        {
            // val.Table is joined without an explicit ToString, relying on string concatenation to
            // convert it; all five data columns are rewritten on every update.
            string sqlStatement = @"
                        UPDATE " + val.Table + " " +
                @"SET Name=@Name, 
                                             Abbreviation=@Abbreviation, 
                                             Description=@Description, 
                                             UserDefined=@UserDefined, 
                                             Multiplier=@Multiplier " +
                @"WHERE ID=@ID;";

            // Parameters are matched by name, so the order of these pairs does not need to follow
            // the SET clause.
            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Name", val.Name,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@UserDefined", val.UserDefined,
                "@Multiplier", val.Multiplier,
                "@ID", val.ID);
        }
        public void Delete(MultiplierLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table + @" " +
                @" WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(MultiplierLookupValue val)
        {
            // No ID is supplied, so SQLite assigns it; last_insert_rowid() in the same batch and
            // on the same connection yields the rowid of this insert.
            string sqlStatement = @"
                        INSERT INTO " + val.Table + @" 
                             (Name, Abbreviation, Description, UserDefined, Multiplier) 
                        VALUES(@Name, @Abbreviation, @Description, @UserDefined, @Multiplier); 
                        SELECT last_insert_rowid() AS [ID]";

            // The scalar is converted to text and parsed into the returned int.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Name", val.Name,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@UserDefined", val.UserDefined,
                "@Multiplier", val.Multiplier
                ).ToString());
        }
        #endregion
    }
}
