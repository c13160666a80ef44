/*
 * Shows the work orders of the guardrail currently selected in a shared data manager as
 * collapsible categories in a property grid, one category per order. PopulateData rebuilds the
 * whole grid when the form loads, when the manager reports a new selection, and after every add,
 * edit or delete. Adding or editing opens an ActivityForm dialog, and when the saved order ends up
 * Assigned, a second dialog in Complete_WorkOrder mode follows with the form's crew. The Delete
 * link marks the order deleted in GRAIL_WorkOrder after confirmation, and asks again when the
 * order is not linked to exactly one guardrail. The selection event is subscribed in the
 * constructor and unsubscribed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.LDC.Guardrail;
using VELVATEC.Common.DB;
using DALRINOR.Common.Utils;
using DALRINOR.Common.DB.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
   internal class WorkOrderListForm : RSLDCBaseDockableForm
   {
      #region Member Variables

      /// <summary>
      /// Supplies CurrentGuardrail to every handler; the form subscribes to its selection event, so
      /// it must stay the same instance for the form's lifetime.
      /// </summary>
      GuardrailDataManager _GuardrailDataManager;
      /// <summary>
      /// Passed only to the Complete_WorkOrder dialog; the form never reads it otherwise.
      /// </summary>
      string _Crew;

      #endregion

      #region Constructors

      public WorkOrderListForm(GuardrailDataManager guardrailDataManager, string crew)
      {
         // Must run first, because it creates the button and grid that the next lines configure.
         InitializeComponent();

         _AddWorkOrderButton.Image = Shared.Properties.Resources.add;
         _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

         _GuardrailDataManager = guardrailDataManager;
         _Crew = crew;

         // Removed again in Dispose; while subscribed, the manager holds a reference to this form
         // and would call PopulateData on it.
         _GuardrailDataManager.GuardrailSelectionChanged += new EventHandler(_GuardrailDataManager_GuardrailSelectionChanged);

         _SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
         _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
      }
      #endregion

      #region Eventhandlers 

      private void _AddWorkOrderButton_Click(object sender, EventArgs e)
      {
         // With no guardrail there is nothing to attach a new order to; PopulateData also disables
         // the button in this case.
         if (_GuardrailDataManager.CurrentGuardrail == null)
            return;

         using (Guardrail.ActivityForm frm = new Guardrail.ActivityForm(ActivityFormLoad.Create_New, _GuardrailDataManager.CurrentGuardrail))
         {
            DialogResult result = frm.ShowDialog(this);
            // The completion dialog follows only when the first dialog was confirmed and the new
            // order is Assigned; Cancel or any other status skips it.
            if (result == DialogResult.OK && frm.WorkOrder.Status == StatusWorkOrder.Assigned)
            {
               using (Guardrail.ActivityForm frm2 = new Guardrail.ActivityForm(ActivityFormLoad.Complete_WorkOrder, _GuardrailDataManager.CurrentGuardrail, frm.WorkOrder, _Crew))
               {
                  frm2.ShowDialog(this);
               }
            }
         }

         // Runs whatever the dialogs returned, so the grid is reloaded even after Cancel.
         PopulateData();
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

      private void _GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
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

      private void _SmartPropertyGrid_PropertyButtonClicked(object sender, VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs e)
      {
         try
         {
            // PopulateData gives every row in a category the order's ID as its property Id, so any
            // Edit button in a category opens that category's order.
            int id = (e.PropertyEnum.Property.Id);
            // If no guardrail is selected this throws, and the catch below shows the error.
            WorkOrder workOrder = WorkOrder.GetWorkOrder(id, _GuardrailDataManager.CurrentGuardrail.ID);

            // Captured before the dialog so that completion is offered only when the order becomes
            // Assigned: Complete to Assigned opens the second dialog, Assigned to Assigned does
            // not.
            StatusWorkOrder oldStatus = workOrder.Status;

            using (Guardrail.ActivityForm frm = new Guardrail.ActivityForm(ActivityFormLoad.View_Edit, _GuardrailDataManager.CurrentGuardrail, workOrder))
            {
               DialogResult result = frm.ShowDialog(this);
               if (result == DialogResult.OK && frm.WorkOrder.Status == StatusWorkOrder.Assigned)
               {
                  if (oldStatus != StatusWorkOrder.Assigned)
                  {
                     using (ActivityForm frm2 = new ActivityForm(ActivityFormLoad.Complete_WorkOrder, _GuardrailDataManager.CurrentGuardrail, frm.WorkOrder, _Crew))
                     {
                        frm2.ShowDialog(this);
                     }
                  }
               }
            }
            // Reloads even when the dialog was cancelled.
            PopulateData();
         }
         catch (Exception ex)
         {
            CommonUtils.DisplayException(ex, this);
         }
      }

      private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
      {
         try
         {
            //In-place controls of unit button, label and "hyper link" label property are created when needed.
            //Whereas other controls and more controls are recreated as per mouse events.
            if (e.InPlaceCtrl is PropInPlaceButton)
            {
               (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
            }
         }
         catch (Exception ex)
         {
            CommonUtils.DisplayException(ex, this);
         }
      }

      private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs e)
      {
         try
         {
            // Only the hyperlink rows created in PopulateData carry the "Delete" tag; the
            // comparison ignores case, and a row with a null tag throws here and is reported by
            // the catch.
            if (e.PropertyEnum.Property.Tag.ToString().EqualsIgnoreCase("Delete"))
            {
               if (MessageBox.Show("Delete Work Order?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                  return;

               int id = e.PropertyEnum.Property.Id;
               // Also true when the order has no guardrail links at all, since the helper returns
               // true for any count other than one.
               if (HasMultipleAssetsAssignedToIt(id))
               {
                  if (MessageBox.Show("Work order is applied to multiple guardrails, are you sure you want to delete it?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                     return;
               }
               
               // The row is kept and only flagged with IsDeleted=1; the order's ID comes from the
               // hyperlink row's property Id.
               DALUtils.Inline.ExecuteNonQuery(VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider,
                                                   "UPDATE GRAIL_WorkOrder SET IsDeleted=1 WHERE ID=@ID",
                                                   "@ID", id);

               PopulateData();
            }
         }
         catch (Exception ex)
         {
            CommonUtils.DisplayException(ex, this);
         }
      }

      private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
      {
         try
         {
            // Recomputes the label column width each time the mouse enters the grid.
            _SmartPropertyGrid.AdjustLabelColumn();
         }
         catch (Exception ex)
         {
            CommonUtils.DisplayException(ex, this);
         }
      }

      #endregion
      #region Private Methods

      private void PopulateData()
      {
         // The grid is cleared and the button disabled before any early return, so both exits
         // leave a consistent state.
         _SmartPropertyGrid.Clear();
         _AddWorkOrderButton.Enabled = false;

         if (_GuardrailDataManager.CurrentGuardrail == null)
         {
            _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
            return;
         }
         // Enabled only once a guardrail is known.
         _AddWorkOrderButton.Enabled = true;

         IEnumerable<WorkOrder> workOrders = VELVATEC.Roadsoft.Guardrail.OM.WorkOrder.GetWorkOrders(_GuardrailDataManager.CurrentGuardrail.ID);
         // A list whose only entries have ID -1 passes this check but produces an empty grid with
         // no message.
         if (workOrders.Count() == 0)
         {
            _SmartPropertyGrid.AppendRootCategory(0, "No work orders entered");
            return;
         }

         foreach (WorkOrder workOrder in workOrders)
         {
            if (-1 == workOrder.ID)
               continue; // this is a 'New Work Order' (see WorkOrder.GetWorkOrders(...) method.


            // Category header is the short entry date followed by the user-facing number, for
            // example "<date> - ID: 17"; the database ID is used as the category id.
            PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, workOrder.DateEntered.ToShortDateString() + " - ID: " + workOrder.UserWorkOrderID.ToString());

            //If we are the original work order and it has been updated elsewhere, or it is NOT New
            //- we can Delete Work Order
            if ((workOrder.IsUpdated) || (workOrder.Status != StatusWorkOrder.Assigned))
            {
               // The work order ID is stored as the property Id, which the hyperlink handler reads
               // back for the UPDATE.
               PropertyEnumerator prop = _SmartPropertyGrid.AppendHyperLinkProperty(root, workOrder.ID, "Delete Work Order...", "");
               prop.Property.Tag = "Delete";
            }

            #region Work Order

            // Activity is shown by description, with the activity lookup values attached through
            // the displayed-as attribute.
            PropertyEnumerator pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Activity", typeof(string), workOrder.Activity.Description, "",
            new PropertyValueDisplayedAsAttribute(false, ((EnhancedLookup<ActivityLookupValue>)Lookups.ActivityLookup).ToArray()));

            // The same rule as for the delete link: editable rows get the "button" feel, whose
            // button opens the edit dialog; otherwise the row is read-only.
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
            {
               //Set as Button style so that content can be browsed.
               pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            }
            else
            {
               pe.SetPropertyReadOnly();
            }

            // Enum.GetName returns null when the stored value is not a defined StatusWorkOrder
            // member.
            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Status", typeof(string), Enum.GetName(typeof(StatusWorkOrder), workOrder.Status), "");

            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            // Built for every order so each category has the same row sequence; it is hidden below
            // unless the order is Complete.
            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Completion Date", typeof(string), workOrder.DateCompleted.ToShortDateString(), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            // The Completion Date row is still created for orders that are not Complete but hidden
            // for them, so every category keeps the same property sequence.
            if (workOrder.Status != StatusWorkOrder.Complete)
            {
               _SmartPropertyGrid.ShowProperty(pe, false);
            }

            // Priority is displayed by its PriorityWorkOrder member name.
            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Priority", typeof(string), Enum.GetName(typeof(PriorityWorkOrder), workOrder.Priority), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Assigned To", typeof(string), workOrder.AssignedTo.ToString(), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Authorized By", typeof(string), workOrder.AuthorizedBy.ToString(), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Short Desc.", typeof(string), workOrder.DescriptionShort.ToString(), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Work Details", typeof(string), workOrder.Description.ToString(), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            pe = _SmartPropertyGrid.AppendManagedProperty(root, workOrder.ID, "Comments", typeof(string), workOrder.Comments.ToString(), "");
            if (workOrder.IsUpdated || workOrder.Status != StatusWorkOrder.Assigned)
                pe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                pe.SetPropertyReadOnly();

            //if its not the latest work order, collapse it.
            if (!workOrder.IsUpdated && workOrder.Status == StatusWorkOrder.Assigned)
            {
               // Assigned, not-updated orders start collapsed, so only orders with the other state
               // start expanded.
               _SmartPropertyGrid.ExpandProperty(root, false);
            }

            #endregion


         }

         // Fits the label column to the labels first, then caps it: a ratio of 0.6 is reset to
         // 0.4, while 0.45 is kept.
         _SmartPropertyGrid.AdjustLabelColumn();
         if (_SmartPropertyGrid.LabelColumnWidthRatio > .5) _SmartPropertyGrid.LabelColumnWidthRatio = .4;
      }

      /// <summary>
      /// Returns whether the work order is not linked to exactly one guardrail.
      /// </summary>
      /// <param name="workOrderID"></param>
      /// <returns></returns>
      public bool HasMultipleAssetsAssignedToIt(int workOrderID)
      {
         // Counts the distinct guardrails linked to the work order in GRAIL_WOGrail.
         object o = DALUtils.Inline.GetScalar(VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider, "SELECT COUNT(DISTINCT GrailID) FROM GRAIL_WOGrail WHERE WOItemID=@ID", "@ID", workOrderID);
         // A null or DBNull result is treated as zero links.
         int count = ((o == null) || o == DBNull.Value) ? 0 : Convert.ToInt32(o);
         // Count 1 gives false; both 0 and 2 or more give true.
         return !( count == 1);
      }


      #region Disposal & InitializeComponent

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // True only when called through Dispose(), so managed objects and event links are
         // released only then.
         if (disposing)
         {
            // InitializeComponent never assigns components, so this check is what keeps the call
            // from failing.
            if (components != null)
            {
               components.Dispose();
            }
            //Detach from local events to guardrail data manager
            try
            {
               // Unhooking errors are written to Trace and swallowed so that base.Dispose below
               // still runs.
               if (_GuardrailDataManager != null)
               {
                  _GuardrailDataManager.GuardrailSelectionChanged -= _GuardrailDataManager_GuardrailSelectionChanged;
               }
            }
            catch (Exception ex)
            {
               System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _GuardrailDataManager events: " + ex.ToString(), typeof(WorkOrderListForm).Name);
            }
         }
         // Called in both the disposing and finalizing paths.
         base.Dispose(disposing);

      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkOrderListForm));
         this._TableLayoutPanel = new TableLayoutPanel();

         this._AddWorkOrderButton = new System.Windows.Forms.Button();
         this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
         this._TableLayoutPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
         this.SuspendLayout();
         // _TableLayoutPanel
         // 
         this._TableLayoutPanel.ColumnCount = 1;
         this._TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
         this._TableLayoutPanel.Controls.Add(this._AddWorkOrderButton, 0, 0);
         this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
         this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
         this._TableLayoutPanel.Name = "_TableLayoutPanel";
         this._TableLayoutPanel.RowCount = 2;
         this._TableLayoutPanel.RowStyles.Add(new RowStyle());
         this._TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
         this._TableLayoutPanel.Size = new System.Drawing.Size(284, 262);
         this._TableLayoutPanel.TabIndex = 8;

         // _AddWorkOrderButton
         // 
         this._AddWorkOrderButton.AutoSize = true;
         this._AddWorkOrderButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this._AddWorkOrderButton.Location = new System.Drawing.Point(3, 3);
         this._AddWorkOrderButton.MinimumSize = new System.Drawing.Size(0, 60);
         this._AddWorkOrderButton.Name = "_AddWorkOrderButton";
         this._AddWorkOrderButton.Padding = new System.Windows.Forms.Padding(2);
         this._AddWorkOrderButton.Size = new System.Drawing.Size(114, 60);
         this._AddWorkOrderButton.TabIndex = 4;
         this._AddWorkOrderButton.Text = "Add Work Order";
         this._AddWorkOrderButton.TextImageRelation = ((System.Windows.Forms.TextImageRelation)((System.Windows.Forms.TextImageRelation.ImageBeforeText | System.Windows.Forms.TextImageRelation.Overlay)));
         this._AddWorkOrderButton.UseVisualStyleBackColor = true;
         this._AddWorkOrderButton.Click += new System.EventHandler(this._AddWorkOrderButton_Click);
         // 
         // _SmartPropertyGrid
         // 
         this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this._SmartPropertyGrid.CommentsHeight = 35;
         this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
         this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
         this._SmartPropertyGrid.LabelColumnWidthRatio = 0.33;
         this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
         this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
         this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
         this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
         this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
         this._SmartPropertyGrid.Size = new System.Drawing.Size(278, 190);
         this._SmartPropertyGrid.TabIndex = 3;
         this._SmartPropertyGrid.Text = "smartPropertyGrid1";
         this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.EnableForPropLabelAndValue;
         this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
         this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);        
         // 
         // WorkOrderListForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(284, 262);
         this.Controls.Add(this._TableLayoutPanel);         
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "WorkOrderListForm";
         this.Text = "Work Orders";
         this.Load += new System.EventHandler(this.WorkOrderListForm_Load);
         this._TableLayoutPanel.ResumeLayout(false);
         this._TableLayoutPanel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
         this.ResumeLayout(false);
      }

      /// <summary>
      /// Never assigned by InitializeComponent; Dispose checks it for null.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private TableLayoutPanel _TableLayoutPanel;
      private System.Windows.Forms.Button _AddWorkOrderButton;
      /// <summary>
      /// Filled by PopulateData and cleared at the start of each rebuild.
      /// </summary>
      private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
      #endregion

      #endregion

      #endregion
   }
}
