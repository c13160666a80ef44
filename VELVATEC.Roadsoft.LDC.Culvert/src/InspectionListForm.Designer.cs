using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Roadsoft.Culvert.Shared;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;
using DALRINOR.Common.Extensions.PCL;
using System.Diagnostics;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.LDC.Culvert
{

	/// <summary>
	/// This Inspection list is the only one including smart inspection property grid
	/// </summary>
	internal class InspectionListForm : RSLDCBaseDockableForm
	{
        #region Private Variables

        /// <summary>
        /// The culvert manager object from the parent.
        /// </summary>
        private CulvertDataManager _CulvertDataManager;

        // List of inspections associated with selected culvert
        IEnumerable<Inspection> _Inspections;

        #endregion

        #region Public Constructor

        /// <summary>
        /// Create new instance of the <see cref="InspectionListForm"/> class.
        /// </summary>
        /// <param name="culvertDataManager">The Culvert Data Manager object.</param>
        public InspectionListForm(CulvertDataManager culvertDataManager)
            : base()
        {
            InitializeComponent();

            _AddInspectionButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;

            //Style, set events
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
            _SmartPropertyGrid.PropertyButtonClicked += _SmartPropertyGrid_PropertyButtonClicked;

            _CulvertDataManager = culvertDataManager;
            PopulateData();
        }

        #endregion

        #region Adding and Deleting Inspection
        /// <summary>
        /// Add new Inspection via inspection model and reset grid
        /// </summary>
        /// <param name="sender">WInform sender object.</param>
        /// <param name="e">Event data.</param>
        private void _AddInspectionButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CulvertDataManager.CurrentCulvert == null) { return; }

                if (_CulvertDataManager.CurrentCulvert.MaterialType == MaterialType.Undefined || _CulvertDataManager.CurrentCulvert.MaterialType == MaterialType.Other)
                {
                    System.Windows.Forms.MessageBox.Show(this, "Cannot add an inspection for a culvert with undefined Material.", "Add Inspection", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                // Add new inspection  if we get OK back
                // Only one new inspection allowed at a time, so user should be locked out from adding 
                // new inspections for this culvert until this is saved
                if (DALRINOR.Roadsoft.Culvert.Shared.InspectionAddEditForm.AddInspection(_CulvertDataManager.CurrentCulvert, _CulvertDataManager.LDCManager.Settings.WorkCrew, true))
                {
                    PopulateData();
                }                
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        /// <summary>
        ///  Culvert selection changed, update inspection list
        /// </summary>
        /// <param name="sender">WInform sender object.</param>
        /// <param name="e">Event data.</param>
        private void _CulvertDataManager_CulvertSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        /// <summary>
        /// The form is loading.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event data.</param>
        private void Form_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();

                //Events
                _CulvertDataManager.CulvertSelectionChanged += new EventHandler(_CulvertDataManager_CulvertSelectionChanged);
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }
        #endregion
        #region Editing and Viewing Inspection

        /// <summary>
        /// Make it pretty and make the button say "Edit" instead of the 
        /// longer default
        /// </summary>
        /// <param name="sender">WInform sender object.</param>
        /// <param name="e">Event data.</param>
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, VisualHint.SmartPropertyGrid.InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is VisualHint.SmartPropertyGrid.PropInPlaceButton)
                {
                    (e.InPlaceCtrl as VisualHint.SmartPropertyGrid.PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }
 
        /// <summary>
        /// Edit button clicked a property in the grid, launch Inspection edit form.  
        /// </summary>
        /// <param name="sender">WInform sender object.</param>
        /// <param name="e">Event data.</param>
        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs e)
        {
            try
            {
                if (_CulvertDataManager.CurrentCulvert.MaterialType == MaterialType.Undefined
                    || _CulvertDataManager.CurrentCulvert.MaterialType == MaterialType.Other)
                {
                    //can't edit an inspection without a valid material type
                    System.Windows.Forms.MessageBox.Show(this, "Cannot edit an inspection for a culvert with undefined/other Material.", "Edit Inspection", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                // Button appears in the same row as the property label for Inspection Date property so inspectionID is here
                int inspectionID = e.PropertyEnum.Property.Id;
                Inspection tmpInspection = _Inspections.First(i => i.ID == inspectionID);

                // Edit inspection  if we get OK back
                if (DALRINOR.Roadsoft.Culvert.Shared.InspectionAddEditForm.EditInspection(_CulvertDataManager.CurrentCulvert, tmpInspection, true))
                {
                    PopulateData();
                }                
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }
        /// <summary>
        /// Delete inspection clicked from property grid , confirm then do it.  
        /// </summary>
        /// <param name="sender">WInform sender object.</param>
        /// <param name="e">Event data.</param>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (System.Windows.Forms.MessageBox.Show("Delete Inspection?", "Delete", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes) { return; }

                // Delete clicked in same row as inspection Date , InspectionID is the id for this property for this row
                int inspectionID = e.PropertyEnum.Property.Id;
                Inspection tmpInspection = _Inspections.First(i => i.ID == inspectionID);
                tmpInspection.Delete();
                PopulateData();
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }

        }

        #endregion
        #region Smart PropertyGrid

        /// <summary>
        /// Populate {_SmartPropertyGrid} grid with Inspection Akas
        /// 
        /// Format:
        ///  Category = Inspection Date
        ///  Row = Delete Inspection
        ///  Row = Inspector | button
        ///  Row = Culvert Barrel IR | button
        ///  Row = Vicinity and Appurtenant Structures IR | button
        ///  Row = Memo
        /// </summary>
        public void PopulateData()
        {
            // Disable add button if we have no culvert
            _AddInspectionButton.Enabled = false;
            _SmartPropertyGrid.Clear();

            if (_CulvertDataManager.CurrentCulvert == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Culvert Selected");
                return;
            }

            //culvert selected, can add inspections
            _AddInspectionButton.Enabled = true;

            int cul_loc_id = _CulvertDataManager.CurrentCulvert.ID; 
            _Inspections = Inspection.GetInspections(cul_loc_id);
            
            if (!_Inspections.Any())
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No inspection items entered");
                return;
            }

            foreach (Inspection tmpInspection in _Inspections)
            {
                string propertyName = string.Empty;
                
                propertyName = "InspectionDate";
                VisualHint.SmartPropertyGrid.PropertyEnumerator pe = _SmartPropertyGrid.AppendRootCategory(tmpInspection.ID, tmpInspection.InspectionDate.ToShortDateString());
                pe.Property.Comment = Utilities.GetDescriptionAttribute(tmpInspection, propertyName);

                if (tmpInspection.IsNew)
                {
                    this._SmartPropertyGrid.AppendHyperLinkProperty(pe, tmpInspection.ID, "Delete Inspection...", "");
                }

                // properties
                propertyName = "Inspector";
                VisualHint.SmartPropertyGrid.PropertyEnumerator childPe = _SmartPropertyGrid.AppendProperty(pe, tmpInspection.ID, Utilities.GetDisplayAttribute(tmpInspection, propertyName), tmpInspection, propertyName, Utilities.GetDescriptionAttribute(tmpInspection, propertyName));
                if (!tmpInspection.IsNew) { childPe.SetPropertyReadOnly(); }
                if (tmpInspection.IsNew) { childPe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }


                propertyName = "CulvertBarrel";
                childPe = _SmartPropertyGrid.AppendProperty(pe, tmpInspection.ID, Utilities.GetDisplayAttribute(tmpInspection, propertyName), tmpInspection, propertyName, Utilities.GetDescriptionAttribute(tmpInspection, propertyName));
                if (!tmpInspection.IsNew) { childPe.SetPropertyReadOnly(); }
                if (tmpInspection.IsNew) { childPe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }

                propertyName = "VicinityAndAppurtenantStructures";
                childPe = _SmartPropertyGrid.AppendProperty(pe, tmpInspection.ID, Utilities.GetDisplayAttribute(tmpInspection, propertyName), tmpInspection, propertyName, Utilities.GetDescriptionAttribute(tmpInspection, propertyName));
                if (!tmpInspection.IsNew) { childPe.SetPropertyReadOnly(); }
                if (tmpInspection.IsNew) { childPe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }

                propertyName = "Memo";
                childPe = _SmartPropertyGrid.AppendProperty(pe, tmpInspection.ID, Utilities.GetDisplayAttribute(tmpInspection, propertyName), tmpInspection, propertyName, Utilities.GetDescriptionAttribute(tmpInspection, propertyName));
                if (!tmpInspection.IsNew) { childPe.SetPropertyReadOnly(); }
                if (tmpInspection.IsNew) { childPe.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }

                //Make memo multiline so long entries fit and layout is better
                if (!tmpInspection.Memo.IsNullOrEmpty())
                {
                    childPe.Property.Look = new VisualHint.SmartPropertyGrid.PropertyMultilineEditLook();
                    childPe.Property.HeightMultiplier = 3;
                }

                _SmartPropertyGrid.ExpandProperty(pe, tmpInspection.IsNew);
            }
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// You saw me, please forget me.
        /// </summary>
        private void ClearSmartPropertyGrid()
        {
            _SmartPropertyGrid.Clear();
            _SmartPropertyGrid.AppendRootCategory(0, "No Inspections Found");
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Releases the unmanaged resources used by the
        /// <see cref="T:System.Windows.Forms.UserControl"/> and optionally releases
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }

                try 
                { 
                    if (_CulvertDataManager != null)
                    {
                        _CulvertDataManager.CulvertSelectionChanged -= new EventHandler(_CulvertDataManager_CulvertSelectionChanged);
                    }
                }
                catch (Exception e) 
                { 
                    Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") Unhooking _CulvertDataManager events: " + e.ToString(), typeof(MaintenanceForm).Name); 
                }

            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._AddInspectionButton = new System.Windows.Forms.Button();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._AddInspectionButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(234, 462);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _AddInspectionButton
            // 
            this._AddInspectionButton.AutoSize = true;
            this._AddInspectionButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddInspectionButton.Location = new System.Drawing.Point(3, 3);
            this._AddInspectionButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddInspectionButton.Name = "_AddInspectionButton";
            this._AddInspectionButton.Padding = new System.Windows.Forms.Padding(3);
            this._AddInspectionButton.Size = new System.Drawing.Size(110, 60);
            this._AddInspectionButton.TabIndex = 0;
            this._AddInspectionButton.Text = "Add Inspection";
            this._AddInspectionButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddInspectionButton.UseVisualStyleBackColor = true;
            this._AddInspectionButton.Click += new System.EventHandler(this._AddInspectionButton_Click);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(228, 390);
            this._SmartPropertyGrid.TabIndex = 1;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // InspectionListForm
            // 
            this.AutoHidePortion = 0.999999999D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(234, 462);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Icon = global::VELVATEC.Roadsoft.LDC.Culvert.Properties.Resources.inspection_icon;
            this.Name = "InspectionListForm";
            this.TabText = "Inspections";
            this.Text = "Inspections";
            this.Load += new System.EventHandler(this.Form_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button _AddInspectionButton;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
    }
}
