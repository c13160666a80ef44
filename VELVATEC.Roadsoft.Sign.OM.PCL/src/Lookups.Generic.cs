using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// The user-defined ("generic") lookups of signs and supports.
    /// </summary>
    public partial class Lookups
    {
        /// <summary>
        /// Sorts by Description but moves 'Undefined' and 'Unknown' after every other value. The
        /// keys are others (1,1), then 'Unknown' (1,2), then 'Undefined' (2,1), so a list of
        /// 'Bolt', 'Undefined', 'Unknown', 'Anchor' reads Anchor, Bolt, Unknown, Undefined.
        /// </summary>
        private const string ORDER_BY_DESCRIPTION = " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]";

        private static DefaultLookup<SignGeneric1LookupValue> _SignGeneric1Lookup;
        /// <summary>
        /// Built on first read and kept in a static field. All eight lookups share this ordering,
        /// so changing ORDER_BY_DESCRIPTION changes them all.
        /// </summary>
        public static DefaultLookup<SignGeneric1LookupValue> SignGeneric1Lookup => _SignGeneric1Lookup ?? (_SignGeneric1Lookup = new DefaultLookup<SignGeneric1LookupValue>(SignGeneric1LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SignGeneric2LookupValue> _SignGeneric2Lookup;
        public static DefaultLookup<SignGeneric2LookupValue> SignGeneric2Lookup => _SignGeneric2Lookup ?? (_SignGeneric2Lookup = new DefaultLookup<SignGeneric2LookupValue>(SignGeneric2LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SignGeneric3LookupValue> _SignGeneric3Lookup;
        public static DefaultLookup<SignGeneric3LookupValue> SignGeneric3Lookup => _SignGeneric3Lookup ?? (_SignGeneric3Lookup = new DefaultLookup<SignGeneric3LookupValue>(SignGeneric3LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SignGeneric4LookupValue> _SignGeneric4Lookup;
        public static DefaultLookup<SignGeneric4LookupValue> SignGeneric4Lookup => _SignGeneric4Lookup ?? (_SignGeneric4Lookup = new DefaultLookup<SignGeneric4LookupValue>(SignGeneric4LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SuppGeneric1LookupValue> _SuppGeneric1Lookup;
        public static DefaultLookup<SuppGeneric1LookupValue> SuppGeneric1Lookup => _SuppGeneric1Lookup ?? (_SuppGeneric1Lookup = new DefaultLookup<SuppGeneric1LookupValue>(SuppGeneric1LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SuppGeneric2LookupValue> _SuppGeneric2Lookup;
        public static DefaultLookup<SuppGeneric2LookupValue> SuppGeneric2Lookup => _SuppGeneric2Lookup ?? (_SuppGeneric2Lookup = new DefaultLookup<SuppGeneric2LookupValue>(SuppGeneric2LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SuppGeneric3LookupValue> _SuppGeneric3Lookup;
        public static DefaultLookup<SuppGeneric3LookupValue> SuppGeneric3Lookup => _SuppGeneric3Lookup ?? (_SuppGeneric3Lookup = new DefaultLookup<SuppGeneric3LookupValue>(SuppGeneric3LookupValue.TABLE, ORDER_BY_DESCRIPTION));

        private static DefaultLookup<SuppGeneric4LookupValue> _SuppGeneric4Lookup;
        public static DefaultLookup<SuppGeneric4LookupValue> SuppGeneric4Lookup => _SuppGeneric4Lookup ?? (_SuppGeneric4Lookup = new DefaultLookup<SuppGeneric4LookupValue>(SuppGeneric4LookupValue.TABLE, ORDER_BY_DESCRIPTION));
    }
}
