using System.ComponentModel;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>
    /// Row of an ID/Abbreviation/Description/Color table; the colour's integer is kept in Multiplier. Subclasses name
    /// their table in _TableName.
    /// </summary>
    public class ColorIntLookupValue : EnhancedLookupValue
    {
        /// <summary>
        /// Subclasses set this. Table returns it and stays null until it is set.
        /// </summary>
        protected string _TableName;
        private int _Multiplier;

        /// <summary>
        /// The abbreviation defaults to empty and the colour to 0.
        /// </summary>
        public ColorIntLookupValue(int id, string description)
            : this(id, string.Empty, description)
        {
        }

        public ColorIntLookupValue(int id, string abbreviation, string description)
            : this(id, abbreviation, description, 0)
        {
        }

        public ColorIntLookupValue(int id, string abbreviation, string description, int color)
            : base(id, description, abbreviation, description, true)
        {
            // The Color column is kept in Multiplier.
            _Multiplier = color;
        }

        [Browsable(false)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// PropertyChanged is raised only when the value changes.
        /// </summary>
        public int Multiplier
        {
            get { return _Multiplier; }
            set
            {
                if (_Multiplier != value)
                {
                    _Multiplier = value;
                    OnPropertyChanged(nameof(Multiplier));
                }
            }
        }

        public override string Table => _TableName;
    }

    /// <summary>
    /// All rows of an ID/Abbreviation/Description/Color table in the given ORDER BY order, loaded from the open
    /// database (<see cref="LookupDataLayer.Current"/>) and stored through its ColorIntLookup DAL.
    /// </summary>
    public class ColorIntLookup<T> : EnhancedLookup<T> where T : ColorIntLookupValue
    {
        private readonly string _Table;

        /// <summary>
        /// Unlike CategoryLookup, this reads an ID column. The table name goes into the SELECT text
        /// as given.
        /// </summary>
        public ColorIntLookup(string table, string ordering)
            : base("SELECT ID, Abbreviation, Description, Color FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            // The ID returned by the DAL is written back into the same instance.
            value.ID = LookupDataLayer.Current.ColorIntLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            LookupDataLayer.Current.ColorIntLookup.Update(value);
        }

        public override void Delete(T value)
        {
            // Only Delete reloads the list afterwards.
            LookupDataLayer.Current.ColorIntLookup.Delete(value);
            Refresh();
        }
    }
}
