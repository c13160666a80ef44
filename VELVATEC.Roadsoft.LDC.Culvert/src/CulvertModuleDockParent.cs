using System;
using System.Collections.Generic;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// The culvert module's window: the Add, Adjust and Save buttons over a dock panel holding the culvert,
    /// inspection, rating, maintenance, work order and custom field forms. When it opens it sets up the culvert
    /// data layer on the open database.
    /// </summary>
    public class CulvertModuleDockParent : PointAssetModuleDockParent
    {
        private readonly CulvertDataManager _CulvertDataManager;
        private readonly CulvertForm _CulvertForm;
        private readonly DockContent[] _Forms;

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.Culvert;

        protected override IEnumerable<DockContent> Forms => _Forms;

        protected override RaiseDefaultFormEventArgs.ArgTarget DefaultsTarget => RaiseDefaultFormEventArgs.ArgTarget.Culvert;

        public CulvertModuleDockParent(LDCManager ldcManager)
            : base(ldcManager, "CulvertModuleDockParent", "Culvert", "Culvert", "TTK_Culvert_FEA",
                CulvertDataManager.NO_CULVERT_SELECTED, CulvertDataManager.NO_SEG_SELECTION)
        {
            // The culvert data layer is pointed at the open database before the data manager and
            // the forms are created.
            DAL.OMDAL = new CulvertSQLiteDataAccessLayer(ldcManager.ConnectionInfo);
            Icon = Properties.Resources.Culvert_Icon;

            _CulvertDataManager = new CulvertDataManager(ldcManager);
            // Any change of selection redraws the current-asset text.
            _CulvertDataManager.CulvertSelectionChanged += (s, e) => ShowCurrentAsset();
            _CulvertForm = new CulvertForm(_CulvertDataManager);
            _CulvertForm.DeleteRequest += CulvertForm_DeleteRequest;
            _Forms = new DockContent[]
            {
                _CulvertForm,
                new InspectionListForm(_CulvertDataManager),
                new RatingForm(_CulvertDataManager),
                new MaintenanceForm(_CulvertDataManager, _CulvertForm),
                new WorkOrderListForm(_CulvertDataManager),
                new CustomFieldsForm(_CulvertDataManager),
            };
        }

        protected override bool HasSelection() => _CulvertDataManager.HasSelection();

        protected override string CurrentAssetText()
        {
            VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert = _CulvertDataManager.CurrentCulvert;
            // Returns null when no culvert is selected. For milepoint 1.25 the text is "MP:
            // [1.250]", then the road name in brackets on the next line.
            return culvert == null ? null : string.Format("MP: [{0:0.000}]{1}[{2}]", culvert.Milepoint, Environment.NewLine, culvert.PR.Name);
        }

        protected override void SelectAsset(int? id)
        {
            // A null id clears the selection. Any other id loads that culvert.
            _CulvertDataManager.CurrentCulvert = id == null ? null : new VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert(id.Value);
        }

        protected override void AddAsset() => _CulvertDataManager.AddNewCulvert();

        protected override void AdjustAsset() => _CulvertDataManager.AdjustCulvertLocation();

        protected override void SaveAsset() => _CulvertDataManager.CurrentCulvert.Save();

        private void CulvertForm_DeleteRequest(object sender, EventArgs e) => DeleteRequested();

        protected override void DeleteAsset()
        {
            VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert = _CulvertDataManager.CurrentCulvert;
            culvert.Delete();
            // The map shape is removed only when the culvert has a map UID.
            if (culvert.UID > 0)
            {
                PluginLayer.Delete(culvert.UID);
                PluginLayer.SaveAll();
            }
            // The deleted culvert is marked unchanged before the selection is dropped.
            culvert.DataChanged = false;
            _CulvertDataManager.CurrentCulvert = null;
        }

        protected override void ShowDefaults()
        {
            using (CulvertDefaultsFormDockParent form = new CulvertDefaultsFormDockParent(LDCManager))
                form.ShowDialog(this);
            // The settings are saved however the defaults dialog was closed. The grid is then
            // rebuilt so it shows the new defaults.
            LDCManager.Settings.Save(LDCManager.SettingsPath);
            _CulvertForm.PopulateCulvertGrid();
        }
    }
}
