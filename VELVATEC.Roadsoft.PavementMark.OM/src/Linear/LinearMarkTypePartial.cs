/*
 * Represents one partial linear pavement-mark type as a lookup value, adding a color, a line style
 * and a shape flag to the name, description and abbreviation kept by the base class. A value can
 * be built from resolved color and style objects or from their IDs, which are looked up in the
 * shared color and line-style lookups. Create and Delete hand the value to the data-access layer
 * and then refresh the shared partial lookup so its cached list matches the database, while Update
 * does not refresh it. IsInUse reports whether any linear mark type uses this value as its left or
 * right partial.
 */
#region Usings

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL;
using static VELVATEC.Common.DB.DALUtils;
using System.ComponentModel.DataAnnotations;

#endregion

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
  public class LinearMarkTypePartial : EnhancedLookupValue
  {
    // Instance Variables
    private ColorLookupValue _Color;
    private LineStyleLookupValue _LineStyle;
    private bool _UseShapeA;

    // Constructors

    public LinearMarkTypePartial(int id, string name, string description, string abbreviation, bool userDefined, ColorLookupValue color, LineStyleLookupValue lineStyle, bool useShpa) : base(id, name, abbreviation, description, userDefined) {
      _Color = color;
      _LineStyle = lineStyle;
      _UseShapeA = useShpa;
    }

    /// <summary>
    /// Line style comes before color here, the same order as the LineStyle and Color columns in the
    /// lookup's SELECT. Both IDs are resolved by ID through the shared lookups.
    /// </summary>
    public LinearMarkTypePartial(int id, string name, string description, string abbreviation, bool userDefined, int lineStyle, int color, bool useShpa) : base(id, name, abbreviation, description, userDefined) {
      _Color = Lookups.ColorLookup.GetByID(color);
      _LineStyle = Lookups.LineStyleLookup.GetByID(lineStyle);
      _UseShapeA = useShpa;
    }

    public LinearMarkTypePartial() {
    }

    // Overridden Properties

    [StringLength(20, MinimumLength = 1)]
    public override string Abbreviation {
      get {
        return base.Abbreviation;
      }

      set {
        base.Abbreviation = value;
      }
    }

    /// <summary>
    /// Returns the same 20-character limit as the StringLength attribute on Abbreviation, so the
    /// two values must be changed together; Description and Name follow the same pattern with 100
    /// and 50.
    /// </summary>
    [Browsable(false)]
    public override int AbbreviationMaxLength {
      get {
        return 20;
      }
    }

    [Description("The color of this linear mark line.")]
    [DisplayName("Color")]
    public ColorLookupValue Color {
      get {
        return _Color;
      }

      set {
        if (_Color != value) {
          _Color = value;
        }
      }
    }

    /// <summary>
    /// Lists the table and column pairs that can refer to this value. These are the left and right
    /// partial columns of LMARK_LinearType, the same two columns that IsInUse counts.
    /// </summary>
    public override List<KeyValuePair<string, string>> Dependencies {
      get {
        return new List<KeyValuePair<string, string>> {
          new KeyValuePair<string, string>("LMARK_LinearType", "LeftPartial"),
          new KeyValuePair<string, string>("LMARK_LinearType", "RightPartial")
        };
      }
    }

    [StringLength(100, MinimumLength = 1)]
    public override string Description {
      get {
        return base.Description;
      }

      set {
        base.Description = value;
      }
    }

    [Browsable(false)]
    public override int DescriptionMaxLength {
      get {
        return 100;
      }
    }

    [Description("The style of this linear mark line.")]
    [DisplayName("Line Style")]
    public LineStyleLookupValue LineStyle {
      get {
        return _LineStyle;
      }

      set {
        if (_LineStyle != value) {
          _LineStyle = value;
        }
      }
    }

    public override IEnhancedLookup Lookup {
      get {
        return Lookups.PartialLookup;
      }
    }

    [StringLength(50, MinimumLength = 1)]
    public override string Name {
      get {
        return base.Name;
      }

      set {
        base.Name = value;
      }
    }

    [Browsable(false)]
    public override int NameMaxLength {
      get {
        return 50;
      }
    }

    public override string Table {
      get {
        return Lookups.PartialLookup.Table;
      }
    }

    [Browsable(false)]
    [Description("Specification of which shape to use when creating the offset lines using TatukUtils.")]
    [DisplayName("Use Shape A?")]
    public bool UseShapeA {
      get {
        return _UseShapeA;
      }

      set {
        if (_UseShapeA != value) {
          _UseShapeA = value;
        }
      }
    }

    // Static Methods

    public static LinearMarkTypePartial Default() {
      // Builds a placeholder with DefaultID, user-defined set, and the first color and first line
      // style. First throws if either of those lookups is empty.
      return new LinearMarkTypePartial(EnhancedLookupValue.DefaultID, "Name", "Description", "Abbreviation", true, Lookups.ColorLookup.First(), Lookups.LineStyleLookup.First(), false);
    }

    // Methods

    public LinearMarkTypePartial Create() {
      // The data-access Create takes its argument by ref, so this instance is passed through a
      // local. The returned value's ID is then copied back so this instance carries the ID of the
      // stored row.
      LinearMarkTypePartial lmpNew = this;

      LinearMarkTypePartial lmp = OMDAL.LinearMarkTypePartial.Create(ref lmpNew);
      ID = lmp.ID;
      // Refreshes the shared partial lookup so that its cached list includes the new entry.
      Lookups.PartialLookup.Refresh();
      return lmp;
    }

    public void Delete() {
      OMDAL.LinearMarkTypePartial.Delete(this);
      Lookups.PartialLookup.Refresh();
    }

    public override bool IsInUse() {
      // Counts rows that name this ID as their left partial. A nonzero count returns true at once,
      // so the right-partial query is skipped.
      string sqlLeft = "SELECT count(*) FROM LMARK_LinearType WHERE LeftPartial=@ConID";
      if (int.Parse(Inline.GetScalar(OMDAL.ConnectionProvider, sqlLeft, "@ConID", ID).ToString()) > 0) {
        return true;
      }

      string sqlRight = "SELECT count(*) FROM LMARK_LinearType WHERE RightPartial=@ConID";
      if (int.Parse(Inline.GetScalar(OMDAL.ConnectionProvider, sqlRight, "@ConID", ID).ToString()) > 0) {
        return true;
      }

      return false;
    }

    public void Update() {
      OMDAL.LinearMarkTypePartial.Update(this);
    }
  }
}
