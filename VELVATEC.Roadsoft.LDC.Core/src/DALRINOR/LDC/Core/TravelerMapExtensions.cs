/*
 * Converts positions between traveler units and miles, and builds the map-layer modules each
 * database provides. ModuleProviderManager keeps static registries of providers and loaded
 * modules. Its InitializeModules runs when the manager is constructed with an open connection and
 * again on each ConnectionInfo change. For every module row in the database it registers a layer
 * type and a module type and styles the matching map layer, then asks each registered provider to
 * open its context. GenericLDCModuleUtils then matches each existing shape table to a registered
 * layer type by LegacyName and builds a generic EntityMirrorPluginManager per module by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.Entity.Storage;
using VELVATEC.Roadsoft.Shared;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using DALRINOR.Entity.View.WinForms;

namespace DALRINOR.LDC.Core
{
    public static class TravelerMapExtensions
    {
        /// <summary>
        /// Scales a traveler-unit value, where 100000 spans maxLength, to miles rounded to three
        /// decimals through a format-and-parse round trip. Example: 25000 units on a 2.5-mile
        /// length gives 0.25 * 2.5 = 0.625; 33333 units on 1 mile gives 0.33333, returned as 0.333.
        /// </summary>
        public static double ToMileFromTravelers(this double travelerUnits, double maxLength)
        {
            return double.Parse((travelerUnits / 100000 * maxLength).ToString("0.000"));
        }
        /// <summary>
        /// Inverse of ToMileFromTravelers without rounding: 0.625 miles on a 2.5-mile length gives
        /// 25000. Because this is double arithmetic, a maxLength of zero yields an infinite or NaN
        /// result rather than an exception.
        /// </summary>
        public static double ToTravelerFromMiles(this double miles, double maxLength)
        {
            return miles / maxLength * 100000;
        }
    }

    public static class GenericLDCModuleUtils
    {
        /// <summary>
        /// Builds and initializes a map layer manager for the context, then returns one plugin
        /// manager per module whose shape table exists in the database, keyed by module type.
        /// </summary>
        public static Dictionary<RoadsoftModuleType, EntityMirrorPluginManager> InstanceModuleManagersAndMapLayers(DBContext specDBContext, ResourceManager resourceManager)
        {
            MapLayerManager mapLayerManager = new MapLayerManager(specDBContext);

            mapLayerManager.EnsureMapLayersInitialized();

            return InstanceModuleManagersAndMapLayers(specDBContext, mapLayerManager, resourceManager);
        }

        private static Dictionary<RoadsoftModuleType, EntityMirrorPluginManager> InstanceModuleManagersAndMapLayers(DBContext specDBContext, MapLayerManager mapLayerManager, ResourceManager resourceManager)
        {
            var result = new Dictionary<RoadsoftModuleType, EntityMirrorPluginManager>();
            foreach (var layerDef in mapLayerManager.MapLayers)
            {
                // The layer definition's PropertyInfo reads the context property that holds this
                // layer's DB set.
                var dbSet = (IRoadsoftShapeDBSet)layerDef.PropertyInfo.GetValue(specDBContext);

                // TableExists returns a query text, not a table name, and it is run as a scalar
                // below.
                var tableName = DALRINOR.Entity.Storage.SQLite.SQLiteLanguageService.Current.TableExists(dbSet.EntityInitializer.Table);

                // The scalar must come back boxed as a long, since unboxing needs the exact type.
                // Only a result of 1 proceeds, so layers whose table is absent are skipped.
                if ((int)(long)DALRINOR.Common.DB.PCL.DALUtils.Inline.GetScalar(dbSet.DBContext.ConnectionProvider, tableName) == 1)
                {
                    RoadsoftLayerType rsLayer;

                    try
                    {
                        // The layer type must already be registered under this LegacyName, which
                        // InitializeModules does from the module table before calling here; First
                        // throws when none matches, and that is rethrown with the name.
                        rsLayer = RoadsoftLayerType.Modules.First(rsl => rsl.LegacyName == layerDef.LayerDefaults.LegacyName);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Failed to find module with LegacyName: {layerDef.LayerDefaults.LegacyName}{Environment.NewLine}", ex);
                    }

                    // Writes the layer type into the first public instance property of type
                    // RoadsoftLayerType on the DB set, which RSLayerType later reads back.
                    dbSet.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                      .First(p => p.PropertyType == typeof(RoadsoftLayerType)).SetValue(dbSet, rsLayer);

                    // First throws when no module type has this layer's ID.
                    var module = RoadsoftModuleType.Modules.First(mod => mod.LayerID == rsLayer.ID);

                    var entityManager = ConfigureModuleManager(rsLayer, module, layerDef, specDBContext, resourceManager);

                    dbSet.LookupManager = new EntityMirrorLookupManager(dbSet.LookupGetter, specDBContext, module, rsLayer);
                    // Dictionary.Add throws if two layer definitions resolve to the same module.
                    result.Add(module, entityManager);

                    PluginInstanceManager.InstanceManager.InstancePluginManager(module, entityManager);
                }
            }

            return result;
        }

        private static EntityMirrorPluginManager ConfigureModuleManager(RoadsoftLayerType rsLayer, RoadsoftModuleType module, MapLayerDefinition layerDef, DBContext specDBContext, ResourceManager resourceManager)
        {
            // Picks the public six-parameter method named Load, which is the static generic
            // factory, closes it over the layer's shape object type, and invokes it with a null
            // target. That type must meet Load's constraints and the DB set property value must be
            // a RoadsoftShapeDBSet of it, or reflection throws.
            return (EntityMirrorPluginManager)typeof(EntityMirrorPluginManager).GetMethods()
                                                      .First(me => me.Name == "Load" && me.GetParameters().Length == 6)
                                                      .MakeGenericMethod(layerDef.ShapeLayerObjectType)
                                                      .Invoke(null, new object[]
                                                      {
                                                         specDBContext,
                                                         layerDef.PropertyInfo.GetValue(specDBContext),
                                                         layerDef.LayerAttribute,
                                                         rsLayer,
                                                         module,
                                                         resourceManager
                                                      });
        }

    }

    /// <summary>
    /// Non-generic base so managers for different shape types can share one dictionary; the static
    /// Load is the factory the reflection in ConfigureModuleManager calls.
    /// </summary>
    public abstract class EntityMirrorPluginManager : PluginManagerBase, IEntityMirrorRoadsoftModuleManager
    {
        public abstract IRoadsoftShapeDBSet ShapeDBSet { get; }

        public static EntityMirrorPluginManager<T> Load<T>(DBContext dbContext, RoadsoftShapeDBSet<T> dbSet, MapShapeLayerAttribute shapeLayerDefinition, RoadsoftLayerType rsLayer, RoadsoftModuleType module, ResourceManager resourceManager)
            where T : MirrorableShapeBaseModel<T>, new() =>
           new EntityMirrorPluginManager<T>(dbContext, dbSet, shapeLayerDefinition, rsLayer, module, resourceManager);

        /// <summary>
        /// Reads the layer type that InstanceModuleManagersAndMapLayers set on the DB set by
        /// reflection.
        /// </summary>
        public RoadsoftLayerType RSLayerType => ShapeDBSet.RoadsoftLayerType;
    }

    /// <summary>
    /// Per-module manager holding one lazily created dock content and the foreign-model helper tied
    /// to it.
    /// </summary>
    public class EntityMirrorPluginManager<T> : EntityMirrorPluginManager, IModuleSelection<T>
        where T : MirrorableShapeBaseModel<T>, new()
    {
        private readonly DBContext _DBContext;
        private readonly RoadsoftShapeDBSet<T> _DBSet;
        private readonly MapShapeLayerAttribute _ShapeLayerDefinition;
        private readonly RoadsoftLayerType _RSLayer;
        private readonly RoadsoftModuleType _Module;
        private readonly ResourceManager _ResourceManager;
        private EntityMirrorPluginDockContent<T> _Content;

        public EntityMirrorPluginManager(DBContext dbContext, RoadsoftShapeDBSet<T> dbSet, MapShapeLayerAttribute shapeLayerDefinition, RoadsoftLayerType rsLayer, RoadsoftModuleType module, ResourceManager resourceManager)
        {
            _DBContext = dbContext;
            _DBSet = dbSet;
            _ShapeLayerDefinition = shapeLayerDefinition;
            _RSLayer = rsLayer;
            _Module = module;

            _ResourceManager = resourceManager;
        }

        /// <summary>
        /// Replacing non-null content disposes the old helper first; any new non-null content gets
        /// a fresh helper, so the helper always belongs to the current content.
        /// </summary>
        private EntityMirrorPluginDockContent<T> Content
        {
            get => _Content;
            set
            {
                if (_Content != null)
                {
                    ForeignModelHelper?.Dispose();
                    ForeignModelHelper = null;
                }
                _Content = value;
                if (_Content != null)
                {
                    ForeignModelHelper = new ForeignModelHelper<T>(_Content, this);
                }
            }
        }

        private ForeignModelHelper<T> ForeignModelHelper { get; set; }

        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {

            var drainageSettings = ldcManager.Settings.DrainageStructureSettings;

            // The shared drainage settings are pointed at this module on every call, even when the
            // dock content already exists.
            drainageSettings.Module = _Module;
            drainageSettings.LayerType = _RSLayer;

            // The dock content is created only on the first call and reused after.
            return Content ?? (Content = new EntityMirrorPluginDockContent<T>(_DBSet, ldcManager, _Module, _ResourceManager, drainageSettings));
        }

        public override RoadsoftModuleType ImplementsModule() => _Module;

        public override IRoadsoftShapeDBSet ShapeDBSet => _DBSet;
        /// <summary>
        /// Valid only after InstanceMainDockContent has created the content; before that Content is
        /// null.
        /// </summary>
        public T CurrentModuleSelection => Content.DataManager.CurrentEntity;
    }

    /// <summary>
    /// Its registries are static, so every instance shares the same providers and loaded modules.
    /// </summary>
    public class ModuleProviderManager : IEntityMirroModuleProviderManager
    {
        /// <summary>
        /// Every loaded plugin manager by module type; rebuilt by each InitializeModules.
        /// </summary>
        private static readonly Dictionary<RoadsoftModuleType, EntityMirrorPluginManager> _AllLoadedModules = new Dictionary<RoadsoftModuleType, EntityMirrorPluginManager>();
        /// <summary>
        /// Registered providers, at most one per provider type; kept across reinitializations.
        /// </summary>
        private static readonly Dictionary<Type, EntityMirrorModuleProvider> _DBContextModuleManagers = new Dictionary<Type, EntityMirrorModuleProvider>();
        /// <summary>
        /// Module types each provider loaded, so UnregisterModuleProvider can remove just those.
        /// </summary>
        private static readonly Dictionary<Type, List<RoadsoftModuleType>> _EMProviderModules = new Dictionary<Type, List<RoadsoftModuleType>>();
        private readonly Version _ReleaseVersion;

        /// <param name="releaseVersion">The program's release; each provider brings an opened database up to it.</param>
        public ModuleProviderManager(Version releaseVersion)
        {
            _ReleaseVersion = releaseVersion;
            // A connection change rebuilds all modules; a change to a null connection leaves the
            // loaded modules as they were.
            LDCManager.Current.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(LDCManager.Current.ConnectionInfo))
                {
                    Trace.WriteLine("This is where we reinitialize the layers modules when the connection changes.");
                    if (LDCManager.Current.ConnectionInfo != null)
                        InitializeModules();
                }
            };

            if (LDCManager.Current?.ConnectionInfo != null)
            {
                Trace.WriteLine("This is where we initialize the layers modules when we start with a connection.");
                InitializeModules();
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a module that is not currently loaded.
        /// </summary>
        public static EntityMirrorPluginManager GetEntityMirrorPluginManager(RoadsoftModuleType moduleType)
        {
            return _AllLoadedModules[moduleType];
        }

        private void InitializeModules()
        {
            // Registered providers are not cleared, so each reinitialization reloads modules for
            // all of them against the current connection.
            _AllLoadedModules.Clear();
            _EMProviderModules.Clear();

            // Set when a new layer type is registered, so shared state is rebuilt once after the
            // loop, not per row.
            bool changedLayers = false;
            using (var moduleTable = DALUtils.Inline.GetDataTable(LDCManager.Current.ConnectionInfo, "SELECT * FROM [dbo.zlk_Modules]"))
            using (var mapLayerDefaults = DALUtils.Inline.GetDataTable(LDCManager.Current.ConnectionInfo, "SELECT * FROM [dbo.zlkMap_LayerDefaults]"))
            {
                foreach (DataRow module in moduleTable.Rows)
                {
                    // Rows.Find needs the layer-defaults table to carry a primary key, and it is
                    // searched by the module's LayerID, so each module row must have a defaults row
                    // with that ID.
                    var layerType = new RoadsoftLayerType
                    {
                        Description = mapLayerDefaults.Rows.Find(module["LayerID"])["DescriptiveName"].ToString(),
                        ID = short.Parse(module["LayerID"].ToString()),
                        IsEntityMirrorModule = true,
                        LegacyName = module["LegacyName"].ToString(),
                        Name = module["Name"].ToString(),
                        TatukLayerName = mapLayerDefaults.Rows.Find(module["LayerID"])["ShapeTable"].ToString(),
                    };
                    var moduleType = new RoadsoftModuleType
                    {
                        Description = module["DescriptiveName"].ToString(),
                        ID = short.Parse(module["ID"].ToString()),
                        LayerID = short.Parse(module["LayerID"].ToString()),
                        Name = module["Name"].ToString(),
                        UserIcon = module["UserIcon"] is DBNull ? null : (byte[])module["UserIcon"]
                    };
                    // Only layer types not already registered are added, so reinitializing on a new
                    // connection leaves existing entries untouched; the new database's map layer is styled.
                    if (!RoadsoftLayerType.Modules.Contains(layerType))
                    {
                        changedLayers = true;
                        RoadsoftLayerType.Modules.Add(layerType);
                        RoadsoftModuleType.Modules.Add(moduleType);
                    }
                    // The map layer is looked up by its shape table name; when the map has no
                    // such layer, nothing is styled.
                    var mapLayer = (LDCSqlMapLayer)LDCManager.Current.MapLayers[layerType.TatukLayerName];

                    if (mapLayer != null)
                    {
                        // Reads this layer's styling defaults by ID; each column used below must
                        // be non-null, as Convert.ToInt32 on DBNull throws.
                        var metaData = DALUtils.Inline.GetDataRow(LDCManager.Current.ConnectionInfo,
                            $@"SELECT [DescriptiveName],
                                           [ShapeTable],
                                           [ShapeType],
                                           [Color],
                                           [Pattern],
                                           [Style],
                                           [Width],
                                           [OutlineColor],
                                           [OutlinePattern],
                                           [OutlineStyle],
                                           [OutlineWidth],
                                           [Transparency]
                                      FROM [dbo.zlkMAP_LayerDefaults] WHERE ID = {layerType.ID}");

                        // Point and line layers take all eight style values, with Width used as
                        // the point size; when VectorTypes equals none of the three kinds only
                        // DisplayName is set.
                        if ((mapLayer.VectorTypes) == VELVATEC.Tatuk.VectorType.Point)
                        {
                            mapLayer.VectorParameters.Point.ColorOle = System.Convert.ToInt32(metaData["Color"]);
                            mapLayer.VectorParameters.Point.Pattern = (VELVATEC.Tatuk.Pattern)System.Convert.ToInt32(metaData["Pattern"]);
                            mapLayer.VectorParameters.Point.Style = (VELVATEC.Tatuk.PointStyle)System.Convert.ToInt32(metaData["Style"]);
                            mapLayer.VectorParameters.Point.Size = System.Convert.ToInt32(metaData["Width"]);
                            mapLayer.VectorParameters.Point.OutlineColorOle = System.Convert.ToInt32(metaData["OutlineColor"]);
                            mapLayer.VectorParameters.Point.OutlinePattern = (VELVATEC.Tatuk.Pattern)System.Convert.ToInt32(metaData["OutlinePattern"]);
                            mapLayer.VectorParameters.Point.OutlineStyle = (VELVATEC.Tatuk.LineStyle)System.Convert.ToInt32(metaData["OutlineStyle"]);
                            mapLayer.VectorParameters.Point.OutlineWidth = System.Convert.ToInt32(metaData["OutlineWidth"]);

                        }
                        else if((mapLayer.VectorTypes) == VELVATEC.Tatuk.VectorType.Line)
                        {
                            mapLayer.VectorParameters.Line.ColorOle = System.Convert.ToInt32(metaData["Color"]);
                            mapLayer.VectorParameters.Line.Pattern = (VELVATEC.Tatuk.Pattern)System.Convert.ToInt32(metaData["Pattern"]);
                            mapLayer.VectorParameters.Line.Style = (VELVATEC.Tatuk.LineStyle)System.Convert.ToInt32(metaData["Style"]);
                            mapLayer.VectorParameters.Line.Width = System.Convert.ToInt32(metaData["Width"]);
                            mapLayer.VectorParameters.Line.OutlineColorOle = System.Convert.ToInt32(metaData["OutlineColor"]);
                            mapLayer.VectorParameters.Line.OutlinePattern = (VELVATEC.Tatuk.Pattern)System.Convert.ToInt32(metaData["OutlinePattern"]);
                            mapLayer.VectorParameters.Line.OutlineStyle = (VELVATEC.Tatuk.LineStyle)System.Convert.ToInt32(metaData["OutlineStyle"]);
                            mapLayer.VectorParameters.Line.OutlineWidth = System.Convert.ToInt32(metaData["OutlineWidth"]);
                        }
                        else if ((mapLayer.VectorTypes) == VELVATEC.Tatuk.VectorType.Polygon)
                        {
                            // Polygon layers take only fill color, outline width and outline
                            // color.
                            mapLayer.VectorParameters.Polygon.ColorOle = System.Convert.ToInt32(metaData["Color"]);
                            mapLayer.VectorParameters.Polygon.OutlineWidth = System.Convert.ToInt32(metaData["OutlineWidth"]);
                            mapLayer.VectorParameters.Polygon.OutlineColorOle = System.Convert.ToInt32(metaData["OutlineColor"]);

                        }
                        mapLayer.DisplayName = layerType.Description;
                    }
                }
            }
            if (changedLayers)
            {
                VELVATEC.Roadsoft.Shared.SharedUtils.Initialize();
            }
            // Runs after the layer types above are registered, because building managers looks
            // them up by LegacyName.
            foreach (var provider in _DBContextModuleManagers)
            {
                var dbContextType = provider.Key;
                var emModuleProvider = provider.Value;

                // Each provider opens its own context on the current connection and brings it to
                // the release version given to the constructor.
                emModuleProvider.Initialize(LDCManager.Current, LDCManager.Current.ConnectionInfo, _ReleaseVersion);
                var managers = GenericLDCModuleUtils.InstanceModuleManagersAndMapLayers(emModuleProvider.DBContext, emModuleProvider.ResourceManager);

                foreach (var instanceManagersAndMapLayer in managers)
                {
                    // Dictionary.Add throws if two providers load the same module type.
                    _AllLoadedModules.Add(instanceManagersAndMapLayer.Key, instanceManagersAndMapLayer.Value);

                }

                LDCCrudMechanicHelper.InitializeLDCCrudMechanics(emModuleProvider.DBContext.DBSets);

                // Records which modules came from this provider type, for
                // UnregisterModuleProvider.
                _EMProviderModules.Add(dbContextType, managers.Keys.ToList());
            }
        }

        /// <summary>
        /// Removes the provider and the modules it loaded; the registered layer and module types
        /// stay in place.
        /// </summary>
        public void UnregisterModuleProvider(EntityMirrorModuleProvider entityMirrorModuleProvider)
        {

            if (_DBContextModuleManagers.ContainsKey(entityMirrorModuleProvider.GetType()))
            {
                _DBContextModuleManagers.Remove(entityMirrorModuleProvider.GetType());
            }

            if (_EMProviderModules.TryGetValue(entityMirrorModuleProvider.GetType(), out var modules))
            {
                foreach (var module in modules)
                {
                    if (_AllLoadedModules.ContainsKey(module))
                    {
                        _AllLoadedModules.Remove(module);
                    }
                }
                _EMProviderModules.Remove(entityMirrorModuleProvider.GetType());
            }

        }

        /// <summary>
        /// Registering alone loads nothing; the provider's modules appear at the next
        /// InitializeModules, from a connection change or Initialize.
        /// </summary>
        public void RegisterModuleProvider(EntityMirrorModuleProvider provider, DBContext dbContext)
        {
            if (provider.GetType().FullName != null)
            {
                // Providers whose type name contains "sidewalk" in any letter case are ignored.
                if (provider.GetType().FullName.ToLower().Contains("sidewalk"))
                {
                    return;
                }
            }
            // A second provider of an already registered type is ignored; the first one is kept.
            if (!_DBContextModuleManagers.ContainsKey(provider.GetType()))
            {
                _DBContextModuleManagers.Add(provider.GetType(), provider);
            }
        }

        /// <summary>
        /// All arguments are ignored; the release version is the one given to the constructor, and
        /// the connection is LDCManager.Current's.
        /// </summary>
        public void Initialize(IEntityMirrorPluginLoader viewManager, IDBConnectionProvider connectionInfo, Version releaseVersion)
        {
            InitializeModules();
        }

    }
}
