using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Where the values of an entity-hosted lookup live: a table beside the host entity's table, named after it plus
    /// the suffix its property's [ForeignLookup] gives ([Stormwater01.DrainagePipe_Materials]); the host stores the
    /// chosen value's ID in the column [Property]ID.
    /// </summary>
    public class EntityKeyedLookupHelper
    {
        public EntityKeyedLookupHelper(DBContext dbContext, Type hostType, Type keyType, string propertyName)
        {
            ConnectionProvider = dbContext.ConnectionProvider;
            LanguageService = dbContext.LanguageService;
            // The property is looked up on keyType, not hostType, and a missing property throws.
            Property = keyType.GetRuntimeProperty(propertyName) ?? throw new ArgumentException(keyType.Name + " has no property " + propertyName, nameof(propertyName));
            HostTable = EntityDBInitializer.For(hostType, LanguageService).Table;
            Table = TableFor(HostTable, Property);
        }

        public IDBConnectionProvider ConnectionProvider { get; }
        public ISQLLanguageService LanguageService { get; }
        public PropertyInfo Property { get; }
        public TableAttribute HostTable { get; }
        public TableAttribute Table { get; }

        internal static TableAttribute TableFor(TableAttribute hostTable, PropertyInfo property)
        {
            // Without a [ForeignLookup] member name, the suffix is "_" plus the property name.
            // Host table Pipe with property Material gives [Pipe_Material] in the host's schema.
            var suffix = property.GetCustomAttribute<ForeignLookupAttribute>(true)?.LookupMemberName ?? "_" + property.Name;
            return new TableAttribute(hostTable.Name + suffix, hostTable.Schema);
        }

        /// <summary>
        /// Material is stored in the host column MaterialID.
        /// </summary>
        internal static string HostColumn(PropertyInfo property) => property.Name + "ID";

        /// <summary>
        /// Both conditions are needed: the attribute, and a property type derived from
        /// EnhancedLookupValue.
        /// </summary>
        internal static bool IsHostedLookup(PropertyInfo property) =>
            property.GetCustomAttribute<ForeignLookupAttribute>(true) != null
            && typeof(EnhancedLookupValue).GetTypeInfo().IsAssignableFrom(property.PropertyType.GetTypeInfo());

        internal static string CreateTableScript(ISQLLanguageService language, TableAttribute table)
        {
            // The database generates ID in both dialects, and CreateOrUpdate reads it back with
            // the matching call.
            var key = language.Implementation == SqlImplementation.SQLite ? "[ID] INTEGER PRIMARY KEY AUTOINCREMENT" : "[ID] int IDENTITY(1,1) PRIMARY KEY";
            return "CREATE TABLE " + language.TableKey(table) + " (" + key + ", "
                   + language.CreateColumnDefinition(new ColumnAttribute("Name", SqlDbType.VarChar, 255)) + ", "
                   + language.CreateColumnDefinition(new ColumnAttribute("Abbreviation", SqlDbType.VarChar, 50)) + ", "
                   + language.CreateColumnDefinition(new ColumnAttribute("Description", SqlDbType.VarChar, 255)) + ", "
                   + language.CreateColumnDefinition(new ColumnAttribute("UserDefined", SqlDbType.Bit), "1") + ")";
        }

        /// <summary>
        /// The stored value with the given ID as an instance of <paramref name="valueType"/>, or null.
        /// </summary>
        internal static EnhancedLookupValue Read(IDBConnectionProvider connectionProvider, ISQLLanguageService language, TableAttribute table, Type valueType, int id)
        {
            // A missing table gives null here; the table is not created.
            if (!DBContextManager.TableExists(connectionProvider, language, table))
                return null;
            var row = DALUtils.Inline.GetDataRow(connectionProvider, "SELECT [ID], [Name], [Abbreviation], [Description], [UserDefined] FROM "
                                                                      + language.TableKey(table) + " WHERE [ID]=@ID", "@ID", id);
            return row == null ? null : ToValue(row, valueType);
        }

        internal static EnhancedLookupValue ToValue(DataRow row, Type valueType)
        {
            // valueType must derive from EnhancedLookupValue and have a public parameterless
            // constructor.
            var value = (EnhancedLookupValue)Activator.CreateInstance(valueType);
            value.ID = Convert.ToInt32(row["ID"], CultureInfo.InvariantCulture);
            value.Name = row["Name"] as string;
            value.Abbreviation = row["Abbreviation"] as string;
            value.Description = row["Description"] as string;
            // A NULL UserDefined reads as false.
            value.UserDefined = row["UserDefined"] != DBNull.Value && Convert.ToBoolean(row["UserDefined"], CultureInfo.InvariantCulture);
            return value;
        }
    }

    /// <summary>
    /// A value of a lookup hosted by the entity <typeparamref name="TEntity"/> for the property that
    /// <typeparamref name="TRedirect"/> names.
    /// </summary>
    public class EntityHostedLookupValue<TEntity, TRedirect> : EnhancedLookupValue
        where TRedirect : EntityHostedLookupValue<TEntity, TRedirect>.IPropertyNameRedirect, new()
    {
        public interface IPropertyNameRedirect
        {
            string PropertyName { get; }
        }

        /// <summary>
        /// The value of a property nothing was chosen for.
        /// </summary>
        public static EntityHostedLookupValue<TEntity, TRedirect> Undefined => new EntityHostedLookupValue<TEntity, TRedirect>();

        private IEnhancedLookup _Lookup;

        [Browsable(false)]
        public override IEnhancedLookup Lookup => _Lookup;

        [Browsable(false)]
        public override string Table => _Lookup?.Table;

        internal void AttachTo(IEnhancedLookup lookup)
        {
            _Lookup = lookup;
        }
    }

    public class EntityHostedLookup<TEntity, TRedirect> : IEnhancedLookup<EnhancedLookupValue>, IEnumerable<EntityHostedLookupValue<TEntity, TRedirect>>
        where TRedirect : EntityHostedLookupValue<TEntity, TRedirect>.IPropertyNameRedirect, new()
    {
        private readonly EntityKeyedLookupHelper _Helper;
        private List<EntityHostedLookupValue<TEntity, TRedirect>> _Values;

        public EntityHostedLookup(EntityKeyedLookupHelper helper)
        {
            _Helper = helper;
        }

        public bool IsEditable { get; set; } = true;
        /// <summary>
        /// Shown name: the property's [DisplayName] if present, else the redirect's PropertyName.
        /// </summary>
        public string LookupName => _Helper.Property.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? new TRedirect().PropertyName;
        public string Table => _Helper.LanguageService.TableKey(_Helper.Table);
        public IDBConnectionProvider ConnectionProvider => _Helper.ConnectionProvider;

        private List<EntityHostedLookupValue<TEntity, TRedirect>> Values
        {
            get
            {
                // Loaded on first use. The first read can create the table.
                if (_Values == null)
                    Refresh();
                return _Values;
            }
        }

        public EntityHostedLookupValue<TEntity, TRedirect> GetByID(int id) => Values.FirstOrDefault(v => v.ID == id);

        public void Refresh()
        {
            EnsureTable();
            var rows = DALUtils.Inline.GetDataTable(ConnectionProvider, "SELECT [ID], [Name], [Abbreviation], [Description], [UserDefined] FROM " + Table);
            var values = rows.Rows.Cast<DataRow>()
                .Select(r => (EntityHostedLookupValue<TEntity, TRedirect>)EntityKeyedLookupHelper.ToValue(r, typeof(EntityHostedLookupValue<TEntity, TRedirect>)))
                .ToList();
            // Attaching gives each value its Lookup and Table.
            values.ForEach(v => v.AttachTo(this));
            _Values = values;
        }

        public IEnumerable<EnhancedLookupValue> Where(Func<EnhancedLookupValue, bool> predicate) => Values.Where(predicate).ToList();

        public EnhancedLookupValue[] ToArray() => Values.Cast<EnhancedLookupValue>().ToArray();

        public EnhancedLookupValue Default()
        {
            var value = new EntityHostedLookupValue<TEntity, TRedirect>();
            value.AttachTo(this);
            return value;
        }

        public EnhancedLookupValue CreateOrUpdate(ref EnhancedLookupValue value)
        {
            EnsureTable();
            // One pair array serves both statements. The INSERT does not refer to @ID.
            var pairs = new object[] { "@Name", value.Name, "@Abbreviation", value.Abbreviation, "@Description", value.Description, "@UserDefined", value.UserDefined, "@ID", value.ID };
            // An ID of 0 or less means the value has never been stored.
            if (value.ID <= 0)
            {
                var sql = "INSERT INTO " + Table + " ([Name], [Abbreviation], [Description], [UserDefined]) VALUES (@Name, @Abbreviation, @Description, @UserDefined); "
                          + (_Helper.LanguageService.Implementation == SqlImplementation.SQLite ? "SELECT last_insert_rowid()" : "SELECT CAST(SCOPE_IDENTITY() AS int)");
                value.ID = Convert.ToInt32(DALUtils.Inline.GetScalar(ConnectionProvider, sql, pairs), CultureInfo.InvariantCulture);
            }
            else
            {
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE " + Table + " SET [Name]=@Name, [Abbreviation]=@Abbreviation, [Description]=@Description, "
                                                                    + "[UserDefined]=@UserDefined WHERE [ID]=@ID", pairs);
            }
            // All values are reloaded, and the caller's reference is replaced by the reloaded,
            // attached instance. It becomes null if no row has that ID.
            Refresh();
            value = GetByID(value.ID);
            return value;
        }

        public void Delete(EnhancedLookupValue value)
        {
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM " + Table + " WHERE [ID]=@ID", "@ID", value.ID);
            Refresh();
        }

        /// <summary>
        /// True when a row of the host table has chosen the value.
        /// </summary>
        public bool LookupValueInUse(EnhancedLookupValue value)
        {
            // Counts host rows whose [Property]ID column holds this value's ID.
            var sql = "SELECT COUNT(*) FROM " + _Helper.LanguageService.TableKey(_Helper.HostTable) + " WHERE ["
                      + EntityKeyedLookupHelper.HostColumn(_Helper.Property) + "]=@ID";
            // ToInt64 accepts the COUNT(*) result as either a 32-bit or a 64-bit integer.
            return Convert.ToInt64(DALUtils.Inline.GetScalar(ConnectionProvider, sql, "@ID", value.ID), CultureInfo.InvariantCulture) > 0;
        }

        public IEnumerator<EntityHostedLookupValue<TEntity, TRedirect>> GetEnumerator() => Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => LookupName;

        private void EnsureTable()
        {
            // Creates the lookup table on demand, before any read or write.
            if (!DBContextManager.TableExists(ConnectionProvider, _Helper.LanguageService, _Helper.Table))
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, EntityKeyedLookupHelper.CreateTableScript(_Helper.LanguageService, _Helper.Table));
        }
    }
}
