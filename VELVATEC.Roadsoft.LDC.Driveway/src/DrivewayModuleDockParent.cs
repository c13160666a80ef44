using System;
using System.Collections.Generic;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.LDC.Core;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    /// <summary>
    /// The driveway module's window: the Add, Adjust and Save buttons over a dock panel holding the driveway forms.
    /// When it opens it sets up the driveway data layer on the open database.
    /// </summary>
    public class DrivewayModuleDockParent : PointAssetModuleDockParent
    {
        private readonly DrivewayDataManager _DrivewayDataManager;
        private readonly DrivewayForm _DrivewayForm;
        private readonly DrivewayCustomFieldsForm _CustomFieldsForm;

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.Driveway;

        protected override IEnumerable<DockContent> Forms => new DockContent[] { _DrivewayForm, _CustomFieldsForm };

        protected override RaiseDefaultFormEventArgs.ArgTarget DefaultsTarget => RaiseDefaultFormEventArgs.ArgTarget.Driveway;

        public DrivewayModuleDockParent(LDCManager ldcManager)
            : base(ldcManager, "DrivewayModuleDockParent", "Driveway", "Driveway", "TTK_Driveway_FEA",
                DrivewayDataManager.NO_DRIVEWAY_SELECTED, DrivewayDataManager.NO_SEG_SELECTION)
        {
            // Set before the data manager and the forms below are created, so they are built
            // against the open database.
            DAL.OMDAL = new DrivewaySQLiteDataAccessLayer(ldcManager.ConnectionInfo);
            Icon = Properties.Resources.DrivewayIcon16;

            _DrivewayDataManager = new DrivewayDataManager(ldcManager);
            _DrivewayDataManager.DefaultDriveway = new DrivewayDefault(ldcManager.Settings);
            // Every change of the current driveway refreshes the shown asset, including the change
            // SelectAsset makes.
            _DrivewayDataManager.CurrentDrivewayChanged += (s, e) => ShowCurrentAsset();
            _DrivewayForm = new DrivewayForm(_DrivewayDataManager);
            _DrivewayForm.DeleteRequest += DrivewayForm_DeleteRequest;
            _CustomFieldsForm = new DrivewayCustomFieldsForm(_DrivewayDataManager);
        }

        protected override bool HasSelection() => _DrivewayDataManager.HasSelection();

        protected override string CurrentAssetText() =>
            _DrivewayDataManager.HasSelection() ? _DrivewayDataManager.CurrentDriveway.ToPrettyString() : null;

        protected override void SelectAsset(int? id)
        {
            // A null ID clears the selection; any other ID loads that driveway.
            _DrivewayDataManager.CurrentDriveway = id == null ? null : new VELVATEC.Roadsoft.Driveway.OM.Driveway(id.Value);
        }

        protected override void AddAsset() => _DrivewayDataManager.AddNewDriveway();

        protected override void AdjustAsset() => _DrivewayDataManager.AdjustDrivewayLocation();

        /// <summary>
        /// This assumes a current driveway, because CurrentDriveway is null when nothing is
        /// selected.
        /// </summary>
        protected override void SaveAsset() => _DrivewayDataManager.CurrentDriveway.Save();

        /// <summary>
        /// The form's delete request goes through the base class's DeleteRequested instead of
        /// deleting directly.
        /// </summary>
        private void DrivewayForm_DeleteRequest(object sender, EventArgs e) => DeleteRequested();

        protected override void DeleteAsset() => _DrivewayDataManager.DeleteCurrentDriveway();

        protected override void ShowDefaults()
        {
            using (DrivewayDefaultsFormDockParent form = new DrivewayDefaultsFormDockParent(_DrivewayDataManager))
                form.ShowDialog(this);
            // The grid is refilled after the dialog closes, so defaults changed there show in it.
            _DrivewayForm.PopulateDrivewayGrid();
        }
    }
}
