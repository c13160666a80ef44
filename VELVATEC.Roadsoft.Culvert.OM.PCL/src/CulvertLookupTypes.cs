using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    // The lookup lists of Lookups under the names the culvert forms cast them to.
    public class ActivityLookup : DefaultLookup<ActivityLookupValue>
    {
        public ActivityLookup(string table, string ordering) : base(table, ordering) { }
    }

    public class ActivityTypeLookup : DefaultLookup<ActivityTypeLookupValue>
    {
        public ActivityTypeLookup(string table, string ordering) : base(table, ordering) { }
    }

    public class CulvertTypeLookup : DefaultLookup<CulvertTypeLookupValue>
    {
        public CulvertTypeLookup(string table, string ordering) : base(table, ordering) { }
    }

    public class WorkAuthorizationLookup : DefaultLookup<WorkAuthorizationLookupValue>
    {
        public WorkAuthorizationLookup(string table, string ordering) : base(table, ordering) { }
    }

    /// <summary>
    /// The culvert type a reset of the scheduled culvert type goes back to (code 0, no type).
    /// </summary>
    public enum CulvertTypeLookupResetToValues
    {
        Unknown = 0
    }
}
