using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>
    /// All rows of a Code/Description/&lt;group column&gt;/Inactive table in the given ORDER BY order, loaded from the
    /// open database (<see cref="LookupDataLayer.Current"/>) and stored through its SubGroupLookup DAL.
    /// </summary>
    public class SubGroupLookup<T> : EnhancedLookup<T> where T : SubGroupLookupValue
    {
        private readonly string _Table;

        public SubGroupLookup(string table, string subGroupColumn, string ordering)
            : base("SELECT Code, Description, " + subGroupColumn + ", Inactive FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            value.ID = LookupDataLayer.Current.SubGroupLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.SubGroupLookup.Update(value);
        }

        public override void Delete(T value)
        {
            LookupDataLayer.Current.SubGroupLookup.Delete(value);
            Refresh();
        }
    }
}
