using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.DB.PCL.Export;
using DALRINOR.Common.WinForms.EntityMirroring;

namespace DALRINOR.Entity.Storage
{
    public interface IEntityDBInitializer
    {
        Type Type { get; }
        TableAttribute Table { get; }
        string TableKey { get; }
        KeyValuePair<PropertyInfo, ColumnAttribute> KeyPair { get; }
        bool KeyIsIdentity { get; }
        Dictionary<PropertyInfo, ColumnAttribute> ColumnAttributes { get; }
        IList<IRelationshipResolver> RelationshipResolvers { get; }
        IEntityDBInitializer CustomFieldsInitializer { get; }
        IEntityDBInitializer SettingsInitializer { get; }
        string CreateSqlScript { get; }
        string DropSqlScript { get; }
        Dictionary<string, ForeignKeyDefinition> FoundForeignKeys { get; }
        void EnsureInitialized();
        void ForInheritanceChain(Action<IEntityDBInitializer> action);
        TResult ForInheritanceChain<TResult>(Func<IEntityDBInitializer, TResult, TResult> action, TResult seed);
        IList<ModuleListModelType> LocateActivityAndSubAssetsForAsset();
        List<IRelationshipResolver> RemoveJunctionTableForeignRelationships();
    }

    /// <summary>
    /// An index on a relationship's key column, created after the table.
    /// </summary>
    public class ForeignKeyDefinition
    {
        public ForeignKeyDefinition(string createSqlScript)
        {
            CreateSqlScript = createSqlScript;
        }

        public string CreateSqlScript { get; }
    }

    /// <summary>
    /// The mapping of one entity type to its table, read from its attributes: [Table] on the class, [Column] on each
    /// stored property (the "ID" column is the key) and [Foreign] on each relationship. All mapped properties, inherited
    /// ones included, live in the type's own table. Initializers are cached per type and SQL dialect.
    /// </summary>
    public class EntityDBInitializer : IEntityDBInitializer
    {
        /// <summary>
        /// The key is found by column name, case ignored, not by property name, so a property
        /// mapped to a column named "id" is the key as well.
        /// </summary>
        private const string KeyColumnName = "ID";
        /// <summary>
        /// Keyed by type and dialect because the key column's definition differs between SQLite and
        /// the other dialects. Read and written only inside the lock in For.
        /// </summary>
        private static readonly Dictionary<Tuple<Type, SqlImplementation>, EntityDBInitializer> _Cache = new Dictionary<Tuple<Type, SqlImplementation>, EntityDBInitializer>();

        private List<IRelationshipResolver> _RelationshipResolvers;
        private Dictionary<string, ForeignKeyDefinition> _FoundForeignKeys;
        private bool _CustomFieldsSearched;
        private IEntityDBInitializer _CustomFieldsInitializer;
        private EntityDBInitializer _DefaultsInitializer;
        private TableAttribute _LookupHostTable;

        protected EntityDBInitializer(Type type, TableAttribute table, ISQLLanguageService languageService)
        {
            Type = type;
            Table = table;
            LanguageService = languageService;
            ColumnAttributes = new Dictionary<PropertyInfo, ColumnAttribute>();
            // Only instance properties with a getter are mapped. A property's own [Column] wins
            // over a hosted lookup, which is stored as an int column named by
            // EntityKeyedLookupHelper.HostColumn.
            foreach (var property in type.GetRuntimeProperties().Where(p => p.GetMethod != null && !p.GetMethod.IsStatic))
            {
                var column = property.GetCustomAttribute<ColumnAttribute>(true)
                             ?? (EntityKeyedLookupHelper.IsHostedLookup(property) ? new ColumnAttribute(EntityKeyedLookupHelper.HostColumn(property), SqlDbType.Int) : null);
                // GetRuntimeProperties can list a base property beside a redeclared one of the
                // same name. The name check keeps one entry per name, stored under the most
                // derived declaration.
                if (column != null && !ColumnAttributes.Keys.Any(p => p.Name == property.Name))
                {
                    ColumnAttributes.Add(MostDerived(type, property), column);
                }
            }
            // This runs after the attribute scan, so a [Column] on a lookup value's ID, Name and
            // so on keeps its own mapping. Only names not yet mapped are filled in.
            if (typeof(EnhancedLookupValue).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()))
            {
                AddLookupValueColumns(type, ColumnAttributes);
            }
            // With no ID column, KeyPair is the default pair with a null Key and KeyIsIdentity
            // stays false. CreateSqlScript then declares no primary key column.
            var key = ColumnAttributes.FirstOrDefault(kvp => string.Equals(kvp.Value.Name, KeyColumnName, StringComparison.OrdinalIgnoreCase));
            KeyPair = key;
            // Only int and long keys become database-generated identity columns; any other key
            // type gets a plain PRIMARY KEY column.
            KeyIsIdentity = key.Key != null && (key.Key.PropertyType == typeof(int) || key.Key.PropertyType == typeof(long));
        }

        public static EntityDBInitializer For(Type type, ISQLLanguageService languageService)
        {
            var cacheKey = Tuple.Create(type, languageService.Implementation);
            lock (_Cache)
            {
                // Build and add both happen under the lock, so every caller asking for one type
                // and dialect shares a single instance. If ReadTable throws, nothing is cached.
                if (!_Cache.TryGetValue(cacheKey, out var initializer))
                {
                    initializer = LookupInitializer.IsLookupValueType(type)
                        ? new LookupInitializer(type, languageService)
                        : new EntityDBInitializer(type, ReadTable(type), languageService);
                    _Cache.Add(cacheKey, initializer);
                }
                return initializer;
            }
        }

        public Type Type { get; }
        public TableAttribute Table { get; }
        public ISQLLanguageService LanguageService { get; }
        public string TableKey => LanguageService.TableKey(Table);
        public KeyValuePair<PropertyInfo, ColumnAttribute> KeyPair { get; protected set; }
        public bool KeyIsIdentity { get; protected set; }
        public Dictionary<PropertyInfo, ColumnAttribute> ColumnAttributes { get; }

        /// <summary>Leaves out of the mapping the non-key columns the stored table does not have (a table used as it is).</summary>
        internal void KeepColumns(ICollection<string> storedColumns)
        {
            // The key is never removed, even when the stored table lacks it. The ToList copy is
            // needed because a dictionary cannot change while it is enumerated.
            foreach (var property in ColumnAttributes.Where(kvp => kvp.Key != KeyPair.Key && !storedColumns.Contains(kvp.Value.Name)).Select(kvp => kvp.Key).ToList())
                ColumnAttributes.Remove(property);
        }
        /// <summary>
        /// Rebuilt on every read; nothing is cached.
        /// </summary>
        public Dictionary<PropertyInfo, ViewCalculatedColumnAttribute> ViewCalculatedColumnAttributes =>
            Type.GetRuntimeProperties().Select(p => new { p, a = p.GetCustomAttribute<ViewCalculatedColumnAttribute>(true) })
                .Where(x => x.a != null).ToDictionary(x => x.p, x => x.a);

        public IList<IRelationshipResolver> RelationshipResolvers
        {
            get
            {
                if (_RelationshipResolvers == null)
                {
                    _RelationshipResolvers = new List<IRelationshipResolver>();
                    foreach (var property in Type.GetRuntimeProperties().Where(p => p.GetMethod != null && !p.GetMethod.IsStatic))
                    {
                        var foreign = property.GetCustomAttribute<ForeignAttribute>(true);
                        // Only one resolver is kept per relationship name; a later property with
                        // the same RelationshipName is skipped.
                        if (foreign != null && !_RelationshipResolvers.Any(r => r.InputData.RelationshipName == foreign.RelationshipName))
                        {
                            _RelationshipResolvers.Add(new RelationshipResolver(this, MostDerived(Type, property), foreign));
                        }
                    }
                }
                return _RelationshipResolvers;
            }
        }

        /// <summary>
        /// The companion [schema].[TableCustomFields] table of an entity that carries custom fields.
        /// </summary>
        public IEntityDBInitializer CustomFieldsInitializer
        {
            get
            {
                if (!_CustomFieldsSearched)
                {
                    // The flag, not a null check, marks the search as done, because a type without
                    // custom fields keeps a null result.
                    _CustomFieldsSearched = true;
                    if (typeof(IInstanceDataEntity).GetTypeInfo().IsAssignableFrom(Type.GetTypeInfo()))
                    {
                        _CustomFieldsInitializer = CustomFieldTableInitializer.For(Table, LanguageService);
                    }
                }
                return _CustomFieldsInitializer;
            }
        }

        public IEntityDBInitializer SettingsInitializer { get; protected set; }

        /// <summary>
        /// The companion [schema].[Table_Defaults] table of an entity type whose user defaults are kept (<see cref="IDefaultableType"/>):
        /// the type's own columns, without custom fields; its hosted lookups are those of the type's table. Null for other types.
        /// </summary>
        internal EntityDBInitializer DefaultsInitializer
        {
            get
            {
                // _LookupHostTable is set only on a defaults initializer, so a defaults table
                // never gets a defaults table of its own. This initializer is built outside For
                // and is not shared through the cache.
                if (_DefaultsInitializer == null && _LookupHostTable == null && typeof(IDefaultableType).GetTypeInfo().IsAssignableFrom(Type.GetTypeInfo()))
                {
                    // Example: for table Sign in schema inv, the companion is Sign_Defaults in
                    // inv. Setting _CustomFieldsSearched keeps CustomFieldsInitializer null for
                    // it.
                    _DefaultsInitializer = new EntityDBInitializer(Type, new TableAttribute(Table.Name + "_Defaults", Table.Schema), LanguageService)
                    {
                        _LookupHostTable = Table,
                        _CustomFieldsSearched = true
                    };
                }
                return _DefaultsInitializer;
            }
        }

        /// <summary>The table whose hosted lookups the entity's lookup columns refer to.</summary>
        internal TableAttribute LookupHostTable => _LookupHostTable ?? Table;

        /// <summary>
        /// Kept per database name, case ignored, because one initializer serves every database of
        /// its dialect.
        /// </summary>
        private readonly HashSet<string> _DataCollectDatabases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Whether the table in the provider's database carries the data collection's change flags (IsNew, IsUpdated,
        /// IsDeleted, IsAdjusted), see <see cref="SQLite.LDCCrudMechanicHelper"/>; another database opened later may not yet.
        /// </summary>
        public bool TracksDataCollectChanges(IDBConnectionProvider provider) => provider != null && _DataCollectDatabases.Contains(provider.Database);

        internal void SetTracksDataCollectChanges(IDBConnectionProvider provider, bool tracks)
        {
            // Adding a database that is already known, or removing one that is not, changes
            // nothing.
            if (tracks)
                _DataCollectDatabases.Add(provider.Database);
            else
                _DataCollectDatabases.Remove(provider.Database);
        }

        public virtual string CreateSqlScript
        {
            get
            {
                // Yields "CREATE TABLE <TableKey> (<mapped columns in dictionary order>, <host
                // columns>)". The key column takes the dialect's key form from
                // KeyColumnDefinition.
                var columns = new List<string>();
                foreach (var kvp in ColumnAttributes)
                {
                    columns.Add(kvp.Key == KeyPair.Key
                        ? KeyColumnDefinition()
                        : LanguageService.CreateColumnDefinition(kvp.Value, DefaultValue(kvp.Key)));
                }
                // The cast holds because RelationshipResolvers only ever adds RelationshipResolver
                // instances.
                foreach (RelationshipResolver resolver in RelationshipResolvers.Where(r => ((RelationshipResolver)r).AddsHostColumn))
                {
                    columns.Add(LanguageService.CreateColumnDefinition(resolver.HostColumn, null));
                }
                return "CREATE TABLE " + TableKey + " (" + string.Join(", ", columns) + ")";
            }
        }

        public string DropSqlScript => "DROP TABLE " + TableKey;

        public Dictionary<string, ForeignKeyDefinition> FoundForeignKeys
        {
            get
            {
                if (_FoundForeignKeys == null)
                {
                    _FoundForeignKeys = new Dictionary<string, ForeignKeyDefinition>();
                    // One index per relationship that has a host column, keyed by that column's
                    // name. Two relationships sharing a host column name would make Add throw.
                    foreach (RelationshipResolver resolver in RelationshipResolvers.Where(r => ((RelationshipResolver)r).HostColumn != null))
                    {
                        // Example: schema inv, table Sign, column SignTypeID gives
                        // IX_inv_Sign_SignTypeID.
                        var indexName = "IX_" + Table.Schema + "_" + Table.Name + "_" + resolver.HostColumn.Name;
                        _FoundForeignKeys.Add(resolver.HostColumn.Name, new ForeignKeyDefinition(
                            "CREATE INDEX " + indexName + " ON " + TableKey + " (" + resolver.HostColumn.Name + ")"));
                    }
                }
                return _FoundForeignKeys;
            }
        }

        /// <summary>
        /// Reads the lazy properties only to build them now; the values are discarded.
        /// </summary>
        public void EnsureInitialized()
        {
            var resolvers = RelationshipResolvers;
            var customFields = CustomFieldsInitializer;
        }

        /// <summary>
        /// A type's table holds all of its mapped columns, inherited ones included, so the chain is
        /// this initializer alone.
        /// </summary>
        public void ForInheritanceChain(Action<IEntityDBInitializer> action)
        {
            action(this);
        }

        public TResult ForInheritanceChain<TResult>(Func<IEntityDBInitializer, TResult, TResult> action, TResult seed)
        {
            return action(this, seed);
        }

        /// <summary>
        /// The relationships to the asset's activities (types that are IRoadsoftActivity&lt;T&gt;: inspections, work orders ...)
        /// and to its sub-assets (IRoadsoftSubAsset&lt;T&gt;). References, lookups and other related types are not listed.
        /// </summary>
        public IList<ModuleListModelType> LocateActivityAndSubAssetsForAsset()
        {
            var list = new List<ModuleListModelType>();
            foreach (var resolver in RelationshipResolvers)
            {
                var type = resolver.ForeignInitializer?.Type;
                // A null foreign type matches neither check. A type implementing both interfaces
                // is listed once, as an activity.
                if (ImplementsGeneric(type, typeof(IRoadsoftActivity<>)))
                    list.Add(new ModuleListModelType(resolver, ModuleListModelType.ModelType.Activity));
                else if (ImplementsGeneric(type, typeof(IRoadsoftSubAsset<>)))
                    list.Add(new ModuleListModelType(resolver, ModuleListModelType.ModelType.Asset));
            }
            return list;
        }

        /// <summary>
        /// Only interfaces count; a generic base class does not.
        /// </summary>
        private static bool ImplementsGeneric(Type type, Type genericInterface) =>
            type != null && type.GetTypeInfo().ImplementedInterfaces.Any(i => i.GetTypeInfo().IsGenericType && i.GetGenericTypeDefinition() == genericInterface);

        public List<IRelationshipResolver> RemoveJunctionTableForeignRelationships()
        {
            // Returns a new list and leaves the cached RelationshipResolvers unchanged.
            return RelationshipResolvers.Where(r => !r.RelData.HasJunctionTable).ToList();
        }

        public string CreateAlterTableToAddColumnSQL(PropertyInfo property)
        {
            // Matching is by name, so a base or derived declaration of the property finds the
            // mapped one.
            var column = ColumnAttributes.FirstOrDefault(kvp => kvp.Key.Name == property.Name).Value;
            if (column == null)
            {
                var resolver = (RelationshipResolver)RelationshipResolvers.FirstOrDefault(r => r.InputData.PropertyInfo.Name == property.Name);
                // A property that is neither a mapped column nor a relationship with a host column
                // throws ArgumentException.
                column = resolver?.HostColumn ?? throw new ArgumentException(property.Name + " is not a stored property of " + Type.Name, nameof(property));
            }
            return "ALTER TABLE " + TableKey + " ADD " + LanguageService.CreateColumnDefinition(column, DefaultValue(property));
        }

        /// <summary>
        /// Builds the lookups of this entity and of the entities it carries along, for the lookup editor.
        /// </summary>
        public Func<IEnumerable<IEnhancedLookup>> BuildLookupGetter(object module, DBContext dbContext)
        {
            // The lookups are gathered each time the returned function runs, so they reflect the
            // context at that moment.
            return () =>
            {
                var lookups = new List<IEnhancedLookup>();
                // The visited list stops endless recursion when entities refer to each other.
                var visited = new List<IEntityDBInitializer>();
                void Collect(IEntityDBInitializer initializer)
                {
                    if (visited.Contains(initializer))
                        return;
                    visited.Add(initializer);
                    // With a null dbContext, or a foreign initializer with no set, a non-lookup
                    // relationship is neither listed nor walked.
                    foreach (var resolver in initializer.RelationshipResolvers)
                    {
                        if (resolver.ForeignInitializer is LookupInitializer lookupInitializer)
                        {
                            var lookup = lookupInitializer.Lookup;
                            if (lookup != null && !lookups.Contains(lookup))
                                lookups.Add(lookup);
                        }
                        else if (dbContext?.GetDBSet(resolver.ForeignInitializer) is IDBSet set)
                        {
                            if (IsEntityMirrorLookupValue(resolver.ForeignInitializer.Type))
                            {
                                // A mirror lookup is added once per table key; other entities are
                                // walked for their own lookups.
                                if (!lookups.Any(l => l.Table == set.EntityInitializer.TableKey))
                                    lookups.Add((IEnhancedLookup)Activator.CreateInstance(typeof(EntityMirrorLookup<>).MakeGenericType(resolver.ForeignInitializer.Type), set));
                            }
                            else
                            {
                                Collect(resolver.ForeignInitializer);
                            }
                        }
                    }
                }
                Collect(this);
                var set = dbContext?.GetDBSet(this);
                // Custom field lookups come only from this entity's set, not from the entities
                // walked.
                if (set?.CustomFieldHelper != null)
                    lookups.AddRange(set.CustomFieldHelper.CustomLookups);
                return lookups;
            };
        }

        public override string ToString() => TableKey;

        internal static bool IsEntityMirrorLookupValue(Type type)
        {
            // Walks base classes only, so a type deriving from EntityMirrorLookupValue<T> at any
            // depth counts.
            for (var current = type; current != null; current = current.GetTypeInfo().BaseType)
            {
                if (current.GetTypeInfo().IsGenericType && current.GetGenericTypeDefinition() == typeof(EntityMirrorLookupValue<>))
                    return true;
            }
            return false;
        }

        protected virtual string KeyColumnDefinition()
        {
            if (!KeyIsIdentity)
                return LanguageService.CreateColumnDefinition(KeyPair.Value, null) + " PRIMARY KEY";
            // Example: an int key named ID gives "ID INTEGER PRIMARY KEY AUTOINCREMENT" on SQLite
            // and "[ID] int IDENTITY(1,1) PRIMARY KEY" otherwise. SQLite autoincrements only a
            // column declared INTEGER PRIMARY KEY, so the generic column definition is bypassed.
            return LanguageService.Implementation == SqlImplementation.SQLite
                ? KeyPair.Value.Name + " INTEGER PRIMARY KEY AUTOINCREMENT"
                : "[" + KeyPair.Value.Name + "] int IDENTITY(1,1) PRIMARY KEY";
        }

        private static string DefaultValue(PropertyInfo property)
        {
            var value = property.GetCustomAttribute<DefaultValueAttribute>(true)?.Value;
            if (value == null)
                return null;
            // Strings are quoted with inner quotes doubled, so it's becomes 'it''s'. Other values
            // use invariant culture, so 1.5 stays 1.5 and never 1,5.
            return value is string text ? "'" + text.Replace("'", "''") + "'" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// [Table(schema)] names the schema only: the table is then named after the class.
        /// </summary>
        private static TableAttribute ReadTable(Type type)
        {
            for (var current = type; current != null && current != typeof(object); current = current.GetTypeInfo().BaseType)
            {
                var table = current.GetTypeInfo().GetCustomAttribute<TableAttribute>(false);
                if (table == null)
                    continue;
                // A base's [Table] counts only without DoNotInherit, and the search stops at the
                // first DoNotInherit base. The stored type's own attribute is always used.
                if (current != type && table.Inheritance == TableAttribute.InheritanceRule.DoNotInherit)
                    break;
                // A nameless [Table] names the table after the stored type, not the class carrying
                // the attribute. Only IsDataCollectEditable and IncludeCustomFieldsTable are
                // copied.
                return string.IsNullOrEmpty(table.Name)
                    ? new TableAttribute(type.Name, table.Schema) { IsDataCollectEditable = table.IsDataCollectEditable, IncludeCustomFieldsTable = table.IncludeCustomFieldsTable }
                    : table;
            }
            throw new InvalidOperationException(type.FullName + " has no [Table] attribute, so it cannot be stored.");
        }

        /// <summary>
        /// Lookup values keep their ID, Name, Abbreviation, Description and UserDefined in columns of those names.
        /// </summary>
        internal static void AddLookupValueColumns(Type type, Dictionary<PropertyInfo, ColumnAttribute> columns)
        {
            var lookupColumns = new Dictionary<string, SqlDbType>
            {
                { "ID", SqlDbType.Int }, { "Name", SqlDbType.VarChar }, { "Abbreviation", SqlDbType.VarChar },
                { "Description", SqlDbType.VarChar }, { "UserDefined", SqlDbType.Bit }
            };
            foreach (var column in lookupColumns)
            {
                var property = type.GetRuntimeProperty(column.Key);
                // Only properties the type has are added, and names already mapped are left alone.
                // An int ID therefore becomes the identity key.
                if (property != null && !columns.Keys.Any(p => p.Name == column.Key))
                    columns.Add(MostDerived(type, property), new ColumnAttribute(column.Key, column.Value));
            }
        }

        private static PropertyInfo MostDerived(Type type, PropertyInfo property)
        {
            // Depth counts object as 1, so the declaration deepest in the hierarchy (an override
            // or redeclaration) wins.
            return type.GetRuntimeProperties().Where(p => p.Name == property.Name).OrderByDescending(p => Depth(p.DeclaringType)).First();
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (var current = type; current != null; current = current.GetTypeInfo().BaseType)
                depth++;
            return depth;
        }
    }
}
