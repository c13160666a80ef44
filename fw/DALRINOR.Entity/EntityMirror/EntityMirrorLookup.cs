using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// A lookup value stored as an entity of its own table ([Table] on the derived class): ID, Name, Abbreviation,
    /// Description and UserDefined are its columns.
    /// </summary>
    public abstract class EntityMirrorLookupValue<T> : EnhancedLookupValue where T : EntityMirrorLookupValue<T>, new()
    {
        private IEnhancedLookup _Lookup;

        [Browsable(false)]
        public IDBSet DBSet { get; internal set; }

        [Browsable(false)]
        public override IEnhancedLookup Lookup => _Lookup;

        [Browsable(false)]
        public override string Table => DBSet?.EntityInitializer.TableKey;

        /// <summary>
        /// Every value handed out by this lookup must pass through here, or its Lookup is null and
        /// its Table cannot be resolved.
        /// </summary>
        internal void AttachTo(IEnhancedLookup lookup, IDBSet dbSet)
        {
            _Lookup = lookup;
            DBSet = dbSet;
        }
    }

    /// <summary>
    /// The values of an entity-mirror lookup table, loaded through its DBSet and edited in place.
    /// </summary>
    public class EntityMirrorLookup<T> : IEnhancedLookup<EnhancedLookupValue>, IEnumerable<T> where T : EntityMirrorLookupValue<T>, new()
    {
        private readonly DBSet<T> _DBSet;
        private List<T> _Values;

        public EntityMirrorLookup(DBSet<T> dbSet)
        {
            _DBSet = dbSet;
        }

        public bool IsEditable { get; set; } = true;

        public string LookupName => typeof(T).GetTypeInfo().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? _DBSet.EntityInitializer.Table.Name;

        public string Table => _DBSet.EntityInitializer.TableKey;

        public IDBConnectionProvider ConnectionProvider => _DBSet.ConnectionProvider;

        private List<T> Values
        {
            get
            {
                // Loaded on first use only; after that the list changes only when Refresh runs.
                if (_Values == null)
                    Refresh();
                return _Values;
            }
        }

        public T GetByID(int id) => Values.FirstOrDefault(v => v.ID == id);

        public void Refresh()
        {
            // Every value is attached before the new list replaces the old one, so a reader never
            // gets an unattached value.
            var values = _DBSet.Retrieve().ToList();
            foreach (var value in values)
                value.AttachTo(this, _DBSet);
            _Values = values;
        }

        /// <summary>
        /// ToList runs the predicate now, against the list as it stands at the call.
        /// </summary>
        public IEnumerable<EnhancedLookupValue> Where(Func<EnhancedLookupValue, bool> predicate) => Values.Where(predicate).ToList();

        public EnhancedLookupValue[] ToArray() => Values.Cast<EnhancedLookupValue>().ToArray();

        public EnhancedLookupValue Default()
        {
            var value = new T { ID = EnhancedLookupValue.DefaultID, UserDefined = true };
            value.AttachTo(this, _DBSet);
            return value;
        }

        public EnhancedLookupValue CreateOrUpdate(ref EnhancedLookupValue value)
        {
            var stored = (T)value;
            // The placeholder key is turned into 0 so that Save treats the value as new rather
            // than searching for the placeholder.
            if (stored.ID == EnhancedLookupValue.DefaultID)
                stored.ID = 0;
            _DBSet.Save(stored);
            Refresh();
            // The caller's reference is swapped for the reloaded, attached instance. It becomes
            // null if the saved ID is not among the retrieved values.
            value = GetByID(stored.ID);
            return value;
        }

        public void Delete(EnhancedLookupValue value)
        {
            _DBSet.Delete((T)value);
            Refresh();
        }

        public bool LookupValueInUse(EnhancedLookupValue value) => value.IsInUse();

        public IEnumerator<T> GetEnumerator() => Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => LookupName;
    }
}
