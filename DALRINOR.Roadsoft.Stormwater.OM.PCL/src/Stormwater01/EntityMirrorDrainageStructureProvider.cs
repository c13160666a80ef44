/*
 * Registers the stormwater drainage structure module with the entity-mirror host, and brings its
 * database and map metadata forward when the host reports that the data was upgraded. The
 * constructor makes sure the shared App state exists and passes the structure DB context to the
 * base provider. Initialize then checks the version the data was updated from against a series of
 * thresholds and runs each matching manual step in ascending order. The steps alter tables,
 * rebuild a link table, add a calculated column, seed a lookup value, and create filter, legend
 * and label fields for map layers. The map layer list captured in Initialize is shared by those
 * steps, and disposal clears App.Application again.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL.Export;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// Entity-mirror provider for drainage structures; its upgrade steps also touch the pipe and
    /// basin sets reached through App.Stormwater.
    /// </summary>
    public class EntityMirrorDrainageStructureProvider : EntityMirrorModuleProvider
    {
        /// <summary>
        /// The DB context has to exist before the base constructor runs, so it comes from a static
        /// helper rather than from instance code.
        /// </summary>
        public EntityMirrorDrainageStructureProvider() : base((DBContext)InitStormwater(), Resources.ResourceManager)
        {
            // Pairs construction with teardown: the handler nulls App.Application so a later
            // provider builds fresh shared state.
            this.Disposed += EntityMirrorDrainageStructureProvider_Disposed;
        }

        /// <summary>
        /// Lazily creates the global application object on first use, then returns the structure DB
        /// context that hangs off it. Later providers reuse an existing App.Application instead of
        /// replacing it.
        /// </summary>
        private static DrainageStructureDBContext InitStormwater()
        {
            if (App.Application == null)
                App.Application = new UtilityAppStandard(EntityMirrorArchitecture.DefaultLanguageService);

            return App.Stormwater.StructureDBContext;
        }

        public override void Initialize(IEntityMirrorPluginLoader viewManager, IDBConnectionProvider connectionInfo, Version releaseVersion)
        {
            // The base call must come first, because it sets Updated, UpdatedFrom and DBContext,
            // which everything below reads.
            base.Initialize(viewManager, connectionInfo, releaseVersion);
            // Captured before any update step runs, because the label and calculated-field steps
            // refresh label managers through this list.
            _MapLayerList = viewManager.EntityMirrorMapLayerList;

            // Upgrade steps run only when the base reports an update. They are not exclusive: for
            // example, data updated from 2019.8 passes every check from 2019.10 onward and runs
            // those steps in order.
            if (base.Updated)
            {
                // "2018.09" parses as major 2018, minor 9 with no build or revision, and
                // System.Version treats an absent part as lower than 0. So 2018.9.0.0 is not below
                // this threshold.
                if (base.UpdatedFrom < new Version("2018.09"))
                {
                    ApplyManualV201809Updates();
                }
                if (base.UpdatedFrom < new Version("2019.6.0.0"))
                {
                    ApplyManualV201906Updates();
                }
                if (base.UpdatedFrom < new Version("2019.10.0.0"))
                {
                    ApplyManualV201910Updates();
                }

                if (base.UpdatedFrom < new Version("2020.1.0.0"))
                {
                    ApplyManualV202001Updates();
                }
                if (base.UpdatedFrom < new Version("2020.3.0.0"))
                {
                    ApplyManualV202003Updates();
                }

                if (base.UpdatedFrom < new Version("2021.10.0.0"))
                {
                    ApplyManualV202110Update();
                }

                // This check is inclusive, so data updated from exactly 2023.7.0.0 still reruns
                // the filter-field rebuild.
                if (base.UpdatedFrom <= new Version("2023.7.0.0"))
                {
                    ApplyManualV202110Update();
                }
                
            }
        }

        /// <summary>
        /// Rebuilds filter fields for the drainage structure, pipe and basin map sets from their
        /// entity definitions. It then adds filter fields for any user-defined custom columns,
        /// whose definitions are matched by table name.
        /// </summary>
        private void ApplyManualV202110Update()
        {
            List<RSLegendFieldFlatModel> legendFields = new List<RSLegendFieldFlatModel>();
            List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField> labelFields = new List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField>();

            //Drainage Structure

            var dss = App.Stormwater.StructureDBContext.DrainageStructure;
            // Parses the set's own filter fields. The legend and label lists are passed so the
            // parser can fill them too.
            var filterFields = RoadsoftDBSetFilterLegendLabelExtensions.ParseFilterFields(dss, legendFields, labelFields);
            // Each parsed field is stamped with the set's layer type before it is persisted, so
            // the fields attach to the right map layer.
            foreach (var rff in filterFields)
                rff.RoadsoftLayerType = dss.RoadsoftLayerType;
            RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(dss, filterFields);

            // Custom column definitions are read once and reused for all three sets. Retrieve may
            // yield null, which skips every custom-field branch.
            var allcustomcolumns = EntityStorageManager.CustomFieldDBContext.CustomColumns.Retrieve();
            //retrieve custom fields for structures and pipes
            if (allcustomcolumns != null)
            {
                // The structure set's filter fields are extended with columns from several related
                // tables, each paired with the CustomFieldHelper of the set that owns those
                // columns. A table with no matching columns makes no call.
                var customdscols = allcustomcolumns.Where(c => c.Table == "DrainageStructureCustomFields").ToList();
                //update the filter fields for any custom fields
                if (customdscols.Any())
                    dss.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdscols,
                        new List<CustomColumn>(), null, dss.CustomFieldHelper));

                var customdscols2 = allcustomcolumns.Where(c => c.Table == "DrainageStructurePipeCustomFields").ToList();
                //update the filter fields for any custom fields
                if (customdscols2.Any())
                    dss.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdscols2,
                        new List<CustomColumn>(), null, App.Stormwater.StructureDBContext.DrainageStructureEntrance.CustomFieldHelper));

                var customdscols3 = allcustomcolumns.Where(c => c.Table == "DrainageStructureInspectionCustomFields").ToList();
                //update the filter fields for any custom fields
                if (customdscols3.Any())
                    dss.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdscols3,
                        new List<CustomColumn>(), null, App.Stormwater.StructureDBContext.DrainageStructureInspection.CustomFieldHelper));

                var customdscols4 = allcustomcolumns.Where(c => c.Table == "DrainageStructureWorkOrderCustomFields").ToList();
                //update the filter fields for any custom fields
                if (customdscols4.Any())
                    dss.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdscols4,
                        new List<CustomColumn>(), null, App.Stormwater.StructureDBContext.DrainageStructureWorkOrder.CustomFieldHelper));
            }


            //Drainage Pipe

            var dsp = App.Stormwater.PipeDBContext.DrainagePipe;
            filterFields = RoadsoftDBSetFilterLegendLabelExtensions.ParseFilterFields(dsp, legendFields, labelFields);
            foreach (var rff in filterFields)
                rff.RoadsoftLayerType = dsp.RoadsoftLayerType;
            RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(dsp, filterFields);

            // Unlike the structure branch, this one also requires at least one custom column
            // definition before any filtering is done.
            if (allcustomcolumns != null && allcustomcolumns.Any())
            {
                //retrieve custom fields for pipes
                if (allcustomcolumns != null)
                {
                    var customdpcols = allcustomcolumns.Where(c => c.Table == "DrainagePipeCustomFields").ToList();
                    //update the filter fields for any custom fields
                    if (customdpcols.Any())
                        dsp.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdpcols,
                            new List<CustomColumn>(), null, dsp.CustomFieldHelper));

                    var customdpcols2 = allcustomcolumns.Where(c => c.Table == "DrainagePipeInspectionCustomFields").ToList();
                    //update the filter fields for any custom fields
                    if (customdpcols2.Any())
                        dsp.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdpcols2,
                            new List<CustomColumn>(), null, App.Stormwater.PipeDBContext.DrainagePipeInspection.CustomFieldHelper));

                    var customdpcols3 = allcustomcolumns.Where(c => c.Table == "DrainagePipeWorkOrderCustomFields").ToList();
                    //update the filter fields for any custom fields
                    if (customdpcols3.Any())
                        dsp.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdpcols3,
                            new List<CustomColumn>(), null, App.Stormwater.PipeDBContext.DrainagePipeWorkOrder.CustomFieldHelper));
                }
            }



            //Drainage Basin

            var dsb = App.Stormwater.BasinDBContext.DrainageBasin;
            filterFields = RoadsoftDBSetFilterLegendLabelExtensions.ParseFilterFields(dsb, legendFields, labelFields);
            foreach (var rff in filterFields)
                rff.RoadsoftLayerType = dsb.RoadsoftLayerType;
            RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(dsb, filterFields);

            // The basin branch follows the same pattern as the pipe branch: its own custom fields,
            // then those of its inspection and work-order sets.
            if (allcustomcolumns != null && allcustomcolumns.Any())
            {
                //retrieve custom fields for basins
                if (allcustomcolumns != null)
                {
                    var customdbcols = allcustomcolumns.Where(c => c.Table == "DrainageBasinCustomFields").ToList();
                    //update the filter fields for any custom fields
                    if (customdbcols.Any())
                        dsb.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdbcols,
                            new List<CustomColumn>(), null, dsb.CustomFieldHelper));

                    var customdbcols2 = allcustomcolumns.Where(c => c.Table == "DrainageBasinInspectionCustomFields").ToList();
                    //update the filter fields for any custom fields
                    if (customdbcols2.Any())
                        dsb.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdbcols2,
                            new List<CustomColumn>(), null, App.Stormwater.BasinDBContext.DrainageBasinInspection.CustomFieldHelper));

                    var customdbcols3 = allcustomcolumns.Where(c => c.Table == "DrainageBasinWorkOrderCustomFields").ToList();
                    //update the filter fields for any custom fields
                    if (customdbcols3.Any())
                        dsb.UpdateFilterFields(new DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs(customdbcols3,
                            new List<CustomColumn>(), null, App.Stormwater.BasinDBContext.DrainageBasinWorkOrder.CustomFieldHelper));
                }
            }
        }

        /// <summary>
        /// Adds five columns to the drainage structure table, creates their filter, legend and
        /// label fields, and then adds IsDrainagePipeDefined to the drainage structure pipe table.
        /// The volume unit set is initialized first, before either table is altered.
        /// </summary>
        private void ApplyManualV202003Updates()
        {
            List<IDBSet> dbsetToUpdate = new List<IDBSet>();
            dbsetToUpdate.Add(App.Stormwater.StructureDBContext.VolumeUnit);

            dbsetToUpdate.ForEach(dbs =>
            {
                // EnsureInitialized prepares the initializer's metadata. The DBContextManager call
                // then registers it with the connection and owning context, keyed by the context
                // type name.
                dbs.EntityInitializer.EnsureInitialized();
                DBContextManager.InitializeEntityDBInitializer((EntityDBInitializer)dbs.EntityInitializer, dbs.ConnectionProvider, base.DBContext, base.DBContext.GetType().Name);
            });

            // Each name must match a public property on the drainage structure entity. A missing
            // name leaves GetRuntimeProperty returning null, and the SQL builder receives that
            // null.
            List<string> columnsToAdd = new List<string>()
            {
                "StructureDepth",
                "StructureDepthUnit",
                "SumpCapacity",
                "SumpCapacityUnit",
                "GroupName"
            };

            var dbInitializer = (EntityDBInitializer)App.Stormwater.StructureDBContext.DrainageStructure.EntityInitializer;
            var dsShapeDBSet = App.Stormwater.StructureDBContext.DrainageStructure;

            var displayName = typeof(DrainageStructure).DisplayName();

            List<RSLegendFieldFlatModel> legendFields = new List<RSLegendFieldFlatModel>();
            List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField> labelFields = new List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField>();
            List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField> filterFields = new List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField>();

            foreach (var column in columnsToAdd)
            {
                // The ALTER TABLE statement is generated from the property's mapping and executed
                // immediately, one column at a time, before any map metadata is built for it.
                var property = dbInitializer.Type.GetRuntimeProperty(column);
                var sql = dbInitializer.CreateAlterTableToAddColumnSQL(property);
                DAL.Inline.ExecuteNonQuery(App.Stormwater.StructureDBContext.ConnectionProvider, sql);

                // Lookup-typed properties are modeled as relationships. First throws if no
                // relationship resolver carries the property's name, which stops the whole step.
                if (typeof(LookupValue).GetTypeInfo().IsAssignableFrom(property.PropertyType))
                {
                    var relationshipResolver = App.Stormwater.StructureDBContext.DrainageStructure.EntityInitializer.RelationshipResolvers.First(fr => fr.InputData.RelationshipName == property.Name);
                    RoadsoftDBSetFilterLegendLabelExtensions.TryParseFilterLegendLabelForLookup(dsShapeDBSet, relationshipResolver, null, displayName, filterFields, legendFields, labelFields);
                }
                else
                {
                    // TryGetValue leaves columnAttr null when the property has no column
                    // attribute, and null is then passed on to the parser.
                    dsShapeDBSet.EntityInitializer.ColumnAttributes.TryGetValue(property, out ColumnAttribute columnAttr);
                    RoadsoftDBSetFilterLegendLabelExtensions.TryParseFilterLegendLabel(dsShapeDBSet, (EntityDBInitializer)dsShapeDBSet.EntityInitializer, property,
                                columnAttr,
                                displayName,
                                out RSLegendFieldFlatModel rsLegendFieldModel,
                                out RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField rsFilterField,
                                out RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField rsLabelField);
                    // The filter field is added without a null check, while the legend and label
                    // results are kept only when the parser produced them.
                    filterFields.Add(rsFilterField);
                    if (rsLegendFieldModel != null)
                        legendFields.Add(rsLegendFieldModel);
                    if (rsLabelField != null)
                        labelFields.Add(rsLabelField);
                }
            }

            // Layer type is assigned after all columns are parsed, so lookup and plain fields
            // alike end up on the structure layer.
            foreach (var item in filterFields)
            {
                item.RoadsoftLayerType = dsShapeDBSet.RoadsoftLayerType;
            }
            RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(dsShapeDBSet, filterFields);
            RoadsoftDBSetFilterLegendLabelExtensions.CreateLegendFields(dsShapeDBSet, legendFields, dsShapeDBSet.RoadsoftLayerType);

            if (labelFields.Any())
                RoadsoftDBSetFilterLegendLabelExtensions.CreateLabelFields(dsShapeDBSet, labelFields, dsShapeDBSet.RoadsoftLayerType);

            // The label manager is refreshed only when the structure layer is present in the map
            // layer list, so that new label fields can be picked up.
            if (_MapLayerList.Contains(dsShapeDBSet.RoadsoftLayerType))
                _MapLayerList[dsShapeDBSet.RoadsoftLayerType].RefreshLabelManager();

            // Keyed by entity type so more tables could be listed. Each type is instantiated only
            // to reach its DB set's initializer for SQL generation.
            Dictionary<Type, List<string>> columnsToCreate = new Dictionary<Type, List<string>>();

            var drainagePipeColumnsToCreate = new List<string>();
            drainagePipeColumnsToCreate.Add("IsDrainagePipeDefined");

            columnsToCreate.Add(typeof(DrainageStructurePipe), drainagePipeColumnsToCreate);

            foreach (var pair in columnsToCreate)
            {
                var ctide = (IDatabaseEntity)Activator.CreateInstance(pair.Key);

                foreach (var item in pair.Value)
                {
                    var pi = pair.Key.GetRuntimeProperty(item);
                    var sql = ((EntityDBInitializer)ctide.DBSet.EntityInitializer).CreateAlterTableToAddColumnSQL(pi);

                    try
                    {
                        // The statement runs on the structure context's connection even though the
                        // table belongs to the pipe entity, and any failure is rethrown to the
                        // caller.
                        DAL.Inline.ExecuteNonQuery(App.Stormwater.StructureDBContext.ConnectionProvider, sql);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the LineSingleLinkReference table from its current definition. Order matters:
        /// drop, create, then its foreign keys, then relationship constraints, because constraints
        /// need the new table to exist.
        /// </summary>
        private void ApplyManualV202001Updates()
        {
            var dbSet = App.Stormwater.StructureDBContext.LineSingleLinkReference;
            DAL.Inline.ExecuteNonQuery(dbSet.ConnectionProvider, dbSet.EntityInitializer.DropSqlScript);
            DAL.Inline.ExecuteNonQuery(dbSet.ConnectionProvider, dbSet.EntityInitializer.CreateSqlScript);
            foreach (var kvp in dbSet.EntityInitializer.FoundForeignKeys)
                DAL.Inline.ExecuteNonQuery(dbSet.ConnectionProvider, kvp.Value.CreateSqlScript);

            // Only relationships whose foreign attribute asks for a foreign key get their
            // create-relationship query run.
            foreach (var @delegate in dbSet.EntityInitializer.RelationshipResolvers)
            {
                if (@delegate.ForeignAttribute.CreateForeignKey)
                    DAL.Inline.ExecuteNonQuery(dbSet.ConnectionProvider, @delegate.RelData.Queries.CreateRelationship);
            }
        }

        /// <summary>
        /// Adds hand-built filter fields plus a hidden ID field to the drainage structure layer,
        /// after first creating road and point-reference filter, legend and label fields through
        /// InitializeRoadEMFields.
        /// </summary>
        private void ApplyManualV201910Updates()
        {
            var mFilterFields = RoadsoftDBSetFilterLegendLabelExtensions.ManuallyBuiltFilterFields();

            // Add the hidden id field
            var hidden = RoadsoftDBSetFilterLegendLabelExtensions.BuildHiddenIDField(App.Stormwater.StructureDBContext.DrainageStructure);

            var allFilters = new List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField>();
            allFilters.AddRange(mFilterFields);
            allFilters.Add(hidden);

            // These fields are tied to the layer by its numeric ID through LayerTypeID, whereas
            // the other steps assign the RoadsoftLayerType object.
            foreach (var filterField in allFilters)
                filterField.LayerTypeID = App.Stormwater.StructureDBContext.DrainageStructure.RoadsoftLayerType.ID;

            // Create the filter fields
            InitializeRoadEMFields();
    
            RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(App.Stormwater.StructureDBContext.DrainageStructure, allFilters);
        }

        /// <summary>
        /// Finds, among the structure set's search lists, the chains that end at the Road and
        /// PointReference initializers, parses filter fields across each chain, and hands the
        /// combined results to InitializeEMFields. Both lookups use First, so a missing chain
        /// throws.
        /// </summary>
        private void InitializeRoadEMFields()
        {
            var ds = App.Stormwater.StructureDBContext.DrainageStructure;
            //Initialize Filter fiels for Road
            var road = ds.SearchLists.First(ll => ll.Last.Value.ForeignInitializer == App.Stormwater.StructureDBContext.Road.EntityInitializer).Last.Value;
            var dbInitializer = (EntityDBInitializer)road.ForeignInitializer;
            var displayName = dbInitializer.Type.DisplayName();

            List<RSLegendFieldFlatModel> legendFields = new List<RSLegendFieldFlatModel>();
            List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField> labelFields = new List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField>();

            // Legend and label lists accumulate across both parses, so the point-reference results
            // are appended to the road results rather than replacing them.
            var filterFields = RoadsoftDBSetFilterLegendLabelExtensions.ParseFilterFields(ds, dbInitializer, road, displayName, legendFields, labelFields);

            //Initialize Filter fiels for PointReference
            var pointReference = ds.SearchLists.First(ll => ll.Last.Value.ForeignInitializer == App.Stormwater.StructureDBContext.PointReference.EntityInitializer).Last.Value;
            // The as-cast yields null for a non-EntityDBInitializer, and the next line would then
            // throw on null.
            dbInitializer = pointReference.ForeignInitializer as EntityDBInitializer;
            displayName = dbInitializer.Type.DisplayName();


            var prFilterFields = RoadsoftDBSetFilterLegendLabelExtensions.ParseFilterFields(ds, dbInitializer, pointReference, displayName, legendFields, labelFields);
            filterFields.AddRange(prFilterFields);

            InitializeEMFields(ds, legendFields, labelFields, filterFields);
        }

        /// <summary>
        /// Persists each non-empty list for the given set's layer. Filter fields are stamped with
        /// that layer type right before creation; an empty list makes no call.
        /// </summary>
        private void InitializeEMFields(RoadsoftShapeDBSet<DrainageStructure> rsShapeDBSet, List<RSLegendFieldFlatModel> legendFields, List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField> labelFields, List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField> filterFileds)
        {
            if (legendFields.Any())
                RoadsoftDBSetFilterLegendLabelExtensions.CreateLegendFields(rsShapeDBSet, legendFields, rsShapeDBSet.RoadsoftLayerType);

            if (labelFields.Any())
                RoadsoftDBSetFilterLegendLabelExtensions.CreateLabelFields(rsShapeDBSet, labelFields, rsShapeDBSet.RoadsoftLayerType);

            if (filterFileds.Any())
            {
                foreach (var rf in filterFileds)
                {
                    rf.RoadsoftLayerType = rsShapeDBSet.RoadsoftLayerType;
                }
                RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(rsShapeDBSet, filterFileds);
            }
        }

        /// <summary>
        /// Adds the HasDocuments calculated column to the drainage structure view. It then ensures
        /// the flow-direction lookup contains the equalizer value, matched by ID, so a rerun does
        /// not insert it twice.
        /// </summary>
        private void ApplyManualV201906Updates()
        {
            PropertyInfo hasDocumentsPI = typeof(DrainageStructure).GetProperty("HasDocuments");
            IRoadsoftShapeDBSet dsDBSet = App.Stormwater.StructureDBContext.DrainageStructure;
            EntityDBInitializer dbInitializer = (EntityDBInitializer)dsDBSet.EntityInitializer;
            AddNewCalculatedField(_MapLayerList, hasDocumentsPI, dsDBSet, dbInitializer);

            // A throwaway pipe entity gives access to its flow-direction lookup set, and the using
            // block disposes it afterwards.
            using (DrainageStructurePipe dp = new DrainageStructurePipe())
            {
                var displayEq = FlowDirectionLookupValue.Equalizer;
                if (!dp.FlowDirectionLookup.Any(lk => lk.ID == displayEq.ID))
                    dp.FlowDirectionLookup.Create(ref displayEq);
            }

        }

        /// <summary>
        /// Builds the calculated-column SQL from the property's view attribute and the given shape
        /// set. It does nothing if the column already exists; otherwise it creates the column and
        /// then its label, legend and filter fields on the set's layer.
        /// </summary>
        private void AddNewCalculatedField(IEntityMirrorMapLayerList mapLayerList, PropertyInfo propertyInfo, IRoadsoftShapeDBSet shapeDBSet, EntityDBInitializer propertyDBInitializer)
        {
            // If the property has no view-calculated attribute, columnAttr stays null and the next
            // calculation call receives nothing to work from.
            propertyDBInitializer.ViewCalculatedColumnAttributes.TryGetValue(propertyInfo, out ViewCalculatedColumnAttribute columnAttr);
            // The shape set is passed by the string key "IRoadsoftShapeDBSet", which is what
            // nameof yields for the interface name.
            Dictionary<string, object> properties = new Dictionary<string, object>()
                            {
                                { nameof(IRoadsoftShapeDBSet), shapeDBSet }
                            };
            var calculatedColumn = columnAttr.GetColumnCalculation(propertyDBInitializer, properties);
            // Check the column exists
            var rowcount = DAL.Inline.GetScalar(shapeDBSet.ConnectionProvider, calculatedColumn.CheckExists);
            // A null scalar means the existence query returned no row, which is the only case that
            // creates anything. This keeps reruns from duplicating the column or its fields.
            if (rowcount == null)
            {
                //Create the column
                DAL.Inline.ExecuteNonQuery(shapeDBSet.ConnectionProvider, calculatedColumn.CreateSQL);

                // Create the form label field
                RoadsoftDBSetFilterLegendLabelExtensions.TryParseFilterLegendLabel(shapeDBSet, calculatedColumn, propertyInfo,
                        propertyDBInitializer.Type.DisplayName(),
                        out RSLegendFieldFlatModel rsLegendFieldModel,
                        out RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField filterField,
                        out RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField rsLabelField);
                // The label is created only if no matching label already exists, so repeated calls
                // leave a single entry.
                if (rsLabelField != null)
                    RoadsoftDBSetFilterLegendLabelExtensions.CreateLabelFieldIfNotExists(shapeDBSet, rsLabelField, shapeDBSet.RoadsoftLayerType);

                // Create the legend field
                if (rsLegendFieldModel != null)
                {
                    List<RSLegendFieldFlatModel> legendFields = new List<RSLegendFieldFlatModel>();
                    legendFields.AddRange(new[] { rsLegendFieldModel });
                    RoadsoftDBSetFilterLegendLabelExtensions.CreateLegendFields(shapeDBSet, legendFields, shapeDBSet.RoadsoftLayerType);
                }

                // Create the filter field
                List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField> filterFields = new List<RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField>();
                // The filter field is used without a null check, unlike the label and legend
                // results above.
                filterFields.AddRange(new[] { filterField });
                filterField.RoadsoftLayerType = shapeDBSet.RoadsoftLayerType;
                RoadsoftDBSetFilterLegendLabelExtensions.CreateFilterFields(shapeDBSet, filterFields);

                if (mapLayerList.Contains(shapeDBSet.RoadsoftLayerType))
                    mapLayerList[shapeDBSet.RoadsoftLayerType].RefreshLabelManager();
            }
        }

        /// <summary>
        /// Adds a map label for the drainage structure's ExternalUniqueID property on the structure
        /// layer.
        /// </summary>
        private void ApplyManualV201809Updates()
        {
            PropertyInfo extUniqueIdPI = typeof(DrainageStructure).GetProperty("ExternalUniqueID");
            IRoadsoftShapeDBSet dsDBSet = App.Stormwater.StructureDBContext.DrainageStructure;
            EntityDBInitializer dbInitializer = (EntityDBInitializer)dsDBSet.EntityInitializer;
            AddLabelToField(_MapLayerList, extUniqueIdPI, dsDBSet, dbInitializer);
        }

        /// <summary>
        /// Parses filter, legend and label metadata for one property but keeps only the label,
        /// creating it if absent and refreshing the layer's labels when the layer is loaded. The
        /// legend and filter results are discarded.
        /// </summary>
        private static void AddLabelToField(IEntityMirrorMapLayerList mapLayerList, PropertyInfo propertyInfo, IRoadsoftShapeDBSet shapeDBSet, EntityDBInitializer propertyDBInitializer)
        {
            RoadsoftDBSetFilterLegendLabelExtensions.TryParseFilterLegendLabel(shapeDBSet, propertyDBInitializer, propertyInfo, propertyInfo.GetCustomAttribute<ColumnAttribute>(),
                        propertyDBInitializer.Type.DisplayName(),
                        out RSLegendFieldFlatModel rsLegendFieldModel,
                        out RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorFilterField filterField,
                        out RoadsoftDBSetFilterLegendLabelExtensions.EntityMirrorLabelField rsLabelField);

            RoadsoftDBSetFilterLegendLabelExtensions.CreateLabelFieldIfNotExists(shapeDBSet, rsLabelField, shapeDBSet.RoadsoftLayerType);

            if (mapLayerList.Contains(shapeDBSet.RoadsoftLayerType))
                mapLayerList[shapeDBSet.RoadsoftLayerType].RefreshLabelManager();
        }

        /// <summary>
        /// Set once in Initialize and read by the upgrade steps. It is null until Initialize has
        /// run.
        /// </summary>
        private EntityMirrorMapLayerList _MapLayerList;

        /// <summary>
        /// Clearing the global lets the next InitStormwater call create a new UtilityAppStandard
        /// instead of reusing this one.
        /// </summary>
        private void EntityMirrorDrainageStructureProvider_Disposed(object sender, EventArgs e)
        {
            App.Application = null;
        }
    }
}
