using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// A database as a set of DBSets: every public DBSet property of a derived context that is still empty when the
    /// context is built gets a set over the context's connection.
    /// </summary>
    public abstract class DBContext
    {
        private readonly List<IDBSet> _DBSets = new List<IDBSet>();

        protected DBContext(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService)
        {
            ConnectionProvider = connectionProvider;
            LanguageService = languageService ?? connectionProvider?.LanguageService;
            foreach (var property in GetType().GetRuntimeProperties().Where(p => p.SetMethod != null && IsDBSetProperty(p)))
            {
                var set = (IDBSet)property.GetValue(this);
                if (set == null)
                {
                    set = (IDBSet)Activator.CreateInstance(property.PropertyType, connectionProvider, LanguageService);
                    property.SetValue(this, set);
                }
                set.DBContext = this;
            }
        }

        public IDBConnectionProvider ConnectionProvider { get; }
        public ISQLLanguageService LanguageService { get; }
        public IEnumerable<IDBSet> DBSets => _DBSets;

        /// <summary>
        /// Where the values of the lookup that <paramref name="hostType"/> hosts for a property of
        /// <paramref name="keyType"/> are stored.
        /// </summary>
        public EntityKeyedLookupHelper EntityKeyedLookupHelper(Type hostType, Type keyType, string propertyName)
        {
            return new EntityKeyedLookupHelper(this, hostType, keyType, propertyName);
        }

        /// <summary>
        /// Sets of another SQL dialect (built only to produce SQL for that dialect) do not join the context.
        /// </summary>
        internal void Register(IDBSet set)
        {
            var language = (set as IEntityStore)?.LanguageService;
            if (language != null && LanguageService != null && language.Implementation != LanguageService.Implementation)
                return;
            if (!_DBSets.Contains(set))
                _DBSets.Add(set);
        }

        /// <summary>
        /// The set of this context that stores the initializer's type, or null.
        /// </summary>
        public IDBSet GetDBSet(IEntityDBInitializer initializer)
        {
            return initializer == null ? null : _DBSets.FirstOrDefault(s => s.EntityInitializer.Type == initializer.Type);
        }

        /// <summary>
        /// The set of this context stored in <paramref name="table"/> (same schema and name, ignoring case), or null.
        /// </summary>
        public IDBSet GetDBSet(TableAttribute table)
        {
            return table == null ? null : _DBSets.FirstOrDefault(s => string.Equals(s.EntityInitializer.Table.Schema, table.Schema, StringComparison.OrdinalIgnoreCase)
                                                                  && string.Equals(s.EntityInitializer.Table.Name, table.Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The entity types whose set property carries [TableInitialization(SkipSchemaChanges = true)].
        /// </summary>
        internal IEnumerable<Type> TypesWithoutSchemaChanges()
        {
            return GetType().GetRuntimeProperties()
                .Where(p => IsDBSetProperty(p) && (p.GetCustomAttribute<TableInitializationAttribute>(true)?.SkipSchemaChanges ?? false))
                .Select(p => EntityTypeOf(p.PropertyType));
        }

        private static Type EntityTypeOf(Type setType)
        {
            for (var type = setType; type != null; type = type.GetTypeInfo().BaseType)
            {
                if (type.GetTypeInfo().IsGenericType && type.GetGenericTypeDefinition() == typeof(DBSetInternal<>))
                    return type.GenericTypeArguments[0];
            }
            return null;
        }

        private static bool IsDBSetProperty(PropertyInfo property)
        {
            if (property.GetMethod == null || property.GetMethod.IsStatic || property.GetIndexParameters().Length > 0)
                return false;
            for (var type = property.PropertyType; type != null; type = type.GetTypeInfo().BaseType)
            {
                if (type.GetTypeInfo().IsGenericType && type.GetGenericTypeDefinition() == typeof(DBSetInternal<>))
                    return !property.PropertyType.GetTypeInfo().IsAbstract;
            }
            return false;
        }
    }

    /// <summary>
    /// How the database is prepared for the set a context property holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TableInitializationAttribute : Attribute
    {
        /// <summary>
        /// The set's table is used as it is: <see cref="DBContextManager"/> neither creates nor alters it, and mapped columns
        /// the stored table lacks are left out of the set's SQL. Its companion tables (custom fields ...) are still created.
        /// </summary>
        public bool SkipSchemaChanges { get; set; }
    }

    /// <summary>
    /// Brings the database up to a context's model: creates the missing tables, columns, relationship tables and
    /// custom-field tables of every set.
    /// </summary>
    public class DBContextManager
    {
        public DBContextManager(DBContext dbContext, ISQLLanguageService languageService) : this(dbContext, languageService, true)
        {
        }

        /// <summary>Creates the context's missing tables; <paramref name="addMissingColumns"/> also adds the missing columns of existing ones.</summary>
        internal DBContextManager(DBContext dbContext, ISQLLanguageService languageService, bool addMissingColumns)
        {
            var unchanged = dbContext.TypesWithoutSchemaChanges().Where(t => t != null).ToList();
            foreach (var set in dbContext.DBSets.ToList().Where(s => !unchanged.Contains(s.EntityInitializer.Type)))
            {
                var initializer = set.EntityInitializer is LookupInitializer
                    ? (EntityDBInitializer)set.EntityInitializer
                    : EntityDBInitializer.For(set.EntityInitializer.Type, languageService);
                InitializeEntityDBInitializer(initializer, set.ConnectionProvider ?? dbContext.ConnectionProvider, dbContext, dbContext.GetType().Name, addMissingColumns, true);
            }
            foreach (var type in unchanged)
            {
                var initializer = EntityDBInitializer.For(type, languageService);
                if (initializer is LookupInitializer)
                    continue;
                if (TableExists(dbContext.ConnectionProvider, languageService, initializer.Table))
                    initializer.KeepColumns(ColumnNames(dbContext.ConnectionProvider, languageService, initializer.Table));
                InitializeEntityDBInitializer(initializer, dbContext.ConnectionProvider, dbContext, dbContext.GetType().Name, false, false);
            }
        }

        public static void InitializeEntityDBInitializer(EntityDBInitializer initializer, IDBConnectionProvider connectionProvider, DBContext dbContext, string contextName) =>
            InitializeEntityDBInitializer(initializer, connectionProvider, dbContext, contextName, true, true);

        /// <summary><paramref name="ownTable"/> false leaves the entity's own table alone and prepares only its companion tables.</summary>
        private static void InitializeEntityDBInitializer(EntityDBInitializer initializer, IDBConnectionProvider connectionProvider, DBContext dbContext, string contextName,
            bool addMissingColumns, bool ownTable)
        {
            if (initializer is LookupInitializer)
                return;
            try
            {
                if (ownTable)
                    PrepareOwnTable(initializer, connectionProvider, addMissingColumns);
                foreach (var hosted in initializer.ColumnAttributes.Keys.Where(EntityKeyedLookupHelper.IsHostedLookup))
                {
                    var table = EntityKeyedLookupHelper.TableFor(initializer.Table, hosted);
                    if (!TableExists(connectionProvider, initializer.LanguageService, table))
                        DALUtils.Inline.ExecuteNonQuery(connectionProvider, EntityKeyedLookupHelper.CreateTableScript(initializer.LanguageService, table));
                }
                foreach (RelationshipResolver resolver in initializer.RelationshipResolvers)
                {
                    if (resolver.RelData.HasJunctionTable && !TableExists(connectionProvider, initializer.LanguageService, resolver.RelData.JunctionTable.Table))
                        DALUtils.Inline.ExecuteNonQuery(connectionProvider, resolver.RelData.Queries.CreateRelationship);
                }
                if (initializer.CustomFieldsInitializer is CustomFieldTableInitializer customFields
                    && !TableExists(connectionProvider, initializer.LanguageService, customFields.Table))
                {
                    DALUtils.Inline.ExecuteNonQuery(connectionProvider, customFields.CreateSqlScript);
                }
                if (initializer.DefaultsInitializer != null)
                    PrepareOwnTable(initializer.DefaultsInitializer, connectionProvider, addMissingColumns);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Could not prepare table " + initializer.TableKey + " of " + contextName + ".", ex);
            }
        }

        internal static bool TableExists(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService, TableAttribute table)
        {
            var result = DALUtils.Inline.GetScalar(connectionProvider, languageService.TableExists(table));
            return result != null && result != DBNull.Value && Convert.ToInt64(result, CultureInfo.InvariantCulture) > 0;
        }

        private static void PrepareOwnTable(EntityDBInitializer initializer, IDBConnectionProvider connectionProvider, bool addMissingColumns)
        {
            if (!TableExists(connectionProvider, initializer.LanguageService, initializer.Table))
            {
                DALUtils.Inline.ExecuteNonQuery(connectionProvider, initializer.CreateSqlScript);
                foreach (var foreignKey in initializer.FoundForeignKeys.Values)
                    DALUtils.Inline.ExecuteNonQuery(connectionProvider, foreignKey.CreateSqlScript);
            }
            else if (addMissingColumns && !IsView(connectionProvider, initializer.LanguageService, initializer.Table))
            {
                var existing = ColumnNames(connectionProvider, initializer.LanguageService, initializer.Table);
                foreach (var property in initializer.ColumnAttributes.Where(kvp => !existing.Contains(kvp.Value.Name)).Select(kvp => kvp.Key)
                             .Concat(initializer.RelationshipResolvers.Cast<RelationshipResolver>()
                                 .Where(r => r.AddsHostColumn && !existing.Contains(r.HostColumn.Name)).Select(r => r.InputData.PropertyInfo)))
                {
                    DALUtils.Inline.ExecuteNonQuery(connectionProvider, initializer.CreateAlterTableToAddColumnSQL(property));
                }
            }
        }

        /// <summary>Whether the entity's "table" is a view (the LDC schema shows some asset tables that way); views take no ALTER, INSERT, UPDATE or DELETE.</summary>
        internal static bool IsView(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService, TableAttribute table)
        {
            var result = languageService.Implementation == SqlImplementation.SQLite
                ? DALUtils.Inline.GetScalar(connectionProvider, "SELECT COUNT(*) FROM sqlite_master WHERE type='view' AND name COLLATE NOCASE = @Name",
                    "@Name", string.IsNullOrEmpty(table.Schema) ? table.Name : table.Schema + "." + table.Name)
                : DALUtils.Inline.GetScalar(connectionProvider, "SELECT CASE WHEN OBJECT_ID(@Name, 'V') IS NULL THEN 0 ELSE 1 END", "@Name", languageService.TableKey(table));
            return result != null && Convert.ToInt64(result, CultureInfo.InvariantCulture) > 0;
        }

        internal static HashSet<string> ColumnNames(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService, TableAttribute table)
        {
            DataTable columns = languageService.Implementation == SqlImplementation.SQLite
                ? DALUtils.Inline.GetDataTable(connectionProvider, "PRAGMA table_info(" + languageService.TableKey(table) + ")")
                : DALUtils.Inline.GetDataTable(connectionProvider,
                    "SELECT COLUMN_NAME AS name FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA=@Schema AND TABLE_NAME=@Name",
                    "@Schema", table.Schema ?? "dbo", "@Name", table.Name);
            return new HashSet<string>(columns.Rows.Cast<DataRow>().Select(r => r["name"].ToString()), StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Holds the custom-field definitions of the open database; the program sets it when a database opens.
    /// </summary>
    public static class EntityStorageManager
    {
        public static CustomFieldDBContext CustomFieldDBContext { get; private set; }

        public static void Initialize(CustomFieldDBContext customFieldDBContext)
        {
            new DBContextManager(customFieldDBContext, customFieldDBContext.LanguageService);
            CustomFieldDBContext = customFieldDBContext;
        }
    }
}
