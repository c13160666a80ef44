/*
 * Writes rows of a sub-grouped lookup table keyed by Code. Both the table and the column holding
 * the sub-group ID are named per call, by val.Table and val.SubGroupColumn. Update and Delete
 * match on Code, and Create takes the next Code and returns it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for SubGroupLookup table </summary>
    public class SubGroupLookupDAL : DALBase, ISubGroupLookupDAL
    {
        #region Public Instance Constructors
        public SubGroupLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(SubGroupLookupValue val)
        {
            // The sub-group column name is spliced in along with the table name, since neither can
            // be bound; only the values go through parameters, matched by name, so @ID appearing
            // before @SubGroupID does not matter.
            string sqlStatement = @"
                        UPDATE " + val.Table + " " +
                  @"SET Inactive=@Inactive, 
                                             Description=@Description, 
                                             " + val.SubGroupColumn + @"=@SubGroupID " +
                  @"WHERE Code=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Inactive", val.Inactive,
                "@Description", val.Description,
                "@ID", val.ID,
                "@SubGroupID", val.SubGroupID);
        }
        public void Delete(SubGroupLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table + @" " +
                @" WHERE Code=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(SubGroupLookupValue val)
        {
            // The new Code is the current highest Code plus one, and the final SELECT reads the
            // highest Code back; with Codes up to 12 the row gets 13 and 13 is returned.
            string sqlStatement = @"
                        INSERT INTO " + val.Table + @" 
                             (Code, Inactive, Description, " + val.SubGroupColumn + @") 
                        VALUES((SELECT Max(Code) + 1 FROM " + val.Table + @"), @Inactive, @Description, @SubGroupID); 
                        SELECT Max(Code) FROM " + val.Table + @" AS [Code];";

            // The returned scalar is parsed from its text form into an int.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Inactive", val.Inactive,
                "@Description", val.Description,
                "@SubGroupID", val.SubGroupID
                ).ToString());
        }
        #endregion
    }
}
