/*
 * Holds the guardrail module's lookup lists, each a DefaultLookup built from a table name and the
 * same ORDER BY clause, and exposes them both as static properties and through the ILookupManager
 * interface. Each static property creates its lookup on first read and keeps it in a static field,
 * so later reads and FindValuesByType share that one object. Instance creates the single Lookups
 * object on its first call, and that private constructor reads the generic label table and renames
 * the four user-defined lookups. RefreshLookups reloads only lookups whose fields are already set,
 * leaving the rest to be built when first read.
 */
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
  /// <summary>
  /// A class representing the lookup column enumerations in Roadsoft
  /// </summary>
  public class Lookups : DALRINOR.Roadsoft.Shared.PCL.ILookupManager
  {
    // member lookups
    private static DefaultLookup<ActivityLookupValue> _ActivityLookup = null;

    /// <summary>
    /// the activity lookup.
    /// </summary>
    [DisplayName("Activity")]
    public static DefaultLookup<ActivityLookupValue> ActivityLookup
    {
      // The debugger steps over this getter, so stepping into code that reads the lookup does not
      // stop inside the lazy creation.
      [DebuggerStepThrough]
      get
      {
        // The ?? returns the stored lookup once set; on the first read, the assignment stores a
        // new one and returns it. The ORDER BY pushes 'Undefined' and 'Unknown' to the end: rows
        // Cable, Unknown, Undefined and Beam get keys (1,1), (1,2), (2,1) and (1,1), so they sort
        // as Beam, Cable, Unknown, Undefined.
        return _ActivityLookup ?? (_ActivityLookup = new DefaultLookup<ActivityLookupValue>("zlkGRAIL_Activity",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    /// <summary>
    /// Backing field for BeamLookup; it stays null until the getter first runs, and RefreshLookups
    /// tests exactly that null.
    /// </summary>
    private static DefaultLookup<BeamLookupValue> _BeamLookup = null;

    /// <summary>
    /// the guardrail beam lookup.
    /// </summary>
    [DisplayName("Guardrail Beam")]
    public static DefaultLookup<BeamLookupValue> BeamLookup
    {
      [DebuggerStepThrough]
      get
      {
        // Same lazy pattern and sort clause as ActivityLookup, pointed at the beam table.
        return _BeamLookup ?? (_BeamLookup = new DefaultLookup<BeamLookupValue>("zlkGRAIL_Beam",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<BlockLookupValue> _BlockLookup = null;

    /// <summary>
    /// the guardrail block lookup.
    /// </summary>
    [DisplayName("Guardrail Block")]
    public static DefaultLookup<BlockLookupValue> BlockLookup
    {
      [DebuggerStepThrough]
      get
      {
        // Lazily built on first read like the others; nothing resets the field afterwards.
        return _BlockLookup ?? (_BlockLookup = new DefaultLookup<BlockLookupValue>("zlkGRAIL_Block",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<EndLookupValue> _EndLookup = null;

    /// <summary>
    /// the guardrail end lookup.
    /// </summary>
    [DisplayName("Guardrail End")]
    public static DefaultLookup<EndLookupValue> EndLookup
    {
      [DebuggerStepThrough]
      get
      {
        return _EndLookup ?? (_EndLookup = new DefaultLookup<EndLookupValue>("zlkGRAIL_End",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    /// <summary>
    /// Generic lookups 1 to 4 may be renamed by the constructor, so their LookupName can differ
    /// from the DisplayName given here.
    /// </summary>
    private static DefaultLookup<Generic1LookupValue> _Generic1Lookup = null;

    /// <summary>
    /// the generic 1 lookup.
    /// </summary>
    [DisplayName("User Defined 1")]
    public static DefaultLookup<Generic1LookupValue> Generic1Lookup
    {
      [DebuggerStepThrough]
      get
      {
        // The constructor reaches this getter through Generic1Lookup, so the lookup can be created
        // there even if no other caller has read it yet.
        return _Generic1Lookup ?? (_Generic1Lookup = new DefaultLookup<Generic1LookupValue>("zlkGRAIL_Generic1",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<Generic2LookupValue> _Generic2Lookup = null;

    /// <summary>
    /// the generic 2 lookup.
    /// </summary>
    [DisplayName("User Defined 2")]
    public static DefaultLookup<Generic2LookupValue> Generic2Lookup
    {
      [DebuggerStepThrough]
      get
      {
        return _Generic2Lookup ?? (_Generic2Lookup = new DefaultLookup<Generic2LookupValue>("zlkGRAIL_Generic2",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<Generic3LookupValue> _Generic3Lookup = null;

    /// <summary>
    /// the generic 3 lookup.
    /// </summary>
    [DisplayName("User Defined 3")]
    public static DefaultLookup<Generic3LookupValue> Generic3Lookup
    {
      [DebuggerStepThrough]
      get
      {
        return _Generic3Lookup ?? (_Generic3Lookup = new DefaultLookup<Generic3LookupValue>("zlkGRAIL_Generic3",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<Generic4LookupValue> _Generic4Lookup = null;

    /// <summary>
    /// the generic 4 lookup.
    /// </summary>
    [DisplayName("User Defined 4")]
    public static DefaultLookup<Generic4LookupValue> Generic4Lookup
    {
      [DebuggerStepThrough]
      get
      {
        return _Generic4Lookup ?? (_Generic4Lookup = new DefaultLookup<Generic4LookupValue>("zlkGRAIL_Generic4",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<GuardrailTypeLookupValue> _GuardrailTypeLookup = null;

    /// <summary>
    /// the guardrail type lookup.
    /// </summary>
    [DisplayName("Guardrail Type")]
    public static DefaultLookup<GuardrailTypeLookupValue> GuardrailTypeLookup
    {
      [DebuggerStepThrough]
      get
      {
        // Built the same way as the others; the type match for this lookup is the last one tried
        // in FindValuesByType.
        return _GuardrailTypeLookup ?? (_GuardrailTypeLookup = new DefaultLookup<GuardrailTypeLookupValue>("zlkGRAIL_Type",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<PostLookupValue> _PostLookup = null;

    /// <summary>
    /// the guardrail post lookup.
    /// </summary>
    [DisplayName("Guardrail Post")]
    public static DefaultLookup<PostLookupValue> PostLookup
    {
      [DebuggerStepThrough]
      get
      {
        return _PostLookup ?? (_PostLookup = new DefaultLookup<PostLookupValue>("zlkGRAIL_Post",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<PurposeLookupValue> _PurposeLookup = null;

    /// <summary>
    /// the guardrail purpose lookup.
    /// </summary>
    [DisplayName("Guardrail Purpose")]
    public static DefaultLookup<PurposeLookupValue> PurposeLookup
    {
      [DebuggerStepThrough]
      get
      {
        return _PurposeLookup ?? (_PurposeLookup = new DefaultLookup<PurposeLookupValue>("zlkGRAIL_Purpose",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    /// <summary>
    /// RefreshLookups refers to this field by this shorter name rather than through the property.
    /// </summary>
    private static DefaultLookup<WorkAuthorizationLookupValue> _WorkAuthLookup = null;

    /// <summary>
    /// the work authorization lookup.
    /// </summary>
    public static DefaultLookup<WorkAuthorizationLookupValue> WorkAuthorizationLookup
    {
      [DebuggerStepThrough]
      get
      {
        return _WorkAuthLookup ?? (_WorkAuthLookup = new DefaultLookup<WorkAuthorizationLookupValue>("zlkGRAIL_WorkAuthorization",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<WorkTypeLookupValue> _WorkTypeLookup = null;

    /// <summary>
    /// the work type lookup.
    /// </summary>
    public static DefaultLookup<WorkTypeLookupValue> WorkTypeLookup
    {
      [DebuggerStepThrough]
      get
      {
        return _WorkTypeLookup ?? (_WorkTypeLookup = new DefaultLookup<WorkTypeLookupValue>("zlkGRAIL_WorkType",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    private static DefaultLookup<WorkReasonLookupValue> _WorkReasonLookup = null;

    /// <summary>
    /// the work reason lookup.
    /// </summary>
    public static DefaultLookup<WorkReasonLookupValue> WorkReasonLookup
    {
      [DebuggerStepThrough]
      get
      {
        return _WorkReasonLookup ?? (_WorkReasonLookup = new DefaultLookup<WorkReasonLookupValue>("zlkGRAIL_WorkReason",
          @" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
      }
    }

    /// <summary>
    /// Held as the interface type; it is set once by Instance and never cleared in this class.
    /// </summary>
    private static DALRINOR.Roadsoft.Shared.PCL.ILookupManager _Instance = null;
    /// <summary>
    /// Private, so Instance is the only way to get an object, and each construction runs a database
    /// query.
    /// </summary>
    private Lookups()
    {
      // The query selects every row of GRAIL_GenericRef; the using block disposes the DataTable
      // once the labels are copied.
      using (System.Data.DataTable dt = DALRINOR.Common.DB.PCL.DALUtils.Inline.GetDataTable(DAL.OMDAL.ConnectionProvider,
        @"SELECT LblGen1, LblGen2, LblGen3, LblGen4 from GRAIL_GenericRef "))
      {
        // Labels are applied only when exactly one row comes back; with zero or several rows, the
        // four generic lookups keep the names they were created with.
        if (dt.Rows.Count == 1)
        {
          System.Data.DataRow dr = dt.Rows[0];
          string lbl = dr["LblGen1"].ToString();
          // Going through the property rather than the field creates the lookup if it has not been
          // read yet, so this step can instantiate all four generic lookups.
          Generic1Lookup.LookupName = lbl;
          lbl = dr["LblGen2"].ToString();
          Generic2Lookup.LookupName = lbl;
          lbl = dr["LblGen3"].ToString();
          Generic3Lookup.LookupName = lbl;
          lbl = dr["LblGen4"].ToString();
          Generic4Lookup.LookupName = lbl;
        }
      }
    }

    /// <summary>
    /// returns an instance of the interface.
    /// </summary>
    public static DALRINOR.Roadsoft.Shared.PCL.ILookupManager Instance()
    {
      // The first call runs the private constructor and its query; later calls return the stored
      // object. Because _Instance is static, the relabelling happens only once per process unless
      // something else changes LookupName.
      return _Instance ?? (_Instance = new Lookups());
    }

    /// <summary>
    /// gets values for the specified type.
    /// </summary>
    /// <param name="type">whose values need to be returned</param>
    /// <returns></returns>
    public object[] FindValuesByType(Type type)
    {
      // Matches by exact Type equality, so a subclass of a lookup value type falls through to the
      // throw. Each branch reads the static property, which builds the lookup if needed, and then
      // returns its ToArray result as the object array.
      if (type == typeof(ActivityLookupValue))
        return ActivityLookup.ToArray();
      if (type == typeof(BeamLookupValue))
        return BeamLookup.ToArray();
      if (type == typeof(BlockLookupValue))
        return BlockLookup.ToArray();
      if (type == typeof(EndLookupValue))
        return EndLookup.ToArray();
      if (type == typeof(Generic1LookupValue))
        return Generic1Lookup.ToArray();
      if (type == typeof(Generic2LookupValue))
        return Generic2Lookup.ToArray();
      if (type == typeof(Generic3LookupValue))
        return Generic3Lookup.ToArray();
      if (type == typeof(Generic4LookupValue))
        return Generic4Lookup.ToArray();
      if (type == typeof(PostLookupValue))
        return PostLookup.ToArray();
      if (type == typeof(PurposeLookupValue))
        return PurposeLookup.ToArray();
      if (type == typeof(WorkAuthorizationLookupValue))
        return WorkAuthorizationLookup.ToArray();
      if (type == typeof(WorkTypeLookupValue))
        return WorkTypeLookup.ToArray();
      if (type == typeof(WorkReasonLookupValue))
        return WorkReasonLookup.ToArray();
      if (type == typeof(GuardrailTypeLookupValue))
        return GuardrailTypeLookup.ToArray();

      // Any type not listed above throws here.
      throw new NotImplementedException();
    }

    /// <summary>
    /// returns the associated <see cref="DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType"/> for the implementing class.
    /// </summary>
    public DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType ModuleType
    {
      // Fixed module tag reported through ILookupManager, independent of any lookup state.
      get { return DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Guardrail; }
    }

    /// <summary>
    /// returns the name of the implementing class.
    /// </summary>
    public string Name
    {
      // Constant display name for this manager; it does not depend on the database.
      get { return "Guardrail"; }
    }

    /// <summary>
    /// refreshes loads lookup values
    /// </summary>
    public static void RefreshLookups()
    {
      // Fields that are still null are skipped, so a refresh does not create lookups that nothing
      // has read; those load when they are first read.
      if (_ActivityLookup != null) { _ActivityLookup.Refresh(); }
      if (_BeamLookup != null) { _BeamLookup.Refresh(); }
      if (_BlockLookup != null) { _BlockLookup.Refresh(); }
      if (_EndLookup != null) { _EndLookup.Refresh(); }
      // The generic lookups are refreshed in place; the GRAIL_GenericRef labels are not read again
      // here, because only the constructor queries that table.
      if (_Generic1Lookup != null) { _Generic1Lookup.Refresh(); }
      if (_Generic2Lookup != null) { _Generic2Lookup.Refresh(); }
      if (_Generic3Lookup != null) { _Generic3Lookup.Refresh(); }
      if (_Generic4Lookup != null) { _Generic4Lookup.Refresh(); }
      if (_PostLookup != null) { _PostLookup.Refresh(); }
      if (_PurposeLookup != null) { _PurposeLookup.Refresh(); }
      // Uses the shortened field name declared for WorkAuthorizationLookup.
      if (_WorkAuthLookup != null) { _WorkAuthLookup.Refresh(); }
      if (_WorkTypeLookup != null) { _WorkTypeLookup.Refresh(); }
      if (_WorkReasonLookup != null) { _WorkReasonLookup.Refresh(); }
    }
  }
}
