using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK.WinForms;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.LDC.Core.DAL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// The LDC session: the user's settings, the open database with one map layer per TTK_ layer on the main map
    /// viewer, the GPS snapped to the road segments, and the events the main window raises for the modules. The
    /// one live instance is <see cref="Current"/>.
    /// </summary>
    public class LDCManager : MapLayersManager<MapLayer>, DALRINOR.Entity.Storage.IEntityMirrorPluginLoader
    {
        private const string LayerPrefix = "TTK_";
        private const string CulvertSurveyTable = "CULV_StreamCrossingSurvey";
        private const int SelectTolerancePixels = 5;

        /// <summary>DBVersion.DataCollectionType flag of a PASER quick-rating database (beside RALLANEX 1 and Mobile 2).</summary>
        private const int PaserQRCollectionFlag = 4;

        private SQLiteConnectionInfo _ConnectionInfo;
        private DBStatisticsViewModel _DBInfo;
        private GpsSnapHelper _GPSHelper;
        private MapLayer _GPSSnapMapLayer;
        private bool _IsGPSRunning;
        private bool _IsSelectionLocked;
        private bool _LayersOnViewer;
        /// <summary>The layers in MapLayers, so that HandleLayerRemoved knows which one left.</summary>
        private readonly System.Collections.Generic.List<MapLayer> _ListedLayers = new System.Collections.Generic.List<MapLayer>();
        private int _CurrentSegmentUID;

        public LDCManager() : base(new LDCMapLayerTypeComparer())
        {
            Current = this;
            MainMapViewer = new TGIS_ViewerWnd { Dock = DockStyle.Fill };
            MainMapViewer.MouseUp += MainMapViewer_MouseUp;
        }

        #region Events

        /// <summary>Raised when a database has been opened, before PropertyChanged("ConnectionInfo").</summary>
        public event EventHandler ConnectionInfoSet;

        /// <summary>Raised when the GPS helper has been (re)built and connected.</summary>
        public event EventHandler GPSConnectionChanged;

        /// <summary>Raised when the GPS is referenced to a road segment other than <see cref="CurrentSegmentUID"/>.</summary>
        public event EventHandler CurrentSegmentNeedsChange;

        public event ShortCutKeyEventHandler ShortCutKeyPressed;

        public event ShortCutKeyEventHandler ControlKeyPressed;

        public event RaiseDefaultFormEventHandler RaiseDefaultsForm;

        #endregion

        #region Properties

        public static LDCManager Current { get; private set; }

        /// <summary>The file the user's settings are kept in.</summary>
        public static string SettingsPath => CoreUtils.LocalAppDataPath + "LDCSettings.xml";

        public LDCSettings Settings { get; private set; }

        /// <summary>The open database; null while none is open. Setting Settings.DBPath opens another.</summary>
        public SQLiteConnectionInfo ConnectionInfo => _ConnectionInfo;

        public DBStatisticsViewModel DBInfo => _DBInfo;

        /// <summary>The map's layers of the entity-mirror modules, by layer type.</summary>
        public DALRINOR.Common.DB.PCL.Export.EntityMirrorMapLayerList EntityMirrorMapLayerList
        {
            get
            {
                var list = new DALRINOR.Common.DB.PCL.Export.EntityMirrorMapLayerList();
                foreach (var layerType in RoadsoftLayerType.Modules.Where(l => l.IsEntityMirrorModule))
                    if (MapLayers[layerType.TatukLayerName] is MapLayer layer)
                        list.Add(new EntityMirrorMapLayer(layerType, layer));
                return list;
            }
        }

        public string DBVersion { get; private set; }

        public string RSVersion { get; private set; }

        public bool IsRALLANEX { get; private set; }

        public bool IsPaserQR { get; private set; }

        /// <summary>The folder of the open database's stored files (LDCFiles beside the database); null while none is open.</summary>
        public string FileStoreDirectory => _ConnectionInfo == null ? null : Path.Combine(Path.GetDirectoryName(_ConnectionInfo.Database), "LDCFiles");

        /// <summary>The folder of the open database's GPS logs (GPSLogs beside the database), which an export carries; null while none is open.</summary>
        public string GPSLogDirectory => _ConnectionInfo == null ? null : Path.Combine(Path.GetDirectoryName(_ConnectionInfo.Database), "GPSLogs");

        /// <summary>The main map; the main window hosts it. Every layer of <see cref="MapLayersManager{T}.MapLayers"/> is on it.</summary>
        public TGIS_ViewerWnd MainMapViewer { get; }

        /// <summary>A hidden copy of the framework segment layer, for topology work that must not touch what the map shows.</summary>
        public MapLayer HiddenFWSegLayer { get; private set; }

        public ScratchMapLayer SmartSelectMapLayer { get; private set; }

        /// <summary>The layer the GPS and car markers are drawn on.</summary>
        public ScratchMapLayer GPSScratchMapLayer { get; private set; }

        /// <summary>The layer the GPS position is snapped to (the road segments); a module may swap in its own for a while.</summary>
        public MapLayer GPSSnapMapLayer
        {
            get { return _GPSSnapMapLayer; }
            set
            {
                if (_GPSSnapMapLayer == value)
                    return;
                _GPSSnapMapLayer = value;
                if (_GPSHelper != null && value != null)
                    _GPSHelper.SnapLayer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The GPS of the open database; null while no database is open.</summary>
        public GpsSnapHelper GPSHelper => _GPSHelper;

        /// <summary>Whether the GPS is reading positions; setting it starts or stops the GPS.</summary>
        public bool IsGPSRunning
        {
            get { return _IsGPSRunning; }
            set
            {
                if (_IsGPSRunning == value)
                    return;
                _IsGPSRunning = value;
                if (_GPSHelper != null)
                {
                    if (value && !_GPSHelper.IsComPortOpen)
                        _GPSHelper.Start(Settings.GPS.COM, Settings.GPS.Baud);
                    else if (!value && _GPSHelper.IsComPortOpen)
                        _GPSHelper.Stop();
                }
                OnPropertyChanged();
            }
        }

        /// <summary>While true the map selection must not follow the GPS or the modules.</summary>
        public bool IsSelectionLocked
        {
            get { return _IsSelectionLocked; }
            set
            {
                if (_IsSelectionLocked == value)
                    return;
                _IsSelectionLocked = value;
                OnPropertyChanged();
            }
        }

        public int CurrentSegmentUID
        {
            get { return _CurrentSegmentUID; }
            set
            {
                if (_CurrentSegmentUID == value)
                    return;
                _CurrentSegmentUID = value;
                OnPropertyChanged();
            }
        }

        public PR CurrentSegmentPR { get; set; }

        public decimal CurrentSegmentBMP { get; set; }

        public decimal CurrentSegmentEMP { get; set; }

        public bool UseDrivewayDefaults { get; set; }

        public bool RateNonPaved { get; set; }

        public bool IsSignCollecting { get; set; }

        public bool AutoPopulateRoadRatingHistory { get; set; }

        public LDCUserPermissions CurrentUserPermissions { get; } = new LDCUserPermissions();

        #endregion

        #region Start and database

        /// <summary>Loads the user's settings and opens the database they name, if it exists.</summary>
        public void Initialize()
        {
            try
            {
                Settings = LDCSettings.Load(SettingsPath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Unreadable settings file '" + SettingsPath + "', starting with new settings: " + ex.Message, typeof(LDCManager).Name);
                Settings = new LDCSettings();
            }
            Settings.PropertyChanged += Settings_PropertyChanged;

            if (!string.IsNullOrEmpty(Settings.DBPath) && File.Exists(Settings.DBPath))
                OpenDatabase(Settings.DBPath);
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LDCSettings.DBPath))
                OpenDatabase(Settings.DBPath);
            SaveSettings();
        }

        private void SaveSettings()
        {
            try
            {
                Settings?.Save(SettingsPath);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Could not save the settings to '" + SettingsPath + "': " + ex.Message, typeof(LDCManager).Name);
            }
        }

        /// <summary>
        /// Closes the open database and opens the one at <paramref name="path"/> (none when it is empty or missing):
        /// data layers, version flags, map layers and GPS, then raises ConnectionInfoSet and the property changes.
        /// </summary>
        private void OpenDatabase(string path)
        {
            CloseDatabase();

            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    var connection = new SQLiteConnectionInfo(path);
                    _ConnectionInfo = connection;
                    SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(connection);
                    DALShared.OMDAL = new SharedOMDataAccessLayer(connection);
                    ReadDBVersion(connection);
                    LoadMapLayers(connection);
                    BuildGPSHelper();
                    _DBInfo = new DBStatisticsViewModel(connection);

                    ConnectionInfoSet?.Invoke(this, EventArgs.Empty);
                }
            }
            catch
            {
                // A database that can not be opened completely is not left half open.
                CloseDatabase();
                throw;
            }
            finally
            {
                OnPropertyChanged(nameof(ConnectionInfo));
                OnPropertyChanged(nameof(DBInfo));
            }
        }

        private void CloseDatabase()
        {
            DisposeGPSHelper();
            _LayersOnViewer = false;

            foreach (var layer in MapLayers.ToList())
            {
                layer.PropertyChanged -= layer_PropertyChanged;
                MapLayers.Remove(layer);
                DisposeLayer(layer);
            }
            DisposeLayer(HiddenFWSegLayer);
            DisposeLayer(GPSScratchMapLayer);
            DisposeLayer(SmartSelectMapLayer);
            HiddenFWSegLayer = null;
            GPSScratchMapLayer = null;
            SmartSelectMapLayer = null;
            _GPSSnapMapLayer = null;
            ActiveLayer = null;

            _ConnectionInfo = null;
            _DBInfo = null;
            DBVersion = null;
            RSVersion = null;
            IsRALLANEX = false;
            IsPaserQR = false;
        }

        private static void DisposeLayer(MapLayer layer)
        {
            if (layer == null)
                return;
            layer.RemoveLayerFromMap();
            layer.Dispose();
        }

        /// <summary>Reads the version and collection mode from the database's DBVersion row.</summary>
        private void ReadDBVersion(IDBConnectionProvider connection)
        {
            using (var table = DALUtils.Inline.GetDataTable(connection, "SELECT * FROM DBVersion"))
            {
                if (table.Rows.Count == 0)
                    return;
                DataRow row = table.Rows[0];
                DBVersion = ColumnText(row, "Version");
                RSVersion = ColumnText(row, "RSVersion");
                IsRALLANEX = ColumnNumber(row, "IsRALLANEX") != 0;
                IsPaserQR = (ColumnNumber(row, "DataCollectionType") & PaserQRCollectionFlag) != 0;
            }
        }

        private static string ColumnText(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? row[column].ToString() : null;
        }

        private static long ColumnNumber(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
                return 0;
            object value = row[column];
            return value is bool flag ? (flag ? 1 : 0) : System.Convert.ToInt64(value);
        }

        #endregion

        #region Map layers

        /// <summary>
        /// One LDCSqlMapLayer per TTK_ layer of the database and per layer [dbo.zlkMAP_LayerDefaults] registers (the
        /// entity-mirror modules' tables keep their own names), and the user's external file layers, put on the main map
        /// with the saved visibility, legends and styles; then the hidden and scratch layers the GPS and modules work on.
        /// </summary>
        private void LoadMapLayers(IDBConnectionProvider connection)
        {
            var registered = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var table = DALUtils.Inline.GetDataTable(connection, "SELECT ShapeTable FROM [dbo.zlkMAP_LayerDefaults] WHERE ShapeTable IS NOT NULL"))
                registered.UnionWith(table.Rows.Cast<DataRow>().Select(row => (string)row[0]));
            foreach (string name in SqlMapLayer.AvailableLayers(connection)
                .Where(n => n.StartsWith(LayerPrefix, StringComparison.OrdinalIgnoreCase) || registered.Contains(n)))
            {
                var layer = new LDCSqlMapLayer(connection, name);
                if (layer.CanOpen(out string failure))
                    AddOpenedLayer(layer);
                else
                    Trace.WriteLine("Layer '" + name + "' can not be opened: " + failure, typeof(LDCManager).Name);
            }

            foreach (var external in Settings.ExternalLayers.ToList())
            {
                if (!File.Exists(external.Value))
                    continue;
                var layer = FileMapLayer.Load(external.Value);
                layer.DisplayName = external.Key;
                if (layer.CanOpen())
                    AddOpenedLayer(layer);
            }

            SetMapProjection(connection);
            AddLayersToViewer(MainMapViewer);
            _LayersOnViewer = true;

            foreach (var layer in MapLayers)
            {
                ApplySavedLayerSettings(layer);
                layer.PropertyChanged += layer_PropertyChanged;
            }

            GPSScratchMapLayer = AddHelperLayer(new ScratchMapLayer(), true);
            SmartSelectMapLayer = AddHelperLayer(new ScratchMapLayer(), true);

            var fwSegLayer = MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)];
            if (fwSegLayer != null)
            {
                var hidden = (MapLayer)fwSegLayer.Clone();
                hidden.OpenLayer();
                hidden.TGISLayer.Name = "Hidden" + fwSegLayer.Name;
                HiddenFWSegLayer = AddHelperLayer(hidden, false);
            }

            _GPSSnapMapLayer = MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Road)] ?? fwSegLayer;
        }

        /// <summary>
        /// The map takes the framework's projection (FW_VersionInfo.Projection: an EPSG code or a WKT); layers stored without a
        /// coordinate system take it from the map when they are put on it, so GPS positions are projected and distances in
        /// meters converted into the map's units.
        /// </summary>
        private void SetMapProjection(IDBConnectionProvider connection)
        {
            string projection = System.Convert.ToString(DALUtils.Inline.GetScalar(connection, "SELECT Projection FROM FW_VersionInfo"));
            if (int.TryParse(projection, out int epsg) && epsg > 0)
                MainMapViewer.SetCSByEPSG(epsg);
            else if (!string.IsNullOrWhiteSpace(projection))
                MainMapViewer.SetCSByWKT(projection);
        }

        /// <summary>Opens the layer before listing it: opening puts it on a temporary map, which must not become the list's viewer.</summary>
        private void AddOpenedLayer(MapLayer layer)
        {
            layer.OpenLayer();
            MapLayers.Add(layer);
        }

        private T AddHelperLayer<T>(T layer, bool visible) where T : MapLayer
        {
            layer.AddLayerToViewer(MainMapViewer);
            layer.Visible = visible;
            return layer;
        }

        private void ApplySavedLayerSettings(MapLayer layer)
        {
            if (Settings.LayerVisibility.TryGetValue(layer.Name, out bool visible))
                layer.Visible = visible;

            if (Settings.MapLegends.TryGetValue(layer.Name, out string legendPath))
            {
                try
                {
                    layer.LegendManager.Load(legendPath);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Dropping the legend '" + legendPath + "' of layer '" + layer.Name + "': " + ex.Message, typeof(LDCManager).Name);
                    Settings.MapLegends.Remove(layer.Name);
                }
            }
            layer.LegendManager.Saved += (sender, e) => Settings.MapLegends[layer.Name] = e.FilePath;

            var style = layer.VectorParameters;
            if (Settings.LayerStyles.TryGetValue(layer.Name, out string kept))
            {
                DALRINOR.Common.Utils.LegendManager.LoadParameters(kept, style);
                // As the Labels tab's Apply leaves it, which Layer Properties binds the label field list to.
                layer.LabelManager.UserLabelFieldName = string.Equals(style.Labels.Field, "label", StringComparison.OrdinalIgnoreCase) ? string.Empty : style.Labels.Field;
            }
            PropertyChangedEventHandler keep = (sender, e) => Settings.LayerStyles[layer.Name] = DALRINOR.Common.Utils.LegendManager.SaveParameters(style);
            foreach (var feature in new FeatureParameters[] { style.Point, style.Line, style.Polygon, style.Labels })
                feature.PropertyChanged += keep;
        }

        /// <summary>Keeps a layer's visibility in the settings, so the map looks the same next time.</summary>
        public void layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is MapLayer layer && e.PropertyName == nameof(MapLayer.Visible))
            {
                Settings.LayerVisibility[layer.Name] = layer.Visible;
                SaveSettings();
            }
        }

        /// <summary>
        /// A click with the select tool selects the active layer's (the module's) shape nearest to it within a few pixels,
        /// or clears that layer's selection; Ctrl adds to it. Nothing changes while the selection is locked.
        /// </summary>
        private void MainMapViewer_MouseUp(object sender, MouseEventArgs e)
        {
            var layer = ActiveLayer;
            if (e.Button != MouseButtons.Left || MainMapViewer.Mode != TatukGIS.NDK.TGIS_ViewerMode.Select || _IsSelectionLocked
                || !(layer?.TGISLayer is TatukGIS.NDK.TGIS_LayerVector vector))
                return;
            var shape = vector.Locate(MainMapViewer.ScreenToMap(e.Location), SelectTolerancePixels / MainMapViewer.Zoom);
            if (shape != null)
                layer.SelectShape(shape.Uid, (Control.ModifierKeys & Keys.Control) == 0);
            else
                layer.ClearSelections(true);
        }

        /// <summary>A layer added once the map is up goes onto the main map too, and keeps its style as the loaded layers do.</summary>
        protected override void HandleLayerAdded(MapLayer mapLayer)
        {
            base.HandleLayerAdded(mapLayer);
            _ListedLayers.Add(mapLayer);
            if (_LayersOnViewer && !mapLayer.IsOnViewer)
                mapLayer.AddLayerToViewer(MainMapViewer);
            if (_LayersOnViewer)
                ApplySavedLayerSettings(mapLayer);
        }

        /// <summary>
        /// A layer taken out of the list while the database is open leaves the main map, and a file layer is no longer restored
        /// from the settings.
        /// </summary>
        protected override void HandleLayerRemoved(int removedItemIndex)
        {
            base.HandleLayerRemoved(removedItemIndex);
            foreach (var layer in _ListedLayers.Except(MapLayers).ToList())
            {
                _ListedLayers.Remove(layer);
                if (!_LayersOnViewer)
                    continue;
                layer.RemoveLayerFromMap();
                foreach (var external in Settings.ExternalLayers.Where(e => (layer as FileMapLayer)?.Filename == Path.GetFullPath(e.Value)).ToList())
                    Settings.ExternalLayers.Remove(external.Key);
                SaveSettings();
            }
        }

        #endregion

        #region GPS

        /// <summary>Rebuilds the GPS with the settings' port, baud rate, time-out and positional limits, and starts it when a port is set.</summary>
        public void ResetAndConnectGPS()
        {
            BuildGPSHelper();
        }

        private void BuildGPSHelper()
        {
            DisposeGPSHelper();
            if (GPSScratchMapLayer == null || _GPSSnapMapLayer == null)
                return;

            var gps = Settings.GPS;
            _GPSHelper = new LDCGpsSnapHelper(GPSScratchMapLayer, _GPSSnapMapLayer, SynchronizationContext.Current)
            {
                ComPortTimeoutSeconds = gps.COMTimeoutSeconds,
                LimitPositionalChange = gps.LimitPositionalChanged,
                PositionalChangeTolerance = gps.PositionalChangeTolerance
            };
            _GPSHelper.PropertyChanged += GPSHelper_PropertyChanged;
            _GPSHelper.PositionChanged += GPSHelper_PositionChanged;

            if (!string.IsNullOrEmpty(gps.COM))
            {
                _GPSHelper.Start(gps.COM, gps.Baud);
                _IsGPSRunning = true;
                OnPropertyChanged(nameof(IsGPSRunning));
            }
            GPSConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void DisposeGPSHelper()
        {
            if (_GPSHelper == null)
                return;
            _GPSHelper.PropertyChanged -= GPSHelper_PropertyChanged;
            _GPSHelper.PositionChanged -= GPSHelper_PositionChanged;
            _GPSHelper.Dispose();
            _GPSHelper = null;
            if (_IsGPSRunning)
            {
                _IsGPSRunning = false;
                OnPropertyChanged(nameof(IsGPSRunning));
            }
        }

        private void GPSHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GpsSnapHelper.CurrentReferencedPoint)
                && _GPSHelper.CurrentReferencedPoint.ReferencedShapeUID != _CurrentSegmentUID)
                CurrentSegmentNeedsChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Appends each position to the day's log (GPS_yyyy_MM_dd.log: local time, latitude, longitude).</summary>
        private void GPSHelper_PositionChanged(object sender, DALRINOR.Common.PCL.UtilityTypes.PositionEventArgs e)
        {
            Directory.CreateDirectory(GPSLogDirectory);
            DateTime now = DateTime.Now;
            File.AppendAllText(Path.Combine(GPSLogDirectory, now.ToString("'GPS_'yyyy_MM_dd'.log'", System.Globalization.CultureInfo.InvariantCulture)),
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss},{1:0.0000000},{2:0.0000000}\r\n", now, e.Latitude, e.Longitude));
        }

        #endregion

        #region Raised by the main window and the modules

        public void RaiseShortCutKeyPressed(ShortCutKeyEventArgs e)
        {
            ShortCutKeyPressed?.Invoke(this, e);
        }

        public void RaiseControlKeyPressed(ShortCutKeyEventArgs e)
        {
            ControlKeyPressed?.Invoke(this, e);
        }

        public void RaiseDefaultsFormEvent(RaiseDefaultFormEventArgs e)
        {
            RaiseDefaultsForm?.Invoke(this, e);
        }

        #endregion

        /// <summary>
        /// Moves the culvert survey photos still in the database's old per-database folder (named after the
        /// database file) into <see cref="FileStoreDirectory"/>, where the surveys' photo names are looked up.
        /// </summary>
        public void FixCulvertPhotos()
        {
            if (_ConnectionInfo == null || !CommonDBUtils.TableExists(_ConnectionInfo, CulvertSurveyTable))
                return;

            string legacyFolder = Path.Combine(Path.GetDirectoryName(_ConnectionInfo.Database), Path.GetFileNameWithoutExtension(_ConnectionInfo.Database));
            if (!Directory.Exists(legacyFolder))
                return;
            Directory.CreateDirectory(FileStoreDirectory);

            using (var table = DALUtils.Inline.GetDataTable(_ConnectionInfo,
                "SELECT PhotoInlet, PhotoOutlet, PhotoUpstream, PhotoDownstream, PhotoLeftApproach, PhotoRightApproach FROM " + CulvertSurveyTable))
            {
                foreach (DataRow row in table.Rows)
                {
                    foreach (DataColumn column in table.Columns)
                    {
                        string name = Path.GetFileName(row[column].ToString());
                        if (name.Length == 0)
                            continue;
                        string stored = Path.Combine(FileStoreDirectory, name);
                        string legacy = Path.Combine(legacyFolder, name);
                        if (!File.Exists(stored) && File.Exists(legacy))
                            File.Move(legacy, stored);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                if (Settings != null)
                    Settings.PropertyChanged -= Settings_PropertyChanged;
                SaveSettings();
                CloseDatabase();
                if (Current == this)
                    Current = null;
            }
            base.Dispose(disposing);
        }

        private sealed class EntityMirrorMapLayer : DALRINOR.Common.DB.PCL.Export.IEntityMirrorMapLayer
        {
            private readonly MapLayer _Layer;

            public EntityMirrorMapLayer(RoadsoftLayerType layerType, MapLayer layer)
            {
                LayerType = layerType;
                _Layer = layer;
            }

            public object LayerType { get; }

            public void RefreshLabelManager() => _Layer.LabelManager.Refresh();
        }
    }
}
