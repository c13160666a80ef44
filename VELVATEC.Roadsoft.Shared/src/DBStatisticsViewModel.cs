/*
 * Gathers record counts and change counts from a Roadsoft map database and exposes them as
 * read-only properties for a property grid. The constructor checks the connection, records the
 * database path and map info, then runs either Load, which finds layer names through
 * RoadsoftLayerType.Modules and also covers entity-mirror modules, or Load_Legacy, which checks
 * fixed TTK_ layer names. Each per-module loader is called only after its layer is found. It sets
 * that module's presence flag and writes scalar query results into the shared Stats model through
 * private setters. Several loaders also alter tables or rows, so building this view model can
 * write to the database.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using ReadOnlyAttribute = System.ComponentModel.ReadOnlyAttribute;
using System.Linq;
using System.Reflection;

using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Tatuk;

using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared
{
    public partial class DBStatisticsViewModel
    {
        #region Events

        /// <summary>
        /// Raised by the TotalRated setter only when the assigned string differs from the stored
        /// one, so listeners do not see repeats of the same value.
        /// </summary>
        public event EventHandler TotalRatedChanged;

        /// <summary>
        /// Uses the null-conditional invoke, so raising the event with no subscribers does nothing.
        /// </summary>
        private void OnTotalRatedChanged() =>
            TotalRatedChanged?.Invoke(this, EventArgs.Empty);

        #endregion Events

        #region Fields

        /// <summary>
        /// Backing store for TotalRated. Unlike the other exposed values, it lives here rather than
        /// in Stats, because its setter must raise TotalRatedChanged.
        /// </summary>
        private string _TotalRated;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Created once and never replaced. Every exposed property except TotalRated and
        /// FrameworkInfo reads and writes straight through to this model, so Stats always shows
        /// what the loaders wrote.
        /// </summary>
        public DBStatisticsModel Stats { get; } = new DBStatisticsModel();

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Set once in the constructor. Every scalar query, update and layer-existence check in the
        /// loaders runs against this provider.
        /// </summary>
        private IDBConnectionProvider _ConnectionInfo;
        /// <summary>
        /// Backing field for FrameworkInfo. Its setter also copies the formatted text into Stats,
        /// so write through the property, not this field.
        /// </summary>
        private FWVersionInfo _FrameworkInfo;

        /// <summary>
        /// All loading happens inside the constructor, so the statistics are complete as soon as
        /// the object exists. legacyDB selects which loader runs.
        /// </summary>
        public DBStatisticsViewModel(IDBConnectionProvider connectionInfo, bool legacyDB)
        {
            // Checked first, because the path lookup, the FWVersionInfo constructor and every
            // loader would otherwise dereference a null provider.
            if (connectionInfo == null)
                throw new ArgumentNullException(nameof(connectionInfo), $"Parameter '{nameof(connectionInfo)}' can not be null.");

            _ConnectionInfo = connectionInfo;
            // Copies the provider's Database value into Stats.DBPath before any loading, so the
            // path is recorded even if a later query throws.
            DBPath = connectionInfo.Database;

            // Assigned through the property so the setter also stores the formatted map info in
            // Stats.ExposedFWInfo.
            FrameworkInfo = new FWVersionInfo(connectionInfo);

            // Load looks up each module's layer name and also fills the entity-mirror
            // dictionaries. Load_Legacy only checks a fixed set of TTK_ layer names and does not
            // touch those dictionaries.
            if (legacyDB)
                Load_Legacy();
            else
                Load();
        }

        /// <summary>
        /// Convenience overload for the common case: it passes false, so the non-legacy Load path
        /// runs.
        /// </summary>
        public DBStatisticsViewModel(IDBConnectionProvider connectionInfo) : this(connectionInfo, false) { }

        #endregion Constructors

        #region Methods loading data data flags

        /// <summary>
        /// Builds a new list on every read, from the presence flags set by the loaders. For
        /// example, if only culvert and sign data were loaded and the only entity-mirror entry maps
        /// to false, the result is ["Culvert", "Sign"].
        /// </summary>
        public List<string> IncludedDataTypes
        {
            get
            {
                // The fixed modules are added in this set order, and entity-mirror names follow.
                // Callers that depend on position get a stable prefix.
                List<string> retVal = new List<string>();

                if (IsCulvertDataPresent)
                    retVal.Add("Culvert");
                if (IsDrivewayDataPresent)
                    retVal.Add("Driveway");
                if (IsGuardrailDataPresent)
                    retVal.Add("Guardrail");
                if (IsLinearPavementMarkDataPresent)
                    retVal.Add("LinearPMark");
                if (IsPointPavementMarkDataPresent)
                    retVal.Add("PointMark");
                if (IsRoadDataPresent)
                    retVal.Add("Road");
                if (IsSignDataPresent)
                    retVal.Add("Sign");
                if (IsSidewalkDataPresent)
                    retVal.Add("Sidewalk");

                // Adds each entity-mirror layer name whose flag is true, in the dictionary's
                // enumeration order. This reads IsEMDataPresent, which Load fills.
                foreach (var entityMirrorName in IsEMDataPresent.Keys)
                {
                    if (IsEMDataPresent[entityMirrorName])
                        retVal.Add(entityMirrorName);
                }

                return retVal;
            }
        }

        #endregion Methods loading data data flags

        #region Methods ExposedProperties

        /// <summary>
        /// PropertyValueDisplayedAs shows the bool as Yes/No in the grid. ReadOnly(true) stops
        /// edits there, and the private setter limits writes to this class's loaders.
        /// </summary>
        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsCulvertDataPresent
        {
            get { return Stats.IsCulvertDataPresent; }
            private set { Stats.IsCulvertDataPresent = value; }
        }

        /// <summary>
        /// Total culvert rows, while the Added properties below count only rows flagged IsNew=1.
        /// All are filled by LoadCulvertStats and stay at the model's defaults when the culvert
        /// layer is absent.
        /// </summary>
        [ReadOnly(true)]
        public int CulvertCount
        {
            get { return Stats.CulvertCount; }
            private set { Stats.CulvertCount = value; }
        }

        [ReadOnly(true)]
        public int CulvertsAdded
        {
            get { return Stats.CulvertsAdded; }
            private set { Stats.CulvertsAdded = value; }
        }

        [ReadOnly(true)]
        public int CulvertInspectionsAdded
        {
            get { return Stats.CulvertInspectionsAdded; }
            private set { Stats.CulvertInspectionsAdded = value; }
        }

        [ReadOnly(true)]
        public int CulvertMaintenanceAdded
        {
            get { return Stats.CulvertMaintenanceAdded; }
            private set { Stats.CulvertMaintenanceAdded = value; }
        }

        [ReadOnly(true)]
        public int CulvertWorkOrdersAdded
        {
            get { return Stats.CulvertWorkOrdersAdded; }
            private set { Stats.CulvertWorkOrdersAdded = value; }
        }

        [ReadOnly(true)]
        public int CulvertWorkOrdersUpdated
        {
            get { return Stats.CulvertWorkOrdersUpdated; }
            private set { Stats.CulvertWorkOrdersUpdated = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsDrivewayDataPresent
        {
            get { return Stats.IsDrivewayDataPresent; }
            private set { Stats.IsDrivewayDataPresent = value; }
        }

        [ReadOnly(true)]
        public int DrivewayCount
        {
            get { return Stats.DrivewayCount; }
            private set { Stats.DrivewayCount = value; }
        }

        [ReadOnly(true)]
        public int DrivewaysAdded
        {
            get { return Stats.DrivewaysAdded; }
            private set { Stats.DrivewaysAdded = value; }
        }

        /// <summary>
        /// Hidden from the property grid. ExposedFWInfo shows its formatted text instead.
        /// </summary>
        [Browsable(false)]
        public FWVersionInfo FrameworkInfo
        {
            get { return _FrameworkInfo; }
            private set
            {
                _FrameworkInfo = value;

                // Formats through the getter just after the field is set, so assigning null here
                // would throw before Stats is updated.
                Stats.ExposedFWInfo = FrameworkInfo.ToString(true);
            }
        }

        /// <summary>
        /// Formats FrameworkInfo again on every read rather than reading the copy kept in Stats.
        /// </summary>
        [DisplayName("Map Info:")]
        [ReadOnly(true)]
        public string ExposedFWInfo => FrameworkInfo.ToString(true);

        /// <summary>
        /// Shown as a double-height multiline read-only editor so long database paths stay visible
        /// in the grid.
        /// </summary>
        [DisplayName("DB Path:")]
        [ReadOnly(true)]
        [PropertyHeightMultiplier(2)]
        [PropertyFeel("multilineedit")]
        [PropertyLook(typeof(PropertyMultilineEditLook))]
        public string DBPath
        {
            get { return Stats.DBPath; }
            private set { Stats.DBPath = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsGuardrailDataPresent
        {
            get { return Stats.IsGuardrailDataPresent; }
            private set { Stats.IsGuardrailDataPresent = value; }
        }

        [ReadOnly(true)]
        public int GuardrailCount
        {
            get { return Stats.GuardrailCount; }
            private set { Stats.GuardrailCount = value; }
        }

        [ReadOnly(true)]
        public int GuardrailsAdded
        {
            get { return Stats.GuardrailsAdded; }
            private set { Stats.GuardrailsAdded = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsLinearPavementMarkDataPresent
        {
            get { return Stats.IsLinearPavementMarkDataPresent; }
            private set { Stats.IsLinearPavementMarkDataPresent = value; }
        }

        [ReadOnly(true)]
        public int LinearSegmentsCollectedOn
        {
            get { return Stats.LinearSegmentsCollectedOn; }
            private set { Stats.LinearSegmentsCollectedOn = value; }
        }

        [ReadOnly(true)]
        public int LinearMarksAdded
        {
            get { return Stats.LinearMarksAdded; }
            private set { Stats.LinearMarksAdded = value; }
        }

        [ReadOnly(true)]
        public int LinearMarkInspectionsAdded
        {
            get { return Stats.LinearMarkInspectionsAdded; }
            private set { Stats.LinearMarkInspectionsAdded = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsPointPavementMarkDataPresent
        {
            get { return Stats.IsPointPavementMarkDataPresent; }
            private set { Stats.IsPointPavementMarkDataPresent = value; }
        }

        [ReadOnly(true)]
        public int PointMarkCount
        {
            get { return Stats.PointMarkCount; }
            private set { Stats.PointMarkCount = value; }
        }

        [ReadOnly(true)]
        public int PointMarksAdded
        {
            get { return Stats.PointMarksAdded; }
            private set { Stats.PointMarksAdded = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsRoadDataPresent
        {
            get { return Stats.IsRoadDataPresent; }
            private set { Stats.IsRoadDataPresent = value; }
        }

        /// <summary>
        /// Holds the summed length of Status 3 road segments, formatted with three decimals by
        /// LoadRoadStats. Its setter is public and raises TotalRatedChanged on change.
        /// </summary>
        [ReadOnly(true)]
        public string TotalRated
        {
            get { return _TotalRated; }
            set
            {
                // Plain string equality decides the change. Setting "12.500" twice raises the
                // event once; "12.5" after "12.500" counts as a change.
                if (_TotalRated != value)
                {
                    _TotalRated = value;
                    OnTotalRatedChanged();
                }
            }
        }

        /// <summary>
        /// Summed length of Status 2 and 4 segments, kept as a formatted string rather than a
        /// number.
        /// </summary>
        [ReadOnly(true)]
        public string Unrated
        {
            get { return Stats.Unrated; }
            private set { Stats.Unrated = value; }
        }

        /// <summary>
        /// Summed length over Status 2, 3 and 4. When the loader's three sums come from the same
        /// data, this equals TotalRated plus Unrated, apart from three-decimal rounding.
        /// </summary>
        [ReadOnly(true)]
        public string ToRate
        {
            get { return Stats.ToRate; }
            private set { Stats.ToRate = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsSignDataPresent
        {
            get { return Stats.IsSignDataPresent; }
            private set { Stats.IsSignDataPresent = value; }
        }

        /// <summary>
        /// Private, with no grid attributes. The two raw counts reach the grid only through the
        /// combined SignSupportCount text.
        /// </summary>
        private int SupportCount
        {
            get { return Stats.SupportCount; }
            set { Stats.SupportCount = value; }
        }

        private int SignCount
        {
            get { return Stats.SignCount; }
            set { Stats.SignCount = value; }
        }

        /// <summary>
        /// Composes the two counts into one line. With SignCount 5 and SupportCount 3 it reads "5
        /// Signs on 3 Supports".
        /// </summary>
        public string SignSupportCount => $"{SignCount} Signs on {SupportCount} Supports";

        [ReadOnly(true)]
        public int SupportsAdded
        {
            get { return Stats.SupportsAdded; }
            private set { Stats.SupportsAdded = value; }
        }

        [ReadOnly(true)]
        public int SignsAdded
        {
            get { return Stats.SignsAdded; }
            private set { Stats.SignsAdded = value; }
        }

        [ReadOnly(true)]
        public int SignInspectionsAdded
        {
            get { return Stats.SignInspectionsAdded; }
            private set { Stats.SignInspectionsAdded = value; }
        }

        [ReadOnly(true)]
        public int SignMaintenanceAdded
        {
            get { return Stats.SignMaintenanceAdded; }
            private set { Stats.SignMaintenanceAdded = value; }
        }

        [ReadOnly(true)]
        public int RetroVisualAdded
        {
            get { return Stats.RetroVisualAdded; }
            private set { Stats.RetroVisualAdded = value; }
        }

        [ReadOnly(true)]
        public int RetroMeasurementAdded
        {
            get { return Stats.RetroMeasurementAdded; }
            private set { Stats.RetroMeasurementAdded = value; }
        }

        [ReadOnly(true)]
        public int SignWorkOrdersAdded
        {
            get { return Stats.SignWorkOrdersAdded; }
            private set { Stats.SignWorkOrdersAdded = value; }
        }

        [ReadOnly(true)]
        public int SignWorkOrdersUpdated
        {
            get { return Stats.SignWorkOrdersUpdated; }
            private set { Stats.SignWorkOrdersUpdated = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsURCIDataPresent
        {
            get { return Stats.IsURCIDataPresent; }
            private set { Stats.IsURCIDataPresent = value; }
        }

        [ReadOnly(true)]
        public int URCICount
        {
            get { return Stats.URCICount; }
            private set { Stats.URCICount = value; }
        }

        [ReadOnly(true)]
        public int URCIsAdded
        {
            get { return Stats.URCIsAdded; }
            private set { Stats.URCIsAdded = value; }
        }

        [PropertyValueDisplayedAs("Yes", "No")]
        [ReadOnly(true)]
        public bool IsSidewalkDataPresent
        {
            get { return Stats.IsSidewalkDataPresent; }
            private set { Stats.IsSidewalkDataPresent = value; }
        }

        [ReadOnly(true)]
        public int SidewalkCount
        {
            get { return Stats.SidewalkCount; }
            private set { Stats.SidewalkCount = value; }
        }

        [ReadOnly(true)]
        public int SidewalkWorkOrdersAdded
        {
            get { return Stats.SidewalkWorkOrdersAdded; }
            private set { Stats.SidewalkWorkOrdersAdded = value; }
        }

        [ReadOnly(true)]
        public int SidewalkWorkOrdersUpdated
        {
            get { return Stats.SidewalkWorkOrdersUpdated; }
            private set { Stats.SidewalkWorkOrdersUpdated = value; }
        }

        [ReadOnly(true)]
        public int SidewalkInspectionsAdded
        {
            get { return Stats.SidewalkInspectionsAdded; }
            private set { Stats.SidewalkInspectionsAdded = value; }
        }

        [ReadOnly(true)]
        public int SidewalksAdded
        {
            get { return Stats.SidewalksAdded; }
            private set { Stats.SidewalksAdded = value; }
        }

        #region Physical Assets Type

        /// <summary>
        /// Keyed by entity-mirror layer name. Load replaces this and the three dictionaries below
        /// with new instances, then adds one entry per mirror layer.
        /// </summary>
        [ReadOnly(true)]
        public Dictionary<string, bool> IsEMDataPresent
        {
            get { return Stats.IsEMDataPresent; }
            private set { Stats.IsEMDataPresent = value; }
        }

        /// <summary>
        /// Per-layer totals stay 0 for layers not present in the database. Added counts stay 0 as
        /// well unless the connection uses SQLite.
        /// </summary>
        [ReadOnly(true)]
        public Dictionary<string, int> EMItemCount
        {
            get { return Stats.EMItemCount; }
            private set { Stats.EMItemCount = value; }
        }

        [ReadOnly(true)]
        public Dictionary<string, int> EMItemsAdded
        {
            get { return Stats.EMItemsAdded; }
            private set { Stats.EMItemsAdded = value; }
        }

        [ReadOnly(true)]
        public Dictionary<string, int> EMInspectionsAdded
        {
            get { return Stats.EMInspectionsAdded; }
            private set { Stats.EMInspectionsAdded = value; }
        }

        #endregion Physical Assets Type

        #endregion Methods ExposedProperties

        #region Methods LoadingData

        /// <summary>
        /// Resolves each fixed module's layer name from RoadsoftLayerType.Modules, runs its loader
        /// only when that layer exists, then builds the entity-mirror statistics.
        /// </summary>
        private void Load()
        {
            // First throws InvalidOperationException if no module has this name, so every name
            // looked up here must be registered. Names match without regard to case.
            RoadsoftLayerType cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("Culvert"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadCulvertStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("Driveway"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadDrivewayStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("Guardrail"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadGuardrailStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("LinearPavementMarking"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadLinearPavementMarkingStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("PointPavementMarking"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadPointPavementMarkingStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("Road"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadRoadStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("URCISample"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadURCISampleStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("Sign"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadSignStats();

            cRau = RoadsoftLayerType.Modules.First(ml => ml.Name.EqualsIgnoreCase("Sidewalk"));
            if (SqlMapLayer.LayerExists(_ConnectionInfo, cRau.TatukLayerName))
                LoadSidewalkStats();

            // Every module flagged as an entity mirror gets dictionary entries, whether or not its
            // layer exists in this database.
            List<RoadsoftLayerType> emLayerTypes = RoadsoftLayerType.Modules.Where(ml => ml.IsEntityMirrorModule).ToList();

            // Fresh dictionaries are assigned before the loop, so a repeated Load starts clean.
            // Dictionary.Add below throws if two mirror layers share a name.
            IsEMDataPresent = new Dictionary<string, bool>();
            EMItemCount = new Dictionary<string, int>();
            EMItemsAdded = new Dictionary<string, int>();
            EMInspectionsAdded = new Dictionary<string, int>();

            foreach (RoadsoftLayerType emLayerType in emLayerTypes)
            {
                // First throws if no module type has this layer's ID, which stops the whole load.
                RoadsoftModuleType roadsoftModuleType = RoadsoftModuleType.Modules.First(rmt => rmt.LayerID == emLayerType.ID);
                int totalItems = 0;
                int newItems = 0;
                bool exists = false;
                int NewInspections = 0;

                // When the layer is missing, the defaults stay: exists false and all counts 0.
                // They are still added below, so each mirror layer has an entry in all four
                // dictionaries.
                if (SqlMapLayer.LayerExists(_ConnectionInfo, emLayerType.TatukLayerName))
                {
                    IRoadsoftShapeDBSet emiShapeDBSet = RoadsoftDBContext.FindShapeDBSet(emLayerType);

                    // Counts through the layer's shape DB set found by RoadsoftDBContext, not
                    // through an inline SQL query as the fixed modules do.
                    totalItems = emiShapeDBSet.Count();

                    // New-item counts are read only for SQLite connections. Other implementations
                    // report 0 added items.
                    if (emiShapeDBSet.ConnectionProvider.LanguageService.Implementation == SqlImplementation.SQLite)
                        newItems = emiShapeDBSet.CountNew();

                    exists = true;

                    // Walks the activity and sub-asset models linked to this asset, looking for
                    // inspection types.
                    IList<ModuleListModelType> emiINarSA = emiShapeDBSet.EntityInitializer.LocateActivityAndSubAssetsForAsset();
                    foreach (ModuleListModelType m in emiINarSA)
                    {
                        // A linked type qualifies only if it is a Roadsoft activity type or
                        // collection and also implements IInspection.
                        if (m.Resolver.ForeignInitializer.Type.IsRoadsoftActivityTypeOrCollection() && m.Resolver.ForeignInitializer.Type.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IInspection)))
                        {
                            IDBSet emiInspection = emiShapeDBSet.DBContext.GetDBSet(m.Resolver.ForeignInitializer);

                            // Like the item count, the new-inspection count is read only for
                            // SQLite connections.
                            if (emiShapeDBSet.ConnectionProvider.LanguageService.Implementation == SqlImplementation.SQLite)
                                NewInspections = emiInspection.CountNew();
                        }
                    }
                }

                // The four Add calls use the same key, so the dictionaries stay aligned per layer
                // name.
                IsEMDataPresent.Add(emLayerType.Name, exists);
                EMItemCount.Add(emLayerType.Name, totalItems);
                EMItemsAdded.Add(emLayerType.Name, newItems);
                EMInspectionsAdded.Add(emLayerType.Name, NewInspections);
            }
        }

        /// <summary>
        /// Checks fixed TTK_ layer names instead of resolving them through RoadsoftLayerType, then
        /// calls the same per-module loaders that Load uses.
        /// </summary>
        private void Load_Legacy()
        {
            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_Culvert"))
                LoadCulvertStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_Driveway"))
                LoadDrivewayStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_Grail"))
                LoadGuardrailStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_PMarkL"))
                LoadLinearPavementMarkingStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_PMarkP"))
                LoadPointPavementMarkingStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_RptSeg"))
                LoadRoadStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_URCI"))
                LoadURCISampleStats();

            if (SqlMapLayer.LayerExists(_ConnectionInfo, "TTK_Sign"))
                LoadSignStats();
        }

        /// <summary>
        /// Marks culvert data present first, so the flag is set even when the count queries return
        /// nothing parseable.
        /// </summary>
        private void LoadCulvertStats()
        {
            IsCulvertDataPresent = true;
            int parsedValue = 0;

            // int.TryParse sets 0 when the text does not parse, so any non-numeric scalar result
            // becomes a count of 0 rather than an exception.
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM CULVERT").ToSafeString(), out parsedValue);
            CulvertCount = parsedValue;

            // The Added and Updated counts rely on the IsNew and IsUpdated flag columns. Updated
            // work orders exclude new ones, so a row with both flags set counts only as added.
            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM Culvert WHERE IsNew=1").ToSafeString(), out parsedValue);
            CulvertsAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM CULV_Ratings WHERE IsNew=1").ToSafeString(), out parsedValue);
            CulvertInspectionsAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM CULV_Maint WHERE IsNew=1").ToSafeString(), out parsedValue);
            CulvertMaintenanceAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(UserWorkOrderID) FROM CULV_WorkOrder WHERE IsNew=1").ToSafeString(), out parsedValue);
            CulvertWorkOrdersAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(UserWorkOrderID) FROM CULV_WorkOrder WHERE IsUpdated=1 AND IsNew=0").ToSafeString(), out parsedValue);
            CulvertWorkOrdersUpdated = parsedValue;

            // Looks for "Memo TEXT" inside the CULV_Ratings CREATE statement in sqlite_master. If
            // it is missing, the column is added and NULLs are filled with empty strings. Once
            // added, the check matches, so this runs only once per database.
            if (DAL.Inline.GetScalar(_ConnectionInfo, "SELECT sql FROM sqlite_master WHERE [type]='table' and name like 'CULV_Ratings' and sql like('%Memo TEXT%')").ToSafeString().IsNullOrEmpty())
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "ALTER TABLE CULV_Ratings ADD COLUMN Memo TEXT");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE CULV_Ratings SET Memo='' WHERE Memo IS NULL");
            }
        }

        /// <summary>
        /// Counts driveways, then makes sure each unit column exists, adding any that are missing
        /// as TINYINT with default 0.
        /// </summary>
        private void LoadDrivewayStats()
        {
            IsDrivewayDataPresent = true;
            int parsedValue = 0;

            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM Driveway").ToSafeString(), out parsedValue);
            DrivewayCount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM Driveway WHERE IsNew=1").ToSafeString(), out parsedValue);
            DrivewaysAdded = parsedValue;

            // Column names checked against the DRIVEWAY table's CREATE statement.
            string[] cols = { "LengthUnit", "SizeUnit", "RightFlareUnit", "RightRadiusUnit", "RightSightUnit",
                "LeftFlareUnit", "LeftRadiusUnit","LeftSightUnit","SurfaceLengthUnit", "SurfaceWidthUnit" };

            string retVal = DAL.Inline.GetScalar(_ConnectionInfo, "SELECT sql FROM sqlite_master WHERE [type]='table' and name like 'DRIVEWAY'").ToSafeString();

            // The match is a case-insensitive substring search of the CREATE SQL. A column is
            // added only when its lowercased name appears nowhere in that text.
            cols.ToList().ForEach(col =>
            {
                if (!retVal.ToLower().Contains(col.ToLower()))
                    DAL.Inline.ExecuteNonQuery(_ConnectionInfo, $"ALTER TABLE DRIVEWAY ADD COLUMN {col} TINYINT DEFAULT 0");
            });
        }

        /// <summary>
        /// Counts all guardrail rows and those flagged IsNew=1 in the GRAIL table.
        /// </summary>
        private void LoadGuardrailStats()
        {
            IsGuardrailDataPresent = true;
            int parsedValue = 0;

            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM GRAIL").ToSafeString(), out parsedValue);
            GuardrailCount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM GRAIL WHERE IsNew=1").ToSafeString(), out parsedValue);
            GuardrailsAdded = parsedValue;
        }

        /// <summary>
        /// Only new rows are counted here, across inspections, marks and segments. There is no
        /// total count for linear markings.
        /// </summary>
        private void LoadLinearPavementMarkingStats()
        {
            IsLinearPavementMarkDataPresent = true;
            int parsedValue = 0;

            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM LMARK_Inspection WHERE IsNew=1").ToSafeString(), out parsedValue);
            LinearMarkInspectionsAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM LMARK_Linear WHERE IsNew=1").ToSafeString(), out parsedValue);
            LinearMarksAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM LMARK_LinearSegment WHERE IsNew=1").ToSafeString(), out parsedValue);
            LinearSegmentsCollectedOn = parsedValue;
        }

        /// <summary>
        /// Counts all point-mark rows and those flagged IsNew=1 in PMARK_Point.
        /// </summary>
        private void LoadPointPavementMarkingStats()
        {
            IsPointPavementMarkDataPresent = true;
            int parsedValue = 0;

            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM PMARK_Point").ToSafeString(), out parsedValue);
            PointMarkCount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM PMARK_Point WHERE IsNew=1").ToSafeString(), out parsedValue);
            PointMarksAdded = parsedValue;
        }

        /// <summary>
        /// Public, unlike the other loaders. Besides computing the three length sums, it syncs
        /// feature statuses with segments, rewrites export filters, and runs several one-time table
        /// renames and column additions.
        /// </summary>
        public void LoadRoadStats()
        {
            IsRoadDataPresent = true;

            // Resets every feature marked 3 to 2 before the next update reapplies 3. Without this
            // reset, a feature whose segment is no longer Status 3 would keep its old 3.
            DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE TTK_RptSeg_FEA SET Status=2 WHERE Status=3");

            // Sets a feature to 3 only when a ROAD_Segment with the same SegmentID has Status 3.
            // If no such segment exists, the subquery yields NULL and the row is left alone.
            // Features with Status 5 are never touched.
            DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE TTK_RptSeg_FEA SET Status=3
              WHERE Status<>5 AND TTK_RptSeg_FEA.SegmentID=(SELECT r.SegmentID FROM ROAD_Segment r WHERE TTK_RptSeg_FEA.SegmentID=r.SegmentID AND r.Status=3 )");

            double parsedValue = 0;
            // EMP-BMP is summed per segment and formatted to three decimals. With lengths 1.2
            // (Status 2), 0.8 (Status 3) and 0.5 (Status 4), ToRate is "2.500", TotalRated "0.800"
            // and Unrated "1.700".
            double.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT SUM(EMP-BMP) FROM ROAD_SEGMENT WHERE Status IN (2,3,4)").ToSafeString(), out parsedValue);
            ToRate = parsedValue.ToString("0.000");

            parsedValue = 0;
            double.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT SUM(EMP-BMP) FROM ROAD_SEGMENT WHERE Status=3").ToSafeString(), out parsedValue);
            // Assigned through the public setter, so TotalRatedChanged fires when the formatted
            // value differs from the one held before.
            TotalRated = parsedValue.ToString("0.000");

            parsedValue = 0;
            // If the returned text does not parse, TryParse gives 0 and the value shows as 0.000.
            double.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT SUM(EMP-BMP) FROM ROAD_SEGMENT WHERE Status IN (2,4)").ToSafeString(), out parsedValue);
            Unrated = parsedValue.ToString("0.000");

            // Rewrites the stored filter for the ROAD_AliasSegment entry on every run, limiting it
            // to segments with Status 3 or IsUpdated=1.
            DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE zlkExportTables 
                      SET FilterClause=' WHERE SegmentID IN (SELECT DISTINCT SegmentID FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)'
                      WHERE Name='ROAD_AliasSegment'");

            // TableExists makes this block run only while the old table name exists. After the
            // rename it is skipped on later loads.
            if (CommonDBUtils.TableExists(_ConnectionInfo, "ROAD_RSMSurfaceSubType"))
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_RSMSurfaceSubType RENAME TO ROAD_zlk_SurfaceSubType");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_zlk_SurfaceSubType ADD COLUMN Archive BIT ");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE ROAD_zlk_SurfaceSubType SET Archive=0 ");

                // These two filter updates match on the entry names ROAD_RSMCurveDetail and
                // ROAD_RSMCurve. They must run before the later blocks rename those
                // zlkExportTables entries, or their WHERE clauses would match nothing.
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE zlkExportTables 
                      SET FilterClause=' WHERE CurveID IN (SELECT DISTINCT ID FROM MS_Curve WHERE ID IN(SELECT DISTINCT CurveID FROM ROAD_zlk_SurfaceSubType WHERE Code IN (SELECT DISTINCT SurfSubtype FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1)))'
                      WHERE Name='ROAD_RSMCurveDetail'");

                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE zlkExportTables 
                      SET FilterClause=' WHERE ID IN (SELECT DISTINCT CurveID FROM ROAD_zlk_SurfaceSubType WHERE Code IN (SELECT DISTINCT SurfSubtype FROM ROAD_Segment WHERE Status=3 OR IsUpdated=1))'
                      WHERE Name='ROAD_RSMCurve'");

                // Renames the export entry to match the table renamed above, so the export list
                // and the schema keep the same names.
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE zlkExportTables SET Name='ROAD_zlk_SurfaceSubType' WHERE Name='ROAD_RSMSurfaceSubType'");
                // Blank strings of up to four spaces, empty strings and NULLs in the left and
                // right curb-gutter year columns all become 0.
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE ROAD_Segment SET CurbGutterYrL=0 WHERE CurbGutterYrL='    ' or CurbGutterYrL='   ' or CurbGutterYrL='  ' or CurbGutterYrL=' ' or CurbGutterYrL='' or CurbGutterYrL is null");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE ROAD_Segment SET CurbGutterYrR=0 WHERE CurbGutterYrR='    ' or CurbGutterYrR='   ' or CurbGutterYrR='  ' or CurbGutterYrR=' ' or CurbGutterYrR='' or CurbGutterYrR is null");
                // Changes the DBVersion row only when it holds exactly the old value, moving it
                // forward along with this block's renames.
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE DBVersion SET Version='7.5.0' WHERE Version='7.4.0'");
            }

            // Same pattern as above: rename the table, add an Archive column set to 0, then rename
            // the matching export entry.
            if (CommonDBUtils.TableExists(_ConnectionInfo, "ROAD_RSMActivity"))
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_RSMActivity RENAME TO ROAD_zlk_Treatment");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_zlk_Treatment ADD COLUMN Archive BIT");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE ROAD_zlk_Treatment SET Archive=0");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE zlkExportTables SET Name='ROAD_zlk_Treatment' WHERE Name='ROAD_RSMActivity'");
            }

            // Renames the curve table and adds three FLOAT columns, then renames the export entry
            // that the filter update above already pointed at MS_Curve.
            if (CommonDBUtils.TableExists(_ConnectionInfo, "ROAD_RSMCurve"))
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_RSMCurve RENAME TO MS_Curve");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE MS_Curve ADD COLUMN Alpha FLOAT ");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE MS_Curve ADD COLUMN DSL FLOAT ");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE MS_Curve ADD COLUMN cDPPrime FLOAT ");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE zlkExportTables SET Name='MS_Curve' WHERE Name='ROAD_RSMCurve'");
            }

            // Only the table and its export entry are renamed. Its filter clause was already
            // rewritten in the surface-subtype block when that block ran.
            if (CommonDBUtils.TableExists(_ConnectionInfo, "ROAD_RSMCurveDetail"))
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_RSMCurveDetail RENAME TO MS_CurveDetail");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE zlkExportTables SET Name='MS_CurveDetail' WHERE Name='ROAD_RSMCurveDetail'");
            }

            // Adds UserInvID only if the ROAD_Segment CREATE statement in sqlite_master does not
            // mention it.
            if (DAL.Inline.GetScalar(_ConnectionInfo, "SELECT sql FROM sqlite_master WHERE [type]='table' and name like 'ROAD_Segment' and sql like('%UserInvID%')").ToSafeString().IsNullOrEmpty())
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE ROAD_Segment ADD COLUMN UserInvID VARCHAR(100) DEFAULT NULL");
        }

        /// <summary>
        /// Sidewalk tables have dotted names such as dbo.Sidewalk, so every query brackets them to
        /// keep the dot part of the identifier.
        /// </summary>
        private void LoadSidewalkStats()
        {
            IsSidewalkDataPresent = true;
            int parsedValue = 0;

            // Total and new sidewalk counts come from the same table. Work orders count
            // UserWorkOrderID rather than ID.
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM [dbo.Sidewalk]").ToSafeString(), out parsedValue);
            SidewalkCount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM [dbo.Sidewalk] WHERE IsNew=1").ToSafeString(), out parsedValue);
            SidewalksAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(UserWorkOrderID) FROM [dbo.Sidewalk_WorkOrder] WHERE IsNew=1").ToSafeString(), out parsedValue);
            SidewalkWorkOrdersAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(UserWorkOrderID) FROM [dbo.Sidewalk_WorkOrder] WHERE IsUpdated=1 AND IsNew=0").ToSafeString(), out parsedValue);
            SidewalkWorkOrdersUpdated = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM [dbo.Sidewalk_Inspection] WHERE IsNew=1").ToSafeString(), out parsedValue);
            SidewalkInspectionsAdded = parsedValue;

            // Upgrade for Shared Data Files
            if (!LDCUtils.ColumnExists((SQLiteConnectionInfo)_ConnectionInfo, "dbo.Sidewalk_Obstruction", "ID"))
            {
                // The column check casts the provider to SQLiteConnectionInfo, which throws
                // InvalidCastException for any other provider type. The new ID column is then set
                // to 1 on every existing row.
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "ALTER TABLE [dbo.Sidewalk_Obstruction] ADD COLUMN ID INTEGER");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, "UPDATE [dbo.Sidewalk_Obstruction] SET ID = 1 ");
            }
        }

        /// <summary>
        /// Counts supports, signs and their related records, then adds two SIGN columns if the
        /// CREATE SQL does not already name them.
        /// </summary>
        private void LoadSignStats()
        {
            IsSignDataPresent = true;
            int parsedValue = 0;

            // SupportCount and SignCount have private setters and reach the grid only through
            // SignSupportCount.
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN_SUPPORT").ToSafeString(), out parsedValue);
            SupportCount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN").ToSafeString(), out parsedValue);
            SignCount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN_Support WHERE IsNew=1").ToSafeString(), out parsedValue);
            SupportsAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN WHERE IsNew=1").ToSafeString(), out parsedValue);
            SignsAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN_Inspection WHERE IsNew=1").ToSafeString(), out parsedValue);
            SignInspectionsAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN_Maint WHERE IsNew=1").ToSafeString(), out parsedValue);
            SignMaintenanceAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN_RetroVisual WHERE IsNew=1").ToSafeString(), out parsedValue);
            RetroVisualAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM SIGN_RetroMeasurement WHERE IsNew=1").ToSafeString(), out parsedValue);
            RetroMeasurementAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(UserWorkOrderID) FROM SIGN_WorkOrder WHERE IsNew=1").ToSafeString(), out parsedValue);
            SignWorkOrdersAdded = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(UserWorkOrderID) FROM SIGN_WorkOrder WHERE IsUpdated=1 AND IsNew=0").ToSafeString(), out parsedValue);
            SignWorkOrdersUpdated = parsedValue;

            // The CREATE statement is read once and reused for both column checks below. Both
            // checks use a case-insensitive substring search.
            string sURetVal = DAL.Inline.GetScalar(_ConnectionInfo, "SELECT sql FROM sqlite_master WHERE [type]='table' and name like 'SIGN'").ToSafeString();

            // When added, OriginalDateInst is filled with a fixed timestamp wherever it is NULL,
            // so existing rows hold a value.
            if (!sURetVal.ToLower().Contains("originaldateinst"))
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE SIGN ADD COLUMN OriginalDateInst SmallDateTime");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE SIGN SET OriginalDateInst='1900-01-01 00:00:00' WHERE OriginalDateInst IS NULL");
            }

            // A newly added Ordering column is set to 0 for existing rows.
            if (!sURetVal.ToLower().Contains("ordering"))
            {
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"ALTER TABLE SIGN ADD COLUMN Ordering INT");
                DAL.Inline.ExecuteNonQuery(_ConnectionInfo, @"UPDATE SIGN SET Ordering=0 WHERE Ordering IS NULL");
            }
        }

        /// <summary>
        /// Sets IsURCIDataPresent, then counts all URCI_Sample rows and those flagged IsNew=1.
        /// </summary>
        private void LoadURCISampleStats()
        {
            IsURCIDataPresent = true;
            int parsedValue = 0;

            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM URCI_Sample").ToSafeString(), out parsedValue);
            URCICount = parsedValue;

            parsedValue = 0;
            int.TryParse(DAL.Inline.GetScalar(_ConnectionInfo, "SELECT COUNT(ID) FROM URCI_Sample WHERE IsNew=1").ToSafeString(), out parsedValue);
            URCIsAdded = parsedValue;
        }

        #endregion Methods LoadingData
    }
}
