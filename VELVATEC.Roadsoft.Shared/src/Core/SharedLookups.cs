using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>A work order status (row of zlkWO_Status).</summary>
    public class StatusLookupValue : DefaultLookupValue
    {
        public StatusLookupValue() { }
        public StatusLookupValue(int id, string abbreviation, string description) : base(id, abbreviation, description) { }
    }

    /// <summary>A work order priority (row of zlkWO_Priority).</summary>
    public class PriorityLookupValue : DefaultLookupValue
    {
        public PriorityLookupValue() { }
        public PriorityLookupValue(int id, string abbreviation, string description) : base(id, abbreviation, description) { }
    }

    /// <summary>A national functional classification of a road (row of zlkROAD_FunctionClass).</summary>
    public class NFCLookupValue : DefaultLookupValue
    {
        public NFCLookupValue() { }
        public NFCLookupValue(int id, string abbreviation, string description) : base(id, abbreviation, description) { }
    }

    /// <summary>
    /// The lookups modules share, over the tables of the open database; each is created on first use.
    /// </summary>
    public static class SharedLookups
    {
        private const string ByCode = " ORDER BY [Code]";

        private static DefaultLookup<StatusLookupValue> _StatusLookup;
        private static DefaultLookup<PriorityLookupValue> _PriorityLookup;
        private static DefaultLookup<NFCLookupValue> _NFCLookup;

        public static DefaultLookup<StatusLookupValue> StatusLookup => _StatusLookup ?? (_StatusLookup = new DefaultLookup<StatusLookupValue>("zlkWO_Status", ByCode));
        public static DefaultLookup<PriorityLookupValue> PriorityLookup => _PriorityLookup ?? (_PriorityLookup = new DefaultLookup<PriorityLookupValue>("zlkWO_Priority", ByCode));
        public static DefaultLookup<NFCLookupValue> NFCLookup => _NFCLookup ?? (_NFCLookup = new DefaultLookup<NFCLookupValue>("zlkROAD_FunctionClass", ByCode));
    }
}
