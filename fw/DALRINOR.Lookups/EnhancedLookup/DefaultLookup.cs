using System.ComponentModel;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>
    /// Row of a code table keyed by Code with Abbreviation and Description columns. The name keeps the description the
    /// row was loaded with.
    /// </summary>
    public class DefaultLookupValue : EnhancedLookupValue
    {
        public DefaultLookupValue()
        {
        }

        public DefaultLookupValue(int id, string description)
            : this(id, string.Empty, description)
        {
        }

        public DefaultLookupValue(int id, string abbreviation, string description)
            : base(id, description, abbreviation, description, true)
        {
        }

        [Browsable(false)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }

    /// <summary>
    /// All rows of a Code/Abbreviation/Description table in the given ORDER BY order, loaded from the open database
    /// (<see cref="LookupDataLayer.Current"/>) and stored through its DefaultLookup DAL.
    /// </summary>
    public class DefaultLookup<T> : EnhancedLookup<T> where T : DefaultLookupValue
    {
        private readonly string _Table;

        public DefaultLookup(string table, string ordering)
            : base("SELECT Code, Abbreviation, Description FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            value.ID = LookupDataLayer.Current.DefaultLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.DefaultLookup.Update(value);
        }

        public override void Delete(T value)
        {
            LookupDataLayer.Current.DefaultLookup.Delete(value);
            Refresh();
        }
    }
}
