using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.LDC.Core;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    /// <summary>
    /// The driveway module's window: the Add, Adjust and Save buttons over a dock panel holding the driveway forms.
    /// When it opens it sets up the driveway data layer on the open database.
    /// </summary>
    public class DrivewayModuleDockParent : PluginDockContent
    {
        private readonly DrivewayDataManager _DrivewayDataManager;
        private readonly DockPanel _DockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingSdi };
        private readonly Button _AddButton = new Button { Text = "Add", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _AdjustButton = new Button { Text = "Adjust", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _SaveButton = new Button { Text = "Save", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Label _SelectedLabel = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0), Text = DrivewayDataManager.NO_DRIVEWAY_SELECTED };
        private readonly ToolTip _ToolTips = new ToolTip();
        private readonly DrivewayForm _DrivewayForm;
        private readonly DrivewayCustomFieldsForm _CustomFieldsForm;

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.Driveway;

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

        public DrivewayModuleDockParent(LDCManager ldcManager)
            : base(ldcManager)
        {
            DAL.OMDAL = new DrivewaySQLiteDataAccessLayer(ldcManager.ConnectionInfo);

            Name = "DrivewayModuleDockParent";
            Text = TabText = "Driveway";
            Icon = Properties.Resources.DrivewayIcon16;
            _AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.arrow_refresh;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _AddButton, _AdjustButton, _SaveButton, _SelectedLabel });
            Controls.Add(_DockPanel);
            Controls.Add(buttons);

            _DrivewayDataManager = new DrivewayDataManager(ldcManager);
            _DrivewayDataManager.DefaultDriveway = new DrivewayDefault(ldcManager.Settings);
            _DrivewayDataManager.CurrentDrivewayChanged += DrivewayDataManager_CurrentDrivewayChanged;
            _DrivewayForm = new DrivewayForm(_DrivewayDataManager);
            _DrivewayForm.DeleteRequest += DrivewayForm_DeleteRequest;
            _CustomFieldsForm = new DrivewayCustomFieldsForm(_DrivewayDataManager);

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
                _DrivewayForm.Show(_DockPanel, DockState.Document);
                _CustomFieldsForm.Show(_DockPanel, DockState.Document);
                _DrivewayForm.Activate();
                SetSelectedDrivewayFromSelection();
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
                    _ToolTips.Show(DrivewayDataManager.NO_SEG_SELECTION, this, _AddButton.Location, 2000);
                    return;
                }
                _DrivewayDataManager.AddNewDriveway();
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
                if (!_DrivewayDataManager.HasSelection())
                    _ToolTips.Show(DrivewayDataManager.NO_DRIVEWAY_SELECTED, this, _AdjustButton.Location, 2000);
                else if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                    _ToolTips.Show(DrivewayDataManager.NO_SEG_SELECTION, this, _AdjustButton.Location, 2000);
                else
                    _DrivewayDataManager.AdjustDrivewayLocation();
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
                if (!_DrivewayDataManager.HasSelection())
                {
                    _ToolTips.Show(DrivewayDataManager.NO_DRIVEWAY_SELECTED, this, _SaveButton.Location, 2000);
                    return;
                }
                _DrivewayDataManager.CurrentDriveway.Save();
                _SelectedLabel.Text = _DrivewayDataManager.CurrentDriveway.ToPrettyString();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void DrivewayForm_DeleteRequest(object sender, EventArgs e)
        {
            try
            {
                if (!_DrivewayDataManager.HasSelection()) return;
                if (MessageBox.Show("Delete Driveway?", "Delete Driveway", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
                _DrivewayDataManager.DeleteCurrentDriveway();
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
            SetSelectedDrivewayFromSelection();
        }

        private void SetSelectedDrivewayFromSelection()
        {
            try
            {
                int uid = PluginMapLayer == null ? 0 : PluginMapLayer.SelectedUIDs.LastOrDefault();
                object id = uid <= 0 ? null : DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo,
                    "SELECT ID FROM TTK_Driveway_FEA WHERE UID=@UID", "@UID", uid);
                _DrivewayDataManager.CurrentDriveway = id == null || id is DBNull
                    ? null
                    : new VELVATEC.Roadsoft.Driveway.OM.Driveway(Convert.ToInt32(id));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void DrivewayDataManager_CurrentDrivewayChanged(object sender, EventArgs e)
        {
            _SelectedLabel.Text = _DrivewayDataManager.HasSelection()
                ? _DrivewayDataManager.CurrentDriveway.ToPrettyString()
                : DrivewayDataManager.NO_DRIVEWAY_SELECTED;
        }

        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            if (e.CurrentModule.Equals(Name))
                _SaveButton.Focus();
        }

        private void LDCManager_RaiseDefaultsForm(object sender, RaiseDefaultFormEventArgs e)
        {
            if (e.Target != RaiseDefaultFormEventArgs.ArgTarget.Driveway) return;
            try
            {
                using (DrivewayDefaultsFormDockParent form = new DrivewayDefaultsFormDockParent(_DrivewayDataManager))
                    form.ShowDialog(this);
                _DrivewayForm.PopulateDrivewayGrid();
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
