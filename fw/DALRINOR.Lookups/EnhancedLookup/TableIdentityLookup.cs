using System.ComponentModel;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>Row of an ID/Abbreviation/Description table whose ID the database assigns.</summary>
    public class TableIdentityLookupValue : EnhancedLookupValue
    {
        public TableIdentityLookupValue(int id, string description)
            : this(id, string.Empty, description)
        {
        }

        public TableIdentityLookupValue(int id, string abbreviation, string description)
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
    /// All rows of an ID/Abbreviation/Description table in the given ORDER BY order, loaded from the open database
    /// (<see cref="LookupDataLayer.Current"/>) and stored through its TableIdentityLookup DAL.
    /// </summary>
    public class TableIdentityLookup<T> : EnhancedLookup<T> where T : TableIdentityLookupValue
    {
        private readonly string _Table;

        public TableIdentityLookup(string table, string ordering)
            : base("SELECT ID, Abbreviation, Description FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            value.ID = LookupDataLayer.Current.TableIdentityLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.TableIdentityLookup.Update(value);
        }

        public override void Delete(T value)
        {
            LookupDataLayer.Current.TableIdentityLookup.Delete(value);
            Refresh();
        }
    }
}
