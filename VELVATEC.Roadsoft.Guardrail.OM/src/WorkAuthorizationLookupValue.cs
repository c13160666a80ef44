using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using System.Collections.Generic;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
  /// <summary>
  /// Lookup value type for work authorizations on maintenance records.
  /// </summary>
  public class WorkAuthorizationLookupValue : DefaultLookupValue
  {
    /// <summary>
    /// the Roadsoft table name.
    /// </summary>
    public const string TABLE = "zlkGRAIL_WorkAuthorization";

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    public WorkAuthorizationLookupValue()
    { }

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    /// <param name="id">the ID of the lookup value</param>
    /// <param name="desc">the description of the lookup value</param>
    public WorkAuthorizationLookupValue(int id, string desc)
      : base(id, desc)
    { }

    /// <summary>
    /// creates a new instance of the lookup value class.
    /// </summary>
    /// <param name="id">the ID of the lookup value</param>
    /// <param name="abbr">the abbreviation of the lookup value</param>
    /// <param name="desc">the description of the lookup value</param>
    public WorkAuthorizationLookupValue(int id, string abbr, string desc)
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
        // A value in use is stored in GRAIL_Maintenance.WorkAuth.
        return new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("GRAIL_Maintenance", "WorkAuth")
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
    /// Points to the shared cached lookup, so values edited here appear after RefreshLookups.
    /// </summary>
    public override IEnhancedLookup Lookup
    {
      get
      {
        return Lookups.WorkAuthorizationLookup;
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
