using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// The rows of a query, loaded when the lookup is built and again on <see cref="Refresh"/>. Each row becomes a
    /// <typeparamref name="T"/> through the public constructor with the most parameters (at most one per column) whose
    /// parameters, in column order, can take the columns' values; values are converted to the parameter types and
    /// NULL gives the type's default.
    /// </summary>
    public class Lookup<T> : BindingList<T> where T : LookupValue
    {
        private readonly string _Sql;
        private readonly IDBConnectionProvider _ConnectionProvider;

        public Lookup(string sql, IDBConnectionProvider connectionProvider)
        {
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

        /// <summary>Replaces the values by the query's current rows, raising a single reset notification.</summary>
        public virtual void Refresh()
        {
            IDBConnectionProvider connectionProvider = ConnectionProvider;
            if (connectionProvider == null)
            {
                throw new InvalidOperationException(GetType().Name + " has no database to load from.");
            }
            using (DataTable table = DALUtils.Inline.GetDataTable(connectionProvider, _Sql))
            {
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
