/*
 * Shows the work orders of the point marking currently selected in the shared PointMarkDataManager
 * as collapsible categories in a SmartPropertyGrid. PopulateData rebuilds the whole grid from the
 * database. It runs on load, on each selection-change event, and after any add, edit or delete.
 * Editable values carry a button feel, and clicking it opens ActivityForm for that work order. A
 * "Delete" hyperlink removes rows still flagged new, or marks older rows deleted. The
 * selection-change subscription is added in WorkOrderListForm_Load and removed in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VELVATEC.Roadsoft.PointPMark.OM;
using static VELVATEC.Common.DB.DALUtils;
using DAL = VELVATEC.Common.DB.DALUtils.DAL;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    internal partial class WorkOrderListForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Supplies the current point marking and the connection info used by the inline queries.
        /// Its PointMarkSelectionChanged event is subscribed in WorkOrderListForm_Load and
        /// unsubscribed in Dispose.
        /// </summary>
        private PointMarkDataManager _PointMarkDataManager;

        /// <summary>
        /// Only the InPlaceCtrlVisible and PropertyButtonClicked handlers are wired here. Click,
        /// Load, HyperLinkPropertyClicked and MouseEnter are wired in InitializeComponent, and the
        /// manager's selection event is wired in Load.
        /// </summary>
        public WorkOrderListForm(PointMarkDataManager pointMarkDataManager) {
            InitializeComponent();

            this._AddWorkOrderButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);

            _PointMarkDataManager = pointMarkDataManager;
            _SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
            _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
        }

        

        /// <summary>
        /// With no point marking selected, nothing happens. Otherwise the grid is rebuilt after the
        /// dialog closes whatever its result, so a work order saved by the dialog appears at once.
        /// </summary>
        private void _AddWorkOrderButton_Click(object sender, EventArgs e) {
            if (_PointMarkDataManager.CurrentPointMark == null) {
                return;
            }

            using (ActivityForm dlg = new ActivityForm(ActivityFormLoad.Add, _PointMarkDataManager.CurrentPointMark)) {
                dlg.ShowDialog(this);
            }

            PopulateData();
        }

        /// <summary>
        /// The grid is filled before the selection event is subscribed. Any failure is shown to the
        /// user instead of being rethrown.
        /// </summary>
        private void WorkOrderListForm_Load(object sender, EventArgs e) {
            try {
                PopulateData();

                _PointMarkDataManager.PointMarkSelectionChanged += _PointMarkDataManager_PointMarkSelectionChanged;
            } catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// e.PropertyEnum.Property.Id is read as a work order ID. That works because PopulateData
        /// creates every child property with wo.ID as its id. After an OK, a second ActivityForm in
        /// AddFromWorkOrder mode opens, seeded with the edited order, only when the status moved
        /// into Completed. For example, an order that was not Completed and is saved as Completed
        /// gets the follow-up dialog, while one that was already Completed does not.
        /// </summary>
        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs e) {
            try {
                WorkOrder wo = WorkOrder.GetWorkOrder(e.PropertyEnum.Property.Id, _PointMarkDataManager.CurrentPointMark.ID);

                // The status is captured before the dialog runs, so the check after OK compares
                // against the value from before editing.
                StatusWorkOrder prevStatus = wo.Status;

                using (ActivityForm dlg = new ActivityForm(ActivityFormLoad.Edit, _PointMarkDataManager.CurrentPointMark, wo)) {
                    if (dlg.ShowDialog(this) == DialogResult.OK) {
                        if (dlg.WorkOrder.Status == StatusWorkOrder.Completed && prevStatus != StatusWorkOrder.Completed) {
                            using (ActivityForm dlgAdd = new ActivityForm(ActivityFormLoad.AddFromWorkOrder, _PointMarkDataManager.CurrentPointMark, dlg.WorkOrder)) {
                                dlgAdd.ShowDialog(this);
                            }
                        }
                    }
                }

                // The grid is rebuilt whether the dialog was confirmed or cancelled.
                PopulateData();
            } catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Every in-place button control the grid shows is captioned "Edit". These are the controls
        /// produced by the "button" feel set in PopulateData.
        /// </summary>
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, VisualHint.SmartPropertyGrid.InPlaceCtrlVisibleEventArgs e) {
            try {
                //if we are viewing a pre-pended property
                if (e.InPlaceCtrl is VisualHint.SmartPropertyGrid.PropInPlaceButton) {
                    (e.InPlaceCtrl as VisualHint.SmartPropertyGrid.PropInPlaceButton).ButtonText = "Edit";
                }
            } catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Runs whenever another view changes the selected point marking, so the list always
        /// follows the current selection.
        /// </summary>
        private void _PointMarkDataManager_PointMarkSelectionChanged(object sender, EventArgs e) {
            try {
                PopulateData();
            } catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Acts only on properties tagged "Delete", which are the hyperlinks PopulateData adds.
        /// Their Id is the work order ID. The user confirms once, and a second time when
        /// HasMultipleAssetsAssignedToIt is true. The IsNew flag read from PMARK_WorkOrder decides
        /// between physically deleting the rows and setting IsDeleted on both the work order and
        /// its point-marking links.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs e) {
            try {
                if (e.PropertyEnum.Property.Tag.ToString().EqualsIgnoreCase("Delete")) {
                    DialogResult r = MessageBox.Show("Delete Work Order?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (r == DialogResult.No) {
                        return;
                    }

                    int workOrderID = e.PropertyEnum.Property.Id;

                    if (HasMultipleAssetsAssignedToIt(workOrderID)) {
                        if (MessageBox.Show("Work order is applied to multiple PointMarks, are you sure you want to delete it?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                            return;
                        }
                    }

                    //check if it is new...
                    if (DAL.Inline.GetDataRow(_PointMarkDataManager.LDCManager.ConnectionInfo, "SELECT IsNew FROM PMARK_WorkOrder WHERE ID=@ID", "@ID", workOrderID)["IsNew"].ToBool()) {
                        //delete it
                        DAL.Inline.ExecuteNonQuery(_PointMarkDataManager.LDCManager.ConnectionInfo, "DELETE FROM PMARK_WorkOrder WHERE ID=@ID AND IsNew=1", "@ID", workOrderID);
                        // Only link rows that are themselves flagged IsNew are removed. Links
                        // keyed by WOItemID to this work order but not flagged new stay in place.
                        DAL.Inline.ExecuteNonQuery(_PointMarkDataManager.LDCManager.ConnectionInfo, "DELETE FROM PMARK_WOPMark WHERE WOItemID=@ID AND IsNew=1", "@ID", workOrderID);
                    } else {
                        // Rows not flagged new are kept and only marked IsDeleted=1, both in
                        // PMARK_WorkOrder and in every PMARK_WOPMark link for this work order.
                        DAL.Inline.ExecuteNonQuery(_PointMarkDataManager.LDCManager.ConnectionInfo, "UPDATE PMARK_WorkOrder SET IsDeleted=1 WHERE ID=@ID", "@ID", workOrderID);
                        DAL.Inline.ExecuteNonQuery(_PointMarkDataManager.LDCManager.ConnectionInfo, "UPDATE PMARK_WOPMark SET IsDeleted=1 WHERE WOItemID=@ID", "@ID", workOrderID);
                    }

                    PopulateData();
                }
            } catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Recomputes the label column width each time the pointer enters the grid.
        /// </summary>
        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e) {
            try {
                _SmartPropertyGrid.AdjustLabelColumn();
            } catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Clears the grid and disables the add button first. When there is no point marking or no
        /// work orders, a single message category is shown instead. A work order counts as editable
        /// when IsUpdated is set or its status is not Completed. Editable orders get a Delete link
        /// and button-feel values. Others are read-only and collapsed. For example, a Completed
        /// order with IsUpdated false shows no Delete link and is collapsed, while the same order
        /// with IsUpdated true stays fully editable and expanded.
        /// </summary>
        private void PopulateData() {
            _SmartPropertyGrid.Clear();

            _AddWorkOrderButton.Enabled = false;

            if (_PointMarkDataManager.CurrentPointMark == null) {
                _SmartPropertyGrid.AppendRootCategory(0, "No Point Marking Selected");

                return;
            }

            _AddWorkOrderButton.Enabled = true;

            var workOrders = WorkOrder.GetWorkOrders(_PointMarkDataManager.CurrentPointMark.ID);
            if (workOrders.Count == 0) {
                _SmartPropertyGrid.AppendRootCategory(0, "No work orders entered");
                return;
            }

            foreach (var wo in workOrders) {
                // Work orders whose ID is -1 are skipped entirely and get no category.
                if (-1 != wo.ID) {
                    PropertyEnumerator pe1 = _SmartPropertyGrid.AppendRootCategory(0, wo.DateEntered.ToShortDateString() + " - ID: " + wo.UserWorkOrderID);
                    int workOrderID = wo.ID;

                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        // The "Delete" tag is the string the hyperlink handler matches, ignoring
                        // case.
                        _SmartPropertyGrid.AppendHyperLinkProperty(pe1, workOrderID, "Delete Work Order...", "").Property.Tag = "Delete";
                    }
                    PropertyEnumerator pe2;


                    // Every child property uses the work order ID as its property id. The button
                    // and hyperlink handlers read that id back to find the order.
                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, workOrderID, "Activity", typeof(string), wo.Activity.Description, "", new Attribute[] { new PropertyValueDisplayedAsAttribute(false, Lookups.ActivityLookup.ToArray()) });
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Status", typeof(string), Enum.GetName(typeof(StatusWorkOrder), wo.Status), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Completion Date", typeof(string), wo.DateCompleted.ToShortDateString(), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }
                    // The Completion Date row is hidden unless the status is Completed.
                    if (wo.Status != StatusWorkOrder.Completed) {
                        _SmartPropertyGrid.ShowProperty(pe2, false);
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Priority", typeof(string), Enum.GetName(typeof(PriorityWorkOrder), wo.Priority), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Assigned To", typeof(string), wo.AssignedTo.ToString(), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Authorized By", typeof(string), wo.AuthorizedBy.ToString(), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Short Desc.", typeof(string), wo.DescriptionShort.ToString(), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Work Details", typeof(string), wo.Description.ToString(), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }
                    // Non-blank text is shown with a multiline look at three times the normal row
                    // height. Blank text keeps a single-line row.
                    if (!string.IsNullOrWhiteSpace(wo.Description)) {
                        pe2.Property.Look = new PropertyMultilineEditLook();
                        pe2.Property.HeightMultiplier = 3;
                    }

                    pe2 = _SmartPropertyGrid.AppendManagedProperty(pe1, wo.ID, "Comments", typeof(string), wo.Comments.ToString(), "");
                    if (wo.IsUpdated || wo.Status != StatusWorkOrder.Completed) {
                        pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    } else {
                        pe2.SetPropertyReadOnly();
                    }
                    if (!string.IsNullOrWhiteSpace(wo.Comments)) {
                        pe2.Property.Look = new PropertyMultilineEditLook();
                        pe2.Property.HeightMultiplier = 3;
                    }

                    // Read-only orders start collapsed, so open work stays visible at the top
                    // level.
                    if (!wo.IsUpdated && wo.Status == StatusWorkOrder.Completed) {
                        _SmartPropertyGrid.ExpandProperty(pe1, false);
                    }
                }
            }

            // The ratio computed by AdjustLabelColumn is capped. For example, a result of 0.6 is
            // replaced with 0.4, while 0.45 is kept as it is.
            _SmartPropertyGrid.AdjustLabelColumn();

            //Make sure you can read the property names in full (capital A in "Assigned To" is cut off)
            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5) {
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;
            }
        }

        /// <summary>
        /// Counts the distinct PointMarkIDs linked to the work order in PMARK_WOPMark, treating a
        /// null or DBNull result as 0. Any count other than exactly 1 returns true. So 2 gives
        /// true, 1 gives false, and 0 also gives true, which brings up the extra delete
        /// confirmation.
        /// </summary>
        public bool HasMultipleAssetsAssignedToIt(int workOrderID) {
            object o = DAL.Inline.GetScalar(_PointMarkDataManager.LDCManager.ConnectionInfo,
                            "SELECT COUNT(DISTINCT PointMarkID) FROM PMARK_WOPMark WHERE WOItemID=@ID",
                            "@ID", workOrderID);

            int assetsWithWO = o == null || o == DBNull.Value ? 0 : Convert.ToInt32(o);

            return assetsWithWO == 1 ? false : true;
        }
    }
}
