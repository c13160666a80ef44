/*
 * Inserts, updates and deletes rows of LMARK_LinearPartial, one half of a linear mark type. Line
 * style and color are stored as the IDs of their lookup values. Create returns a new object with
 * the row ID from SQLite, and Update and Delete key on the partial's existing ID.
 */
using DALRINOR.Common.DB.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;

namespace VELVATEC.LDC.PavementMark.Linear
{
  public class LinearMarkTypePartialDAL : DALBase, ILinearMarkTypePartialDAL
  {
    #region Class Constants

    private const string _CREATE_PARTIAL = @"INSERT INTO LMARK_LinearPartial (Description, Name, Abbreviation, UserDefined, LineStyle, Color, UseShapeA) 
                                    VALUES(@Description, @Name, @Abbreviation, @UserDefined, @LineStyle, @Color, @UseShapeA);
          SELECT last_insert_rowid() AS [ID]";

    private const string _UPDATE = @"UPDATE LMARK_LinearPartial 
               SET Description=@Description, 
                   Name=@Name, 
                   Abbreviation=@Abbreviation, 
                   UserDefined=@UserDefined, 
                   LineStyle=@LineStyle, 
                   Color=@Color,  
                   UseShapeA=@UseShapeA 
            WHERE ID=@ID;";

    private const string _DELETE_PARTIAL = @"DELETE FROM LMARK_LinearPartial WHERE ID=@ID";
    
    #endregion

    public LinearMarkTypePartialDAL(IDBConnectionProvider connectionProvider)
      : base(connectionProvider)
    {
    }

    /// <summary>
    /// val is passed by ref but never reassigned, so the caller's object keeps its old ID. Only the
    /// returned partial carries the new row ID.
    /// </summary>
    public LinearMarkTypePartial Create(ref LinearMarkTypePartial val)
    {
      // The insert batch ends with SELECT last_insert_rowid(), so the scalar parsed here is the
      // new partial's ID. The constructor arguments after it reuse val's values in the
      // constructor's own order.
      return new LinearMarkTypePartial(int.Parse((DALUtils.Inline.GetScalar(ConnectionProvider, _CREATE_PARTIAL, 
          "@Description", val.Description,
          "@Name", val.Name,
          "@Abbreviation", val.Abbreviation,
          "@UserDefined", val.UserDefined, 
          "@LineStyle", val.LineStyle.ID, 
          "@Color", val.Color.ID,
          "@UseShapeA", val.UseShapeA)).ToString()), 
          val.Name, 
          val.Description, 
          val.Abbreviation, 
          val.UserDefined, 
          val.Color, 
          val.LineStyle,
          val.UseShapeA);
    }

    public void Delete(LinearMarkTypePartial val)
    {
      // Only the partial row is removed. Rows in LMARK_LinearType whose LeftPartial or
      // RightPartial hold this ID are left as they are.
      DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, _DELETE_PARTIAL, "@ID", val.ID);
    }

    public void Update(LinearMarkTypePartial val)
    {
      // GetScalar runs the UPDATE and its result is discarded. Nothing here shows whether a row
      // with val.ID existed.
      DALUtils.Inline.GetScalar(ConnectionProvider, _UPDATE, 
        "@ID", val.ID,
        "@Description", val.Description,
       "@Name", val.Name,
       "@Abbreviation", val.Abbreviation,
       "@UserDefined", val.UserDefined, 
        "@LineStyle", val.LineStyle.ID, 
        "@Color", val.Color.ID,
        "@UseShapeA", val.UseShapeA);        
    }
  }
}
