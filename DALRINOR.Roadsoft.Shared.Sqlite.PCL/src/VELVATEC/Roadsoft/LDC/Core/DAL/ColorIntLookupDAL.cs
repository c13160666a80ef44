/*
 * Writes rows of a color lookup table keyed by ID. The table is chosen by val.Table on each call.
 * Update and Delete match on ID, while Create computes the next ID and returns it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary> Data Access Layer (DAL) for ColorIntLookup table </summary>
    public class ColorIntLookupDAL : DALBase, IColorIntLookupDAL
    {
        #region Public Instance Constructors
        public ColorIntLookupDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Public Instance Constructors	


        #region IDAL Implementation
        public void Update(ColorIntLookupValue val)
        {
            // The table name is concatenated in since it cannot be a parameter; the values,
            // including the key in the WHERE clause, are bound by name.
            string sqlStatement = @"
                        UPDATE " + val.Table + " " +
                @"SET Abbreviation=@Abbreviation, 
                                             Description=@Description, 
                                             Color=@Color " +
                @"WHERE ID=@ID;";

            // The Color column is filled from val.Multiplier, here and in Create.
            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@Color", val.Multiplier,
                "@ID", val.ID);
        }
        public void Delete(ColorIntLookupValue val)
        {
            string sqlStatement = @"
                        DELETE FROM " + val.Table + @" " +
                @" WHERE ID=@ID;";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlStatement,
                "@ID", val.ID);
        }
        public int Create(ColorIntLookupValue val)
        {
            // The row's ID is the current maximum ID plus one, and the trailing SELECT reads the
            // maximum back as the new key; if the highest ID is 41 the new row gets 42 and 42 is
            // returned.
            string sqlStatement = @"
                        INSERT INTO " + val.Table + @" 
                             (ID, Abbreviation, Description, Color) 
                        VALUES((Select Max(ID) + 1 from " + val.Table + "), @Abbreviation, @Description, @Color" + @"); 
                        Select Max(ID) from " + val.Table + @" AS [ID];";

            // The scalar is converted to a string and parsed as an int.
            return int.Parse(Inline.GetScalar(this.ConnectionProvider, sqlStatement,
                "@Abbreviation", val.Abbreviation,
                "@Description", val.Description,
                "@Color", val.Multiplier
                ).ToString());
        }
        #endregion
    }
}
