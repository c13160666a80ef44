using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Common.DB;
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
    public class PointMarkModuleDockParent : PluginDockContent
    {
        private readonly PointMarkDataManager _PointMarkDataManager;
        private readonly DockPanel _DockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingSdi };
        private readonly Button _AddButton = new Button { Text = "Add", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _AdjustButton = new Button { Text = "Adjust", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _SaveButton = new Button { Text = "Save", AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Label _SelectedLabel = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0), Text = PointMarkDataManager.NO_PTMARK_SELECTED };
        private readonly ToolTip _ToolTips = new ToolTip();
        private readonly PointMarkForm _PointMarkForm;
        private readonly List<DockContent> _Forms = new List<DockContent>();

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.PointPavementMarking;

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

        public PointMarkModuleDockParent(LDCManager ldcManager)
            : base(ldcManager)
        {
            DAL.OMDAL = new PointMarkSQLiteDataAccessLayer(ldcManager.ConnectionInfo, false);
            if (EnhancedLookupTableEditForm.LookupManagerDictionary == null)
                EnhancedLookupTableEditForm.LookupManagerDictionary = new Dictionary<string, ILookupManager>();
            EnhancedLookupTableEditForm.LookupManagerDictionary[ImplementsModule.Name] = Lookups.Instance();

            Name = "PointMarkModuleDockParent";
            Text = TabText = "Point Pavement Marking";
            _AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.arrow_refresh;
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _AddButton, _AdjustButton, _SaveButton, _SelectedLabel });
            Controls.Add(_DockPanel);
            Controls.Add(buttons);

            _PointMarkDataManager = new PointMarkDataManager(ldcManager);
            _PointMarkDataManager.PointMarkSelectionChanged += PointMarkDataManager_PointMarkSelectionChanged;
            _PointMarkForm = new PointMarkForm(_PointMarkDataManager);
            _PointMarkForm.DeleteRequest += PointMarkForm_DeleteRequest;
            _PointMarkForm.PointMarkUpdated += PointMarkForm_PointMarkUpdated;
            _Forms.Add(_PointMarkForm);
            _Forms.Add(new MaintenanceForm(_PointMarkDataManager, ldcManager.Settings.WorkCrew, false));
            _Forms.Add(new WorkOrderListForm(_PointMarkDataManager));
            _Forms.Add(new CustomFieldsForm(_PointMarkDataManager));
            _Forms.Add(new DocsForm(_PointMarkDataManager));

            _AddButton.Click += AddButton_Click;
            _AdjustButton.Click += AdjustButton_Click;
            _SaveButton.Click += SaveButton_Click;
            ldcManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
            ldcManager.RaiseDefaultsForm += LDCManager_RaiseDefaultsForm;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                LDCManager.ActiveLayer = PluginMapLayer;
                foreach (DockContent form in _Forms)
                    form.Show(_DockPanel, DockState.Document);
                _PointMarkForm.Activate();
                SetSelectedPointMarkFromSelection();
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
                    _ToolTips.Show(PointMarkDataManager.NO_SEG_SELECTION, this, _AddButton.Location, 2000);
                    return;
                }
                _PointMarkDataManager.AddNewPoint();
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
                if (!_PointMarkDataManager.HasSelection())
                    _ToolTips.Show(PointMarkDataManager.NO_PTMARK_SELECTED, this, _AdjustButton.Location, 2000);
                else
                    _PointMarkDataManager.AdjustLocation();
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
                if (!_PointMarkDataManager.HasSelection())
                {
                    _ToolTips.Show(PointMarkDataManager.NO_PTMARK_SELECTED, this, _SaveButton.Location, 2000);
                    return;
                }
                _PointMarkDataManager.CurrentPointMark.Save();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PointMarkForm_DeleteRequest(object sender, EventArgs e)
        {
            try
            {
                PointMark pointMark = _PointMarkDataManager.CurrentPointMark;
                if (pointMark == null) return;
                if (MessageBox.Show("Delete Point Marking?", "Delete Point Marking", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;

                pointMark.Delete();
                if (pointMark.UID > 0)
                {
                    PluginLayer.Delete(pointMark.UID);
                    PluginLayer.SaveAll();
                }
                _PointMarkDataManager.CurrentPointMark = null;
                PluginMapLayer?.ClearSelections(true);
                LDCManager.ActiveLayer?.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PointMarkForm_PointMarkUpdated(UpdatePointMarkEventArgs e)
        {
            ShowSelected();
        }

        private void PluginMapLayer_SelectionChanged(object sender, EventArgs e)
        {
            SetSelectedPointMarkFromSelection();
        }

        private void SetSelectedPointMarkFromSelection()
        {
            try
            {
                int uid = PluginMapLayer == null ? 0 : PluginMapLayer.SelectedUIDs.LastOrDefault();
                object id = uid <= 0 ? null : DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo,
                    "SELECT ID FROM TTK_PMarkP_FEA WHERE UID=@UID", "@UID", uid);
                _PointMarkDataManager.CurrentPointMark = id == null || id is DBNull ? null : new PointMark(Convert.ToInt32(id));
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PointMarkDataManager_PointMarkSelectionChanged(object sender, EventArgs e)
        {
            ShowSelected();
        }

        private void ShowSelected()
        {
            PointMark pointMark = _PointMarkDataManager.CurrentPointMark;
            _SelectedLabel.Text = pointMark == null
                ? PointMarkDataManager.NO_PTMARK_SELECTED
                : string.Format("MP: [{0:0.000}]{1}[{2}]", pointMark.Milepoint, Environment.NewLine, pointMark.PR?.Name);
        }

        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            if (e.CurrentModule.Equals(Name))
                _SaveButton.Focus();
        }

        /// <summary>
        /// The main window's marking defaults command (shared with the linear marking module) opens the point
        /// marking defaults and field settings; they are kept in the LDC settings.
        /// </summary>
        private void LDCManager_RaiseDefaultsForm(object sender, RaiseDefaultFormEventArgs e)
        {
            if (e.Target != RaiseDefaultFormEventArgs.ArgTarget.MarkModule) return;
            try
            {
                using (PointMarkDefaultsFormDockParent form = new PointMarkDefaultsFormDockParent(LDCManager, _PointMarkDataManager))
                    form.ShowDialog(this);
                LDCManager.Settings.Save(LDCManager.SettingsPath);
                _PointMarkForm.PopulateGrid();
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
