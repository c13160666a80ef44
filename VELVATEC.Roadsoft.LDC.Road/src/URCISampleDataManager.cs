/*
 * Holds the URCI sample currently selected and turns a Ctrl+A press in the sample module into an
 * add-new request. The constructor subscribes to the LDC manager's shortcut-key event, so an
 * instance handles key presses from then on. CurrentData reports the selected sample's ID, or 0
 * when none is selected.
 */
using System;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Data manager of the URCI sample module: the sample selected on the map, and Ctrl+A, which starts a new sample.
    /// </summary>
    public class URCISampleDataManager : IModuleDataManager
    {
        private const string MODULE_DOCK_PARENT = "URCISampleModuleDockParent";

        private readonly LDCManager _LDCManager;
        private readonly LDCPhotoStoreManager _FileManager;
        private URCISample _CurrentURCISample;

        public URCISampleDataManager(LDCManager ldcManager)
        {
            _LDCManager = ldcManager;
            // The photo store is built from the same LDC manager and exposed through FileManager.
            _FileManager = new LDCPhotoStoreManager(ldcManager);
            _LDCManager.ShortCutKeyPressed += OnShortCutKeyEvent;
        }

        public LDCManager LDCManager => _LDCManager;

        public LDCPhotoStoreManager FileManager => _FileManager;

        public RoadsoftModuleType ModuleType => RoadsoftModuleType.URCISample;

        public int CurrentData => _CurrentURCISample == null ? 0 : _CurrentURCISample.ID;

        public URCISample CurrentURCISample
        {
            get { return _CurrentURCISample; }
            set
            {
                // Both events fire on every assignment, even if the same sample or null is
                // assigned again, with the selection event always first.
                _CurrentURCISample = value;
                URCISampleSelectionChanged?.Invoke(this, EventArgs.Empty);
                CurrentDataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentDataChanged;
        public event EventHandler URCISampleSelectionChanged;
        public event EventHandler AddNewEvent;

        public bool HasSelection() => _CurrentURCISample != null;

        /// <summary>
        /// The sample layer's shapes are written by the dock parent when a sample is located or adjusted.
        /// </summary>
        public void UpdateFeature()
        {
        }

        private void OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
        {
            // Only exactly Ctrl+A counts, and only while the sample dock parent is the current
            // module; Ctrl+Shift+A is ignored.
            if (MODULE_DOCK_PARENT.Equals(e.CurrentModule) && e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.A)
            {
                AddNewEvent?.Invoke(this, EventArgs.Empty);
                // Handled is set even when nothing subscribes to AddNewEvent.
                e.Handled = true;
            }
        }
    }
}
