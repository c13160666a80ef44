/*
 * Serves the culvert pick lists. Each list is created on its first read, either from its zlkCULV_
 * table or by its own lookup class, and is then kept in a static field, so every caller and the
 * single ILookupManager share one list per table. Instance() hands out the manager, whose
 * FindValuesByType maps a value type to an array copy of the matching list. RefreshLookups reloads
 * only the lists already created, leaving unread ones unloaded.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    using System.ComponentModel;
    using System.Diagnostics;
    using VELVATEC.Roadsoft.Shared.EnhancedLookup;
    using DALRINOR.Roadsoft.Shared.PCL;
    using System.ComponentModel.DataAnnotations;
    using static VELVATEC.Roadsoft.Culvert.OM.PCL.DAL;
    using DALRINOR.Common.DB.PCL;
    using System.Linq;

    /// <summary>
    /// Holds the culvert pick lists as lazily created static caches, so every caller shares one
    /// list per table.
    /// </summary>
    public class Lookups : ILookupManager
    {
        /// <summary>
        /// Holds the one manager that Instance() returns. The private constructor also assigns it,
        /// so only code inside this class can create another instance.
        /// </summary>
        private static ILookupManager _Instance;

        /// <summary>
        /// Each cache field stays null until its property is first read, and RefreshLookups relies
        /// on that null to skip lists that were never loaded.
        /// </summary>
        private static DefaultLookup<ActivityLookupValue> _ActivityLookup;
        private static DefaultLookup<ActivityTypeLookupValue> _ActivityTypeLookup;
        private static DefaultLookup<CulvertTypeLookupValue> _CulvertTypeLookup;
        private static DefaultLookup<EndStructureLookupValue> _EndStructureLookup;
        private static DefaultLookup<MaterialSubtypeLookupValue> _MaterialSubtypeLookup;
        private static OwnershipLookup _OwnershipLookup;
        private static TownshipLookup _TownshipLookup;
        private static PhotoLocationLookup _PhotoLocationLookup;
        private static DefaultLookup<OutletTypeLookupValue> _OutletTypeLookup;
        private static DefaultLookup<ShapeLookupValue> _ShapeLookup;        
        private static WaterwayLookup _WaterwayLookup;
        private static DefaultLookup<WorkAuthorizationLookupValue> _WorkAuthorizationLookup;

        /// <summary>
        /// The private constructor also stores itself, so Instance() keeps returning the first
        /// manager.
        /// </summary>
        private Lookups()
        {
            _Instance = this;
        }

        /// <summary>
        /// Fixed identity of this manager; the value never depends on instance state.
        /// </summary>
        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.Culvert; }
        }

        public string Name
        {
            get { return "Culvert"; }
        }

        /// <summary>
        /// Each DefaultLookup sorts 'Undefined' and 'Unknown' to the end, then the rest by
        /// description. With 'Unknown', 'Culvert', 'Undefined', the order is 'Culvert', 'Unknown',
        /// 'Undefined': the two CASE keys rank 'Unknown' as (1,2) and 'Undefined' as (2,1).
        /// </summary>
        [DisplayName("Culvert Activity")]
        public static DefaultLookup<ActivityLookupValue> ActivityLookup
        {
            // The getters are skipped when stepping in the debugger; the first read creates the
            // list and later reads return the same object.
            [DebuggerStepThrough]
            get { return _ActivityLookup ?? (_ActivityLookup = new ActivityLookup("zlkCULV_Activity", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        /// <summary>
        /// Built as an ActivityTypeLookup but held and exposed as DefaultLookup, with the same
        /// ORDER BY that puts Unknown and Undefined last as the activity list.
        /// </summary>
        [DisplayName("Culvert Activity Type")]
        public static DefaultLookup<ActivityTypeLookupValue> ActivityTypeLookup
        {
            [DebuggerStepThrough]
            get { return _ActivityTypeLookup ?? (_ActivityTypeLookup = new ActivityTypeLookup("zlkCULV_ActivityType", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        /// <summary>
        /// Browsable(false) hides this list from property grids. Its values are the driveway
        /// model's CulvertTypeLookupValue through the global alias, read from zlkCULV_Type.
        /// </summary>
        [Browsable(false)]
        [DisplayName("Material Type")]
        public static DefaultLookup<CulvertTypeLookupValue> CulvertTypeLookup
        {
            [DebuggerStepThrough]
            get { return _CulvertTypeLookup ?? (_CulvertTypeLookup = new CulvertTypeLookup("zlkCULV_Type", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        [DisplayName("Culvert End Structure")]
        public static DefaultLookup<EndStructureLookupValue> EndStructureLookup
        {
            // End structures use the plain DefaultLookup with no subclass, so the table name and
            // ORDER BY text passed here fully define the list.
            [DebuggerStepThrough]
            get { return _EndStructureLookup ?? (_EndStructureLookup = new DefaultLookup<EndStructureLookupValue>("zlkCULV_EndStructure", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        [DisplayName("Material Subtype")]
        public static DefaultLookup<MaterialSubtypeLookupValue> MaterialSubtypeLookup
        {
            [DebuggerStepThrough]
            get { return _MaterialSubtypeLookup ?? (_MaterialSubtypeLookup = new DefaultLookup<MaterialSubtypeLookupValue>("zlkCULV_MaterialSubType", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        /// <summary>
        /// Marked both Editable(false) and Browsable(false), so attribute-driven editors neither
        /// show nor edit this list.
        /// </summary>
        [EditableAttribute(false)]
        [Browsable(false)]
        public static DefaultLookup<OutletTypeLookupValue> OutletTypeLookup
        {
            [DebuggerStepThrough]
            get { return _OutletTypeLookup ?? (_OutletTypeLookup = new DefaultLookup<OutletTypeLookupValue>("zlkCULV_OutletType", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        /// <summary>
        /// No table or ordering is passed here; OwnershipLookup chooses both. RefreshLookups never
        /// reloads this list, so once created it keeps its first contents.
        /// </summary>
        public static OwnershipLookup OwnershipLookup
        {
            [DebuggerStepThrough]
            get { return _OwnershipLookup ?? (_OwnershipLookup = new OwnershipLookup()); }
        }

        /// <summary>
        /// Unlike the ownership and township lists, this parameterless lookup is reloaded by
        /// RefreshLookups and is matched by FindValuesByType.
        /// </summary>
        public static PhotoLocationLookup PhotoLocationLookup
        {
            [DebuggerStepThrough]
            get { return _PhotoLocationLookup ?? (_PhotoLocationLookup = new PhotoLocationLookup()); }
        }

        [DisplayName("Culvert Shape")]
        [Browsable(false)]
        public static DefaultLookup<ShapeLookupValue> ShapeLookup
        {
            [DebuggerStepThrough]
            get { return _ShapeLookup ?? (_ShapeLookup = new DefaultLookup<ShapeLookupValue>("zlkCULV_Shape", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        /// <summary>
        /// The property is spelled TownShipLookup while its field is _TownshipLookup. Like
        /// ownership, this list is neither refreshed by RefreshLookups nor matched by
        /// FindValuesByType.
        /// </summary>
        public static TownshipLookup TownShipLookup
        {
            [DebuggerStepThrough]
            get { return _TownshipLookup ?? (_TownshipLookup = new TownshipLookup()); }
        }

        /// <summary>
        /// The Waterway class adds, renames and deletes waterways through the DAL, not through this
        /// list. Calling RefreshLookups afterwards reloads this list if it has already been
        /// created.
        /// </summary>
        public static WaterwayLookup WaterwayLookup
        {
            [DebuggerStepThrough]
            get { return _WaterwayLookup ?? (_WaterwayLookup = new WaterwayLookup()); }
        }

        [DisplayName("Culvert Work Authorization")]
        public static DefaultLookup<WorkAuthorizationLookupValue> WorkAuthorizationLookup
        {
            [DebuggerStepThrough]
            get { return _WorkAuthorizationLookup ?? (_WorkAuthorizationLookup = new WorkAuthorizationLookup("zlkCULV_WorkAuthorization", " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]")); }
        }

        public static ILookupManager Instance()
        {
            // The first call runs the constructor, which stores the manager, and this assignment
            // stores that same object again. Every later call returns it unchanged.
            return _Instance ?? (_Instance = new Lookups());
        }

        /// <summary>
        /// Only lists already created are refreshed; the null check keeps this from loading the
        /// ones never read. Culvert type, shape, ownership and township lists are not refreshed
        /// here.
        /// </summary>
        public static void RefreshLookups()
        {
            // Each list is refreshed on its existing object, so references that callers already
            // hold stay the same objects.
            _ActivityLookup?.Refresh();
            _ActivityTypeLookup?.Refresh();            
            _MaterialSubtypeLookup?.Refresh();
            _EndStructureLookup?.Refresh();
            _PhotoLocationLookup?.Refresh();
            _OutletTypeLookup?.Refresh();
            _WaterwayLookup?.Refresh();
            _WorkAuthorizationLookup?.Refresh();
        }

        /// <summary>
        /// Returns a snapshot array of the list for the given value type. Ownership and township
        /// types are not matched and, like any other type, throw NotImplementedException.
        /// </summary>
        public object[] FindValuesByType(System.Type type)
        {
            // Types are matched by exact equality, so a subclass of a listed value type falls
            // through to the exception. Reading the property here creates the list if it has not
            // been read yet.
            if (type == typeof(ActivityLookupValue))
                return ActivityLookup.ToArray();
            if (type == typeof(ActivityTypeLookupValue))
                return ActivityTypeLookup.ToArray();
            // Through the global alias this is the driveway model's culvert-type class, and it
            // maps to this culvert list.
            if (type == typeof(CulvertTypeLookupValue))
                return CulvertTypeLookup.ToArray();
            if (type == typeof(EndStructureLookupValue))
                return EndStructureLookup.ToArray();
            if (type == typeof(MaterialSubtypeLookupValue))
                return MaterialSubtypeLookup.ToArray();
            if (type == typeof(OutletTypeLookupValue))
                return OutletTypeLookup.ToArray();
            if (type == typeof(PhotoLocationLookupValue))
                return PhotoLocationLookup.ToArray();
            if (type == typeof(ShapeLookupValue))
                return ShapeLookup.ToArray();
            if (type == typeof(WaterwayLookupValue))
                return WaterwayLookup.ToArray();
            if (type == typeof(WorkAuthorizationLookupValue))
                return WorkAuthorizationLookup.ToArray();

            // Reached for any type not matched above, including a null type.
            throw new System.NotImplementedException();
        }
    }
}
