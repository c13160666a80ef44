using System;
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.Utils;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// A lookup the user can edit: the query is the SELECT followed by its ORDER BY clause. Subclasses that store
    /// values override Create, Update and Delete; the defaults refuse to change the table.
    /// </summary>
    public abstract class EnhancedLookup<T> : Lookup<T>, IEnhancedLookup<EnhancedLookupValue> where T : EnhancedLookupValue
    {
        private T _Default;

        protected EnhancedLookup(string sql, string ordering, IDBConnectionProvider connectionProvider)
            : base(sql + ordering, connectionProvider)
        {
        }

        public bool IsEditable { get; set; } = true;

        public string LookupName { get; set; } = string.Empty;

        public abstract string Table { get; }

        /// <summary>Stores a new value and returns it carrying its new ID.</summary>
        public virtual T Create(ref T value)
        {
            throw new NotSupportedException("Values cannot be added to " + Table + ".");
        }

        public virtual void Update(T value)
        {
            throw new NotSupportedException("Values of " + Table + " cannot be changed.");
        }

        public virtual void Delete(T value)
        {
            throw new NotSupportedException("Values cannot be removed from " + Table + ".");
        }

        /// <summary>
        /// The unsaved value a new row starts from, built with <typeparamref name="T"/>'s parameterless constructor.
        /// The same instance is returned until it is created, so a caller can tell an untouched default from a stored
        /// value by reference.
        /// </summary>
        public virtual T Default()
        {
            return _Default ?? (_Default = (T)Activator.CreateInstance(typeof(T), true));
        }

        public virtual bool LookupValueInUse(EnhancedLookupValue value)
        {
            return value.IsInUse();
        }

        public EnhancedLookupValue CreateOrUpdate(ref EnhancedLookupValue value)
        {
            T typed = (T)value;
            if (typed.ID == EnhancedLookupValue.DefaultID)
            {
                if (ReferenceEquals(typed, _Default))
                {
                    _Default = null;
                }
                typed = Create(ref typed) ?? typed;
            }
            else
            {
                Update(typed);
            }
            Refresh();
            value = GetByID(typed.ID) ?? typed;
            return value;
        }

        EnhancedLookupValue[] IEnhancedLookup<EnhancedLookupValue>.ToArray()
        {
            return ToArray();
        }

        EnhancedLookupValue IEnhancedLookup<EnhancedLookupValue>.Default()
        {
            return Default();
        }

        void IEnhancedLookup<EnhancedLookupValue>.Delete(EnhancedLookupValue value)
        {
            Delete((T)value);
        }

        IEnumerable<EnhancedLookupValue> IEnhancedLookup.Where(Func<EnhancedLookupValue, bool> predicate)
        {
            return Enumerable.Where<EnhancedLookupValue>(this, predicate);
        }
    }
}
