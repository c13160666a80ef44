using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>
    /// All rows of a Code/Description/Inactive table in the given ORDER BY order, loaded from the open database
    /// (<see cref="LookupDataLayer.Current"/>) and stored through its InactiveLookup DAL.
    /// </summary>
    public class InactiveLookup<T> : EnhancedLookup<T> where T : InactiveLookupValue
    {
        private readonly string _Table;

        public InactiveLookup(string table, string ordering)
            : base("SELECT Code, Description, Inactive FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            value.ID = LookupDataLayer.Current.InactiveLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.InactiveLookup.Update(value);
        }

        public override void Delete(T value)
        {
            LookupDataLayer.Current.InactiveLookup.Delete(value);
            Refresh();
        }
    }
}
