using System;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    /// <summary>
    /// The custom fields of the current driveway; the values are written into its custom-fields record, which
    /// Driveway.Save stores.
    /// </summary>
    internal class DrivewayCustomFieldsForm : RSLDCBaseDockableForm
    {
        private readonly DrivewayDataManager _DrivewayDataManager;
        /// <summary>
        /// The model is built once. Only its instance properties are replaced for each driveway.
        /// </summary>
        private readonly DynamicPropertyListBase _LocalModel = typeof(DrivewayCustomFieldsAddOn).BuildModelForView(true, "", "Custom Fields");
        private readonly VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid { Dock = DockStyle.Fill };

        public DrivewayCustomFieldsForm(DrivewayDataManager drivewayDataManager)
        {
            Text = TabText = "Custom Fields";
            Icon = Properties.Resources.DrivewayIcon16;
            CloseButton = false;
            CloseButtonVisible = false;
            Controls.Add(_SmartPropertyGrid);
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _DrivewayDataManager = drivewayDataManager;
            _DrivewayDataManager.CurrentDrivewayChanged += DrivewayDataManager_CurrentDrivewayChanged;
            // The grid is filled when the form is first shown and again on every driveway change.
            Shown += (s, e) => PopulateData();
        }

        private void DrivewayDataManager_CurrentDrivewayChanged(object sender, EventArgs e)
        {
            PopulateData();
        }

        private void PopulateData()
        {
            try
            {
                // The grid is cleared first so that rows from the previous driveway never remain.
                _SmartPropertyGrid.Clear();
                if (_DrivewayDataManager.CurrentDriveway == null)
                {
                    _SmartPropertyGrid.AppendRootCategory(0, DrivewayDataManager.NO_DRIVEWAY_SELECTED);
                    return;
                }
                DrivewayCustomFieldsAddOn customFields = _DrivewayDataManager.CurrentDriveway.CustomFields;
                // A driveway with no custom-fields record leaves the grid empty.
                if (customFields == null) return;
                // The instance properties must be set before BuildFromModel, which builds rows
                // from them.
                _LocalModel.InstanceProperties = ((IInstanceDataEntity)customFields).CustomData.CustomFields;
                _SmartPropertyGrid.BuildFromModel(_LocalModel, customFields, true);
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the data manager's event from keeping this form alive or calling
            // into it after disposal.
            if (disposing)
                _DrivewayDataManager.CurrentDrivewayChanged -= DrivewayDataManager_CurrentDrivewayChanged;
            base.Dispose(disposing);
        }
    }
}
