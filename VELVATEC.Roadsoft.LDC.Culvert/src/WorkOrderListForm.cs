/*
 * Shows the work orders of the currently selected culvert in a property grid, one category per
 * work order, and lets the user add, edit and delete them. The constructor wires the grid's button
 * events, Load fills the grid and subscribes to the data manager's culvert selection change, and
 * Dispose unsubscribes again. Adding and editing go through ActivityForm dialogs, and when a work
 * order becomes Complete a second dialog is opened to record maintenance. Every action ends in
 * PopulateData, which clears the grid and rebuilds it from the work orders read for the current
 * culvert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared.Properties;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class WorkOrderListForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Set once by the constructor and read by PopulateData and the add, edit and delete paths
        /// for the current culvert; those paths do not check it for null.
        /// </summary>
        private CulvertDataManager _CulvertDataManager;

        public WorkOrderListForm(CulvertDataManager culvertDataManager)
        {
            InitializeComponent();

            // Images
            _AddWorkOrderButton.Image = Resources.add;

            //Proeprty Grid
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);

            _CulvertDataManager = culvertDataManager;
            // PropertyButtonClicked opens the edit dialog for the clicked row's work order, and
            // InPlaceCtrlVisible relabels the in-place buttons that PopulateData enables through
            // the "button" feel.
            _SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
        }

        private void _AddWorkOrderButton_Click(object sender, EventArgs e)
        {
            // PopulateData also disables the button when no culvert is selected, so this guard
            // only covers a click that arrives before the grid is refreshed.
            if (_CulvertDataManager.CurrentCulvert == null)
                return;

            //Open Activity Form, if complete is chosen, activity should be one time
            using (ActivityForm form = new ActivityForm(ActivityFormLoad.AddWorkOrder, _CulvertDataManager.CurrentCulvert))
            {
                // Only a confirmed add is followed up: a work order saved as Complete immediately
                // gets an AddMaintenance dialog for it, and that dialog's result is not checked.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    if (form.WorkOrder.Status == StatusWorkOrder.Complete)
                    {
                        //Open Activity, edit
                        using (ActivityForm form2 = new ActivityForm(ActivityFormLoad.AddMaintenance, _CulvertDataManager.CurrentCulvert, form.WorkOrder))
                        {
                            form2.ShowDialog(this);
                        }
                    }
                }
            }
            // Runs whatever the dialogs returned, so the grid always shows the stored state after
            // the add attempt.
            PopulateData();
        }

        private void WorkOrderListForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
                // The handler is attached only after the first population succeeds, and Dispose
                // detaches it.
                _CulvertDataManager.CulvertSelectionChanged += new EventHandler(_CulvertDataManager_CulvertSelectionChanged);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs e)
        {
            try
            {
                // Every row in a work order's category is appended with the work order's ID as its
                // property id, so the clicked row identifies which work order to load.
                WorkOrder wo = WorkOrder.GetWorkOrder(e.PropertyEnum.Property.Id, _CulvertDataManager.CurrentCulvert.ID);
                // The status before editing is kept so that the maintenance dialog opens only on
                // the change to Complete, not when an already complete work order is saved again.
                StatusWorkOrder initialStatus = wo.Status;
                
                //load edit form
                using (ActivityForm form = new ActivityForm(ActivityFormLoad.EditWorkOrder, _CulvertDataManager.CurrentCulvert, wo))
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        if (form.WorkOrder.Status == StatusWorkOrder.Complete && initialStatus != StatusWorkOrder.Complete)
                        {
                            using (ActivityForm form2 = new ActivityForm(ActivityFormLoad.AddMaintenance, _CulvertDataManager.CurrentCulvert, form.WorkOrder))
                            {
                                form2.ShowDialog(this);
                            }
                        }
                    }
                }
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, VisualHint.SmartPropertyGrid.InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Only in-place button controls are relabelled; any other in-place control is left
                // as it is.
                if (e.InPlaceCtrl is VisualHint.SmartPropertyGrid.PropInPlaceButton)
                {
                    (e.InPlaceCtrl as VisualHint.SmartPropertyGrid.PropInPlaceButton).ButtonText = "Edit";
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #region Data Manager Event Handlers

        private void _CulvertDataManager_CulvertSelectionChanged(object sender, EventArgs e)
        {
            try { PopulateData(); }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        #endregion

        #region SmartPropertyGrid

        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Only the delete link gets the "Delete" tag in PopulateData; the comparison
                // ignores case, and clicks on other hyperlinks do nothing.
                if (e.PropertyEnum.Property.Tag.ToString().EqualsIgnoreCase("Delete"))
                {
                    if (MessageBox.Show("Delete Work Order?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;

                    // As with the edit buttons, the property id is the work order's ID.
                    int workOrderID = e.PropertyEnum.Property.Id;
                    // A work order can be linked to several culverts, so the user is asked a
                    // second time before it is removed for all of them.
                    if (HasMultipleAssetsAssignedToIt(workOrderID))
                    {
                        if (MessageBox.Show("Work order is applied to multiple culverts, are you sure you want to delete it?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;
                    }


                    // The row is only flagged with IsDeleted=1, not removed, and the ID goes in as
                    // a bound parameter.
                    DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, "UPDATE CULV_WorkOrder SET IsDeleted=1 WHERE ID=@ID", "@ID", workOrderID);

                    PopulateData();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        /// <summary>
        /// The label column is resized to fit its labels each time the pointer enters the grid.
        /// </summary>
        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try { _SmartPropertyGrid.AdjustLabelColumn(); }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        #region Methods

        /// <summary>
        /// Every call starts from an empty grid and a disabled add button, and the button is
        /// enabled again only when a culvert is selected.
        /// </summary>
        private void PopulateData()
        {
            _SmartPropertyGrid.Clear();
            _AddWorkOrderButton.Enabled = false;

            if (_CulvertDataManager.CurrentCulvert == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Culvert Selected");
                return;
            }

            _AddWorkOrderButton.Enabled = true;

            //List all Work Orders
            IList<WorkOrder> list = WorkOrder.GetWorkOrders(_CulvertDataManager.CurrentCulvert.ID);
            // An empty list shows a single placeholder category instead of work orders.
            if (list.Count == 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No work orders entered");
                return;
            }

            foreach (WorkOrder wo in list)
            {
                // Entries with ID -1 get no category.
                if (wo.ID == -1) continue;
                
                // The category title is the entry date followed by the user-facing work order
                // number, for example "... - ID: 17".
                PropertyEnumerator category = this._SmartPropertyGrid.AppendRootCategory(0, wo.DateEntered.ToShortDateString() + " - ID: " + wo.UserWorkOrderID);
                // The same ID is passed as the property id of every row below, and the button and
                // hyperlink handlers read it back from the clicked row.
                int _id = wo.ID;

                //Show delete Work Order link
                if (wo.IsUpdated || wo.Status!=StatusWorkOrder.Complete)
                    _SmartPropertyGrid.AppendHyperLinkProperty(category, _id, "Delete Work Order...", "").Property.Tag = "Delete";

                // A work order is editable when it is not Complete or IsUpdated is true. Editable
                // rows get the "button" feel, which shows the Edit button, and the delete link;
                // all other rows are made read-only.
                PropertyEnumerator pe =_SmartPropertyGrid.AppendManagedProperty(category, _id, "Activity", typeof(string), wo.Activity.Description, "",
                                                            new PropertyValueDisplayedAsAttribute(false,Lookups.ActivityLookup.ToArray()));
                if (wo.IsUpdated || wo.Status!=StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Status", typeof(string), Enum.GetName(typeof(StatusWorkOrder), wo.Status), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Completion Date", typeof(string), wo.DateCompleted.ToShortDateString(), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                // The completion date row is built for every work order but stays visible only for
                // Complete ones.
                if (wo.Status != StatusWorkOrder.Complete)
                    _SmartPropertyGrid.ShowProperty(pe, false);

                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Priority", typeof(string), Enum.GetName(typeof(PriorityWorkOrder), wo.Priority), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Assigned To", typeof(string), wo.AssignedTo.ToString(), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                pe =_SmartPropertyGrid.AppendManagedProperty(category, _id, "Authorized By", typeof(string), wo.AuthorizedBy.ToString(), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();
                
                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Short Desc.", typeof(string), wo.DescriptionShort.ToString(), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Work Details", typeof(string), wo.Description.ToString(), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                // Non-blank details are shown in a multiline editor at three times the normal row
                // height; blank ones stay single-line.
                if (!String.IsNullOrWhiteSpace(wo.Description))
                {
                    pe.Property.Look = new PropertyMultilineEditLook();
                    pe.Property.HeightMultiplier = 3;
                }

                pe = _SmartPropertyGrid.AppendManagedProperty(category, _id, "Comments", typeof(string), wo.Comments.ToString(), "");
                if (wo.IsUpdated || wo.Status != StatusWorkOrder.Complete)
                    pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    pe.SetPropertyReadOnly();

                if (!String.IsNullOrWhiteSpace(wo.Comments))
                {
                    pe.Property.Look = new PropertyMultilineEditLook();
                    pe.Property.HeightMultiplier = 3;
                }
                
                // Categories of read-only work orders (Complete and not updated) are collapsed, so
                // only editable ones appear expanded.
                if (!wo.IsUpdated && wo.Status==StatusWorkOrder.Complete)
                    _SmartPropertyGrid.ExpandProperty(category, false);
            }

            // After autosizing, a label column wider than half the grid is cut back to 0.4: a
            // ratio of 0.6 becomes 0.4, while 0.5 is kept.
            this._SmartPropertyGrid.AdjustLabelColumn();
            if (this._SmartPropertyGrid.LabelColumnWidthRatio > .5)
                this._SmartPropertyGrid.LabelColumnWidthRatio = .4;
        }

        public bool HasMultipleAssetsAssignedToIt(int workOrderID)
        {
            // Counts the distinct culverts linked to this work order in the link table.
            object scalar = DALUtils.Inline.GetScalar(DAL.OMDAL.ConnectionProvider,
                                    "SELECT COUNT(DISTINCT CulvertID) FROM CULV_WOCulv WHERE WOItemID=@ID", "@ID", workOrderID);
            // A null or DBNull result counts as 0. Any count other than exactly 1 returns true, so
            // 2 gives true, 1 gives false, and 0 also gives true.
            return ((scalar == null || scalar == DBNull.Value ? 0 : Convert.ToInt32(scalar)) == 1 ? false : true);
        }

        #endregion

        #region Form Events

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();

                // detach event handlers
                try
                {
                    // Removing a newly created delegate works because delegates for the same
                    // method on the same instance compare equal; this keeps the data manager from
                    // holding on to a disposed form.
                    if (this._CulvertDataManager != null)
                        this._CulvertDataManager.CulvertSelectionChanged -= new EventHandler(_CulvertDataManager_CulvertSelectionChanged);
                }
                catch (Exception ex)
                {
                    // A failure while unsubscribing is only traced, so base.Dispose still runs.
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _CulvertDataManager events: " + ex.ToString(), typeof(WorkOrderListForm).Name);
                }
            }
            base.Dispose(disposing);
        }

        #endregion
 }
}
