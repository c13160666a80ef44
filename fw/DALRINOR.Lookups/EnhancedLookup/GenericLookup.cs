using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>Row of a code table with ID, Name, Abbreviation, Description and UserDefined columns.</summary>
    public class GenericLookupValue : EnhancedLookupValue
    {
        public GenericLookupValue(int id, string name, string abbreviation, string description, bool userDefined)
            : base(id, name, abbreviation, description, userDefined)
        {
        }
    }

    /// <summary>
    /// All rows of an ID/Name/Abbreviation/Description/UserDefined table in the given ORDER BY order, loaded from the
    /// open database (<see cref="LookupDataLayer.Current"/>) and stored through its GenericLookup DAL.
    /// </summary>
    public class GenericLookup<T> : EnhancedLookup<T> where T : GenericLookupValue
    {
        private readonly string _Table;

        public GenericLookup(string table, string ordering)
            : base("SELECT ID, Name, Abbreviation, Description, UserDefined FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            value.ID = LookupDataLayer.Current.GenericLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.GenericLookup.Update(value);
        }

        public override void Delete(T value)
        {
            LookupDataLayer.Current.GenericLookup.Delete(value);
            Refresh();
        }
    }
}
