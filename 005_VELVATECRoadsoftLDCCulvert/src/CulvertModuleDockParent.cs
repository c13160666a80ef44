using System;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Common.DB;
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
    public class CulvertModuleDockParent : PluginDockContent
    {
        private readonly CulvertDataManager _CulvertDataManager;
        private readonly DockPanel _DockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingSdi };
        private readonly Button _AddButton = new Button { Text = "Add", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _AdjustButton = new Button { Text = "Adjust", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _SaveButton = new Button { Text = "Save", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Label _SelectedLabel = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0), Text = CulvertDataManager.NO_CULVERT_SELECTED };
        private readonly ToolTip _ToolTips = new ToolTip();
        private readonly CulvertForm _CulvertForm;
        private readonly DockContent[] _Forms;

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.Culvert;

        protected override LDCSqlMapLayer PluginMapLayer
        {
            get { return base.PluginMapLayer; }
            set
            {
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged -= PluginMapLayer_SelectionChanged;
                base.PluginMapLayer = value;
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged += PluginMapLayer_SelectionChanged;
            }
        }

        public CulvertModuleDockParent(LDCManager ldcManager)
            : base(ldcManager)
        {
            DAL.OMDAL = new CulvertSQLiteDataAccessLayer(ldcManager.ConnectionInfo);

            Name = "CulvertModuleDockParent";
            Text = TabText = "Culvert";
            Icon = Properties.Resources.Culvert_Icon;
            _AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.arrow_refresh;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _AddButton, _AdjustButton, _SaveButton, _SelectedLabel });
            Controls.Add(_DockPanel);
            Controls.Add(buttons);

            _CulvertDataManager = new CulvertDataManager(ldcManager);
            _CulvertDataManager.CulvertSelectionChanged += CulvertDataManager_CulvertSelectionChanged;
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

            _AddButton.Click += AddButton_Click;
            _AdjustButton.Click += AdjustButton_Click;
            _SaveButton.Click += SaveButton_Click;
            ldcManager.RaiseDefaultsForm += LDCManager_RaiseDefaultsForm;
            ldcManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                foreach (DockContent form in _Forms)
                    form.Show(_DockPanel, DockState.Document);
                _CulvertForm.Activate();
                SetSelectedCulvertFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show(CulvertDataManager.NO_SEG_SELECTION, this, _AddButton.Location, 2000);
                    return;
                }
                _CulvertDataManager.AddNewCulvert();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void AdjustButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CulvertDataManager.HasSelection())
                    _ToolTips.Show(CulvertDataManager.NO_CULVERT_SELECTED, this, _AdjustButton.Location, 2000);
                else if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                    _ToolTips.Show(CulvertDataManager.NO_SEG_SELECTION, this, _AdjustButton.Location, 2000);
                else
                    _CulvertDataManager.AdjustCulvertLocation();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_CulvertDataManager.HasSelection())
                {
                    _ToolTips.Show(CulvertDataManager.NO_CULVERT_SELECTED, this, _SaveButton.Location, 2000);
                    return;
                }
                _CulvertDataManager.CurrentCulvert.Save();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void CulvertForm_DeleteRequest(object sender, EventArgs e)
        {
            try
            {
                VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert = _CulvertDataManager.CurrentCulvert;
                if (culvert == null) return;
                if (MessageBox.Show("Delete Culvert?", "Delete Culvert", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

                culvert.Delete();
                if (culvert.UID > 0)
                {
                    PluginLayer.Delete(culvert.UID);
                    PluginLayer.SaveAll();
                }
                culvert.DataChanged = false;
                _CulvertDataManager.CurrentCulvert = null;
                PluginMapLayer?.ClearSelections(true);
                LDCManager.ActiveLayer?.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PluginMapLayer_SelectionChanged(object sender, EventArgs e)
        {
            SetSelectedCulvertFromSelection();
        }

        private void SetSelectedCulvertFromSelection()
        {
            try
            {
                int uid = PluginMapLayer == null ? 0 : PluginMapLayer.SelectedUIDs.LastOrDefault();
                object id = uid <= 0 ? null : DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo,
                    "SELECT ID FROM TTK_Culvert_FEA WHERE UID=@UID", "@UID", uid);
                _CulvertDataManager.CurrentCulvert = id == null || id is DBNull
                    ? null
                    : new VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert(Convert.ToInt32(id));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void CulvertDataManager_CulvertSelectionChanged(object sender, EventArgs e)
        {
            VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert = _CulvertDataManager.CurrentCulvert;
            _SelectedLabel.Text = culvert == null
                ? CulvertDataManager.NO_CULVERT_SELECTED
                : string.Format("MP: [{0:0.000}]{1}[{2}]", culvert.Milepoint, Environment.NewLine, culvert.PR.Name);
        }

        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            if (e.CurrentModule.Equals(Name))
                _SaveButton.Focus();
        }

        private void LDCManager_RaiseDefaultsForm(object sender, RaiseDefaultFormEventArgs e)
        {
            if (e.Target != RaiseDefaultFormEventArgs.ArgTarget.Culvert) return;
            try
            {
                using (CulvertDefaultsFormDockParent form = new CulvertDefaultsFormDockParent(LDCManager))
                    form.ShowDialog(this);
                LDCManager.Settings.Save(LDCManager.SettingsPath);
                _CulvertForm.PopulateCulvertGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LDCManager.RaiseDefaultsForm -= LDCManager_RaiseDefaultsForm;
                LDCManager.ControlKeyPressed -= LDCManager_ControlKeyPressed;
                PluginMapLayer = null;
                _ToolTips.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
