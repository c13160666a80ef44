/*
 * Serves the driveway module's four pick lists through ILookupManager. Each list is read from its
 * own table, with the shared ORDER_BY, on first access. Instance() gives callers the one manager
 * object, and FindValuesByType picks a list by the value type a caller asks for.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// The driveway pick lists as lazily created static caches. The culvert end structure and type lists read the
    /// culvert tables, which the driveway module shares.
    /// </summary>
    public class Lookups : ILookupManager
    {
        /// <summary>
        /// Puts 'Undefined' and 'Unknown' after every other description, then sorts by description.
        /// For Gravel, Unknown, Asphalt and Undefined the order is Asphalt, Gravel, Unknown,
        /// Undefined, because Unknown ranks (1,2) and Undefined ranks (2,1).
        /// </summary>
        private const string ORDER_BY = " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]";

        private static ILookupManager _Instance;

        private static DefaultLookup<DriveTypeLookupValue> _DriveTypeLookup;
        private static DefaultLookup<DrivewaySurfaceTypeLookupValue> _DrivewaySurfaceTypeLookup;
        private static DefaultLookup<EndStructureLookupValue> _EndStructureLookup;
        private static DefaultLookup<CulvertTypeLookupValue> _CulvertTypeLookup;

        private Lookups()
        {
            // The constructor is private, so Instance() is the only way to create the object, and
            // it is stored here as the shared instance.
            _Instance = this;
        }

        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.Driveway; }
        }

        [DisplayName("Drive Type")]
        public static DefaultLookup<DriveTypeLookupValue> DriveTypeLookup
        {
            [DebuggerStepThrough]
            get { return _DriveTypeLookup ?? (_DriveTypeLookup = new DefaultLookup<DriveTypeLookupValue>(DriveTypeLookupValue.TABLE, ORDER_BY)); }
        }

        [DisplayName("Driveway Surface Type")]
        public static DefaultLookup<DrivewaySurfaceTypeLookupValue> DrivewaySurfaceTypeLookup
        {
            [DebuggerStepThrough]
            get { return _DrivewaySurfaceTypeLookup ?? (_DrivewaySurfaceTypeLookup = new DefaultLookup<DrivewaySurfaceTypeLookupValue>(DrivewaySurfaceTypeLookupValue.TABLE, ORDER_BY)); }
        }

        [DisplayName("Culvert End Structure")]
        public static DefaultLookup<EndStructureLookupValue> EndStructureLookup
        {
            [DebuggerStepThrough]
            get { return _EndStructureLookup ?? (_EndStructureLookup = new DefaultLookup<EndStructureLookupValue>(EndStructureLookupValue.TABLE, ORDER_BY)); }
        }

        [DisplayName("Culvert Type")]
        public static DefaultLookup<CulvertTypeLookupValue> CulvertTypeLookup
        {
            [DebuggerStepThrough]
            get { return _CulvertTypeLookup ?? (_CulvertTypeLookup = new DefaultLookup<CulvertTypeLookupValue>(CulvertTypeLookupValue.TABLE, ORDER_BY)); }
        }

        public static ILookupManager Instance()
        {
            // Creates the manager on the first call and returns the stored object after that.
            return _Instance ?? (_Instance = new Lookups());
        }

        public object[] FindValuesByType(System.Type type)
        {
            if (type == typeof(DriveTypeLookupValue))
                return DriveTypeLookup.ToArray();
            if (type == typeof(DrivewaySurfaceTypeLookupValue))
                return DrivewaySurfaceTypeLookup.ToArray();
            if (type == typeof(EndStructureLookupValue))
                return EndStructureLookup.ToArray();
            if (type == typeof(CulvertTypeLookupValue))
                return CulvertTypeLookup.ToArray();

            // Any type other than the four lookup value types above throws.
            throw new System.NotImplementedException();
        }
    }
}
