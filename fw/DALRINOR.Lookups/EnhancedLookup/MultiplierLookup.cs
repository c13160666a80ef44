using System;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>Generic lookup row that also carries an integer Multiplier.</summary>
    public class MultiplierLookupValue : EnhancedLookupValue
    {
        private int _Multiplier;

        public MultiplierLookupValue(int id, string name, string abbreviation, string description, bool userDefined,
            int multiplier)
            : base(id, name, abbreviation, description, userDefined)
        {
            _Multiplier = multiplier;
        }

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

        /// <summary>
        /// Whether the value may be stored: by default no other value of its lookup has the same name.
        /// </summary>
        public virtual bool IsValid()
        {
            if (Lookup == null)
            {
                return true;
            }
            foreach (EnhancedLookupValue other in Lookup)
            {
                if (other.ID != ID && string.Equals(other.Name, Name, StringComparison.Ordinal))
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// All rows of a generic table with a Multiplier column in the given ORDER BY order, loaded from the open database
    /// (<see cref="LookupDataLayer.Current"/>) and stored through its MultiplierLookup DAL once
    /// <see cref="MultiplierLookupValue.IsValid"/> accepts them.
    /// </summary>
    public class MultiplierLookup<T> : EnhancedLookup<T> where T : MultiplierLookupValue
    {
        private readonly string _Table;

        public MultiplierLookup(string table, string ordering)
            : base("SELECT ID, Name, Abbreviation, Description, UserDefined, Multiplier FROM " + table, ordering, null)
        {
            _Table = table;
        }

        public override IDBConnectionProvider ConnectionProvider => LookupDataLayer.Current.ConnectionProvider;

        public override string Table => _Table;

        public override T Create(ref T value)
        {
            Validate(value);
            value.ID = LookupDataLayer.Current.MultiplierLookup.Create(value);
            return value;
        }

        public override void Update(T value)
        {
            Validate(value);
            LookupDataLayer.Current.MultiplierLookup.Update(value);
        }

        public override void Delete(T value)
        {
            LookupDataLayer.Current.MultiplierLookup.Delete(value);
            Refresh();
        }

        private void Validate(T value)
        {
            if (!value.IsValid())
            {
                throw new InvalidOperationException("'" + (string.IsNullOrEmpty(value.Name) ? value.Description : value.Name)
                                                    + "' clashes with another entry of " + _Table + ".");
            }
        }
    }
}
