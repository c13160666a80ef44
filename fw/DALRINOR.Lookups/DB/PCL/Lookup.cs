using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// The rows of a query, loaded when the lookup is built and again on <see cref="Refresh"/>. Each row becomes a
    /// <typeparamref name="T"/> through the public constructor with the most parameters (at most one per column) whose
    /// parameters, in column order, can take the columns' values; values are converted to the parameter types and
    /// NULL gives the type's default. A lookup shows the open database (<see cref="LookupDataLayer.Current"/>): read after
    /// another one has opened, it first reloads from that one.
    /// </summary>
    public class Lookup<T> : BindingList<T> where T : LookupValue
    {
        private readonly string _Sql;
        private IDBConnectionProvider _ConnectionProvider;
        private string _Database;
        private bool _Following;

        public Lookup(string sql, IDBConnectionProvider connectionProvider)
            : base(new Rows())
        {
            ((Rows)Items).Lookup = this;
            _Sql = sql;
            _ConnectionProvider = connectionProvider;
            Refresh();
        }

        public virtual IDBConnectionProvider ConnectionProvider => _ConnectionProvider;

        /// <summary>The value with the given ID, or null.</summary>
        public T GetByID(int id)
        {
            foreach (T value in this)
            {
                if (value.ID == id)
                {
                    return value;
                }
            }
            return null;
        }

        public T[] ToArray()
        {
            T[] values = new T[Count];
            CopyTo(values, 0);
            return values;
        }

        /// <summary>Replaces the values by the query's current rows in the open database, raising a single reset notification.</summary>
        public virtual void Refresh()
        {
            MoveToOpenDatabase();
            IDBConnectionProvider connectionProvider = ConnectionProvider;
            if (connectionProvider == null)
            {
                throw new InvalidOperationException(GetType().Name + " has no database to load from.");
            }
            using (DataTable table = DALUtils.Inline.GetDataTable(connectionProvider, _Sql))
            {
                _Database = connectionProvider.Database;
                ConstructorInfo constructor = FindConstructor(table.Columns);
                ParameterInfo[] parameters = constructor.GetParameters();
                bool raise = RaiseListChangedEvents;
                RaiseListChangedEvents = false;
                try
                {
                    Clear();
                    foreach (DataRow row in table.Rows)
                    {
                        object[] arguments = new object[parameters.Length];
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            arguments[i] = ConvertColumn(row[i], parameters[i].ParameterType);
                        }
                        Add((T)constructor.Invoke(arguments));
                    }
                }
                finally
                {
                    RaiseListChangedEvents = raise;
                }
            }
            ResetBindings();
        }

        /// <summary>
        /// The open database when the rows were loaded from another one, else null; a lookup built on a connection then
        /// moves onto the open database's.
        /// </summary>
        private IDBConnectionProvider MoveToOpenDatabase()
        {
            IDBConnectionProvider open = LookupDataLayer.OpenDatabase;
            if (_Database == null || open == null || string.Equals(_Database, open.Database, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (_ConnectionProvider != null)
            {
                _ConnectionProvider = open;
            }
            return open;
        }

        /// <summary>
        /// Rows loaded from another database than the open one are reloaded from the open one through the lookup's own
        /// Refresh (a subclass may hide the base one). A reload that fails (the open database lacks the table) is tried
        /// again at the next read.
        /// </summary>
        private void FollowOpenDatabase()
        {
            IDBConnectionProvider open = _Following ? null : MoveToOpenDatabase();
            if (open == null)
            {
                return;
            }
            _Following = true;
            try
            {
                ((dynamic)this).Refresh();
                _Database = open.Database;
            }
            catch
            {
                _Database = string.Empty;
                throw;
            }
            finally
            {
                _Following = false;
            }
        }

        /// <summary>The lookup's rows: each read first lets the lookup follow the open database.</summary>
        private sealed class Rows : IList<T>
        {
            private readonly List<T> _Rows = new List<T>();

            public Lookup<T> Lookup { private get; set; }

            private List<T> Current
            {
                get
                {
                    Lookup?.FollowOpenDatabase();
                    return _Rows;
                }
            }

            public T this[int index] { get => Current[index]; set => _Rows[index] = value; }

            public int Count => Current.Count;

            public bool IsReadOnly => false;

            public void Add(T item) => _Rows.Add(item);

            public void Insert(int index, T item) => _Rows.Insert(index, item);

            public bool Remove(T item) => _Rows.Remove(item);

            public void RemoveAt(int index) => _Rows.RemoveAt(index);

            public void Clear() => _Rows.Clear();

            public bool Contains(T item) => Current.Contains(item);

            public int IndexOf(T item) => Current.IndexOf(item);

            public void CopyTo(T[] array, int arrayIndex) => Current.CopyTo(array, arrayIndex);

            public IEnumerator<T> GetEnumerator() => Current.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private static ConstructorInfo FindConstructor(DataColumnCollection columns)
        {
            ConstructorInfo constructor = typeof(T).GetConstructors()
                .Where(c => Accepts(c.GetParameters(), columns))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
            {
                throw new InvalidOperationException(typeof(T).Name + " has no public constructor taking the first columns of the lookup query.");
            }
            return constructor;
        }

        private static bool Accepts(ParameterInfo[] parameters, DataColumnCollection columns)
        {
            if (parameters.Length > columns.Count)
            {
                return false;
            }
            for (int i = 0; i < parameters.Length; i++)
            {
                Type target = Nullable.GetUnderlyingType(parameters[i].ParameterType) ?? parameters[i].ParameterType;
                Type column = columns[i].DataType;
                bool simple = target.IsPrimitive || target.IsEnum || target == typeof(string) || target == typeof(decimal)
                              || target == typeof(DateTime);
                if (!target.IsAssignableFrom(column)
                    && !(simple && (column == typeof(object) || typeof(IConvertible).IsAssignableFrom(column))))
                {
                    return false;
                }
            }
            return true;
        }

        private static object ConvertColumn(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
            {
                return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            }
            if (target.IsInstanceOfType(value))
            {
                return value;
            }
            if (target.IsEnum)
            {
                return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (target == typeof(bool) && value is string text && long.TryParse(text, out long number))
            {
                return number != 0;
            }
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
