using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.DockPanelSuite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Forms;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;
using Settings = VELVATEC.Roadsoft.LDC.Properties.Settings;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// The main window: the map of the open database in a dock panel, the module windows docked beside it, and the
    /// menus that reach every tool of the LDC. Closing it hands <see cref="_RestartMode"/> to the startup sequence.
    /// </summary>
    internal partial class MainForm : RSLDCBaseForm, IPluginFormManager
    {
        private const double ZoomStep = 2.0;
        private const double PanPortion = 0.25;

        private readonly LDCManager _LDCManager;
        private readonly PluginManager _PluginManager;
        private readonly Dictionary<RoadsoftModuleType, PluginDockContent> _ModuleWindows = new Dictionary<RoadsoftModuleType, PluginDockContent>();
        private readonly Dictionary<Type, DockContent> _ToolWindows = new Dictionary<Type, DockContent>();

        /// <summary>What the startup sequence does once this window has closed.</summary>
        internal RestartMode _RestartMode;

        public MainForm(LDCManager ldcManager, PluginManager pluginManager, SplashForm splashForm)
        {
            if (ldcManager == null)
                throw new ArgumentNullException(nameof(ldcManager));
            if (pluginManager == null)
                throw new ArgumentNullException(nameof(pluginManager));

            InitializeComponent();

            _LDCManager = ldcManager;
            _PluginManager = pluginManager;

            // The viewer belongs to LDCManager; it is added here and taken off again in Dispose.
            _MapContent.Controls.Add(_LDCManager.MainMapViewer);
            _LDCManager.PropertyChanged += LDCManager_PropertyChanged;

            // These Tags are read by DefaultsMenuItem_Click, MapToolButton_Click and
            // UpdateMapToolButtons.
            _DefaultsCulvertMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.Culvert;
            _DefaultsDrivewayMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.Driveway;
            _DefaultsGuardrailMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.Guardrail;
            _DefaultsMarkingMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.MarkModule;
            _DefaultsSidewalkMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.Sidewalks;
            _DefaultsSignMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.SignDefaults;
            _DefaultsSupportMenuItem.Tag = RaiseDefaultFormEventArgs.ArgTarget.SupportDefaults;

            _SelectToolButton.Tag = TGIS_ViewerMode.Select;
            _PanToolButton.Tag = TGIS_ViewerMode.Drag;
            _ZoomToolButton.Tag = TGIS_ViewerMode.Zoom;
        }

        /// <summary>True when the window closed to open another database or crew.</summary>
        public bool ChangeDBRequest { get; private set; }

        #region IPluginFormManager

        /// <summary>Shows the window of <paramref name="moduleType"/>, creating it on first use.</summary>
        public PluginDockContent InstancePluginForm(RoadsoftModuleType moduleType)
        {
            if (!_ModuleWindows.TryGetValue(moduleType, out PluginDockContent window) || window.IsDisposed)
            {
                window = _PluginManager.InstancePluginMainForm(moduleType);
                // The entry is dropped when the window closes, so the next request creates a fresh
                // window; a disposed entry is also replaced above.
                window.FormClosed += (sender, e) => _ModuleWindows.Remove(moduleType);
                _ModuleWindows[moduleType] = window;
                // The width is read before Show because docking resizes the window; WidenDock
                // compares it with the docked width.
                int designed = window.ClientSize.Width;
                // A new module window docks right; one already open is shown where it was left.
                window.Show(_DockPanel, DockState.DockRight);
                WidenDock(window, designed);
            }
            else
            {
                window.Show(_DockPanel);
            }
            window.Activate();
            return window;
        }

        #endregion

        #region Window

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // DockPanelSuite does not allow the theme to change once content is docked, so it
                // is set before the first Show.
                this.SetDockPanelGlobalTheme();
                _MapContent.Show(_DockPanel, DockState.Document);
                _LayersContent.Show(_DockPanel, DockState.DockLeft);
                // The list makes its layer groups when it loads, so it is given the layers once it is shown.
                _LayersListView.MapLayersManager = _LDCManager;

                // The title shows the release version, the database file name without folder or
                // extension, and the work crew.
                Text = string.Format("Roadsoft LDC v{0} - {1} - {2}", LDCUtils.ReleaseVersionString,
                    Path.GetFileNameWithoutExtension(_LDCManager.Settings.DBPath), _LDCManager.Settings.WorkCrew);
                // The menu item shows the inverse of DockLockState; the click handler writes it
                // back the same way.
                _LockLayoutMenuItem.Checked = !_LDCManager.Settings.DockLockState;
                UpdateMapToolButtons();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>Module windows are closed first; one that keeps unsaved work open keeps this window open too.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing a module window raises FormClosed, which removes it from _ModuleWindows, so
            // the loop walks a copy; walking the dictionary itself would throw once it changed.
            foreach (var window in _ModuleWindows.Values.ToList())
            {
                // CancelableClose returning true means the window stayed open, and that alone
                // cancels the closing of this window.
                if (!window.IsDisposed && window.CancelableClose())
                {
                    e.Cancel = true;
                    break;
                }
            }
            // A cancelled close clears the request set by Restart or Exit, so a later plain close
            // is not taken as a restart or database change.
            if (e.Cancel)
            {
                _RestartMode = RestartMode.None;
                ChangeDBRequest = false;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Map and GPS keys are the window's own; Ctrl and Alt keys go to the modules: ControlKeyPressed first (the
        /// modules move the focus so pending edits are committed), then ShortCutKeyPressed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Handlers on KeyDown run first (KeyPreview is on), and a key they mark handled is not
            // looked at here.
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            try
            {
                if (HandleMapKey(e))
                {
                    e.Handled = e.SuppressKeyPress = true;
                    return;
                }
                if (!e.Control && !e.Alt)
                    return;

                // The module is the active dock content if it is a module window, else the first
                // module window that is activated or holds the focus, else an empty name.
                string module = (_DockPanel.ActiveContent as PluginDockContent)?.Name
                    ?? _ModuleWindows.Values.FirstOrDefault(w => w.IsActivated || w.ContainsFocus)?.Name ?? string.Empty;
                var args = new ShortCutKeyEventArgs(module, e);
                // Alt keys skip ControlKeyPressed. Both events get the same args, so a handler of
                // either can mark the key handled.
                if (e.Control)
                    _LDCManager.RaiseControlKeyPressed(args);
                _LDCManager.RaiseShortCutKeyPressed(args);
                if (args.Handled)
                    e.Handled = e.SuppressKeyPress = true;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private bool HandleMapKey(KeyEventArgs e)
        {
            // Only Ctrl without Alt reaches the map; Shift is tested per key, and unmatched keys
            // go on to the modules.
            if (!e.Control || e.Alt)
                return false;
            var viewer = _LDCManager.MainMapViewer;
            switch (e.KeyCode)
            {
                case Keys.G when !e.Shift:
                    _LDCManager.IsGPSRunning = !_LDCManager.IsGPSRunning;
                    return true;
                // This case must come before the plain Z case, which would otherwise take
                // Ctrl+Shift+Z too. It claims the key even when there is no GPS shape to centre
                // on.
                case Keys.Z when e.Shift:
                    var gpsShape = _LDCManager.GPSHelper?.GpsShape;
                    if (gpsShape != null)
                        viewer.Center = gpsShape.Centroid();
                    return true;
                case Keys.Z:
                    _LDCManager.ActiveLayer?.ZoomToSelection();
                    return true;
                // Ctrl+Shift with the main-keyboard plus or minus key is not claimed; the keypad
                // keys are, with or without Shift.
                case Keys.Oemplus when !e.Shift:
                case Keys.Add:
                    // Each step doubles or halves Zoom, e.g. 0.5 becomes 1.0 or 0.25.
                    viewer.Zoom *= ZoomStep;
                    return true;
                case Keys.OemMinus when !e.Shift:
                case Keys.Subtract:
                    viewer.Zoom /= ZoomStep;
                    return true;
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    Pan(viewer, e.KeyCode);
                    return true;
            }
            return false;
        }

        private static void Pan(TatukGIS.NDK.WinForms.TGIS_ViewerWnd viewer, Keys direction)
        {
            TGIS_Extent extent = viewer.VisibleExtent;
            // Each arrow moves the centre by a quarter of the visible extent: with an extent 1000
            // map units wide, Left moves it 250 units. Up adds to Y.
            double dx = (extent.XMax - extent.XMin) * PanPortion, dy = (extent.YMax - extent.YMin) * PanPortion;
            TGIS_Point center = viewer.Center;
            switch (direction)
            {
                case Keys.Left: center.X -= dx; break;
                case Keys.Right: center.X += dx; break;
                case Keys.Up: center.Y += dy; break;
                case Keys.Down: center.Y -= dy; break;
            }
            viewer.Center = center;
        }

        /// <summary>The map stays the LDCManager's: it is taken off this window before the window's controls are disposed.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _LayersListView.MapLayersManager = null;
                // LDCManager outlives this window, so the handler is removed before the GPS button
                // it sets is disposed.
                _LDCManager.PropertyChanged -= LDCManager_PropertyChanged;
                // The viewer is taken off _MapContent so disposing the window's controls does not
                // dispose it.
                _LDCManager.MainMapViewer.Parent?.Controls.Remove(_LDCManager.MainMapViewer);
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region File menu

        private void _ChangeDatabaseMenuItem_Click(object sender, EventArgs e)
        {
            Restart(RestartMode.Skip);
        }

        /// <summary>The module windows hold the database's layers, so they are closed before another database may be chosen.</summary>
        private void _BrowseDatabaseMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // If any module window stays open, no other database is offered.
                if (!CloseModuleWindows())
                    return;
                string dbPath = _LDCManager.Settings.DBPath;
                using (var form = new LoginForm(_LDCManager, true))
                    form.ShowDialog(this);
                // Only a path that changed restarts the program; the comparison ignores case, so a
                // path differing only in case does not.
                if (!string.Equals(dbPath, _LDCManager.Settings.DBPath, StringComparison.OrdinalIgnoreCase))
                    Restart(RestartMode.WipeAndSwap);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _DBStatisticsMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new LoginForm(_LDCManager, false, true));
        }

        private void _BackupMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new BackupForm(_LDCManager));
        }

        private void _ExportMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new ExportForm(_LDCManager));
        }

        private void _ExitMenuItem_Click(object sender, EventArgs e)
        {
            // Exit leaves ChangeDBRequest false.
            _RestartMode = RestartMode.Quit;
            Close();
        }

        private void Restart(RestartMode mode)
        {
            _RestartMode = mode;
            // The flag is set before Close so OnFormClosing can clear it if the close is
            // cancelled.
            ChangeDBRequest = true;
            Close();
        }

        private bool CloseModuleWindows()
        {
            foreach (var window in _ModuleWindows.Values.ToList())
            {
                if (!window.IsDisposed && window.CancelableClose())
                    return false;
            }
            return true;
        }

        #endregion

        #region Modules menu

        /// <summary>Entity-mirror modules are registered when a database opens, so the list is built each time it opens.</summary>
        private void _ModulesMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            _ModulesMenuItem.DropDownItems.Clear();
            foreach (var module in RoadsoftModuleType.Modules.Where(m => m != RoadsoftModuleType.Unspecified).OrderBy(m => m.Description))
            {
                // Items are ordered by Description but fall back to Name when it is empty. Enabled
                // only for a loaded plugin; checked while its window is open.
                var item = new ToolStripMenuItem(module.Description.IsNullOrEmpty() ? module.Name : module.Description)
                {
                    Enabled = _PluginManager.IsPluginLoaded(module),
                    Checked = _ModuleWindows.ContainsKey(module)
                };
                // Each item's lambda captures its own module, since a foreach variable is new for
                // every iteration.
                item.Click += (s, args) =>
                {
                    try
                    {
                        InstancePluginForm(module);
                    }
                    catch (Exception ex)
                    {
                        CommonUtils.DisplayException(ex, this);
                    }
                };
                _ModulesMenuItem.DropDownItems.Add(item);
            }
        }

        #endregion

        #region Tools menu

        private void _FindRoadMenuItem_Click(object sender, EventArgs e)
        {
            int designed = 0;
            // The left portion is saved before the form is shown and restored when it closes, so
            // widening for Find Road does not outlast it. designed stays 0 when an open window is
            // reused (the factory is not called), so only a new window widens the dock or gets the
            // handler.
            double portion = _DockPanel.DockLeftPortion;
            ShowDockable(() => { var form = new FindRoadForm(_LDCManager); designed = form.ClientSize.Width; return form; }, DockState.DockLeft);
            if (designed > 0)
            {
                WidenDock(_ToolWindows[typeof(FindRoadForm)], designed);
                _ToolWindows[typeof(FindRoadForm)].FormClosed += (s, args) => _DockPanel.DockLeftPortion = portion;
            }
        }

        /// <summary>
        /// A window newly docked on the left or right gets the width it was laid out for (its client width before it was shown),
        /// and more where a table in it needs more for its columns (the Linear Marks form's buttons): its dock is widened by what
        /// it lacks (a portion above 1 is in pixels), but never so far that the map is left narrower than a fifth of the dock panel.
        /// </summary>
        private void WidenDock(DockContent window, int designed)
        {
            // Worked example: designed 400 px, client width 300 px after docking, no table lacking
            // columns, so lack = 100. With a 1024 px dock panel and an 800 px map, the cap is 800
            // - 204 = 596, so the dock grows by 100 px. A lack of zero or less leaves both docks
            // as they are.
            int lack = Math.Min(Math.Max(designed - window.ClientSize.Width, TableLack(window)),
                _MapContent.Width - _DockPanel.Width / 5);
            if (lack > 0 && window.DockState == DockState.DockLeft)
                _DockPanel.DockLeftPortion = _DockPanel.DockWindows[DockState.DockLeft].Width + lack;
            else if (lack > 0 && window.DockState == DockState.DockRight)
                _DockPanel.DockRightPortion = _DockPanel.DockWindows[DockState.DockRight].Width + lack;
        }

        /// <summary>How much the visible tables in <paramref name="control"/> lack for their columns (0 when they fit).</summary>
        private static int TableLack(Control control) => control.Controls.Cast<Control>().Select(c => Math.Max(TableLack(c),
            c is TableLayoutPanel table && table.Visible ? table.GetColumnWidths().Sum() - table.Width : 0)).DefaultIfEmpty(0).Max();

        private void _AddLayerMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new AddLayerForm(_LDCManager));
        }

        private void _FWChangeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                new FWChangeListForm(_LDCManager.MainMapViewer).Show(this);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void DefaultsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast relies on the Tag set in the constructor, so only the seven Defaults
                // items may use this handler.
                var target = (RaiseDefaultFormEventArgs.ArgTarget)((ToolStripItem)sender).Tag;
                _LDCManager.RaiseDefaultsFormEvent(new RaiseDefaultFormEventArgs(target));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>A key entered here is kept in the program settings, as the login's cloud download does.</summary>
        private void _SetCloudKeyMenuItem_Click(object sender, EventArgs e)
        {
            CloudServices.SetRoadsoftCloudKey(this);
            Settings.Default.CloudKey = SharedUtils.AzureContainerKey;
        }

        private void _ViewCloudKeyMenuItem_Click(object sender, EventArgs e)
        {
            CloudServices.ViewRoadsoftCloudKey(this);
        }

        private void _RequestCloudKeyMenuItem_Click(object sender, EventArgs e)
        {
            CloudServices.RequestRoadsoftCloudKey(this);
        }

        private void _CloudCleanupMenuItem_Click(object sender, EventArgs e)
        {
            CloudServices.CloudFileStorageCleanup(this);
        }

        /// <summary>
        /// Puts an LDC database package (such as a backup) in the cloud container, described by the open database's
        /// statistics, so another laptop can download it at login.
        /// </summary>
        private async void _UploadToCloudMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // When SetupVerification is false, nothing is uploaded and nothing is shown here.
                if (!CloudServices.SetupVerification)
                    return;
                string file;
                using (var dialog = new OpenFileDialog { Filter = "LDC Database Packages (*.ldcz)|*.ldcz", Title = "Select an LDC Database Package to Upload:" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    file = dialog.FileName;
                }
                // The wait cursor spans the await and is also cleared in the catch, so a failed
                // upload does not leave it on.
                UseWaitCursor = true;
                bool uploaded = await CloudServices.UploadExportToLDCFromRoadsoftToCloud(file, LDCUtils.CloudBlobProperties(_LDCManager));
                UseWaitCursor = false;
                if (uploaded)
                    MessageBox.Show(this, Path.GetFileName(file) + " was uploaded to the cloud.", "Upload Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region Settings menu

        private void _GPSSettingsMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new GPSSettingsForm(_LDCManager));
        }

        private void _GPSMapSettingsMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new GPSMapSettingsForm(_LDCManager));
        }

        private void _GPSEmulatorMenuItem_Click(object sender, EventArgs e)
        {
            // Without a GPSHelper there is nothing to emulate, so the window is not created.
            if (_LDCManager.GPSHelper == null)
            {
                MessageBox.Show(this, "The GPS is not available for this database.", "GPS Emulator", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ShowDockable(() => new GPSEmulatorForm(_LDCManager), DockState.Float);
        }

        private void _SmartSelectMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new SmartSelectSettingsForm(_LDCManager.Settings));
        }

        private void _LockLayoutMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // CheckOnClick toggles Checked before Click is raised, so this reads the new
                // state. Checked is the inverse of DockLockState, as set in MainForm_Load.
                _LDCManager.Settings.DockLockState = !_LockLayoutMenuItem.Checked;
                foreach (var window in _ModuleWindows.Values)
                    window.InvokeDockLockState();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _ResetLayoutMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (var window in _ModuleWindows.Values)
                    window.InvokeDockStateReset();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region Help menu

        private void _ShortcutKeysMenuItem_Click(object sender, EventArgs e)
        {
            ShowDockable(() => new ShortcutKeysForm(_LDCManager), DockState.Float);
        }

        private void _UpdateHistoryMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new UpdateHistoryForm());
        }

        private void _AboutMenuItem_Click(object sender, EventArgs e)
        {
            ShowDialog(() => new AboutForm(new VersionInfoProvider()));
        }

        #endregion

        #region Map tools

        private void MapToolButton_Click(object sender, EventArgs e)
        {
            // The Tag holds the viewer mode set in the constructor; only the three tool buttons
            // share this handler.
            _LDCManager.MainMapViewer.Mode = (TGIS_ViewerMode)((ToolStripItem)sender).Tag;
            UpdateMapToolButtons();
        }

        private void _FullExtentButton_Click(object sender, EventArgs e)
        {
            try
            {
                _LDCManager.MainMapViewer.FullExtent();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _GPSButton_Click(object sender, EventArgs e)
        {
            _LDCManager.IsGPSRunning = !_LDCManager.IsGPSRunning;
            // The button is set from the manager after the toggle, so it shows the state the
            // manager kept.
            _GPSButton.Checked = _LDCManager.IsGPSRunning;
        }

        /// <summary>The GPS button shows whether the GPS runs, also when another window (the GPS emulator) starts or stops it.</summary>
        private void LDCManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LDCManager.IsGPSRunning))
                _GPSButton.Checked = _LDCManager.IsGPSRunning;
        }

        private void _LockSelectionButton_Click(object sender, EventArgs e)
        {
            _LDCManager.IsSelectionLocked = !_LDCManager.IsSelectionLocked;
            _LockSelectionButton.Checked = _LDCManager.IsSelectionLocked;
        }

        private void UpdateMapToolButtons()
        {
            foreach (var button in new[] { _SelectToolButton, _PanToolButton, _ZoomToolButton })
                button.Checked = (TGIS_ViewerMode)button.Tag == _LDCManager.MainMapViewer.Mode;
            _GPSButton.Checked = _LDCManager.IsGPSRunning;
            _LockSelectionButton.Checked = _LDCManager.IsSelectionLocked;
        }

        #endregion

        private void ShowDialog(Func<Form> createForm)
        {
            try
            {
                // A form shown with ShowDialog is not disposed when it closes, so using disposes
                // it.
                using (var form = createForm())
                    form.ShowDialog(this);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>Shows the tool window of type <typeparamref name="T"/>, creating it when none is open.</summary>
        private void ShowDockable<T>(Func<T> createForm, DockState state) where T : DockContent
        {
            try
            {
                // A closed tool window is disposed; such an entry is replaced by a new window of
                // the same type.
                if (_ToolWindows.TryGetValue(typeof(T), out DockContent window) && !window.IsDisposed)
                {
                    window.Show(_DockPanel);
                    window.Activate();
                    return;
                }
                window = createForm();
                // The window is stored before Show so a caller such as Find Road can look it up
                // right after.
                _ToolWindows[typeof(T)] = window;
                window.Show(_DockPanel, state);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
    }
}
