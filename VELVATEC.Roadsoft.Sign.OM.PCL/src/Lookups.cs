/*
 * Keeps the Sign module's ten lookup collections as static instances, each built on first read and
 * bound to its value type's backing table and sort clause. Callers reach a collection by its
 * property, by value type through FindValuesByType, or through the ILookupManager singleton handed
 * out by Instance. The value classes point back here through their Lookup overrides, so each value
 * can find its own collection. RefreshLookups reloads only collections already built, leaving
 * unread ones to load on their first access.
 */
using System;
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public partial class Lookups : ILookupManager
    {
        #region Singleton
        /// <summary>
        /// Private so that Instance is the only way to obtain a Lookups object.
        /// </summary>
        private Lookups() { }
        /// <summary>
        /// Filled by the first Instance call and returned to every later caller.
        /// </summary>
        private static ILookupManager _Instance;
        #endregion //Singleton

        #region Specific Lookup Types
        #region BackgroundMaterialLookup
        /// <summary>
        /// Stays null until BackgroundMaterialLookup is first read; RefreshLookups tests this
        /// field, not the property, so a lookup nobody has read is never built just to be
        /// refreshed.
        /// </summary>
        private static DefaultLookup<BackgroundMaterialLookupValue> _BackgroundMaterialLookup;

        /// <summary>
        /// The sort clause places 'Undefined' last, 'Unknown' just before it, and everything else
        /// alphabetically ahead of both. For example, rows Steel, Unknown, Aluminum and Undefined
        /// get keys (1,1), (1,2), (1,1) and (2,1), so they sort as Aluminum, Steel, Unknown,
        /// Undefined. The same clause is repeated for every DefaultLookup here, so changing the
        /// order for one list means editing its copy.
        /// </summary>
        [Browsable(false)]
        public static DefaultLookup<BackgroundMaterialLookupValue> BackgroundMaterialLookup => _BackgroundMaterialLookup ?? (_BackgroundMaterialLookup = new DefaultLookup<BackgroundMaterialLookupValue>(BackgroundMaterialLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //BackgroundMaterialLookup 
        #region BaseTypeLookup
        private static DefaultLookup<BaseTypeLookupValue> _BaseTypeLookup;
        public static DefaultLookup<BaseTypeLookupValue> BaseTypeLookup => _BaseTypeLookup ?? (_BaseTypeLookup = new DefaultLookup<BaseTypeLookupValue>(BaseTypeLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //BaseTypeLookup 
        #region LegendMaterialLookup
        private static DefaultLookup<LegendMaterialLookupValue> _LegendMaterialLookup;

        [Browsable(false)]
        public static DefaultLookup<LegendMaterialLookupValue> LegendMaterialLookup => _LegendMaterialLookup ?? (_LegendMaterialLookup = new DefaultLookup<LegendMaterialLookupValue>(LegendMaterialLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //LegendMaterialLookup 
        #region LocaleTypeLookup
        private static DefaultLookup<LocaleTypeLookupValue> _LocaleTypeLookup;
        public static DefaultLookup<LocaleTypeLookupValue> LocaleTypeLookup => _LocaleTypeLookup ?? (_LocaleTypeLookup = new DefaultLookup<LocaleTypeLookupValue>(LocaleTypeLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //LocaleTypeLookup 
        #region RetroTypeLookup
        private static TableIdentityLookup<RetroTypeLookupValue> _RetroTypeLookup;

        /// <summary>
        /// Unlike the other collections, RetroType is a TableIdentityLookup and takes its sort
        /// clause from RetroTypeLookupValue.ORDERING rather than the shared Undefined/Unknown
        /// clause.
        /// </summary>
        [Browsable(false)]
        public static TableIdentityLookup<RetroTypeLookupValue> RetroTypeLookup => _RetroTypeLookup ?? (_RetroTypeLookup = new TableIdentityLookup<RetroTypeLookupValue>(RetroTypeLookupValue.TABLE, RetroTypeLookupValue.ORDERING));

        #endregion //RetroTypeLookup 
        #region SubstrateMaterialLookup
        private static DefaultLookup<SubstrateMaterialLookupValue> _SubstrateMaterialLookup;
        public static DefaultLookup<SubstrateMaterialLookupValue> SubstrateMaterialLookup => _SubstrateMaterialLookup ?? (_SubstrateMaterialLookup = new DefaultLookup<SubstrateMaterialLookupValue>(SubstrateMaterialLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //SubstrateMaterialLookup 
        #region SupportMaterialLookup
        private static DefaultLookup<SupportMaterialLookupValue> _SupportMaterialLookup;
        public static DefaultLookup<SupportMaterialLookupValue> SupportMaterialLookup => _SupportMaterialLookup ?? (_SupportMaterialLookup = new DefaultLookup<SupportMaterialLookupValue>(SupportMaterialLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //SupportMaterialLookup 
        #region SupportTypeLookup
        private static DefaultLookup<SupportTypeLookupValue> _SupportTypeLookup;
        public static DefaultLookup<SupportTypeLookupValue> SupportTypeLookup => _SupportTypeLookup ?? (_SupportTypeLookup = new DefaultLookup<SupportTypeLookupValue>(SupportTypeLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //SupportTypeLookup 
        #region WorkReasonLookup
        private static DefaultLookup<WorkReasonLookupValue> _WorkReasonLookup;
        public static DefaultLookup<WorkReasonLookupValue> WorkReasonLookup => _WorkReasonLookup ?? (_WorkReasonLookup = new DefaultLookup<WorkReasonLookupValue>(WorkReasonLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        #endregion //WorkReasonLookup 
        #region WorkTypeLookup
        private static DefaultLookup<WorkTypeLookupValue> _WorkTypeLookup;
        public static DefaultLookup<WorkTypeLookupValue> WorkTypeLookup => _WorkTypeLookup ?? (_WorkTypeLookup = new DefaultLookup<WorkTypeLookupValue>(WorkTypeLookupValue.TABLE, " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));
        #endregion //WorkTypeLookup 
        #endregion //Specific Lookup Types

        #region ILookupManager Implementation
        /// <summary>
        /// The module name is the constant "Sign", paired with RoadsoftModuleType.Sign below.
        /// </summary>
        public string Name => _NAME;

        public RoadsoftModuleType ModuleType => RoadsoftModuleType.Sign;

        const string _NAME = "Sign";

        public static ILookupManager Instance()
        {
            // The first call creates the single instance and later calls return it, so callers
            // holding the interface all share the same static collections.
            return _Instance ?? (_Instance = new Lookups());
        }

        /// <summary>
        /// Matching uses exact type equality, so a subclass of a listed value type falls through to
        /// the exception. Reading each property inside builds that collection if it was not yet
        /// loaded. For example, passing typeof(WorkTypeLookupValue) builds WorkTypeLookup on first
        /// use and returns its items as an object array.
        /// </summary>
        public static object[] FindValuesByType(Type type)
        {
            if (type == typeof(BackgroundMaterialLookupValue)) return BackgroundMaterialLookup.ToArray();
            if (type == typeof(SupportTypeLookupValue)) return SupportTypeLookup.ToArray();
            if (type == typeof(BaseTypeLookupValue)) return BaseTypeLookup.ToArray();
            if (type == typeof(LegendMaterialLookupValue)) return LegendMaterialLookup.ToArray();
            if (type == typeof(LocaleTypeLookupValue)) return LocaleTypeLookup.ToArray();
            if (type == typeof(RetroTypeLookupValue)) return RetroTypeLookup.ToArray();
            if (type == typeof(SubstrateMaterialLookupValue)) return SubstrateMaterialLookup.ToArray();
            if (type == typeof(SupportMaterialLookupValue)) return SupportMaterialLookup.ToArray();
            if (type == typeof(WorkReasonLookupValue)) return WorkReasonLookup.ToArray();
            if (type == typeof(WorkTypeLookupValue)) return WorkTypeLookup.ToArray();
            // Any type not listed above throws, so a new lookup type needs its own line here as
            // well as in RefreshLookups.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Explicit interface member that forwards to the static method, so access through
        /// Instance() and direct static calls give the same result.
        /// </summary>
        object[] ILookupManager.FindValuesByType(Type type)
        {
            return FindValuesByType(type);
        }
        #endregion //ILookupManager Implementation

        /// <summary>
        /// Only fields that are already non-null are refreshed. A collection that has never been
        /// read stays unbuilt and loads current data when it is first read.
        /// </summary>
        public static void RefreshLookups()
        {
            if (_BackgroundMaterialLookup!=null) _BackgroundMaterialLookup.Refresh();
            if (_BaseTypeLookup!=null) _BaseTypeLookup.Refresh();
            if (_LegendMaterialLookup!=null) _LegendMaterialLookup.Refresh();
            if (_LocaleTypeLookup!=null) _LocaleTypeLookup.Refresh();
            if (_RetroTypeLookup!=null) _RetroTypeLookup.Refresh();
            if (_SubstrateMaterialLookup!=null) _SubstrateMaterialLookup.Refresh();
            if (_SupportMaterialLookup!=null) _SupportMaterialLookup.Refresh();
            if (_SupportTypeLookup!=null) _SupportTypeLookup.Refresh();
            if (_WorkReasonLookup!=null) _WorkReasonLookup.Refresh();
            if (_WorkTypeLookup!=null) _WorkTypeLookup.Refresh();
        }
    }
}
