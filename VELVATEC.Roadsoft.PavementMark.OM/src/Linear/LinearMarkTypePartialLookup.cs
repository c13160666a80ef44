/*
 * Lookup collection of partial linear mark types, loaded from LMARK_LinearPartial through the
 * shared connection provider. Create, Default, Delete and Update forward to the matching members
 * of LinearMarkTypePartial.
 */
using DALRINOR.Common.DB.PCL;
using static VELVATEC.Common.DB.DALUtils;
using static VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
  public class LinearMarkTypePartialLookup : EnhancedLookup<LinearMarkTypePartial>
  {
    private const string _TABLE = "LMARK_LinearPartial";

    /// <summary>
    /// The column order in this query matches the parameter order of the ID-based
    /// LinearMarkTypePartial constructor, with LineStyle before Color.
    /// </summary>
    public LinearMarkTypePartialLookup() : base("SELECT ID, Name, Description, Abbreviation, UserDefined, LineStyle, Color, UseShapeA FROM LMARK_LinearPartial ", string.Empty, OMDAL.ConnectionProvider) {
    }

    public override string Table {
      get {
        return _TABLE;
      }
    }

    public override LinearMarkTypePartial Create(ref LinearMarkTypePartial val) {
      return val.Create();
    }

    public override LinearMarkTypePartial Default() {
      return LinearMarkTypePartial.Default();
    }

    public override void Delete(LinearMarkTypePartial val) {
      val.Delete();
    }

    /// <summary>
    /// Runs the same left and right partial counts as LinearMarkTypePartial.IsInUse, but uses the
    /// ID of the value passed in.
    /// </summary>
    public override bool LookupValueInUse(EnhancedLookupValue eLookupValue) {
      string sql = "SELECT count(*) FROM LMARK_LinearType WHERE LeftPartial=@ConID";
      if (int.Parse(Inline.GetScalar(DAL.OMDAL.ConnectionProvider, sql, "@ConID", eLookupValue.ID).ToString()) > 0) {
        return true;
      }

      sql = "SELECT count(*) FROM LMARK_LinearType WHERE RightPartial=@ConID";
      if (int.Parse(Inline.GetScalar(DAL.OMDAL.ConnectionProvider, sql, "@ConID", eLookupValue.ID).ToString()) > 0) {
        return true;
      }

      // When no row references the value, it is still reported as in use if the lookup holds
      // exactly one entry. For example, a Count of 1 returns true and a Count of 3 returns false.
      return Count == 1;
    }

    public override void Update(LinearMarkTypePartial val) {
      val.Update();
    }
  }
}
