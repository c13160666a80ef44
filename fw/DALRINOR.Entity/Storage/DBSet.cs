using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Stops a retrieve from loading the same row twice while it follows relationships in both directions.
    /// </summary>
    public interface IRelationshipRecursionShield
    {
        bool TryEnter(Type type, int id);
    }

    internal class RelationshipRecursionShield : IRelationshipRecursionShield
    {
        private readonly HashSet<Tuple<Type, int>> _Visited = new HashSet<Tuple<Type, int>>();

        /// <summary>
        /// HashSet.Add returns false when the pair is already there. Tuples compare by value, so
        /// the same type and id are entered only once.
        /// </summary>
        public bool TryEnter(Type type, int id) => _Visited.Add(Tuple.Create(type, id));
    }

    /// <summary>
    /// The untyped store operations that entity base classes call on their set.
    /// </summary>
    internal interface IEntityStore : IDBSet
    {
        ISQLLanguageService LanguageService { get; }
        void SaveEntity(object entity);
        void DeleteEntity(object entity);
        void RevertEntity(object entity);
        IEnumerable RetrieveByColumn(string columnName, object value, IRelationshipRecursionShield shield);
        object RetrieveEntity(int id, IRelationshipRecursionShield shield);
    }

    /// <summary>
    /// The rows of one entity type in the open database: retrieves, inserts, updates and deletes them with their custom
    /// fields and the relationships the model declares. All values travel as SQL parameters.
    /// </summary>
    public abstract class DBSetInternal<T> : IEntityStore where T : class, new()
    {
        private CustomFieldHelper _CustomFieldHelper;
        private DBContext _DBContext;
        private readonly Dictionary<Type, IEntityStore> _LookupStores = new Dictionary<Type, IEntityStore>();
        private bool? _IsView;

        protected DBSetInternal(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService)
        {
            ConnectionProvider = connectionProvider;
            // An explicit language service wins; otherwise the provider's own is used.
            LanguageService = languageService ?? connectionProvider?.LanguageService;
        }

        public IDBConnectionProvider ConnectionProvider { get; }
        public ISQLLanguageService LanguageService { get; }

        /// <summary>
        /// The context the set belongs to; a set assigned to a context joins its DBSets.
        /// </summary>
        public DBContext DBContext
        {
            get => _DBContext;
            set
            {
                _DBContext = value;
                value?.Register(this);
            }
        }

        public virtual IEntityDBInitializer EntityInitializer => EntityDBInitializer.For(typeof(T), LanguageService);
        private EntityDBInitializer Initializer => (EntityDBInitializer)EntityInitializer;

        /// <summary>The entity's rows are a view of another table: only the custom fields and dependents are written through this set.</summary>
        private bool IsView => _IsView ?? (_IsView = DBContextManager.IsView(ConnectionProvider, LanguageService, Initializer.Table)).Value;
        public CustomFieldHelper CustomFieldHelper => _CustomFieldHelper ?? (_CustomFieldHelper = new CustomFieldHelper(this));
        protected CustomFieldHelper CustomFields => CustomFieldHelper;

        public string SelectString => SelectStringMinusExcludes(new List<Type>());

        /// <summary>
        /// The SELECT of every stored column except those whose property carries one of the given attribute types.
        /// </summary>
        public string SelectStringMinusExcludes(List<Type> excludedAttributes)
        {
            // Relationship key columns held by the host row come after the plain columns. Readers
            // look columns up by name, so the order does not matter to them.
            var columns = Initializer.ColumnAttributes
                .Where(kvp => !excludedAttributes.Any(a => kvp.Key.GetCustomAttributes(a, true).Any()))
                .Select(kvp => "[" + kvp.Value.Name + "]")
                .Concat(HostRelationships(Initializer)
                    .Where(r => r.AddsHostColumn && !excludedAttributes.Any(a => r.InputData.PropertyInfo.GetCustomAttributes(a, true).Any()))
                    .Select(r => "[" + r.HostColumn.Name + "]"));
            // For two columns ID and Name this gives "SELECT [ID], [Name] FROM " followed by the
            // table key.
            return "SELECT " + string.Join(", ", columns) + " FROM " + Initializer.TableKey;
        }

        public int Count() => CountWhere(string.Empty);

        public int CountWhere(string whereClause)
        {
            // Where() supplies its own keyword, so a leading "WHERE " (6 characters, any case) is
            // dropped. "where A=1" becomes " WHERE (A=1)".
            var clause = whereClause?.Trim() ?? string.Empty;
            if (clause.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
                clause = clause.Substring(6);
            var sql = "SELECT COUNT(*) FROM " + Initializer.TableKey + Where(clause);
            return Convert.ToInt32(DALUtils.Inline.GetScalar(ConnectionProvider, sql), CultureInfo.InvariantCulture);
        }

        public IEnumerable<T> Retrieve()
        {
            var shield = new RelationshipRecursionShield();
            // The shield is shared by every row of this retrieve.
            return Load(DALUtils.Inline.GetDataTable(ConnectionProvider, SelectString + Where(null)), true, shield, null);
        }

        IEnumerable IDBSet.Retrieve() => Retrieve();

        public virtual T Retrieve(int id, bool populateCollections = true, DbTransaction transaction = null, IRelationshipRecursionShield recursionShield = null)
        {
            var shield = recursionShield ?? new RelationshipRecursionShield();
            var sql = SelectString + Where("[" + Initializer.KeyPair.Value.Name + "]=@ID");
            var table = transaction == null
                ? DALUtils.Inline.GetDataTable(ConnectionProvider, sql, "@ID", id)
                : DALUtils.Inline.GetDataTable(transaction, sql, "@ID", id);
            // A missing row yields null unless the custom-fields fallback finds something.
            return Load(table, populateCollections, shield, transaction).FirstOrDefault() ?? CustomFieldsOnly(id, transaction);
        }

        /// <summary>
        /// An entity whose own row is missing but whose custom-fields row exists (the custom fields of an asset
        /// stored by another layer) is built from the custom-fields row.
        /// </summary>
        private T CustomFieldsOnly(int id, DbTransaction transaction)
        {
            if (!typeof(IInstanceDataEntity).GetTypeInfo().IsAssignableFrom(typeof(T).GetTypeInfo()) || !CustomFieldHelper.HasCustomFields
                || !CustomFieldHelper.CustomFieldsDBSet.HasRow(id, transaction))
                return null;
            var entity = new T();
            // The int key is converted to the key property's own type.
            Initializer.KeyPair.Key.SetValue(entity, ValueConverter.FromDatabase(id, Initializer.KeyPair.Key.PropertyType));
            var customData = CustomFieldHelper.RetrieveInstance(id, transaction);
            ((IInstanceDataEntity)entity).CustomData = customData;
            if (entity is CustomDataEntity dataEntity)
                dataEntity.Guid = customData.Guid;
            (entity as IEntityModel)?.DatabaseStateInitialized();
            return entity;
        }

        /// <summary>
        /// Builds an entity from a row of <see cref="SelectString"/>: its stored columns, and with
        /// <paramref name="populateCollections"/> the rows of other tables that point back at it.
        /// </summary>
        public T ToEntity(DataRow row, bool populateCollections)
        {
            var entity = new T();
            foreach (var kvp in Initializer.ColumnAttributes)
            {
                // Columns left out of the row, for example by SelectStringMinusExcludes, and
                // read-only properties keep the value new T() gave them.
                if (!row.Table.Columns.Contains(kvp.Value.Name) || kvp.Key.SetMethod == null)
                    continue;
                // The column holds the lookup's ID. A NULL, or an ID that Read cannot resolve,
                // leaves the property unset.
                if (EntityKeyedLookupHelper.IsHostedLookup(kvp.Key))
                {
                    var id = row[kvp.Value.Name];
                    var value = id == DBNull.Value ? null : EntityKeyedLookupHelper.Read(ConnectionProvider, LanguageService,
                        EntityKeyedLookupHelper.TableFor(Initializer.LookupHostTable, kvp.Key), kvp.Key.PropertyType, Convert.ToInt32(id, CultureInfo.InvariantCulture));
                    if (value != null)
                        kvp.Key.SetValue(entity, value);
                }
                else
                {
                    kvp.Key.SetValue(entity, ValueConverter.FromDatabase(row[kvp.Value.Name], kvp.Key.PropertyType));
                }
            }
            if (populateCollections)
            {
                // This starts a fresh shield, unrelated to any retrieve in progress. Foreign
                // references and custom data are set only by Load.
                AddDependentItems(entity, new RelationshipRecursionShield());
            }
            return entity;
        }

        object IDBSet.ToEntity(DataRow row, bool populateCollections) => ToEntity(row, populateCollections);

        /// <summary>
        /// Sets the references the host row holds (lookups and other entities) from their key columns in the row.
        /// </summary>
        public void AddForeignItems(T entity, DataRow row)
        {
            AddForeignItems(entity, row, new RelationshipRecursionShield());
        }

        /// <summary>
        /// Inserts the entity and takes the key the database gave it.
        /// </summary>
        public void Create(T entity)
        {
            Insert(entity, null, null);
        }

        /// <summary>
        /// Inserts the entity's row within <paramref name="transaction"/> and takes the key the database gave it.
        /// </summary>
        public void Create(T entity, DbTransaction transaction)
        {
            Insert(entity, null, transaction);
        }

        /// <summary>
        /// Writes the entity's row within <paramref name="transaction"/>.
        /// </summary>
        public void Update(T entity, DbTransaction transaction)
        {
            Update(entity, KeyOf(entity), transaction);
        }

        public void Save(T entity)
        {
            var id = KeyOf(entity);
            if (!IsView)
            {
                // && binds before ||. A new identity row (key 0 or less) is inserted without the
                // existence query. Any other key that is not found is inserted with that key
                // written explicitly, even into an identity column, for example key 5.
                if (id <= 0 && Initializer.KeyIsIdentity || !Exists(id))
                    Insert(entity, id, null);
                else
                    Update(entity, id, null);
            }
            // Runs after Insert, so dependents get the newly assigned key. Views skip their own
            // row but still write dependents and custom fields.
            SaveDependents(entity);
            if (entity is IInstanceDataEntity instanceData && instanceData.CustomData != null && CustomFieldHelper.HasCustomFields)
            {
                // The key is read again because Insert may just have assigned it.
                CustomFieldHelper.SaveInstance(instanceData.CustomData, KeyOf(entity), (entity as CustomDataEntity)?.Guid);
            }
        }

        public void Delete(T entity)
        {
            var id = KeyOf(entity);
            // Junction rows and dependents marked DeleteModel go first, then custom fields, then
            // the entity's own row.
            foreach (RelationshipResolver resolver in Initializer.RelationshipResolvers)
            {
                if (resolver.RelData.HasJunctionTable)
                {
                    DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM " + LanguageService.TableKey(resolver.RelData.JunctionTable.Table)
                        + " WHERE [" + resolver.RelData.JunctionTable.PrimaryColumn.Name + "]=@ID", "@ID", id);
                }
                else if (resolver.KeyIsInForeignTable && resolver.ForeignAttribute.Actions.HasFlag(ForeignAttribute.RelationalAction.DeleteModel)
                         && resolver.GetRelationshipValue(entity as IEntityModel) is object related)
                {
                    var foreignSet = StoreFor(resolver.ForeignInitializer);
                    // The related items are copied to a list before any of them is deleted.
                    foreach (var item in resolver.IsCollection ? ((IEnumerable)related).Cast<object>().ToList() : new List<object> { related })
                        foreignSet?.DeleteEntity(item);
                }
            }
            if (CustomFieldHelper.HasCustomFields)
            {
                CustomFieldHelper.DeleteInstance(id);
            }
            if (IsView)
                return;
            var key = "[" + Initializer.KeyPair.Value.Name + "]=@ID";
            // With change tracking, a row still marked IsNew is removed outright. Any other row is
            // only flagged IsDeleted, which Where() then hides. A row removed by the first
            // statement no longer matches the second.
            if (Initializer.TracksDataCollectChanges(ConnectionProvider))
            {
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM " + Initializer.TableKey + " WHERE " + key + " AND [IsNew]=1", "@ID", id);
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE " + Initializer.TableKey + " SET [IsDeleted]=1 WHERE " + key, "@ID", id);
            }
            else
            {
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM " + Initializer.TableKey + " WHERE " + key, "@ID", id);
            }
        }

        /// <summary>
        /// The initializers and sets this set's rows depend on: its own, and those reached through relationships whose
        /// foreign type has a set in the same context.
        /// </summary>
        public virtual Dictionary<IEntityDBInitializer, IDBSet> BuildDependentEntityInitializerList(out List<IRelationshipResolver> relationships)
        {
            relationships = new List<IRelationshipResolver>();
            // The set's own initializer is entered first, so a relationship to its own type adds
            // nothing. Only the first relationship reaching each foreign initializer is listed.
            var result = new Dictionary<IEntityDBInitializer, IDBSet> { { EntityInitializer, this } };
            foreach (var resolver in EntityInitializer.RelationshipResolvers)
            {
                var set = DBContext?.GetDBSet(resolver.ForeignInitializer);
                if (set != null && !result.ContainsKey(resolver.ForeignInitializer))
                {
                    relationships.Add(resolver);
                    result.Add(resolver.ForeignInitializer, set);
                }
            }
            return result;
        }

        public override string ToString() => GetType().Name + "<" + typeof(T).Name + ">";

        #region IEntityStore

        void IEntityStore.SaveEntity(object entity) => Save((T)entity);

        void IEntityStore.DeleteEntity(object entity) => Delete((T)entity);

        void IEntityStore.RevertEntity(object entity) => Revert((T)entity);

        #endregion

        /// <summary>
        /// Puts back the stored values of the entity's row (columns, references and custom fields).
        /// </summary>
        public void Revert(T entity)
        {
            // Collections are not reloaded, so dependent lists keep their current contents. If no
            // stored row or custom-fields row is found, the entity is left unchanged.
            var stored = Retrieve(KeyOf(entity), false);
            if (stored == null)
                return;
            foreach (var property in Initializer.ColumnAttributes.Keys.Where(p => p.SetMethod != null))
                property.SetValue(entity, property.GetValue(stored));
            foreach (RelationshipResolver resolver in HostRelationships(Initializer))
            {
                var property = resolver.InputData.PropertyInfo;
                if (property.SetMethod != null)
                    property.SetValue(entity, property.GetValue(stored));
            }
            if (entity is IInstanceDataEntity instanceData && stored is IInstanceDataEntity storedData)
                instanceData.CustomData = storedData.CustomData;
        }

        #region IEntityStore

        IEnumerable IEntityStore.RetrieveByColumn(string columnName, object value, IRelationshipRecursionShield shield)
        {
            // The column name is bracketed into the SQL; the value travels as @Value.
            var table = DALUtils.Inline.GetDataTable(ConnectionProvider, SelectString + Where("[" + columnName + "]=@Value"), "@Value", value);
            return Load(table, true, shield, null);
        }

        object IEntityStore.RetrieveEntity(int id, IRelationshipRecursionShield shield) => Retrieve(id, true, null, shield);

        #endregion

        private List<T> Load(DataTable table, bool populateCollections, IRelationshipRecursionShield shield, DbTransaction transaction)
        {
            var entities = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                var entity = ToEntity(row, false);
                var id = KeyOf(entity);
                // Each row is entered before its references are followed, so a reference back to
                // it is not retrieved again. The result is ignored, so a row already entered is
                // still loaded.
                shield.TryEnter(typeof(T), id);
                AddForeignItems(entity, row, shield);
                if (populateCollections)
                    AddDependentItems(entity, shield);
                if (entity is IInstanceDataEntity instanceData && CustomFieldHelper.HasCustomFields)
                    instanceData.CustomData = CustomFieldHelper.RetrieveInstance(id, transaction);
                (entity as IEntityModel)?.DatabaseStateInitialized();
                entities.Add(entity);
            }
            return entities;
        }

        private void AddForeignItems(T entity, DataRow row, IRelationshipRecursionShield shield)
        {
            foreach (RelationshipResolver resolver in HostRelationships(Initializer))
            {
                var property = resolver.InputData.PropertyInfo;
                if (property.SetMethod == null || !row.Table.Columns.Contains(resolver.HostColumn.Name) || row[resolver.HostColumn.Name] == DBNull.Value)
                    continue;
                var foreignID = Convert.ToInt32(row[resolver.HostColumn.Name], CultureInfo.InvariantCulture);
                object value;
                if (resolver.ForeignInitializer is LookupInitializer lookup)
                {
                    value = lookup.Find(foreignID);
                }
                else
                {
                    var foreignSet = StoreFor(resolver.ForeignInitializer) ?? LookupStoreFor(resolver.ForeignInitializer);
                    // An entity already entered on this retrieve is skipped and its property left
                    // unset. In a cycle A→B→A, B's reference back to A stays empty.
                    if (foreignSet == null || !shield.TryEnter(resolver.ForeignRelationshipPropertyType, foreignID))
                        continue;
                    value = foreignSet.RetrieveEntity(foreignID, shield);
                }
                if (value != null)
                    property.SetValue(entity, value);
            }
        }

        /// <summary>
        /// Loads the rows of other tables that point back at the entity (through a leaf key or a junction table).
        /// </summary>
        private void AddDependentItems(T entity, IRelationshipRecursionShield shield)
        {
            var id = KeyOf(entity);
            foreach (RelationshipResolver resolver in Initializer.RelationshipResolvers)
            {
                // Only relationships whose key sits in the other table or a junction table are
                // loaded here. Lookups are excluded.
                if (resolver.HostColumn != null || resolver.IsLookup)
                    continue;
                var foreignSet = StoreFor(resolver.ForeignInitializer);
                if (foreignSet == null)
                    continue;
                IEnumerable items;
                if (resolver.RelData.HasJunctionTable)
                {
                    var junction = resolver.RelData.JunctionTable;
                    var ids = DALUtils.Inline.GetDataTable(ConnectionProvider, "SELECT [" + junction.ForeignColumn.Name + "] FROM "
                        + LanguageService.TableKey(junction.Table) + " WHERE [" + junction.PrimaryColumn.Name + "]=@ID", "@ID", id);
                    // Junction IDs whose entity retrieves as null are dropped.
                    items = ids.Rows.Cast<DataRow>().Select(r => foreignSet.RetrieveEntity(Convert.ToInt32(r[0], CultureInfo.InvariantCulture), shield))
                        .Where(i => i != null).ToList();
                }
                else
                {
                    items = foreignSet.RetrieveByColumn(resolver.LeafColumn.Name, id, shield);
                }
                AssignRelationship(entity, resolver, items);
            }
        }

        private static void AssignRelationship(T entity, RelationshipResolver resolver, IEnumerable items)
        {
            var property = resolver.InputData.PropertyInfo;
            // A single-valued relationship takes the first item. With no items, the property keeps
            // its current value.
            if (!resolver.IsCollection)
            {
                var first = items.Cast<object>().FirstOrDefault();
                if (first != null && property.SetMethod != null)
                    property.SetValue(entity, first);
                return;
            }
            // An existing list is reused and refilled. An ObservableCollection of the foreign type
            // is created only when the property is null and settable.
            var collection = property.GetValue(entity) as IList;
            if (collection == null && property.SetMethod != null)
            {
                collection = (IList)Activator.CreateInstance(typeof(ObservableCollection<>).MakeGenericType(resolver.ForeignRelationshipPropertyType));
                property.SetValue(entity, collection);
            }
            if (collection == null)
                return;
            collection.Clear();
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Writes the rows that point back at the entity: leaf keys of dependent entities and junction rows.
        /// </summary>
        private void SaveDependents(T entity)
        {
            var id = KeyOf(entity);
            foreach (RelationshipResolver resolver in Initializer.RelationshipResolvers)
            {
                // Only relationships marked SaveLinked are written.
                if (resolver.HostColumn != null || resolver.IsLookup || !resolver.ForeignAttribute.Features.HasFlag(ForeignAttribute.RelationshipFeature.SaveLinked))
                    continue;
                var related = resolver.GetRelationshipValue(entity as IEntityModel);
                var foreignSet = StoreFor(resolver.ForeignInitializer);
                // A null relationship writes nothing, so existing junction rows stay. An empty
                // collection clears them.
                if (related == null || foreignSet == null)
                    continue;
                var items = resolver.IsCollection ? ((IEnumerable)related).Cast<object>().ToList() : new List<object> { related };
                if (resolver.RelData.HasJunctionTable)
                {
                    var junction = resolver.RelData.JunctionTable;
                    var junctionKey = LanguageService.TableKey(junction.Table);
                    // Junction rows are rewritten in full. Items with keys 3 and 7 give two rows,
                    // (id, 3) and (id, 7). The items themselves are not saved here, and their
                    // current key is written as is.
                    DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "DELETE FROM " + junctionKey + " WHERE [" + junction.PrimaryColumn.Name + "]=@ID", "@ID", id);
                    foreach (var item in items)
                    {
                        var foreignInitializer = (EntityDBInitializer)resolver.ForeignInitializer;
                        var foreignID = Convert.ToInt32(foreignInitializer.KeyPair.Key.GetValue(item), CultureInfo.InvariantCulture);
                        DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "INSERT INTO " + junctionKey + " ([" + junction.PrimaryColumn.Name + "], ["
                            + junction.ForeignColumn.Name + "]) VALUES (@ID, @ForeignID)", "@ID", id, "@ForeignID", foreignID);
                    }
                    continue;
                }
                var leafProperty = resolver.ForeignInitializer.ColumnAttributes.FirstOrDefault(kvp => kvp.Value.Name == resolver.LeafColumn.Name).Key;
                foreach (var item in items)
                {
                    // Each dependent is pointed at this entity before it is saved. Items no longer
                    // in the collection are not touched and keep their old leaf key.
                    if (leafProperty?.SetMethod != null)
                        leafProperty.SetValue(item, ValueConverter.FromDatabase(id, leafProperty.PropertyType));
                    foreignSet.SaveEntity(item);
                }
            }
        }

        private bool Exists(int id)
        {
            var sql = "SELECT COUNT(*) FROM " + Initializer.TableKey + " WHERE [" + Initializer.KeyPair.Value.Name + "]=@ID";
            return Convert.ToInt32(DALUtils.Inline.GetScalar(ConnectionProvider, sql, "@ID", id), CultureInfo.InvariantCulture) > 0;
        }

        private void Insert(T entity, int? explicitID, DbTransaction transaction)
        {
            var initializer = Initializer;
            var names = new List<string>();
            var parameters = new List<object>();
            // A non-identity key is always written. An identity key is written only when
            // explicitID is above 0; a null explicitID compares false.
            var includeKey = !initializer.KeyIsIdentity || explicitID > 0;
            foreach (var kvp in initializer.ColumnAttributes.Where(kvp => includeKey || kvp.Key != initializer.KeyPair.Key))
                AddParameter(names, parameters, kvp.Value.Name, ValueConverter.ToDatabase(kvp.Key.GetValue(entity)));
            foreach (var resolver in HostRelationships(initializer).Where(r => r.AddsHostColumn))
                AddParameter(names, parameters, resolver.HostColumn.Name, ForeignKeyOf(resolver, entity));
            if (initializer.TracksDataCollectChanges(ConnectionProvider))
            {
                // New rows are flagged both new and updated for change tracking.
                AddParameter(names, parameters, "IsNew", true);
                AddParameter(names, parameters, "IsUpdated", true);
            }
            var sql = "INSERT INTO " + initializer.TableKey + " (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES ("
                      + string.Join(", ", names.Select((n, i) => "@P" + i)) + ")";
            if (includeKey)
            {
                Execute(transaction, sql, parameters.ToArray());
                return;
            }
            // The new identity is read in the same batch as the insert.
            sql += LanguageService.Implementation == SqlImplementation.SQLite ? "; SELECT last_insert_rowid()" : "; SELECT CAST(SCOPE_IDENTITY() AS int)";
            var newID = transaction == null
                ? DALUtils.Inline.GetScalar(ConnectionProvider, sql, parameters.ToArray())
                : DALUtils.Inline.GetScalar(transaction, sql, parameters.ToArray());
            initializer.KeyPair.Key.SetValue(entity, ValueConverter.FromDatabase(newID, initializer.KeyPair.Key.PropertyType));
        }

        private void Update(T entity, int id, DbTransaction transaction)
        {
            var initializer = Initializer;
            var names = new List<string>();
            var parameters = new List<object>();
            // The key is left out of SET and used only in WHERE.
            foreach (var kvp in initializer.ColumnAttributes.Where(kvp => kvp.Key != initializer.KeyPair.Key))
                AddParameter(names, parameters, kvp.Value.Name, ValueConverter.ToDatabase(kvp.Key.GetValue(entity)));
            foreach (var resolver in HostRelationships(initializer).Where(r => r.AddsHostColumn))
                AddParameter(names, parameters, resolver.HostColumn.Name, ForeignKeyOf(resolver, entity));
            if (initializer.TracksDataCollectChanges(ConnectionProvider))
                AddParameter(names, parameters, "IsUpdated", true);
            if (names.Count == 0)
                return;
            // Parameters are flat name/value pairs, so @ID is appended after the @P pairs.
            parameters.Add("@ID");
            parameters.Add(id);
            var sql = "UPDATE " + initializer.TableKey + " SET " + string.Join(", ", names.Select((n, i) => "[" + n + "]=@P" + i))
                      + " WHERE [" + initializer.KeyPair.Value.Name + "]=@ID";
            Execute(transaction, sql, parameters.ToArray());
        }

        private void Execute(DbTransaction transaction, string sql, object[] parameters)
        {
            if (transaction == null)
                DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, sql, parameters);
            else
                DALUtils.Inline.ExecuteNonQuery(transaction, sql, parameters);
        }

        /// <summary>
        /// The WHERE clause for a condition; rows the data collection has marked deleted are left out.
        /// </summary>
        private string Where(string condition)
        {
            var conditions = new List<string>();
            // A NULL IsDeleted counts as not deleted. With tracking and condition "X=1", this
            // gives " WHERE COALESCE([IsDeleted],0)=0 AND (X=1)". Without either, it gives an
            // empty string.
            if (Initializer.TracksDataCollectChanges(ConnectionProvider))
                conditions.Add("COALESCE([IsDeleted],0)=0");
            if (!string.IsNullOrEmpty(condition))
                conditions.Add("(" + condition + ")");
            return conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
        }

        private static void AddParameter(List<string> names, List<object> parameters, string column, object value)
        {
            // The index is taken before the name is added, so the first column pairs with @P0.
            parameters.Add("@P" + names.Count);
            parameters.Add(value);
            names.Add(column);
        }

        private object ForeignKeyOf(RelationshipResolver resolver, T entity)
        {
            var related = resolver.InputData.PropertyInfo.GetValue(entity);
            if (related == null)
                return DBNull.Value;
            var key = resolver.ForeignInitializer.KeyPair.Key;
            if (key == null)
                return DBNull.Value;
            // A linked entity is saved first so that the key written into the host row is its
            // current one.
            if (!resolver.IsLookup && resolver.ForeignAttribute.Features.HasFlag(ForeignAttribute.RelationshipFeature.SaveLinked))
                StoreFor(resolver.ForeignInitializer)?.SaveEntity(related);
            return key.GetValue(related);
        }

        /// <summary>
        /// A null key converts to 0. A key outside the int range throws.
        /// </summary>
        private int KeyOf(object entity) => Convert.ToInt32(Initializer.KeyPair.Key.GetValue(entity), CultureInfo.InvariantCulture);

        /// <summary>
        /// Null when the set has no context or the context holds no set for that type.
        /// </summary>
        private IEntityStore StoreFor(IEntityDBInitializer initializer) => DBContext?.GetDBSet(initializer) as IEntityStore;

        /// <summary>
        /// Entity-mirror lookup values are read through a set of their own when the context holds none.
        /// </summary>
        private IEntityStore LookupStoreFor(IEntityDBInitializer initializer)
        {
            if (!EntityDBInitializer.IsEntityMirrorLookupValue(initializer.Type))
                return null;
            if (!_LookupStores.TryGetValue(initializer.Type, out var store))
            {
                // Created without a context, so StoreFor inside such a set always returns null.
                store = (IEntityStore)Activator.CreateInstance(typeof(DBSet<>).MakeGenericType(initializer.Type), ConnectionProvider, LanguageService);
                _LookupStores.Add(initializer.Type, store);
            }
            return store;
        }

        private static IEnumerable<RelationshipResolver> HostRelationships(EntityDBInitializer initializer) =>
            initializer.RelationshipResolvers.Cast<RelationshipResolver>().Where(r => r.HostColumn != null);
    }

    public class DBSet<T> : DBSetInternal<T> where T : class, new()
    {
        public DBSet(IDBConnectionProvider connectionProvider) : this(connectionProvider, connectionProvider?.LanguageService)
        {
        }

        public DBSet(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }
    }

    /// <summary>
    /// The user's defaults for the entities of <typeparamref name="T"/>: one row of the type's companion defaults table
    /// (see <see cref="EntityDBInitializer.DefaultsInitializer"/>), given out as a <typeparamref name="T"/> that saves and undoes through this set.
    /// </summary>
    public sealed class DefaultsDBSet<T> : DBSetInternal<T> where T : CustomDataEntity, new()
    {
        public DefaultsDBSet(IDBConnectionProvider connectionProvider) : base(connectionProvider, connectionProvider?.LanguageService)
        {
        }

        /// <summary>
        /// Every query and write of this set goes to the defaults table rather than the entity's
        /// own table.
        /// </summary>
        public override IEntityDBInitializer EntityInitializer => EntityDBInitializer.For(typeof(T), LanguageService).DefaultsInitializer;

        /// <summary>The stored defaults, or blank ones (a new <typeparamref name="T"/>) before any were saved.</summary>
        public T Defaults
        {
            get
            {
                // Each read queries again and returns a new instance built from the first row
                // only.
                var defaults = Retrieve().FirstOrDefault() ?? new T();
                defaults.DBSet = this;
                defaults.DatabaseStateInitialized();
                return defaults;
            }
        }
    }
}
