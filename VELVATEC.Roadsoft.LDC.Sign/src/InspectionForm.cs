/*
 * Shows the inspections of the support currently selected in the sign data manager as categories
 * in a property grid, with a button that adds or edits today's inspection. PopulateData clears the
 * grid, reloads the support's inspections from Inspection.GetInspections and calls
 * PopulateInspectionGridItem for each one. That same pass notes any inspection dated today, which
 * turns the button into an edit button. The grid is rebuilt when the selected support changes,
 * when an inspection changes, or after an ActivityForm dialog closes. Grid button clicks reopen an
 * inspection for editing, and hyperlink clicks delete it and update the support's inspection
 * status on the map or in the on-the-move form.
 */
#region Using directives


using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VisualHint.SmartPropertyGrid;


#endregion

namespace VELVATEC.Roadsoft.LDC.Sign
{
    internal class InspectionForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Source of the current support, the work-crew settings and the map viewer, and of the
        /// change events that trigger a refresh.
        /// </summary>
        private SignDataManager _SignDataManager;
        /// <summary>
        /// Inspections loaded by the latest PopulateData; the delete handler looks up the clicked
        /// ID here, so it must match what the grid shows.
        /// </summary>
        private IEnumerable<Inspection> _Inspections;

        /// <summary>
        /// ID of an inspection dated today, or 0 when there is none; PopulateData resets it and
        /// PopulateInspectionGridItem sets it, and the add button uses it to choose between add and
        /// edit.
        /// </summary>
        private int _InspectionIDEnteredToday;
        /// <summary>
        /// Cached on the first delete by searching the open forms by name; stays null while no such
        /// form is open.
        /// </summary>
        private InspectionOnTheMoveForm _InspectionOnTheMove;

        private System.ComponentModel.IContainer components;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private Button _AddInspectionButton;
        private TableLayoutPanel _RootTableLayoutPanel;

        /// <summary>
        /// Creates a Inspection Form (Smart Property Grid) for Inspections
        /// </summary>
        public InspectionForm(SignDataManager signDataManager)
        {
            InitializeComponent();
            _AddInspectionButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            // Only the manager is stored here; its events are subscribed and the grid first filled
            // in the Load handler.
            _SignDataManager = signDataManager;
        }

        /// <summary>
        /// Adds Inspection.
        /// </summary>
        private void _AddInspectionButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With no support selected there is nothing to attach an inspection to;
                // PopulateData also disables the button in that case.
                if (_SignDataManager.CurrentSupport == null)
                    return;

                var supportDetails = new SupportDetails(_SignDataManager.CurrentSupport.ID);
                DialogResult? result;

                // A zero ID means nothing was recorded today, so an add dialog opens; otherwise
                // today's inspection is reopened for editing instead of a second one being created
                // from this button.
                if (this._InspectionIDEnteredToday == 0)
                {
                    using (ActivityForm activityForm = new ActivityForm(ActivityFormLoad.Add, supportDetails, this._SignDataManager.LDCManager.Settings.WorkCrew))
                    {
                        result = activityForm.ShowDialog(this);
                    }
                }
                else
                {
                    using (ActivityForm activityForm = new ActivityForm(ActivityFormLoad.Edit, supportDetails, this._InspectionIDEnteredToday, this._SignDataManager.LDCManager.Settings.WorkCrew))
                    {
                        result = activityForm.ShowDialog(this);
                    }
                }

                // Any result other than Cancel marks the support inspected in three places: the
                // in-memory support, the map shape's inspection field, and the redrawn map.
                if (result != DialogResult.Cancel)
                {
                    _SignDataManager.CurrentSupport.InspectionStatus = SignStatus.On;
                    _SignDataManager.UpdateShapeInspectionField(supportDetails.ID.ToSafeString(), SignStatus.On);
                    _SignDataManager.LDCManager.MainMapViewer.Update();
                }

                // The grid is rebuilt even after Cancel, so its rows and the button's add or edit
                // state follow the stored data.
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Loads the Inspection Form.
        /// </summary>
        private void InspectionForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Grid handlers are subscribed here and not removed in Dispose; only the two data
                // manager handlers are removed there.
                _SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
                _SmartPropertyGrid.PropertyButtonClicked += _SmartPropertyGrid_PropertyButtonClicked;
                _SignDataManager.SupportSelectionChanged += _SignDataManager_SupportSelectionChanged;
                _SignDataManager.InspectionChanged += _SignDataManager_InspectionChanged;
                // First fill of the grid once the handlers are in place.
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void InspectionForm_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the label column width whenever the pointer enters the form.
                _SmartPropertyGrid.AdjustLabelColumn();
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
                // A new support selection replaces every category in the grid.
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataManager_InspectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Any inspection change reloads all inspections of the current support, not just
                // the changed one.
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
                // Every in-place button the grid shows gets the caption "Edit". Those buttons come
                // from the "button" feel, which PopulateInspectionGridItem sets only on properties
                // of new inspections.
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
        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {

            try
            {
                // The clicked property's Id is an inspection ID, because
                // PopulateInspectionGridItem appends every value property with inspection.ID, sign
                // rows included.
                var supportDetails = new SupportDetails(_SignDataManager.CurrentSupport.ID);

                using (ActivityForm activityFom = new ActivityForm(ActivityFormLoad.Edit, supportDetails, e.PropertyEnum.Property.Id, this._SignDataManager.LDCManager.Settings.WorkCrew))
                {
                    // The dialog result is ignored; the grid is refreshed afterwards either way.
                    activityFom.ShowDialog(this);
                }

                PopulateData();

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the inspection untouched.
                if (MessageBox.Show("Delete Inspection?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;

                var inspectionID = e.PropertyEnum.Property.Id;
                // First needs the ID in the list from the last PopulateData; if it is missing, the
                // exception reaches the catch below and is displayed.
                var inspection = this._Inspections.First(insp => insp.ID == inspectionID);
                // The support ID is read before Delete so it can still be used for the status
                // updates below.
                int supportId = inspection.SupportID;
                inspection.Delete();
               
                // look through the open forms to see if the "Collect Data On The Move" window exists.
                if (this._InspectionOnTheMove == null)
                {
                    // If several open forms carry this name, the last one enumerated is kept.
                    foreach (Form openForm in Application.OpenForms)
                    {
                        if (openForm.Name.Equals("InspectionOnTheMoveForm"))
                        {
                            this._InspectionOnTheMove = (InspectionOnTheMoveForm)openForm;
                        }
                    }
                }

                // if this is "Inspection on the Move" Mode and we are currently collecting, just remove it from the temp list because it never was added to the database.
                if (this._InspectionOnTheMove != null && this._InspectionOnTheMove.IsCollecting)
                {
                    // While collecting on the move, the support is only removed from that form's
                    // own list and the map status is left as it is.
                    this._InspectionOnTheMove.RemoveInspection(supportId);
                }
                else
                {
                    // otherwise set the status to "not inspected".
                    this._SignDataManager.CurrentSupport.InspectionStatus = SignStatus.NotInspected;
                    // The map shape is found by the deleted inspection's support ID, while the
                    // in-memory status change goes to the current support.
                    this._SignDataManager.UpdateShapeInspectionField(supportId.ToSafeString(), SignStatus.NotInspected);
                    this._SignDataManager.LDCManager.MainMapViewer.Update();
                }

                PopulateData();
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
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        /// <summary>
        /// PopulateData
        /// </summary>
        public void PopulateData()
        {
            // Resets the button caption, the today marker and the grid before the rebuild, so
            // nothing from the previous support carries over.
            _AddInspectionButton.Text = "Add Inspection";
            _InspectionIDEnteredToday = 0;
            _SmartPropertyGrid.Clear();
            // The button stays disabled unless a support is selected.
            _AddInspectionButton.Enabled = false;
            if (this._SignDataManager.CurrentSupport == null)
                _SmartPropertyGrid.AppendRootCategory(0, "No Inspections Found");
            else
            {
                _AddInspectionButton.Enabled = true;
                int supportID = this._SignDataManager.CurrentSupport.ID;
                // Queried again on every refresh, so the grid follows the stored data.
                _Inspections = Inspection.GetInspections(supportID);

                // A support with no inspections gets a single placeholder category.
                if (_Inspections.Count() <= 0)
                    _SmartPropertyGrid.AppendRootCategory(0, "No Inspections Found");
                else
                {
                    foreach (Inspection inspection in _Inspections)
                        PopulateInspectionGridItem(inspection);

                }
            }
            // After auto-sizing, a label column wider than half the grid is set to 0.4. For
            // example 0.6 becomes 0.4, while 0.45 stays as it is.
            _SmartPropertyGrid.AdjustLabelColumn();
            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
            {
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;
            }

        }

        /// <summary>
        /// Populate Inspection Smart Property Grid Item
        /// </summary>
        private void PopulateInspectionGridItem(Inspection inspection)
        {
            PropertyEnumerator propEnumerator = null;

            int inspecstionId = inspection.ID;
            // The root category uses the inspection ID as its id and the short date as its label.
            var rootCategory = _SmartPropertyGrid.AppendRootCategory(inspection.ID, inspection.Date.ToShortDateString());

            #region Inspection

            // Comparing short date strings compares only the calendar day. If several inspections
            // fall on today, the last one enumerated sets the marker.
            if (inspection.Date.ToShortDateString() == System.DateTime.Today.ToShortDateString())//keeping track of an inspecation for today if it exists
            {
                _InspectionIDEnteredToday = inspecstionId;
                _AddInspectionButton.Text = "Edit Inspection";
            }

            if (inspection.IsNew)
            {
                // Only new inspections get a delete link, whose click is handled by
                // _SmartPropertyGrid_HyperLinkPropertyClicked.
                propEnumerator = _SmartPropertyGrid.AppendHyperLinkProperty(rootCategory, inspection.ID, "Delete Inspection...", "");
            }


            // Shows the enum name, " - " and the priority, for example "Name - 2". For a value
            // with no enum name, Enum.GetName returns null and the text is just " - 2".
            propEnumerator = _SmartPropertyGrid.AppendManagedProperty(rootCategory, inspection.ID, "Obstruction/Priority", typeof(string), Enum.GetName(typeof(Obstruction), inspection.Obstruction) + " - " + inspection.ObstructionPriority.ToString(), "");

            // New inspections get an edit button that raises PropertyButtonClicked; older ones
            // become read-only. The same choice is repeated for each row below.
            if (inspection.IsNew)
                propEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                propEnumerator.SetPropertyReadOnly();
            

            // This row is bound to the inspection's Inspectors property rather than to a copied
            // string value.
            propEnumerator = _SmartPropertyGrid.AppendProperty(rootCategory, inspection.ID, "Inspectors", inspection, "Inspectors", "");
            if (inspection.IsNew)
                propEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                propEnumerator.SetPropertyReadOnly();


            propEnumerator = _SmartPropertyGrid.AppendProperty(rootCategory, inspection.ID, "Nighttime Insp.", inspection, "IsNightInspection", "");
            // Replaces the displayed boolean values with "Yes" and "No".
            propEnumerator.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            if (inspection.IsNew)
                propEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                propEnumerator.SetPropertyReadOnly();



            propEnumerator = _SmartPropertyGrid.AppendManagedProperty(rootCategory, inspection.ID, "Memo", typeof(string), inspection.Memo.ToString(), "");
            if (inspection.IsNew)
                propEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
            {
                propEnumerator.SetPropertyReadOnly();
                // A read-only memo that is not blank is shown multiline at three times the normal
                // row height.
                if (!string.IsNullOrWhiteSpace(inspection.Memo))
                {
                    propEnumerator.Property.Look = new PropertyMultilineEditLook();
                    propEnumerator.Property.HeightMultiplier = 3;
                }
            }


            #endregion

            #region Support

            // The Support sub-category becomes the parent of the next row, so that row nests under
            // it.
            propEnumerator = _SmartPropertyGrid.AppendSubCategory(rootCategory, inspection.ID, "Support");

            propEnumerator = _SmartPropertyGrid.AppendManagedProperty(propEnumerator, inspection.ID, "Condition/Priority", typeof(string), Enum.GetName(typeof(Condition), inspection.SupportCondition) + " - " + inspection.SupportPriority.ToString(), "");

            if (inspection.IsNew)
                propEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            else
                propEnumerator.SetPropertyReadOnly();


            #endregion


            #region Sign Condition

            foreach (var signCondition in inspection.SignConditions)
            {
                // The sub-category id is the sign ID, but the row under it uses the inspection ID,
                // so its button opens the whole inspection.
                propEnumerator = _SmartPropertyGrid.AppendSubCategory(rootCategory, signCondition.SignID, "Sign : " + signCondition.MUTCD.ToString());

                propEnumerator = _SmartPropertyGrid.AppendManagedProperty(propEnumerator, inspection.ID, "Condition/Priority", typeof(string), Enum.GetName(typeof(Condition), signCondition.Condition) + " - " + signCondition.Priority.ToString(), "");

                if (inspection.IsNew)
                    propEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                else
                    propEnumerator.SetPropertyReadOnly();

            }

            #endregion


            // Inspections that are not new are passed to ExpandProperty with false; new ones keep
            // their default expansion.
            if (!inspection.IsNew)
                _SmartPropertyGrid.ExpandProperty(rootCategory, false);

        }


        /// <summary>
        /// Unsubscribes from the data manager so that it no longer calls into a disposed form.
        /// Errors while unsubscribing are only traced, so base.Dispose still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }

                try
                {
                    if (_SignDataManager != null)
                    {
                        _SignDataManager.SupportSelectionChanged -= _SignDataManager_SupportSelectionChanged;
                        _SignDataManager.InspectionChanged -= _SignDataManager_InspectionChanged;
                    }

                }
                catch (Exception innerException)
                {
                    // not actionable - swallow.
                    System.Diagnostics.Trace.WriteLine($"Swallowed exception ({innerException.GetType().Name}) Unhooking _SignDataManager events: {innerException}", GetType().Name);
                }

            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the button sits on an auto-sized top row and the grid fills the rest.
        /// It also wires the grid's hyperlink and mouse-enter handlers and the form's Load and
        /// MouseEnter handlers. HideOnClose and the hidden close button keep the docked pane from
        /// being closed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._AddInspectionButton = new Button();
            this._RootTableLayoutPanel = new TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RootTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = DockStyle.Fill;
            this._SmartPropertyGrid.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.33;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(272, 141);
            this._SmartPropertyGrid.TabIndex = 0;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // _AddInspectionButton
            // 
            this._AddInspectionButton.AutoSize = true;
            this._AddInspectionButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._AddInspectionButton.Location = new System.Drawing.Point(3, 3);
            this._AddInspectionButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddInspectionButton.Name = "_AddInspectionButton";
            this._AddInspectionButton.Padding = new Padding(2);
            this._AddInspectionButton.Size = new System.Drawing.Size(108, 60);
            this._AddInspectionButton.TabIndex = 1;
            this._AddInspectionButton.Text = "Add Inspection";
            this._AddInspectionButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._AddInspectionButton.UseVisualStyleBackColor = true;
            this._AddInspectionButton.Click += new EventHandler(this._AddInspectionButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._AddInspectionButton, 0, 0);
            this._RootTableLayoutPanel.Dock = DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(278, 213);
            this._RootTableLayoutPanel.TabIndex = 2;
            // 
            // InspectionForm
            // 
            this.AutoHidePortion = 0.99;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 213);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InspectionForm";
            this.TabText = "Inspections";
            this.Text = "Inspections";
            this.Load += new EventHandler(this.InspectionForm_Load);
            this.MouseEnter += new EventHandler(this.InspectionForm_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
