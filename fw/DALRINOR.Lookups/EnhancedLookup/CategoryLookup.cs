using System.ComponentModel;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>
    /// Row of a Code/Abbreviation/Description/Category table. Subclasses name their table in _TableName.
    /// </summary>
    public class CategoryLookupValue : EnhancedLookupValue
    {
        protected string _TableName;
        private int _Category;

        /// <summary>
        /// The abbreviation defaults to empty and the category to 0.
        /// </summary>
        public CategoryLookupValue(int id, string description)
            : this(id, string.Empty, description)
        {
        }

        public CategoryLookupValue(int id, string abbreviation, string description)
            : this(id, abbreviation, description, 0)
        {
        }

        public CategoryLookupValue(int id, string abbreviation, string description, int category)
            : base(id, description, abbreviation, description, true)
        {
            _Category = category;
        }

        /// <summary>
        /// This override exists only to hide Name from property browsers.
        /// </summary>
        [Browsable(false)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        public virtual int Category
        {
            get { return _Category; }
            set
            {
                // PropertyChanged is raised only for a real change.
                if (_Category != value)
                {
                    _Category = value;
                    OnPropertyChanged(nameof(Category));
                }
            }
        }

        /// <summary>
        /// Table is null unless the subclass sets _TableName.
        /// </summary>
        public override string Table => _TableName;
    }

    /// <summary>
    /// All rows of a Code/Abbreviation/Description/Category table in the given ORDER BY order, loaded from the open
    /// database (<see cref="LookupDataLayer.Current"/>) and stored through its CategoryLookup DAL.
    /// </summary>
    public class CategoryLookup<T> : EnhancedLookup<T> where T : CategoryLookupValue
    {
        private readonly string _Table;

        /// <summary>
        /// The table name is put into the SELECT text as given. The Code column is read as the ID.
        /// </summary>
        public CategoryLookup(string table, string ordering)
            : base("SELECT Code, Abbreviation, Description, Category FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            // The ID returned by the DAL is written back into the same instance, which is then
            // returned.
            value.ID = LookupDataLayer.Current.CategoryLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.CategoryLookup.Update(value);
        }

        public override void Delete(T value)
        {
            // Only Delete reloads the list afterwards. Created and updated values are not
            // reloaded.
            LookupDataLayer.Current.CategoryLookup.Delete(value);
            Refresh();
        }
    }
}
