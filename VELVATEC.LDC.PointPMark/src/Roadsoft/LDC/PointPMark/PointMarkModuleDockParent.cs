/*
 * Connects the point pavement marking screens to the shared point-asset module base. The
 * constructor installs the point marking data access layer and its lookup entry, then builds one
 * PointMarkDataManager and passes it to every docked form, so they all work on the same current
 * marking. The add, adjust, save, delete and select overrides all act on that manager. Selection
 * changes and edits on the marking form call back into ShowCurrentAsset.
 */
using System;
using System.Collections.Generic;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.PointPMark.OM;
using VELVATEC.Roadsoft.Shared.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    /// <summary>
    /// The point pavement marking module's window: the Add, Adjust and Save buttons over a dock panel holding the
    /// point mark, maintenance, work order, custom field and document forms. When it opens it sets up the point
    /// marking data layer on the open database; selecting a point mark on the map makes it the current one.
    /// </summary>
    public class PointMarkModuleDockParent : PointAssetModuleDockParent
    {
        /// <summary>
        /// The one manager passed to every form; it holds the current marking that all the
        /// overrides below act on.
        /// </summary>
        private readonly PointMarkDataManager _PointMarkDataManager;
        private readonly PointMarkForm _PointMarkForm;
        /// <summary>
        /// Handed to the base class through Forms; filled once in the constructor.
        /// </summary>
        private readonly List<DockContent> _Forms = new List<DockContent>();

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.PointPavementMarking;

        protected override IEnumerable<DockContent> Forms => _Forms;

        /// <summary>The main window's marking defaults command, shared with the linear marking module.</summary>
        protected override RaiseDefaultFormEventArgs.ArgTarget DefaultsTarget => RaiseDefaultFormEventArgs.ArgTarget.MarkModule;

        public PointMarkModuleDockParent(LDCManager ldcManager)
            : base(ldcManager, "PointMarkModuleDockParent", "Point Pavement Marking", "Point Marking", "TTK_PMarkP_FEA",
                PointMarkDataManager.NO_PTMARK_SELECTED, PointMarkDataManager.NO_SEG_SELECTION, false)
        {
            DAL.OMDAL = new PointMarkSQLiteDataAccessLayer(ldcManager.ConnectionInfo, false);
            // The dictionary is created only if it does not exist yet, so later module instances
            // reuse it.
            if (EnhancedLookupTableEditForm.LookupManagerDictionary == null)
                EnhancedLookupTableEditForm.LookupManagerDictionary = new Dictionary<string, ILookupManager>();
            // An indexer assignment rather than Add, so building the module again replaces this
            // module's entry instead of throwing on a duplicate key.
            EnhancedLookupTableEditForm.LookupManagerDictionary[ImplementsModule.Name] = Lookups.Instance();

            _PointMarkDataManager = new PointMarkDataManager(ldcManager);
            // When the manager's selection changes, the base class's current-asset display is
            // refreshed.
            _PointMarkDataManager.PointMarkSelectionChanged += (s, e) => ShowCurrentAsset();
            _PointMarkForm = new PointMarkForm(_PointMarkDataManager);
            _PointMarkForm.DeleteRequest += PointMarkForm_DeleteRequest;
            // A saved edit on the marking form also refreshes the displayed text, for example
            // after the milepoint changes.
            _PointMarkForm.PointMarkUpdated += e => ShowCurrentAsset();
            _Forms.Add(_PointMarkForm);
            _Forms.Add(new MaintenanceForm(_PointMarkDataManager, ldcManager.Settings.WorkCrew, false));
            _Forms.Add(new WorkOrderListForm(_PointMarkDataManager));
            _Forms.Add(new CustomFieldsForm(_PointMarkDataManager));
            _Forms.Add(new DocsForm(_PointMarkDataManager));
        }

        protected override bool HasSelection() => _PointMarkDataManager.HasSelection();

        protected override string CurrentAssetText()
        {
            PointMark pointMark = _PointMarkDataManager.CurrentPointMark;
            // With no marking this returns null. For Milepoint 12.5 and a PR named "Main St" it
            // gives "MP: [12.500]", a newline, then "[Main St]". A null PR formats as "[]".
            return pointMark == null ? null : string.Format("MP: [{0:0.000}]{1}[{2}]", pointMark.Milepoint, Environment.NewLine, pointMark.PR?.Name);
        }

        protected override void SelectAsset(int? id)
        {
            // A null id clears the selection; any other id becomes a new PointMark built from that
            // id.
            _PointMarkDataManager.CurrentPointMark = id == null ? null : new PointMark(id.Value);
        }

        protected override void AddAsset() => _PointMarkDataManager.AddNewPoint();

        protected override void AdjustAsset() => _PointMarkDataManager.AdjustLocation();

        /// <summary>
        /// Needs a current marking; with none, CurrentPointMark is null and this throws.
        /// </summary>
        protected override void SaveAsset() => _PointMarkDataManager.CurrentPointMark.Save();

        /// <summary>
        /// The form's delete request goes through the base class's DeleteRequested rather than
        /// calling DeleteAsset directly.
        /// </summary>
        private void PointMarkForm_DeleteRequest(object sender, EventArgs e) => DeleteRequested();

        protected override void DeleteAsset()
        {
            PointMark pointMark = _PointMarkDataManager.CurrentPointMark;
            pointMark.Delete();
            // Only a marking with a positive UID has its feature removed from the plugin layer.
            // The layer is saved straight after.
            if (pointMark.UID > 0)
            {
                PluginLayer.Delete(pointMark.UID);
                PluginLayer.SaveAll();
            }
            // Clears the selection so nothing still points at the deleted marking.
            _PointMarkDataManager.CurrentPointMark = null;
        }

        /// <summary>The point marking defaults and field settings, kept in the LDC settings.</summary>
        protected override void ShowDefaults()
        {
            using (PointMarkDefaultsFormDockParent form = new PointMarkDefaultsFormDockParent(LDCManager, _PointMarkDataManager))
                form.ShowDialog(this);
            // Settings are saved however the dialog closed. The grid is then rebuilt so any
            // changed field settings show.
            LDCManager.Settings.Save(LDCManager.SettingsPath);
            _PointMarkForm.PopulateGrid();
        }
    }
}
