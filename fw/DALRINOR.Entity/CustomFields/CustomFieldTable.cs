using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// One editable value shown as a row of a property list.
    /// </summary>
    public abstract class PropertyInstanceBase : INotifyPropertyChanged
    {
        public abstract string Label { get; }
        public abstract Type ValueType { get; }
        public abstract object ValueAsObject { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The value of one custom column in one custom-fields row.
    /// </summary>
    public class CustomFieldInstance : PropertyInstanceBase
    {
        private readonly CustomFieldTableInstance _Row;

        internal CustomFieldInstance(CustomFieldTableInstance row, CustomColumn column)
        {
            _Row = row;
            Column = column;
        }

        public CustomColumn Column { get; }
        /// <summary>
        /// Falls back to the column name when the display name is null or empty.
        /// </summary>
        public override string Label => string.IsNullOrEmpty(Column.DisplayName) ? Column.Name : Column.DisplayName;
        public override Type ValueType => Column.CustomType.ImitationType;

        public override object ValueAsObject
        {
            // Null when the row holds no value under this name.
            get => _Row.GetValue(Column.Name);
            set
            {
                // Non-null values are converted to ValueType before they are stored, so SetValue's
                // equality test compares like types. PropertyChanged is raised even when SetValue
                // found no change.
                _Row.SetValue(Column.Name, value == null ? null : ValueConverter.FromDatabase(value, ValueType));
                OnPropertyChanged(nameof(ValueAsObject));
            }
        }

        public override string ToString() => Label;
    }

    /// <summary>
    /// The mapping of an asset's custom-fields table: [Schema].[TableCustomFields] with ID (the asset's ID), Guid and
    /// one column per custom column defined for it.
    /// </summary>
    public class CustomFieldTableInitializer : EntityDBInitializer
    {
        /// <summary>
        /// Static and shared across all DBSets, hence the lock in For. The cached column list is
        /// therefore checked against the open definitions context on every read.
        /// </summary>
        private static readonly Dictionary<string, CustomFieldTableInitializer> _Cache = new Dictionary<string, CustomFieldTableInitializer>();
        private List<CustomColumn> _CustomColumns;
        private CustomFieldDBContext _CustomColumnsSource;

        private CustomFieldTableInitializer(TableAttribute table, ISQLLanguageService languageService)
            : base(typeof(CustomFieldTableInstance), table, languageService)
        {
            // ID is not generated here; it copies the asset's ID, one row per asset.
            KeyIsIdentity = false;
        }

        public static CustomFieldTableInitializer For(TableAttribute assetTable, ISQLLanguageService languageService)
        {
            // An asset table [S].[Pipe] maps to [S].[PipeCustomFields].
            var table = new TableAttribute(assetTable.Name + "CustomFields", assetTable.Schema);
            // The dialect is part of the key, so one table under two SQL implementations gets two
            // initializers.
            var key = languageService.Implementation + ":" + languageService.TableKey(table);
            lock (_Cache)
            {
                if (!_Cache.TryGetValue(key, out var initializer))
                {
                    initializer = new CustomFieldTableInitializer(table, languageService);
                    _Cache.Add(key, initializer);
                }
                return initializer;
            }
        }

        /// <summary>
        /// The active custom columns defined for this table in the open database; read once per database and again
        /// after <see cref="ResetCustomColumns"/>.
        /// </summary>
        public IEnumerable<CustomColumn> CustomColumns
        {
            get
            {
                var definitions = EntityStorageManager.CustomFieldDBContext;
                // With no definitions context, an empty list is returned and nothing is cached.
                if (definitions == null)
                    return new List<CustomColumn>();
                // The list is re-read when another definitions context (another database) is open,
                // not only after ResetCustomColumns.
                if (_CustomColumns == null || _CustomColumnsSource != definitions)
                {
                    _CustomColumns = definitions.CustomColumns.Retrieve()
                        .Where(c => c.IsActive && c.Table == Table.Name && c.Schema == Table.Schema).ToList();
                    _CustomColumnsSource = definitions;
                }
                return _CustomColumns;
            }
        }

        internal void ResetCustomColumns()
        {
            _CustomColumns = null;
        }

        public override string CreateSqlScript
        {
            get
            {
                // The columns are the key, Guid, then each active custom column with its type's
                // default literal.
                var columns = new List<string> { KeyColumnDefinition(), LanguageService.CreateColumnDefinition(ColumnAttributes.First(kvp => kvp.Value.Name == "Guid").Value, null) };
                columns.AddRange(CustomColumns.Select(c => LanguageService.CreateColumnDefinition(c.Attribute, c.CustomType.DefaultValue)));
                return "CREATE TABLE " + TableKey + " (" + string.Join(", ", columns) + ")";
            }
        }
    }

    /// <summary>
    /// The custom-fields table of the entity type of one DBSet, read and written row by row.
    /// </summary>
    public class CustomFieldTableDBSet : IDBSet
    {
        private readonly CustomFieldTableInitializer _Initializer;

        internal CustomFieldTableDBSet(CustomFieldTableInitializer initializer, IDBSet owner)
        {
            _Initializer = initializer;
            Owner = owner;
        }

        public IDBSet Owner { get; }
        public IEntityDBInitializer EntityInitializer => _Initializer;
        /// <summary>
        /// A custom-fields table has no custom fields of its own.
        /// </summary>
        public CustomFieldHelper CustomFieldHelper => null;
        public IDBConnectionProvider ConnectionProvider => Owner.ConnectionProvider;
        public DBContext DBContext { get => Owner.DBContext; set => Owner.DBContext = value; }
        public IEnumerable<CustomColumn> CustomColumns => _Initializer.CustomColumns;

        public string SelectString => SelectStringMinusExcludes(new List<Type>());

        public string SelectStringMinusExcludes(List<Type> excludedAttributes)
        {
            // The fixed columns ID and Guid come first, then the custom columns in definition
            // order, each in brackets.
            var columns = new[] { "ID", "Guid" }.Concat(CustomColumns.Select(c => c.Name)).Select(n => "[" + n + "]");
            return "SELECT " + string.Join(", ", columns) + " FROM " + _Initializer.TableKey;
        }

        public IEnumerable Retrieve() => DALUtils.Inline.GetDataTable(ConnectionProvider, SelectString).Rows.Cast<DataRow>().Select(r => ToEntity(r, false)).ToList();

        /// <summary>
        /// The custom-field values of a row that carries them (an ID column and one column per custom column).
        /// </summary>
        public object ToEntity(DataRow row, bool populateCollections)
        {
            var instance = new CustomFieldTableInstance(CustomColumns.ToList());
            // A missing or NULL ID leaves ID at 0.
            if (row.Table.Columns.Contains("ID") && row["ID"] != DBNull.Value)
                instance.ID = Convert.ToInt32(row["ID"], CultureInfo.InvariantCulture);
            if (row.Table.Columns.Contains("Guid"))
                instance.Guid = row["Guid"] as string;
            // Only custom columns present in the row are loaded; the rest keep their type
            // defaults. Load raises no events, and IsDirty is cleared afterwards.
            foreach (var column in instance.CustomColumns.Where(c => row.Table.Columns.Contains(c.Name)))
                instance.Load(column.Name, ValueConverter.FromDatabase(row[column.Name], column.CustomType.ImitationType));
            instance.IsDirty = false;
            return instance;
        }

        public int Count() => CountWhere(string.Empty);

        public int CountWhere(string whereClause)
        {
            var sql = "SELECT COUNT(*) FROM " + _Initializer.TableKey + (string.IsNullOrEmpty(whereClause) ? "" : " " + whereClause);
            return Convert.ToInt32(DALUtils.Inline.GetScalar(ConnectionProvider, sql), CultureInfo.InvariantCulture);
        }

        internal bool HasRow(int id, System.Data.Common.DbTransaction transaction)
        {
            var sql = "SELECT COUNT(*) FROM " + _Initializer.TableKey + " WHERE [ID]=@ID";
            var count = transaction == null
                ? DALUtils.Inline.GetScalar(ConnectionProvider, sql, "@ID", id)
                : DALUtils.Inline.GetScalar(transaction, sql, "@ID", id);
            return Convert.ToInt32(count, CultureInfo.InvariantCulture) > 0;
        }

        internal CustomFieldTableInstance RetrieveInstance(int id, System.Data.Common.DbTransaction transaction)
        {
            var sql = SelectString + " WHERE [ID]=@ID";
            var table = transaction == null
                ? DALUtils.Inline.GetDataTable(ConnectionProvider, sql, "@ID", id)
                : DALUtils.Inline.GetDataTable(transaction, sql, "@ID", id);
            if (table.Rows.Count > 0)
                return (CustomFieldTableInstance)ToEntity(table.Rows[0], false);
            // With no stored row, a blank row with defaults and the asked ID comes back, not
            // dirty. Saving it later inserts it.
            var blank = new CustomFieldTableInstance(CustomColumns.ToList()) { ID = id };
            blank.IsDirty = false;
            return blank;
        }

        internal void SaveInstance(CustomFieldTableInstance instance, int id, string guid)
        {
            // ID always becomes the given id; Guid is replaced only by a non-empty value. A
            // missing Guid is written as an empty string.
            instance.ID = id;
            if (!string.IsNullOrEmpty(guid))
                instance.Guid = guid;
            var columns = instance.CustomColumns.Where(c => c.IsActive).ToList();
            // Parameters alternate name, value. @P0, @P1 … follow the order of columns, and both
            // the UPDATE and the INSERT use that same index.
            var parameters = new List<object> { "@ID", id, "@Guid", instance.Guid ?? string.Empty };
            for (int i = 0; i < columns.Count; i++)
            {
                parameters.Add("@P" + i);
                parameters.Add(ValueConverter.ToDatabase(instance.GetValue(columns[i].Name)));
            }
            // Updates when a row with this ID exists; otherwise inserts.
            var exists = Convert.ToInt32(DALUtils.Inline.GetScalar(ConnectionProvider, "SELECT COUNT(*) FROM " + _Initializer.TableKey + " WHERE [ID]=@ID", "@ID", id),
                CultureInfo.InvariantCulture) > 0;
            var sql = exists
                ? "UPDATE " + _Initializer.TableKey + " SET [Guid]=@Guid" + string.Concat(columns.Select((c, i) => ", [" + c.Name + "]=@P" + i)) + " WHERE [ID]=@ID"
                : "INSERT INTO " + _Initializer.TableKey + " ([ID], [Guid]" + string.Concat(columns.Select(c => ", [" + c.Name + "]")) + ") VALUES (@ID, @Guid"
                  + string.Concat(columns.Select((c, i) => ", @P" + i)) + ")";
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, parameters.ToArray());
            instance.IsDirty = false;
        }

        internal void DeleteInstance(int id)
        {
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM " + _Initializer.TableKey + " WHERE [ID]=@ID", "@ID", id);
        }
    }
}

namespace DALRINOR.Common.DB.PCL.CustomFields
{
    /// <summary>
    /// The custom-fields row of one entity: its ID, Guid and the value of each custom column.
    /// </summary>
    public class CustomFieldTableInstance
    {
        /// <summary>
        /// Column names match ignoring case, so "Depth" and "depth" share one value.
        /// </summary>
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<CustomFieldInstance> _Fields;

        public CustomFieldTableInstance() : this(new List<CustomColumn>())
        {
        }

        internal CustomFieldTableInstance(List<CustomColumn> columns)
        {
            CustomColumns = columns;
            // One field per column, in column order. Values start at each type's default.
            _Fields = columns.Select(c => new CustomFieldInstance(this, c)).ToList();
            foreach (var column in columns)
                _Values[column.Name] = DefaultOf(column);
        }

        [Column("ID", SqlDbType.Int)]
        public int ID { get; set; }

        [Column("Guid", SqlDbType.VarChar, 36)]
        public string Guid { get; set; }

        public IEnumerable<CustomColumn> CustomColumns { get; }
        public IEnumerable<CustomFieldInstance> CustomFields => _Fields;

        public bool IsDirty { get; set; }

        /// <summary>
        /// Raised when a field's value changes.
        /// </summary>
        public event EventHandler ValueChanged;

        public PropertyInstanceBase FieldInstanceForColumn(CustomColumn column)
        {
            return _Fields.FirstOrDefault(f => string.Equals(f.Column.Name, column.Name, StringComparison.OrdinalIgnoreCase));
        }

        internal object GetValue(string columnName) => _Values.TryGetValue(columnName, out var value) ? value : null;

        internal void SetValue(string columnName, object value)
        {
            // Equals on the boxed values; an unchanged value sets no dirty flag and raises no
            // event.
            if (Equals(GetValue(columnName), value))
                return;
            _Values[columnName] = value;
            IsDirty = true;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void Load(string columnName, object value)
        {
            // Used when reading from the database: it neither marks the row dirty nor raises
            // ValueChanged.
            _Values[columnName] = value;
        }

        private static object DefaultOf(CustomColumn column)
        {
            var type = column.CustomType?.ImitationType;
            // Date and reference types start as null (Date's SQL default is NULL). Other value
            // types start at their zero value: Whole Number 0, Yes/No false.
            return type == null || type == typeof(DateTime) || !type.IsValueType ? null : Activator.CreateInstance(type);
        }
    }
}
