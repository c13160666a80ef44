/*
 * Writes rows of a category lookup table whose key column is Code. The table is named by the value
 * passed to each call. Update and Delete match on Code, and Create picks the next Code itself and
 * returns it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for CategoryLookup table </summary>
    public class CategoryLookupDAL : DALBase, ICategoryLookupDAL
    {
        #region Public Instance Constructors
        public CategoryLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(CategoryLookupValue val)
        {
            // val.Table is spliced in as the table name because identifiers cannot be bound as
            // parameters; only the column values go through named parameters, and val.ID is
            // compared with Code.
            string sqlStatement = @"
                        UPDATE " + val.Table + " " +
                @"SET Abbreviation=@Abbreviation, 
                                             Description=@Description, 
                                             Category=@Category " +
                @"WHERE Code=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@Category", val.Category,
                "@ID", val.ID);
        }
        public void Delete(CategoryLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table + @" " +
                @" WHERE Code=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        /// <summary>
        /// The new key is the current highest Code plus one, and the second statement reads the
        /// highest Code back; with Codes 1 to 7 present the row gets 8 and 8 is returned.
        /// </summary>
        public int Create(CategoryLookupValue val)
        {
            string sqlStatement = @"
                        INSERT INTO " + val.Table + @" 
                             (Code, Abbreviation, Description, Category) 
                        VALUES((Select Max(Code) + 1 from " + val.Table + "), @Abbreviation, @Description, @Category" + @"); 
                        Select Max(Code) from " + val.Table + @" AS [Code];";

            // The scalar is turned to text and parsed, so it must hold an integer for the call to
            // succeed.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@Category", val.Category
                ).ToString());
        }
        #endregion
    }
}
