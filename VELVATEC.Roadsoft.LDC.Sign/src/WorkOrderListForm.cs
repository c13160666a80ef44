/*
 * Shows the work orders of the data manager's current support as categories in a property grid.
 * Each category has hyperlink rows for edit, record-as-maintenance (completed orders only) and
 * delete, followed by read-only detail rows. PopulateData rebuilds the whole grid through
 * WorkOrder.GetWorkOrders on load, when the manager raises SupportSelectionChanged or
 * MaintenanceChanged, and after an add or link action. A link click finds its order again by
 * property ID and acts on its tag. The manager handlers subscribed in the constructor are removed
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Docked list of the current support's work orders. Orders are added and edited through the
    /// activity dialog; a completed order can be recorded as maintenance, and any order deleted.
    /// </summary>
    internal class WorkOrderListForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// PopulateData stores these strings as hyperlink tags and the click handler switches on
        /// them, so both sides must use the same constants.
        /// </summary>
        private const string TAG_EDIT = "Edit";
        private const string TAG_MAINTENANCE = "Maintenance";
        private const string TAG_DELETE = "Delete";

        private readonly SignDataManager _SignDataManager;
        private PropertyGrid _SmartPropertyGrid;
        private ToolStrip _ToolStrip;
        private ToolStripButton _AddWorkOrderButton;

        public WorkOrderListForm(SignDataManager signDataManager)
        {
            InitializeComponent();
            _AddWorkOrderButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            _SignDataManager = signDataManager;
            _SignDataManager.SupportSelectionChanged += _SignDataManager_SupportSelectionChanged;
            // MaintenanceChanged reuses the selection handler, so recording maintenance anywhere
            // also rebuilds this list.
            _SignDataManager.MaintenanceChanged += _SignDataManager_SupportSelectionChanged;
            _SmartPropertyGrid.HyperLinkPropertyClicked += _SmartPropertyGrid_HyperLinkPropertyClicked;
        }

        private void WorkOrderListForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _AddWorkOrderButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With no current support there is nothing to attach an order to. PopulateData
                // also disables the button in this state.
                if (_SignDataManager.CurrentSupport == null)
                {
                    return;
                }
                // The manager's CheckForChanges runs before the dialog opens and before
                // SupportDetails is built from the support ID.
                _SignDataManager.CheckForChanges();
                var support = new SupportDetails(_SignDataManager.CurrentSupport.ID);
                using (var form = new ActivityForm(ActivityFormLoad.NewWorkOrder, support, _SignDataManager.LDCManager.Settings.WorkCrew))
                {
                    form.ShowDialog(this);
                }
                // The grid is refreshed whatever the dialog returned, so it is rebuilt even after
                // a cancel.
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Each link carries the work order's ID as its property ID and its action as its tag.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (_SignDataManager.CurrentSupport == null)
                {
                    return;
                }
                int supportID = _SignDataManager.CurrentSupport.ID;
                // The property ID is the work order ID given in PopulateData, and the lookup is
                // limited to the current support. If no order is found, the click does nothing and
                // the grid is not refreshed.
                WorkOrder workOrder = WorkOrder.GetWorkOrder(e.PropertyEnum.Property.Id, supportID);
                if (workOrder == null)
                {
                    return;
                }

                // ToSafeString turns the tag into a string before matching. A tag that matches no
                // case skips every action and only rebuilds the grid.
                switch (e.PropertyEnum.Property.Tag.ToSafeString())
                {
                    case TAG_EDIT:
                        using (var form = new ActivityForm(ActivityFormLoad.EditWorkOrder, new SupportDetails(supportID), workOrder, _SignDataManager.LDCManager.Settings.WorkCrew))
                        {
                            form.ShowDialog(this);
                        }
                        break;
                    case TAG_MAINTENANCE:
                        using (var form = new ActivityForm(ActivityFormLoad.NewMaintenance, new SupportDetails(supportID), workOrder, _SignDataManager.LDCManager.Settings.WorkCrew))
                        {
                            // Only an OK result tells the manager to update maintenance, and that
                            // raises the refresh path through MaintenanceChanged. The edit
                            // dialog's result is ignored.
                            if (form.ShowDialog(this) == DialogResult.OK)
                            {
                                _SignDataManager.UpdateMaintenance();
                            }
                        }
                        break;
                    case TAG_DELETE:
                        // Answering No returns before the delete and before the refresh.
                        if (MessageBox.Show(this, "Delete Work Order?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            return;
                        }
                        VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL.WorkOrder.Delete(workOrder);
                        break;
                }
                // The grid is rebuilt after every action so that new status values, added
                // maintenance and deleted orders show.
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PopulateData()
        {
            // The grid is cleared first, so each call starts empty. The add button is enabled only
            // while a support is selected.
            _SmartPropertyGrid.Clear();
            _AddWorkOrderButton.Enabled = _SignDataManager.CurrentSupport != null;
            if (_SignDataManager.CurrentSupport == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Support/Sign Selected");
                return;
            }

            List<WorkOrder> workOrders = WorkOrder.GetWorkOrders(_SignDataManager.CurrentSupport.ID);
            // A support with no orders gets a single placeholder category instead of an empty
            // grid.
            if (workOrders.Count == 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No work orders entered");
                return;
            }

            foreach (WorkOrder workOrder in workOrders)
            {
                // The label is the entry date in short date form, then " - ID: ", then the user
                // work order ID.
                PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, workOrder.DateEntered.ToShortDateString() + " - ID: " + workOrder.UserWorkOrderID);
                // The links and the detail rows all share workOrder.ID as their property ID. Only
                // the tag tells the three links apart.
                _SmartPropertyGrid.AppendHyperLinkProperty(root, workOrder.ID, "Edit Work Order...", "").Property.Tag = TAG_EDIT;
                if (workOrder.Status == StatusWorkOrder.Completed)
                {
                    _SmartPropertyGrid.AppendHyperLinkProperty(root, workOrder.ID, "Record as Maintenance...", "").Property.Tag = TAG_MAINTENANCE;
                }
                _SmartPropertyGrid.AppendHyperLinkProperty(root, workOrder.ID, "Delete Work Order...", "").Property.Tag = TAG_DELETE;

                AppendReadOnly(root, workOrder.ID, "Status", PortableUtils.GetEnumDescription(workOrder.Status));
                AppendReadOnly(root, workOrder.ID, "Priority", PortableUtils.GetEnumDescription(workOrder.Priority));
                // The completion date is shown only for completed orders, the same condition that
                // adds the maintenance link.
                if (workOrder.Status == StatusWorkOrder.Completed)
                {
                    AppendReadOnly(root, workOrder.ID, "Completion Date", workOrder.DateCompleted.ToShortDateString());
                }
                AppendReadOnly(root, workOrder.ID, "Assigned To", workOrder.AssignedTo);
                AppendReadOnly(root, workOrder.ID, "Authorized By", workOrder.AuthorizedBy);
                AppendReadOnly(root, workOrder.ID, "Short Desc.", workOrder.DescriptionShort);
                AppendReadOnly(root, workOrder.ID, "Work Details", workOrder.Description);
                AppendReadOnly(root, workOrder.ID, "Comments", workOrder.Comments);

                if (workOrder.Status == StatusWorkOrder.Completed)
                {
                    // ExpandProperty is called with false for completed orders only, so open
                    // orders keep the grid's default state.
                    _SmartPropertyGrid.ExpandProperty(root, false);
                }
            }
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        private void AppendReadOnly(PropertyEnumerator root, int id, string label, string value)
        {
            // A null value becomes an empty string before the row is added, and every row is set
            // read-only so the grid only displays the data.
            _SmartPropertyGrid.AppendManagedProperty(root, id, label, typeof(string), value ?? string.Empty, "").SetPropertyReadOnly();
        }

        protected override void Dispose(bool disposing)
        {
            // The manager's events are unsubscribed so the manager no longer holds handlers that
            // would call PopulateData on a disposed form.
            if (disposing && _SignDataManager != null)
            {
                _SignDataManager.SupportSelectionChanged -= _SignDataManager_SupportSelectionChanged;
                _SignDataManager.MaintenanceChanged -= _SignDataManager_SupportSelectionChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added before the toolstrip, so WinForms docks the toolstrip first and the
        /// filled grid takes the remaining space. The Load handler wired here does the first
        /// PopulateData.
        /// </summary>
        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new PropertyGrid();
            this._ToolStrip = new ToolStrip();
            this._AddWorkOrderButton = new ToolStripButton();
            this._ToolStrip.SuspendLayout();
            this.SuspendLayout();
            this._AddWorkOrderButton.Text = "Add Work Order";
            this._AddWorkOrderButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._AddWorkOrderButton.Click += new EventHandler(this._AddWorkOrderButton_Click);
            this._ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this._ToolStrip.Items.Add(this._AddWorkOrderButton);
            this._SmartPropertyGrid.Dock = DockStyle.Fill;
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this.ClientSize = new System.Drawing.Size(300, 450);
            this.Controls.Add(this._SmartPropertyGrid);
            this.Controls.Add(this._ToolStrip);
            this.Name = "WorkOrderListForm";
            this.TabText = "Work Orders";
            this.Text = "Work Orders";
            this.Load += new EventHandler(this.WorkOrderListForm_Load);
            this._ToolStrip.ResumeLayout(false);
            this._ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
