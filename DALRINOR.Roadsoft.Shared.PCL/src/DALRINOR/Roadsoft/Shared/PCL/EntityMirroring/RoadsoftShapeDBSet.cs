/*
 * Extends a DBSet for a map-shape entity type T with work tied to its shape layer. It finds the
 * layer attribute and layer type, turns map selection rows into entities with their point, line or
 * polygon reference attached, and groups those entities into selection view models. It also builds
 * SQL text for feature and export queries and counts related data for statistics. The constructor
 * reads MapShapeLayerAttribute from T and adds the set to RoadsoftDBContext.RoadsoftShapeDBSets.
 * Several properties are cached on first read, so RoadsoftModuleType depends on RoadsoftLayerType,
 * and RoadsoftLayerType depends on ShapeLayer. Selection runs RetrieveSelectionInfoRawTable, then
 * ConvertToEntities, then BuildShapeGroupSelectionViewModel, which hooks PropertyChanged so later
 * IsSelectedOnMap changes raise ShapeSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity;
using DALRINOR.Entity.Storage;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// The constraints let ToEntity create T with new(), and let the selection code set
    /// IsSelectedOnMap, call DatabaseStateInitialized and hook PropertyChanged on each entity
    /// without casts.
    /// </summary>
    public class RoadsoftShapeDBSet<T> : DBSet<T>, IRoadsoftShapeDBSet where T : class, IMirrorableShapeEntity, new()
    {
        /// <summary>
        /// Created on the first read of Relationships from SearchLists, so reading it also builds
        /// the search lists.
        /// </summary>
        private RoadsoftShapeDBSetModelRelationshipHelper _Relationships;
        #region Private fields

        /// <summary>
        /// Each linked list is one path of relationship resolvers leading outward from this
        /// entity's initializer, and every prefix of a path is stored as its own list. The field is
        /// null until InitializeRelationshipSearcher fills it through the SearchLists getter.
        /// </summary>
        private List<LinkedList<IRelationshipResolver>> _SearchLists;
        /// <summary>
        /// Filled once by InitializeCustomFieldListeners with the DBSets of reachable
        /// IInstanceDataEntity types whose custom field helper reports custom fields. Those DBSets'
        /// definition events are forwarded through this set.
        /// </summary>
        private readonly List<IDBSet> _DBSetsWithCustomFields = new List<IDBSet>();

        /// <summary>
        /// Guards InitializeCustomFieldListeners so the walk and the event subscriptions happen
        /// once per instance, and a second call does not subscribe the same handlers again.
        /// </summary>
        private bool _DBSetCustomFieldListenersInitialized;
        private LDCLayerExportData<T> _LDCExport;
        private Func<IEnumerable<IEnhancedLookup>> _LookupGetter;
        private EntityMirrorLookupManager _LookupManager;
        private IRoadsoftModuleSettings _ModuleSettings;
        private RoadsoftLayerType _RoadsoftLayerType;
        private MapShapeLayerAttribute _ShapeLayer;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Stores T's MapShapeLayerAttribute, which may be null, and registers this instance in
        /// RoadsoftDBContext.RoadsoftShapeDBSets. Nothing in this class removes it again.
        /// </summary>
        public RoadsoftShapeDBSet(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
            // Storing the attribute here means the ShapeLayer getter's fallback to
            // EntityInitializer.Type only runs when T itself carries no MapShapeLayerAttribute and
            // the field stays null.
            ShapeLayer = typeof(T).GetTypeInfo().GetCustomAttribute<MapShapeLayerAttribute>();
            RoadsoftDBContext.RoadsoftShapeDBSets.Add(this);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Created on first use with this set as its source and then reused. ImportFromLDC reads
        /// its PreImportQuery and ImportQuery from this instance.
        /// </summary>
        public LDCLayerExportData<T> LDCExport { get { return _LDCExport ?? (_LDCExport = new LDCLayerExportData<T>(this)); } }

        /// <summary>
        /// Recomputed from the entity's table on every read; nothing is cached.
        /// </summary>
        public string LDCTempTableName { get { return EntityInitializer.Table.LDCImportTempTableName(); } }

        /// <summary>
        /// Casts EntityInitializer to EntityDBInitializer and builds the getter from
        /// RoadsoftModuleType and the DBContext of that moment. The delegate is then cached, so a
        /// DBContext assigned later does not affect it.
        /// </summary>
        public Func<IEnumerable<IEnhancedLookup>> LookupGetter { get { return _LookupGetter ?? (_LookupGetter = ((EntityDBInitializer)EntityInitializer).BuildLookupGetter(RoadsoftModuleType, DBContext)); } }
        /// <summary>
        /// Has no default value. The CustomFieldsDefinitionChanged handler wired in
        /// InitializeCustomFieldListeners calls RefreshLookupList on it, so it must be set before
        /// such an event fires.
        /// </summary>
        public EntityMirrorLookupManager LookupManager { get { return _LookupManager; } set { _LookupManager = value; } }

        public IRoadsoftModuleSettings ModuleSettings { get { return _ModuleSettings; } set { _ModuleSettings = value; } }

        /// <summary>
        /// Reading this the first time forces SearchLists, and so the whole relationship walk, to
        /// run.
        /// </summary>
        public RoadsoftShapeDBSetModelRelationshipHelper Relationships { get { return _Relationships ?? (_Relationships = new RoadsoftShapeDBSetModelRelationshipHelper(SearchLists)); } }

        /// <summary>
        /// Looks up the first module whose LegacyName equals the layer defaults' LegacyName. A null
        /// result is not cached by the ?? pattern, so the search repeats on every read until a
        /// match is found. A null ShapeLayer makes this getter throw.
        /// </summary>
        public RoadsoftLayerType RoadsoftLayerType { get { return _RoadsoftLayerType ?? (_RoadsoftLayerType = RoadsoftLayerType.Modules.FirstOrDefault(rs => rs.LegacyName == ShapeLayer.LayerDefaults.LegacyName)); } private set { _RoadsoftLayerType = value; } }
        /// <summary>
        /// Recomputed on each read. First throws InvalidOperationException when no module has a
        /// LayerID equal to the layer type's ID, and a null RoadsoftLayerType throws inside the
        /// lambda.
        /// </summary>
        public RoadsoftModuleType RoadsoftModuleType { get { return RoadsoftModuleType.Modules.First(mo => mo.LayerID == RoadsoftLayerType.ID); } }

        /// <summary>
        /// Built lazily: the first read runs InitializeRelationshipSearcher, and later reads return
        /// the same list instance.
        /// </summary>
        public List<LinkedList<IRelationshipResolver>> SearchLists
        {
            get
            {
                if (_SearchLists == null)
                {
                    InitializeRelationshipSearcher();
                }
                return _SearchLists;
            }
        }

		/// <summary>
		/// Falls back to the attribute on EntityInitializer.Type when the constructor found none on
		/// T. The public setter lets callers replace the attribute, and that changes
		/// RoadsoftLayerType only if it has not been cached yet.
		/// </summary>
		public MapShapeLayerAttribute ShapeLayer { get { return _ShapeLayer ?? (_ShapeLayer = EntityInitializer.Type.GetTypeInfo().GetCustomAttribute<MapShapeLayerAttribute>()); } set {_ShapeLayer = value;} }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Returns a two-column table of labels and counts. The first row is this layer's own
        /// count. Next come activity and sub-asset sets, indented three spaces, and then open work
        /// orders, indented six. When the layer has no rows, the table keeps its columns but gets
        /// no rows. Example: 12 assets, 5 work orders with 2 open, and 3 inspections give rows
        /// (layer name, 12), ("   WorkOrder(s)", 5), ("      Open WorkOrder(s)", 2) and ("
        /// Inspection(s)", 3), in module order.
        /// </summary>
        public DataTable GetRoadsoftDataStatistics()
        {
            var statistics = new DataTable();
            statistics.Columns.Add("Data");
            statistics.Columns.Add("Count");
            string layerName = RoadsoftLayerType.Name;
            int count = Count();
            if (count > 0)
            {
                AddDataCount(statistics, layerName, count);
                // Visits each module found from the asset's initializer. Its resolver's
                // ForeignInitializer names the related entity type, and each related count comes
                // from that type's DBSet in DBContext.
                foreach (ModuleListModelType module in EntityInitializer.LocateActivityAndSubAssetsForAsset())
                {
                    var foreignInitializer = module.Resolver.ForeignInitializer;
                    if (RoadsoftTypeExtensions.IsRoadsoftActivityTypeOrCollection(foreignInitializer.Type))
                    {
                        // Work-order types also get a second, deeper-indented row counting only
                        // records whose status column holds the open lookup ID.
                        if (RoadsoftTypeExtensions.IsRoadsoftWorkOrderType(foreignInitializer.Type.GetTypeInfo()))
                        {
                            var workOrderDBSet = DBContext.GetDBSet(foreignInitializer);
                            int workOrderCount = workOrderDBSet.Count();
                            if (workOrderCount > 0)
                            {
                                AddDataCount(statistics, "   " + foreignInitializer.Type.DisplayName() + "(s)", workOrderCount);
                                var openStatus = WorkOrderStatusLookupValue.Open;
                                // Takes the first column of the resolver whose relationship is
                                // named "Status". First throws if the work-order type has no such
                                // relationship.
                                var statusColumn = foreignInitializer.RelationshipResolvers.First(fi => fi.InputData.RelationshipName == "Status").RelData.RelationshipColumns.First();
                                // The status column name and the open lookup ID are placed into
                                // the WHERE text as literal values, for example "WHERE StatusID=1"
                                // when the column is StatusID and the ID is 1.
                                int openCount = workOrderDBSet.CountWhere(string.Format("WHERE {0}={1}", statusColumn.Name, openStatus.ID));
                                if (openCount > 0)
                                {
                                    AddDataCount(statistics, "      Open " + foreignInitializer.Type.DisplayName() + "(s)", openCount);
                                }
                            }
                        }
                        else
                        {
                            int activityCount = DBContext.GetDBSet(foreignInitializer).Count();
                            // Sets with zero rows are left out, so a module only shows up when it
                            // has data.
                            if (activityCount > 0)
                            {
                                AddDataCount(statistics, "   " + foreignInitializer.Type.DisplayName() + "(s)", activityCount);
                            }
                        }
                    }
                    // This test runs separately from the activity test above, not as an else
                    // branch, and adds its own row for matching types.
                    if (RoadsoftTypeExtensions.IsRoadsoftSubAssetType(foreignInitializer.Type))
                    {
                        int subAssetCount = DBContext.GetDBSet(foreignInitializer).Count();
                        if (subAssetCount > 0)
                        {
                            AddDataCount(statistics, "   " + foreignInitializer.Type.DisplayName() + "(s)", subAssetCount);
                        }
                    }
                }
            }
            return statistics;
        }

        /// <summary>
        /// Builds a view model from the session's whole selection, but turns only the rows of the
        /// lowest PRNo into entities. Every other PRNo in the selection is added afterwards as an
        /// extra shape container with an empty shape collection. It throws when no entity results,
        /// unless allowNone is set.
        /// </summary>
        public ShapeGroupSelectionViewModel RetrieveMapSelection(Guid session, bool allowNone = false)
        {
            var selectionInfoTable = this.RetrieveSelectionInfoRawTable(session);

            // Sorting before grouping makes the first group the lowest PRNo, because GroupBy keeps
            // the order in which keys first appear. Example: rows with PRNo 30, 10, 30, 20 give
            // groups 10, 20 and 30, and only the single row with PRNo 10 is converted.
            var groupedPats = selectionInfoTable.Rows.Cast<DataRow>().OrderBy(dr => dr["PRNo"]).GroupBy(dr => dr["PRNo"]);
            // Deferred, so the int cast on each key runs only when the sequence is enumerated. A
            // DBNull or non-int PRNo fails at that point.
            var prNos = groupedPats.Select(group => (int) group.Key);

            // An empty selection table gives no group, so the ?? turns the null from
            // FirstOrDefault into an empty list instead of throwing.
            var firstGroupInChanges = (groupedPats.FirstOrDefault() ?? Enumerable.Empty<DataRow>()).ToList();

            // Clone copies only the schema. The chosen rows are copied back through ItemArray
            // because a DataRow that belongs to the old table cannot be added to another table.
            selectionInfoTable = selectionInfoTable.Clone();
            foreach (var row in firstGroupInChanges)
            {
                var newRow = selectionInfoTable.NewRow();
                newRow.ItemArray = row.ItemArray;
                selectionInfoTable.Rows.Add(newRow);
            }
            PropertyInfo iShapeGroupPropertyInfo;
            // Picks the grouping routine for the layer's LinearReferenceType. The out value is the
            // entity property that received each entity's reference, and it is used again when
            // grouping.
            var entities = ConvertToEntities(ShapeLayer.LinearReferenceType, selectionInfoTable, out iShapeGroupPropertyInfo);
            if (!entities.Any())
            {
                if (!allowNone)
                {
                    throw new Exception("Failed to retrieve any entities from the selection info. This is occasionally caused by duplicate entires in the zlkMAP_LayerDefaults table.");
                }
                // With allowNone, an empty selection yields a model holding one default option
                // instead of an exception.
                return new ShapeGroupSelectionViewModel(new List<ShapeGroupSelectionOption>{new ShapeGroupSelectionOption()});
            }
            var viewModel = BuildShapeGroupSelectionViewModel(entities, iShapeGroupPropertyInfo);
            var prs = SharedDAL.OM.PR.RetrivePRs(prNos);
            // Containers are checked and added in descending Name order for every PRNo in the full
            // selection. A container already present, such as the one from the converted rows, is
            // skipped, so each appears once.
            foreach (var pr in prs.OrderByDescending(pr => pr.Name))
            {
                if (!viewModel.CurrentSelectionOption.ShapeContainers.Contains(pr))
                {
                    viewModel.CurrentSelectionOption.ShapeContainers.Add(pr);
                    viewModel.CurrentSelectionOption.ShapesInGroup.Add(pr, new ObservableCollection<object>());
                }
            }
            return viewModel;
        }

        /// <summary>
        /// Like the session overload, but the raw table is already limited to the given prno, so
        /// every row is converted and no extra containers are added.
        /// </summary>
        public ShapeGroupSelectionViewModel RetrieveMapSelection(PR prno, Guid sessionID, bool allowNone = false)
        {
            var selectionInfoTable = this.RetrieveSelectionInfoRawTable(prno, sessionID, true);
            PropertyInfo iShapeGroupPropertyInfo;
            var entities = ConvertToEntities(ShapeLayer.LinearReferenceType, selectionInfoTable, out iShapeGroupPropertyInfo);
            if (!entities.Any())
            {
                if (!allowNone)
                {
                    throw new Exception("Failed to retrieve any entities from the selection info. This is occasionally caused by duplicate entires in the zlkMAP_LayerDefaults table.");
                }
                return new ShapeGroupSelectionViewModel(new List<ShapeGroupSelectionOption> { new ShapeGroupSelectionOption() });
            }
            return BuildShapeGroupSelectionViewModel(entities, iShapeGroupPropertyInfo);
        }

        /// <summary>
        /// Builds one selection option for the reference property. It lists the distinct shape
        /// groups the entities fall into, sorted by DisplayName, and fills each group with its
        /// entities. It subscribes to each entity's PropertyChanged, selects the first group and
        /// makes this option current. Callers check that entities is not empty first, because First
        /// on an empty group list would throw.
        /// </summary>
        private ShapeGroupSelectionViewModel BuildShapeGroupSelectionViewModel(IEnumerable<T> entities, PropertyInfo iShapeGroupPropertyInfo)
        {
            // The list holds exactly one property, so the loop below produces one option and
            // shapeGroupSelectionOptions[0] at the end always exists.
            var shapeGroupProperties = new List<PropertyInfo>{iShapeGroupPropertyInfo};

            var shapeGroupSelectionOptions = new List<ShapeGroupSelectionOption>();
            foreach (PropertyInfo shapeGroupProperty in shapeGroupProperties)
            {
                string tabTitle = shapeGroupProperty.DisplayName();
                // A temporary instance of the property type is created only to reach its DBSet and
                // is disposed right away. The type needs a public parameterless constructor and
                // must implement both IDatabaseEntity and IDisposable, or a cast throws.
                var instanceToConstruct = (IDatabaseEntity)Activator.CreateInstance(shapeGroupProperty.PropertyType);
                var shapeGroupDBSet = instanceToConstruct.DBSet;
                ((IDisposable)instanceToConstruct).Dispose();
                shapeGroupDBSet.Retrieve();
                var shapeGroupCollection = new ObservableCollection<IShapeGroup>();
                var prs = new List<PR>();
                // Each entity's CorridorID is taken from its reference, or 0 when the reference is
                // null. Select yields one item per entity, so this test holds whenever entities is
                // not empty.
                if (entities.Select(t => ((LinearReference) iShapeGroupPropertyInfo.GetValue(t))?.CorridorID ?? 0).Any())
                {
                    prs = SharedDAL.OM.PR.RetrivePRs(entities.Select(t => ((LinearReference)iShapeGroupPropertyInfo.GetValue(t))?.CorridorID ?? 0).Distinct()).ToList();
                }
                // PR.NoPRNo is appended after the retrieved items, so it stays in the list even
                // when nothing else was found.
                prs.Add(PR.NoPRNo);
                foreach (T entity in entities)
                {
                    var linearRef = (LinearReference) iShapeGroupPropertyInfo.GetValue(entity);
                    IShapeGroup shapeGroup;
                    // An entity joins the item whose PRNo equals its reference's CorridorID. A
                    // null reference, or a CorridorID with no match, puts it into the Default
                    // group reached through PR.NoPRNo instead. Example: CorridorID 42 with no item
                    // numbered 42 goes to that Default group.
                    if (linearRef != null)
                    {
                        shapeGroup = prs.FirstOrDefault(pr => pr.PRNo == linearRef.CorridorID);
                        if (shapeGroup == null)
                        {
                            shapeGroup = ((IShapeGroup) PR.NoPRNo).Default;
                        }
                    }
                    else
                    {
                        shapeGroup = ((IShapeGroup)PR.NoPRNo).Default;
                    }
                    // Adds each shape group only once, however many entities map to it.
                    if (!shapeGroupCollection.Contains(shapeGroup))
                    {
                        shapeGroupCollection.Add(shapeGroup);
                    }
                }

                // Sorted by DisplayName. This order decides which group UpdateSelection receives
                // below as the first group.
                shapeGroupCollection = new ObservableCollection<IShapeGroup>(shapeGroupCollection.OrderBy(sh => sh.DisplayName));
                var option = new ShapeGroupSelectionOption
                {
                    TabTitle = tabTitle + " Selection",
                    PropertyInfo = shapeGroupProperty,
                    ShapeGroups = shapeGroupCollection
                };
                shapeGroupSelectionOptions.Add(option);
            }
            // Second pass: entities are assigned to the groups found above. The inner loop walks a
            // ToList snapshot, so it is unaffected if ShapeGroups changes inside AddGroupMember.
            foreach (T entity in entities)
            {
                // The handler forwards later IsSelectedOnMap changes as ShapeSelectionChanged.
                // Values set earlier in ConvertSelectionInfoToListItems came before this
                // subscription, so they raise nothing. No code in this class removes the handler.
                entity.PropertyChanged += Entity_PropertyChanged;
                foreach (ShapeGroupSelectionOption shapeGroupSelectionOption in shapeGroupSelectionOptions)
                {
                    foreach (IShapeGroup shapeGroup in shapeGroupSelectionOption.ShapeGroups.ToList())
                    {
                        var linearRef = (LinearReference) shapeGroupSelectionOption.PropertyInfo.GetValue(entity);
                        if (linearRef != null)
                        {
                            // A non-null reference adds the entity to every group whose ID equals
                            // its CorridorID.
                            if (shapeGroup.ID == linearRef.CorridorID)
                                shapeGroupSelectionOption.AddGroupMember(shapeGroup, entity);
                        }
                        else
                        {
                            // A null reference puts the entity into the Default of the first group
                            // visited, and break stops it from being added once per group.
                            shapeGroupSelectionOption.AddGroupMember(shapeGroup.Default, entity);
                            break;
                        }
                    }
                }
            }

            foreach (ShapeGroupSelectionOption shapeGroupSelectionOption in shapeGroupSelectionOptions)
            {
                // Selects the first group by DisplayName for each option, so the view opens with
                // that group chosen.
                shapeGroupSelectionOption.UpdateSelection(shapeGroupSelectionOption.ShapeGroups.First(), null);
            }
            return new ShapeGroupSelectionViewModel(shapeGroupSelectionOptions)
            {
                CurrentSelectionOption = shapeGroupSelectionOptions[0]
            };
        }

        /// <summary>
        /// Routes to the grouping routine for the geometry kind. Both point kinds share one
        /// routine. SegmentSpanningLinks and any other value throw ArgumentOutOfRangeException
        /// before the out parameter is used.
        /// </summary>
        private IEnumerable<T> ConvertToEntities(LinearReferenceType shapeLayerLinearReferenceType, DataTable selectionInfo, out PropertyInfo iShapeGroupPropertyInfo)
        {
            IEnumerable<T> entities;
            switch (shapeLayerLinearReferenceType)
            {
                case LinearReferenceType.PointAsPoint:
                case LinearReferenceType.PointAsPerpendicularLine:
                    entities = GroupPointSelectionByLinearReference(selectionInfo, out iShapeGroupPropertyInfo);
                    break;
                case LinearReferenceType.SegmentWithinLink:
                    entities = GroupLineSelectionByLinearReference(selectionInfo, out iShapeGroupPropertyInfo);
                    break;
                case LinearReferenceType.Polygon:
                    entities = GroupPolygonSelectionByLinearReference(selectionInfo, out iShapeGroupPropertyInfo);
                    break;
                case LinearReferenceType.SegmentSpanningLinks:
                    throw new ArgumentOutOfRangeException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return entities;
        }

        /// <summary>
        /// Converts the rows to entities and attaches each entity's PolygonReference, matched by
        /// AssetID equal to the entity ID. It returns them sorted by MeasurePoint. Candidate
        /// properties are gathered across the whole inheritance chain, and the first one typed
        /// PolygonReference is chosen; First throws if there is none.
        /// </summary>
        private IEnumerable<T> GroupPolygonSelectionByLinearReference(DataTable selectionInfo, out PropertyInfo iShapeGroupPropertyInfo)
        {
            var shapeGroupProperties = new List<PropertyInfo>();

            EntityInitializer.ForInheritanceChain(dbInitializer =>
                    shapeGroupProperties.AddRange(from propertyInfo in dbInitializer.Type.GetRuntimeProperties()
                                                  where propertyInfo.PropertyType.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IShapeGroup))
                                                  select propertyInfo)
                );
            iShapeGroupPropertyInfo = shapeGroupProperties.First(pi => pi.PropertyType == typeof(PolygonReference));
            var entities = ConvertSelectionInfoToListItems(selectionInfo).ToList();
            // One query loads every polygon reference for this layer type on the Road network,
            // whatever network attribute T carries. Each entity then searches that list in memory,
            // and the first reference with its ID wins.
            var pointRefs = SharedDAL.OM.Network.PolygonReference.Where((PolygonReference pRef) => pRef.LayerTypeID == RoadsoftLayerType.ID && pRef.NetworkID == RoadsoftNetwork.Road.ID).ToList();
            foreach (var entity in entities)
            {
                PolygonReference polygonReference = pointRefs.FirstOrDefault(pRef => pRef.AssetID == entity.ID);
                if (polygonReference != null)
                {
                    iShapeGroupPropertyInfo.SetValue(entity, polygonReference);
                }
            }

            // The sort key is read through IPolygonAsset, so every T that reaches this routine
            // must implement that interface.
            return entities.OrderBy(ob => ((IPolygonAsset)ob).PolygonReference.MeasurePoint).ToList();
        }

        /// <summary>
        /// Walks from this entity through relationships flagged CarriedAlong. It maps each table
        /// key to the SELECT text used to export that table: the main table without
        /// ExportImportDisabled columns, its custom fields table, certain custom lookup tables, its
        /// settings table and junction tables. The CustomColumn table is added at the end.
        /// Dictionary.Add throws ArgumentException on a key already present; only the custom field
        /// and settings keys are checked first.
        /// </summary>
        public Dictionary<string, string> BuildEntityMirrorExportTableList()
        {
            var selects = new Dictionary<string, string>();
            var alreadySearched = new List<EntityDBInitializer>();
            // Declared as null before it is assigned so that the lambda can call itself
            // recursively.
            Action<EntityDBInitializer> searchClasses = null;
            // The select text is always produced with the MicrosoftSql implementation, whatever
            // language service this set was built with.
            var tsql = SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);
            searchClasses = initializer =>
            {
                // Each initializer is visited once, which ends cycles in the relationship graph.
                if (alreadySearched.Contains(initializer))
                {
                    return;
                }
                alreadySearched.Add(initializer);
                var dbSet = DBContext.GetDBSet(initializer);
                // When DBContext has no DBSet for the type, a plain DBSet of that type is built
                // through reflection and attached to DBContext, just to produce its select text.
                if (dbSet == null)
                {
                    dbSet =
                        (IDBSet)
                            Activator.CreateInstance(
                                typeof (DBSet<>).GetTypeInfo().MakeGenericType(initializer.Type), ConnectionProvider,
                                tsql);
                    dbSet.DBContext = DBContext;
                }
                var excludes = new List<Type>
                {
                    typeof (ExportImportDisabledAttribute)
                };
                selects.Add(initializer.TableKey, dbSet.SelectStringMinusExcludes(excludes));
                // Custom field tables are exported only when the initializer has a custom fields
                // initializer and its table is marked to include the custom fields table.
                if (initializer.CustomFieldsInitializer != null && initializer.Table.IncludeCustomFieldsTable)
                {
                    var custInit = (EntityDBInitializer) initializer.CustomFieldsInitializer;
                    if (!selects.ContainsKey(custInit.TableKey))
                    {
                        selects.Add(custInit.TableKey, dbSet.CustomFieldHelper.CustomFieldsDBSet.SelectString);
                        // Loads every custom column, then keeps only the active ones on this table
                        // and schema whose custom type Guid equals the fixed string. Each kept
                        // column adds its lookup table as a bracketed name with a SELECT *
                        // statement.
                        IEnumerable<CustomColumn> customColumns = CustomFieldHelperBase.CustomFields.CustomColumns.Retrieve();
                        customColumns = customColumns.Where(cc => cc.Table == custInit.Table.Name && cc.Schema == custInit.Table.Schema && cc.IsActive && cc.CustomType.Guid == "96D26ABC-D99C-44B1-9AFE-BB017E780058");
                        if (customColumns.Any())
                        {
                            foreach (var customColumn in customColumns)
                            {
                                var fullName = "[" + customColumn.LookupTableSchema + "].[" + customColumn.LookupTableName + "]";
                                selects.Add(fullName, "SELECT * FROM " + fullName);
                            }
                        }
                    }
                }
                if (initializer.SettingsInitializer != null)
                {
                    var setInit = (EntityDBInitializer) initializer.SettingsInitializer;
                    if (!selects.ContainsKey(setInit.TableKey))
                    {
                        // The settings table is exported whole, keyed and selected by its
                        // TableKey.
                        selects.Add(setInit.TableKey, "SELECT * FROM " + setInit.TableKey);
                    }
                }
                // Only CarriedAlong relationships are followed. A junction table is keyed by the
                // TableKey form of its name, and the walk then goes on into the foreign side.
                foreach (var field in initializer.RelationshipResolvers.Where(f => f.ForeignAttribute.Features.HasFlag(ForeignAttribute.RelationshipFeature.CarriedAlong)))
                {
                    if (field.RelData.HasJunctionTable)
                    {
                        var tableName = "SELECT * FROM " + tsql.TableKey(field.RelData.JunctionTable.Table);
                        selects.Add(tsql.TableKey(field.RelData.JunctionTable.Table), tableName);
                    }
                    searchClasses((EntityDBInitializer)field.ForeignInitializer);
                }
            };
            searchClasses((EntityDBInitializer)EntityInitializer);
            // Appended after the walk so that custom column definitions are exported along with
            // the tables that use them.
            selects.Add(@"[CustomFields].[CustomColumn]", "SELECT * FROM [CustomFields].[CustomColumn]");
            return selects;
        }

        /// <summary>
        /// Follows the same CarriedAlong walk as the export list but maps each initializer to its
        /// existing DBSet in DBContext. An initializer with no DBSet is skipped, and so is
        /// everything reachable only through it. The out list gets every CarriedAlong resolver that
        /// is met, including ones that lead back to initializers already visited, because a
        /// resolver is recorded before the recursion checks for repeats.
        /// </summary>
        public override Dictionary<IEntityDBInitializer, IDBSet> BuildDependentEntityInitializerList(out List<IRelationshipResolver> relationships)
        {
            var rels = new List<IRelationshipResolver>();
            var selects = new Dictionary<IEntityDBInitializer, IDBSet>();
            var alreadySearched = new List<IEntityDBInitializer>();
            Action<IEntityDBInitializer> searchClasses = null;
            searchClasses = initializer =>
            {
                if (alreadySearched.Contains(initializer))
                {
                    return;
                }
                alreadySearched.Add(initializer);
                var dbSet = DBContext.GetDBSet(initializer);
                if (dbSet == null)
                {
                    return;
                }
                selects.Add(initializer, dbSet);
                foreach (var field in initializer.RelationshipResolvers.Where(f => f.ForeignAttribute.Features.HasFlag(ForeignAttribute.RelationshipFeature.CarriedAlong)))
                {
                    rels.Add(field);
                    searchClasses(field.ForeignInitializer);
                }
            };
            searchClasses(EntityInitializer);
            relationships = rels;
            return selects;
        }

        /// <summary>
        /// Builds a T-SQL SELECT DISTINCT over the entity joined to the user feature table and to
        /// the point linear reference table. Its output columns are PRNo, MP, Between, Road Name,
        /// every entity column and the feature UID. The text joins #segs, so that temporary table
        /// must exist on the connection that runs it.
        /// </summary>
        public string BuildFeaturePointLinearReferenceQuery(EntityDBInitializer linearReferenceEntityInitializer, string userFeatureTableName, bool includeArchived, string whereClauseTerm = null)
        {
            var tSqlImpl = SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);

            EntityDBInitializer linearReferenceTable = linearReferenceEntityInitializer;
            // Reads the column name of PointReference.CorridorID from its ColumnAttribute and uses
            // it as the PRNo column. It is read from PointReference whatever entity initializer
            // was passed in.
            var prColAtrr = typeof(PointReference).GetRuntimeProperty("CorridorID").GetCustomAttribute<ColumnAttribute>();
            var selectStatement = "";
            selectStatement += linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr.Name + " AS [PRNo]";
            selectStatement += ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".MeasurePoint AS [MP]";
            selectStatement += ", " + "fw.FromDesc + ' and '+ fw.ToDesc AS 'Between'";
            selectStatement += ", " + "alias.FullName as [Road Name]";
            var dictionaryOfColumnsAndTables = new Dictionary<string, string>();
            selectStatement += ", " + tSqlImpl.BuildCommaDelimetedSelectList(EntityInitializer, false, dictionaryOfColumnsAndTables);
            selectStatement += ", " + userFeatureTableName + ".UID " + Environment.NewLine;
            var fromStatement = tSqlImpl.BuildEntityFromAndJoins(EntityInitializer, false);
            fromStatement += Environment.NewLine;
            var joinTerm = "";
            // Without an extra filter, the #segs, segment and alias joins are INNER, so only rows
            // inside a listed segment are returned. With a filter they become LEFT, so rows with
            // no matching segment survive and the filter term decides what is kept. The joins to
            // the user table and the reference table stay INNER in both cases.
            if (whereClauseTerm.IsNullOrEmpty())
            {
                joinTerm = "INNER";
            }
            else
            {
                joinTerm = "LEFT";
            }
            fromStatement += "INNER JOIN " + userFeatureTableName + " ON " + userFeatureTableName + ".ID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID";
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + " ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".AssetID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID";
            fromStatement += Environment.NewLine;
            fromStatement += joinTerm + " JOIN #segs segs ON segs.FWSegID=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".LinkID";
            fromStatement += Environment.NewLine;
            fromStatement += joinTerm + " JOIN dbo.FW_FWSegMst fw ON fw.ID=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".LinkID";
            fromStatement += Environment.NewLine;
            fromStatement += joinTerm + " JOIN dbo.ROAD_AliasPR alias ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr.Name + "=alias.PRNo";

            // Keeps a row when segs.Bmp is null, which includes unmatched rows under LEFT joins,
            // or when MeasurePoint lies within Bmp and Emp, inclusive. Example: Bmp 1.0 and Emp
            // 2.5 keep MeasurePoint 1.7 and 2.5 but drop 3.0.
            var whereClause = "WHERE (segs.Bmp IS NULL OR (segs.Bmp<=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".MeasurePoint AND segs.Emp>=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".MeasurePoint))";

            if (!whereClauseTerm.IsNullOrEmpty())
            {
                // The caller's term is appended verbatim after AND, so it must be valid T-SQL
                // against the aliases and tables joined above.
                whereClause += " AND " + whereClauseTerm;
            }

            var orderByStatement = "ORDER BY " + "alias.FullName" + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr.Name + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".MeasurePoint";
            // DISTINCT removes duplicates that can arise when one feature row joins several alias
            // or segment rows with identical output.
            var query = "SELECT DISTINCT " + selectStatement + " " + Environment.NewLine + " " + fromStatement + " " + Environment.NewLine + " " + whereClause + " " + Environment.NewLine + " " + orderByStatement;
            return query;
        }

        /// <summary>
        /// Line version of the point query: it returns BMP and EMP from the given columns instead
        /// of MP. It uses the same INNER or LEFT switch and the same #segs requirement.
        /// </summary>
        public string BuildFeatureLineSingleLinkLinearReferenceQuery(EntityDBInitializer linearReferenceEntityInitializer,
            ColumnAttribute prColAtrr, ColumnAttribute startMP, ColumnAttribute endMP,
            string userFeatureTableName, bool includeArchived, string whereClauseTerm = null)
        {
            var tSqlImpl = SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);

            EntityDBInitializer linearReferenceTable = linearReferenceEntityInitializer;
            var selectStatement = "";
            selectStatement += linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr.Name + " AS [PRNo]";
            selectStatement += ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." +  startMP.Name + " AS [BMP]";
            selectStatement += ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + endMP.Name + " AS [EMP]";
            selectStatement += ", " + "fw.FromDesc + ' and '+ fw.ToDesc AS 'Between'";
            selectStatement += ", " + "alias.FullName as [Road Name]";
            var dictionaryOfColumnsAndTables = new Dictionary<string, string>();
            selectStatement += ", " + tSqlImpl.BuildCommaDelimetedSelectList(EntityInitializer, false, dictionaryOfColumnsAndTables);
            selectStatement += ", " + userFeatureTableName + ".UID " + Environment.NewLine;

            var joinTerm = "";
            if (whereClauseTerm.IsNullOrEmpty())
            {
                joinTerm = "INNER";
            }
            else
            {
                joinTerm = "LEFT";
            }
            var fromStatement = tSqlImpl.BuildEntityFromAndJoins(EntityInitializer, false);
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN " + userFeatureTableName + " ON " + userFeatureTableName + ".ID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID"; ;
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + " ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".AssetID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID";
            fromStatement += Environment.NewLine;
            fromStatement += joinTerm + " JOIN #segs segs ON segs.FWSegID=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".LinkID";
            fromStatement += Environment.NewLine;
            fromStatement += joinTerm + " JOIN dbo.FW_FWSegMst fw ON fw.ID=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".LinkID";
            fromStatement += Environment.NewLine;
            fromStatement += joinTerm + " JOIN dbo.ROAD_AliasPR alias ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr.Name + "=alias.PRNo";

            // Only the start measure is tested against the segment range. A line starting at 1.2
            // is kept for a segment from 1.0 to 2.0 whatever its end measure.
            var whereClause = "WHERE (segs.Bmp IS NULL OR (segs.Bmp<=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + startMP.Name + " AND segs.Emp>=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + startMP.Name +"))";

            if (!whereClauseTerm.IsNullOrEmpty())
            {
                whereClause += " AND " + whereClauseTerm;
            }

            var orderByStatement = "ORDER BY " + "alias.FullName" + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr.Name + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + startMP.Name;
            var query = "SELECT DISTINCT " + selectStatement + " " + Environment.NewLine + " " + fromStatement + " " + Environment.NewLine + " " + whereClause + " " + Environment.NewLine + " " + orderByStatement;
            return query;
        }

        public string BuildFeaturePointPRNoQuery(EntityDBInitializer linearReferenceEntityInitializer, ColumnAttribute prColAtrr, ColumnAttribute milePointCol,
            string userFeatureTableName, bool includeArchived, int layerType)
        {
            EntityDBInitializer linearReferenceTable = linearReferenceEntityInitializer;
            var tSqlImpl = SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);

            var selectStatement = "";
            var prColumnName = prColAtrr.Name;
            selectStatement += linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + " AS [PRNo]";
            selectStatement += ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + milePointCol.Name + " AS [MP]";
            selectStatement += ", " + "fw.FromDesc + ' and '+ fw.ToDesc AS 'Between'";
            selectStatement += ", " + "alias.FullName as [Road Name]";
            var dictionaryOfColumnsAndTables = new Dictionary<string, string>();
            selectStatement += ", " + tSqlImpl.BuildCommaDelimetedSelectList(EntityInitializer, false, dictionaryOfColumnsAndTables);
            selectStatement += ", " + userFeatureTableName + ".UID " + Environment.NewLine;

            var fromStatement = tSqlImpl.BuildEntityFromAndJoins(EntityInitializer, false);
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN " + userFeatureTableName + " ON " + userFeatureTableName + ".ID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID";
            fromStatement += Environment.NewLine;
            // A single format string emits the reference join and its layer type condition over
            // two text lines. Placeholders 0 to 8 map, in order, to the schema and table names
            // listed and finally to layerType.
            fromStatement += string.Format("INNER JOIN {0}.{1} ON {2}.{3}.AssetID={4}.{5}.ID\r\n                  AND {6}.{7}.LayerTypeID={8}",
                linearReferenceTable.Table.Schema, linearReferenceTable.Table.Name,
                linearReferenceTable.Table.Schema, linearReferenceTable.Table.Name,
                EntityInitializer.Table.Schema, EntityInitializer.Table.Name,
                linearReferenceTable.Table.Schema, linearReferenceTable.Table.Name, layerType);
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN dbo.FW_FWSegMst fw ON fw.ID=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".LinkID";
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN dbo.ROAD_AliasPR alias ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + "=alias.PRNo";

            var whereClause = "WHERE " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + "=@PRNo";

            var orderByStatement = "ORDER BY " + "alias.FullName" + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".MeasurePoint";
            var query = "SELECT DISTINCT " + selectStatement + " " + Environment.NewLine + " " + fromStatement + " " + Environment.NewLine + " " + whereClause + " " + Environment.NewLine + " " + orderByStatement;
            return query;
        }

        public string BuildFeatureLineSingleLinkPRNoQuery(EntityDBInitializer linearReferenceEntityInitializer,
            ColumnAttribute prColAtrr, ColumnAttribute startMP, ColumnAttribute endMP,
            string userFeatureTableName, bool includeArchived)
        {
            EntityDBInitializer linearReferenceTable = linearReferenceEntityInitializer;
            var tSqlImpl = SQLLanguageService.GetImplementation(SqlImplementation.MicrosoftSql);

            var selectStatement = "";
            var prColumnName = prColAtrr.Name;
            selectStatement += linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + " AS [PRNo]";
            selectStatement += ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + startMP.Name + " AS [BMP]";
            selectStatement += ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + endMP.Name + " AS [EMP]";
            selectStatement += ", " + "fw.FromDesc + ' and '+ fw.ToDesc AS 'Between'";
            selectStatement += ", " + "alias.FullName as [Road Name]";
            var dictionaryOfColumnsAndTables = new Dictionary<string, string>();
            selectStatement += ", " + tSqlImpl.BuildCommaDelimetedSelectList(EntityInitializer, false, dictionaryOfColumnsAndTables);
            selectStatement += ", " + userFeatureTableName + ".UID " + Environment.NewLine;

            var fromStatement = tSqlImpl.BuildEntityFromAndJoins(EntityInitializer, false);
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN " + userFeatureTableName + " ON " + userFeatureTableName + ".ID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID";
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + " ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".AssetID=" + EntityInitializer.Table.Schema + "." + EntityInitializer.Table.Name + ".ID";
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN dbo.FW_FWSegMst fw ON fw.ID=" + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + ".LinkID";
            fromStatement += Environment.NewLine;
            fromStatement += "INNER JOIN dbo.ROAD_AliasPR alias ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + "=alias.PRNo";

            var whereClause = "WHERE " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + "=@PRNo";

            var orderByStatement = "ORDER BY " + "alias.FullName" + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColumnName + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + startMP.Name;
            var query = "SELECT DISTINCT " + selectStatement + " " + Environment.NewLine + " " + fromStatement + " " + Environment.NewLine + " " + whereClause + " " + Environment.NewLine + " " + orderByStatement;
            return query;
        }

        public int FindUIDForFeatureID(int infoFeatureID)
        {
            string tableName = this.ShapeLayer.LayerDefaults.ShapeTable;
            string getUID = "SELECT UID FROM RSUser." + tableName + "_FEA WHERE ID=@ID";

            return int.Parse(Inline.GetScalar(this.ConnectionProvider, getUID, "@ID", infoFeatureID).ToString());
        }

        public DataTable GetFeaturesForPRNo(int getPRNo)
        {
            String getQuery = "";
            switch (this.ShapeLayer.LinearReferenceType)
            {
                case LinearReferenceType.None:
                    throw new ArgumentOutOfRangeException();
                case LinearReferenceType.Polygon:
                    {
                        EntityDBInitializer linearReferenceTable = (EntityDBInitializer)SharedDAL.OM.Network.PolygonReference.EntityInitializer;
                        PropertyInfo prop = typeof(PolygonReference).GetRuntimeProperty("AssetID");

                        var coll = prop.GetCustomAttribute<ColumnAttribute>();

                        string descriptionColumn = coll.Name;

                        PropertyInfo prop2 = typeof(PolygonReference).GetRuntimeProperty("CorridorID");
                        var coll2 = prop2.GetCustomAttribute<ColumnAttribute>();

                        string prColAtrr = coll2.Name;

                        PropertyInfo prop3 = typeof(PolygonReference).GetRuntimeProperty("LayerTypeID");
                        var coll3 = prop3.GetCustomAttribute<ColumnAttribute>();
                        string layertype = coll3.Name;

                        String tableName = this.ShapeLayer.LayerDefaults.ShapeTable;

                        getQuery = "SELECT shp.UID, " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + descriptionColumn + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr + " AS [PRNo]" + Environment.NewLine;
                        getQuery += "FROM " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + Environment.NewLine;
                        // WITH (NOLOCK) reads the shape table without taking shared locks, so rows
                        // written by uncommitted transactions can appear in the result.
                        getQuery += $@"INNER JOIN RSUser.{tableName}_FEA AS shp WITH (NOLOCK) ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + descriptionColumn + " = shp.ID " + Environment.NewLine;
                        getQuery += $@"WHERE {linearReferenceTable.Table.Schema}.{linearReferenceTable.Table.Name}.{layertype}={this.RoadsoftLayerType.ID} AND {linearReferenceTable.Table.Schema}.{linearReferenceTable.Table.Name}.{prColAtrr}=@PRNo";
                        break;
                    }
                case LinearReferenceType.PointAsPoint:
                case LinearReferenceType.PointAsPerpendicularLine:
                    {
                        EntityDBInitializer linearReferenceTable = (EntityDBInitializer)SharedDAL.OM.Network.PointReference.EntityInitializer;
                        PropertyInfo prop = typeof(PointReference).GetRuntimeProperty("AssetID");

                        var coll = prop.GetCustomAttribute<ColumnAttribute>();

                        string descriptionColumn = coll.Name;

                        PropertyInfo prop2 = typeof(PointReference).GetRuntimeProperty("CorridorID");
                        var coll2 = prop2.GetCustomAttribute<ColumnAttribute>();

                        string prColAtrr = coll2.Name;

                        PropertyInfo prop3 = typeof(PointReference).GetRuntimeProperty("LayerTypeID");
                        var coll3 = prop3.GetCustomAttribute<ColumnAttribute>();
                        string layertype = coll3.Name;

                        String tableName = this.ShapeLayer.LayerDefaults.ShapeTable;

                        getQuery = "SELECT shp.UID, " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "."  + descriptionColumn + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr + " AS [PRNo]" + Environment.NewLine;
                        getQuery += "FROM " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + Environment.NewLine;
                        getQuery += @"INNER JOIN RSUser." + tableName + "_FEA AS shp WITH (NOLOCK) ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + descriptionColumn + " = shp.ID " + Environment.NewLine;
                        getQuery += $@"WHERE {linearReferenceTable.Table.Schema}.{linearReferenceTable.Table.Name}.{layertype}={this.RoadsoftLayerType.ID} AND {linearReferenceTable.Table.Schema}.{linearReferenceTable.Table.Name}.{prColAtrr}=@PRNo";

                        break;
                    }
                case LinearReferenceType.SegmentWithinLink:
                    {
                        EntityDBInitializer linearReferenceTable = (EntityDBInitializer)SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer;
                        PropertyInfo prop = typeof(LineSingleLinkReference).GetRuntimeProperty("AssetID");

                        var coll = prop.GetCustomAttribute<ColumnAttribute>();

                        string descriptionColumn = coll.Name;

                        PropertyInfo prop2 = typeof(LineSingleLinkReference).GetRuntimeProperty("CorridorID");
                        var coll2 = prop2.GetCustomAttribute<ColumnAttribute>();

                        string prColAtrr = coll2.Name;

                        PropertyInfo prop3 = typeof(LineSingleLinkReference).GetRuntimeProperty("LayerTypeID");
                        var coll3 = prop3.GetCustomAttribute<ColumnAttribute>();
                        string layertype = coll3.Name;

                        String tableName = this.ShapeLayer.LayerDefaults.ShapeTable;
                        getQuery = "SELECT shp.UID, " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + descriptionColumn + ", " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + prColAtrr + " AS [PRNo]" + Environment.NewLine;
                        getQuery += "FROM " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + Environment.NewLine;
                        getQuery += @"INNER JOIN RSUser." + tableName + "_FEA AS shp WITH (NOLOCK) ON " + linearReferenceTable.Table.Schema + "." + linearReferenceTable.Table.Name + "." + descriptionColumn + " = shp.ID " + Environment.NewLine;
                        getQuery += $@"WHERE {linearReferenceTable.Table.Schema}.{linearReferenceTable.Table.Name}.{layertype}={this.RoadsoftLayerType.ID} AND {linearReferenceTable.Table.Schema}.{linearReferenceTable.Table.Name}.{prColAtrr}=@PRNo";
                        break;
                    }
                case LinearReferenceType.SegmentSpanningLinks:
                    throw new ArgumentOutOfRangeException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // getPRNo is bound to the @PRNo parameter, while the layer type ID is written into the
            // query text.
            return Inline.GetDataTable(this.ConnectionProvider, getQuery, "@PRNo", getPRNo);
        }

        /// <summary>
        /// Converts rows to entities and attaches each one's LineSingleLinkReference, matched by
        /// AssetID equal to the entity ID. It uses the first property of that type found in the
        /// inheritance chain, and First throws if none exists. Unlike the point and polygon
        /// routines, the result keeps row order.
        /// </summary>
        private IEnumerable<T> GroupLineSelectionByLinearReference(DataTable selectionInfo, out PropertyInfo iShapeGroupPropertyInfo)
        {
            var shapeGroupProperties = new List<PropertyInfo>();
            var lineRefPropertyInfos = new List<PropertyInfo>();

            EntityInitializer.ForInheritanceChain(dbInitializer =>
            {
                foreach (PropertyInfo propertyInfo in dbInitializer.Type.GetRuntimeProperties())
                {
                    if (propertyInfo.PropertyType.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IShapeGroup)))
                    {
                        shapeGroupProperties.Add(propertyInfo);
                    }
                    if (propertyInfo.PropertyType == typeof(LineSingleLinkReference))
                    {
                        lineRefPropertyInfos.Add(propertyInfo);
                    }
                }
            });

            iShapeGroupPropertyInfo = lineRefPropertyInfos.First();
            var entities = ConvertSelectionInfoToListItems(selectionInfo).ToList();
            IEnumerable<LineSingleLinkReference> lineRefs = SharedDAL.OM.Network.LineSingleLinkReference.Retrieve();
            // T must carry LinearNetworkComponentAttribute. Without it, the network filter below
            // throws when it first runs.
            var network = typeof (T).GetCustomAttribute<LinearNetworkComponentAttribute>();
            // Where is deferred, so each FirstOrDefault below filters the retrieved sequence again
            // by layer type and network ID.
            lineRefs = lineRefs.Where(pRef => pRef.LayerType == RoadsoftLayerType && pRef.Network.ID == network.LinearNetworkID);
            foreach (var entity in entities)
            {
                LineSingleLinkReference lineSingleReference = lineRefs.FirstOrDefault(pRef => pRef.AssetID == entity.ID);
                if (lineSingleReference != null)
                {
                    iShapeGroupPropertyInfo.SetValue(entity, lineSingleReference);
                }
            }

            return entities;
        }

        /// <summary>
        /// Point counterpart of the polygon routine. References are filtered by layer type ID only,
        /// with no network condition, and entities are sorted by their point reference's
        /// MeasurePoint.
        /// </summary>
        private IEnumerable<T> GroupPointSelectionByLinearReference(DataTable selectionInfo, out PropertyInfo iShapeGroupPropertyInfo)
        {
            var shapeGroupProperties = new List<PropertyInfo>();

            EntityInitializer.ForInheritanceChain(dbInitializer =>
                shapeGroupProperties.AddRange(from propertyInfo in dbInitializer.Type.GetRuntimeProperties()
                                              where propertyInfo.PropertyType.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IShapeGroup))
                                              select propertyInfo)
            );

            iShapeGroupPropertyInfo = shapeGroupProperties.First(pi => pi.PropertyType == typeof(PointReference));
            var entities = ConvertSelectionInfoToListItems(selectionInfo).ToList();
            var pointRefs = SharedDAL.OM.Network.PointReference.Where(pRef => pRef.LayerTypeID == RoadsoftLayerType.ID).ToList();
            foreach (var entity in entities)
            {
                PointReference pointReference = pointRefs.FirstOrDefault(pRef => pRef.AssetID == entity.ID);
                if (pointReference != null)
                {
                    iShapeGroupPropertyInfo.SetValue(entity, pointReference);
                }
            }

            // The sort key is read through IPoint, so every T on a point layer must implement that
            // interface.
            return entities.OrderBy(ob => ((IPoint)ob).PointReference.MeasurePoint).ToList();
        }

        /// <summary>
        /// Runs the pre-import query and then the import query on the caller's transaction, each
        /// with a timeout argument of 300. The order matters because the pre-import step prepares
        /// for the import.
        /// </summary>
        public void ImportFromLDC(DbTransaction trans, IDBConnectionProvider connectionInfo, bool isMobile, object currentFWVersionInfo)
        {
            Inline.ExecuteNonQuery(trans, LDCExport.PreImportQuery, 300);
            Inline.ExecuteNonQuery(trans, LDCExport.ImportQuery, 300);
        }

        /// <summary>
        /// Walks every relationship, not only CarriedAlong ones, starting from this entity,
        /// visiting each type once. Every IInstanceDataEntity type needs a DBSet in DBContext,
        /// because its CustomFieldHelper is read directly. The custom field definition events of
        /// the collected sets are then forwarded through this set's own events.
        /// </summary>
        public void InitializeCustomFieldListeners()
        {
            if (!_DBSetCustomFieldListenersInitialized)
            {
                Action<EntityDBInitializer> searchForeignClasses = null;
                var alreadySearched = new List<Type>();
                searchForeignClasses = initializer =>
                {
                    if (alreadySearched.Contains(initializer.Type))
                    {
                        return;
                    }
                    alreadySearched.Add(initializer.Type);
                    if (initializer.Type.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IInstanceDataEntity)))
                    {
                        var field = DBContext.GetDBSet(initializer);
                        if (field.CustomFieldHelper.HasCustomFields)
                        {
                            _DBSetsWithCustomFields.Add(field);
                        }
                    }
                    foreach (var field in initializer.RelationshipResolvers)
                    {
                        searchForeignClasses((EntityDBInitializer)field.ForeignInitializer);
                    }
                };
                searchForeignClasses((EntityDBInitializer)EntityInitializer);
                foreach (var dbSet in _DBSetsWithCustomFields)
                {
                    // Forwards the changing event with its original arguments. This set becomes
                    // the sender.
                    dbSet.CustomFieldHelper.CustomFieldsDefinitionChanging +=
                        (sender, args) => OnDBSetCustomFieldsDefinitionChanging(args);
                    dbSet.CustomFieldHelper.CustomFieldsDefinitionChanged +=
                        (sender, args) =>
                        {
                            // Lookups are refreshed before DBSetCustomFieldsDefinitionChanged is
                            // raised, so subscribers see the updated lookup list. This needs
                            // LookupManager to be set.
                            LookupManager.RefreshLookupList();
                            OnDBSetCustomFieldsDefinitionChanged();
                        };
                }
                _DBSetCustomFieldListenersInitialized = true;
            }
        }

        /// <summary>
        /// Returns every entity in the session's selection as plain converted rows. No references
        /// are attached and no grouping happens.
        /// </summary>
        public IEnumerable<T> RetreiveSelection(Guid sessionID)
        {
            var selectionInfo = this.RetrieveSelectionInfoRawTable(sessionID);
            return ConvertSelectionInfoToListItems(selectionInfo);
        }

        /// <summary>
        /// Runs the base retrieve and returns null when the ID is not found. It then attaches the
        /// point, polygon and line references for each of those properties the entity type has. The
        /// network comes from T's LinearNetworkComponentAttribute, or Road when T has none. When
        /// the attribute's ID is not among BuiltinNetworks, network is null.
        /// </summary>
        public override T Retrieve(int id, bool populateCollections = true, DbTransaction transaction = null, IRelationshipRecursionShield recursionShield = null)
        {
            var entity = base.Retrieve(id, populateCollections, transaction, recursionShield);
            if (entity == null)
                return null;

            // Properties are matched by exact type on EntityInitializer.Type, and only the first
            // property of each reference type is filled.
            var entityPointReferenceProperty = EntityInitializer.Type.GetRuntimeProperties().FirstOrDefault(pr => pr.PropertyType == typeof(PointReference));
            var networkAtt = typeof (T).GetCustomAttribute<LinearNetworkComponentAttribute>();
            RoadsoftNetwork network;
            if (networkAtt != null)
            {
                network = RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(n => n.ID == networkAtt.LinearNetworkID);
            }
            else
            {
                network = RoadsoftNetwork.Road;
            }
            if (entityPointReferenceProperty != null)
            {
                // The property is passed, so the lazy getter resolves the layer type on first use.
                var pointReference = SharedDAL.OM.Network.PointReference.Retrieve(network, RoadsoftLayerType, entity);
                if (pointReference != null)
                {
                    entityPointReferenceProperty.SetValue(entity, pointReference);
                }
            }
            
            var entityPolygonReferenceProperty = EntityInitializer.Type.GetRuntimeProperties().FirstOrDefault(pr => pr.PropertyType == typeof(PolygonReference));
            if (entityPolygonReferenceProperty != null)
            {
                var polygonReference = SharedDAL.OM.Network.PolygonReference.Retrieve(network, RoadsoftLayerType, entity);
                if (polygonReference != null)
                {
                    entityPolygonReferenceProperty.SetValue(entity, polygonReference);
                }
            }

            var entityLineReferenceProperty = EntityInitializer.Type.GetRuntimeProperties().FirstOrDefault(pr => pr.PropertyType == typeof(LineSingleLinkReference));
            if (entityLineReferenceProperty != null)
            {
                var lineSingleLinkReference = SharedDAL.OM.Network.LineSingleLinkReference.Retrieve(network, RoadsoftLayerType, entity);
                if (lineSingleLinkReference != null)
                {
                    entityLineReferenceProperty.SetValue(entity, lineSingleLinkReference);
                }
            }
            // Called last, after any reference properties have been assigned.
            entity.DatabaseStateInitialized();
            return entity;
        }

        /// <summary>
        /// First throws when the raw table has no row for this UID.
        /// </summary>
        public T RetrieveItemByUID(int selUID)
        {
            var selectionInfo = this.RetrieveSelectionInfoRawTable(selUID);
            return ConvertSelectionInfoToListItems(selectionInfo).First();
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Appends one row to the statistics table, with its "Data" and "Count" columns.
        /// </summary>
        private static void AddDataCount(DataTable table, string name, int count)
        {
            DataRow row = table.NewRow();
            row["Data"] = name;
            row["Count"] = count;
            table.Rows.Add(row);
        }

        /// <summary>
        /// Seeds the walk with a null list for each initializer in the inheritance chain, so each
        /// direct resolver starts a list of its own. Example: A relates to B through r1 and B to C
        /// through r2, which gives the lists [r1] and [r1, r2].
        /// </summary>
        private void InitializeRelationshipSearcher()
        {
            if (_SearchLists == null)
            {
                _SearchLists = new List<LinkedList<IRelationshipResolver>>();
                var traversed = new List<IRelationshipResolver>();
                Func<IEntityDBInitializer, LinkedList<IRelationshipResolver>, LinkedList<IRelationshipResolver>> action = null;
                action = (initializer, linkedList) =>
                {
                    foreach (var resolver in initializer.RelationshipResolvers)
                    {
                        AddForeignRelationship(resolver, linkedList, traversed, _SearchLists, action);
                    }
                    return linkedList;
                };
                EntityInitializer.ForInheritanceChain<LinkedList<IRelationshipResolver>>(action, null);
            }
        }

        /// <summary>
        /// Builds a new list by copying the current path and appending resolver, because LinkedList
        /// nodes cannot be shared between lists. Resolvers of a non-default junction table are
        /// expanded before the path itself is added. The foreign side of a resolver is walked only
        /// the first time that resolver is met, which ends cycles. A resolver reached by two paths
        /// still yields a list for each path.
        /// </summary>
        private void AddForeignRelationship(IRelationshipResolver resolver, LinkedList<IRelationshipResolver> linkedList, List<IRelationshipResolver> traversed,
            List<LinkedList<IRelationshipResolver>> searchLists, Func<IEntityDBInitializer, LinkedList<IRelationshipResolver>, LinkedList<IRelationshipResolver>> action)
        {
            var newList = new LinkedList<IRelationshipResolver>();
            if (linkedList == null)
            {
                newList.AddFirst(resolver);
            }
            else
            {
                foreach (var existing in linkedList)
                {
                    newList.AddLast(existing);
                }
                newList.AddLast(resolver);
            }
            if (resolver.RelData.HasJunctionTable && !resolver.RelData.JunctionTable.IsDefaultJunctionTable)
            {
                foreach (var junctionResolver in resolver.RelData.JunctionTable.EntityDescriptor.RelationshipResolvers)
                {
                    AddForeignRelationship(junctionResolver, newList, traversed, searchLists, action);
                }
            }
            searchLists.Add(newList);
            if (!traversed.Contains(resolver))
            {
                traversed.Add(resolver);
                resolver.ForeignInitializer.ForInheritanceChain(action, newList);
            }
        }

        /// <summary>
        /// Reacts only to IsSelectedOnMap changes and passes the sender, cast to T, to
        /// OnShapeSelectionChanged.
        /// </summary>
        private void Entity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelectedOnMap")
            {
                OnShapeSelectionChanged((T)sender);
            }
        }

        /// <summary>
        /// For each row, builds T and sets its UID from the "UID" column. It then fills foreign
        /// items and custom field data from the same row and marks the database state initialized.
        /// IsSelectedOnMap is set after that step: from the column when the table has one,
        /// otherwise true. Example: a table without that column gives entities that are all
        /// selected.
        /// </summary>
        private IEnumerable<T> ConvertSelectionInfoToListItems(DataTable selectionInfo)
        {
            var entities = new List<T>();
            foreach (DataRow row in selectionInfo.Rows)
            {
                T entity = ToEntity(row, false);
                ((IShape) entity).UID = (int) row["UID"];
                AddForeignItems(entity, row);
                if (CustomFields.HasCustomFields)
                {
                    var customData = (CustomFieldTableInstance) CustomFields.CustomFieldsDBSet.ToEntity(row, false);
                    ((IInstanceDataEntity) entity).CustomData = customData;
                }
                entity.DatabaseStateInitialized();
                if (row.Table.Columns.Contains("IsSelectedOnMap"))
                {
                    var selectedStatus = (bool)row["IsSelectedOnMap"];
                    entity.IsSelectedOnMap = selectedStatus;
                }
                else
                {
                    entity.IsSelectedOnMap = true;
                }
                entities.Add(entity);
            }
            return entities;
        }
        #endregion Private methods

        #region Methods for raising events (protected)

        /// <summary>
        /// Raised after lookups are refreshed when a tracked DBSet's custom field definition has
        /// changed. With no subscribers, nothing happens.
        /// </summary>
        protected virtual void OnDBSetCustomFieldsDefinitionChanged()
        {
            DBSetCustomFieldsDefinitionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passes on the tracked DBSet's changing arguments unchanged, with this set as the sender.
        /// </summary>
        protected virtual void OnDBSetCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
        {
            DBSetCustomFieldsDefinitionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Wraps the entity whose IsSelectedOnMap changed in new event arguments for subscribers.
        /// </summary>
        protected virtual void OnShapeSelectionChanged(T e)
        {
            ShapeSelectionChanged?.Invoke(this, new ShapeSelectionChangedEventArgs<T>(e));
        }

        #endregion Methods for raising events (protected)

        #region Event handler delegates

        /// <summary>
        /// Fires for entities that went through BuildShapeGroupSelectionViewModel, whenever their
        /// IsSelectedOnMap changes later.
        /// </summary>
        public event EventHandler<ShapeSelectionChangedEventArgs<T>> ShapeSelectionChanged;
        /// <summary>
        /// Forwarded from the custom field helpers of the DBSets collected by
        /// InitializeCustomFieldListeners.
        /// </summary>
        public event EventHandler<CustomFieldsDefinitionChangingEventArgs> DBSetCustomFieldsDefinitionChanging;
        /// <summary>
        /// Raised after LookupManager.RefreshLookupList when a collected DBSet's custom field
        /// definition has changed.
        /// </summary>
        public event EventHandler DBSetCustomFieldsDefinitionChanged;

        #endregion Event handler delegates

    }
}
