using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using System.Collections.Generic;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
  /// <summary>
  /// a lookup value type representing a guardrail purpose in Roadsoft.
  /// </summary>
  public class PurposeLookupValue : DefaultLookupValue
  {
    /// <summary>
    /// the Roadsoft table name.
    /// </summary>
    public const string TABLE = "zlkGRAIL_Purpose";

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    public PurposeLookupValue()
    { }

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    /// <param name="id">the ID of the lookup value</param>
    /// <param name="desc">the description of the lookup value</param>
    public PurposeLookupValue(int id, string desc)
      : base(id, desc)
    { }

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    /// <param name="id">the ID of the lookup value</param>
    /// <param name="abbr">the abbreviation of the lookup value</param>
    /// <param name="desc">the description of the lookup value</param>
    public PurposeLookupValue(int id, string abbr, string desc)
      : base(id, abbr, desc)
    { }

    /// <summary>
    /// Keep this limit equal to AbbreviationMaxLength below.
    /// </summary>
    [System.ComponentModel.DataAnnotations.StringLength(25, MinimumLength = 1)]
    public override string Abbreviation
    {
      get
      {
        return base.Abbreviation;
      }
      set
      {
        base.Abbreviation = value;
      }
    }

    /// <summary>
    /// Must match the StringLength attribute on Abbreviation.
    /// </summary>
    public override int AbbreviationMaxLength
    {
      get
      {
        return 25;
      }
    }

    /// <summary>
    /// a list of tables and columns referencing this lookup value
    /// </summary>
    public override List<KeyValuePair<string, string>> Dependencies
    {
      get
      {
        // Purposes are used on the guardrail record itself, in the GRAIL table, not on materials
        // or maintenance.
        return new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("GRAIL", "Purpose")
        };
      }
    }

    /// <summary>
    /// Keep this limit equal to DescriptionMaxLength.
    /// </summary>
    [System.ComponentModel.DataAnnotations.StringLength(50, MinimumLength = 1)]
    public override string Description
    {
      get
      {
        return base.Description;
      }
      set
      {
        base.Description = value;
      }
    }

    public override int DescriptionMaxLength
    {
      get
      {
        return 50;
      }
    }

    /// <summary>
    /// Points to the shared cached lookup instance in Lookups.
    /// </summary>
    public override IEnhancedLookup Lookup
    {
      get
      {
        return Lookups.PurposeLookup;
      }
    }

    public override string Table
    {
      get
      {
        return TABLE;
      }
    }
  }
}
