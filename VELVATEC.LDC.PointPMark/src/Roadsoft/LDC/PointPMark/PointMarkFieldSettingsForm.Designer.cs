using System;
using System.Windows.Forms;
using System.Drawing;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    class PointMarkFieldSettingsForm : RSLDCBaseDockableForm
    {
        private LDCManager _LDCManager;

        public PointMarkFieldSettingsForm(LDCManager ldcManager)
        {
            this.InitializeComponent();

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            _LDCManager = ldcManager;

            this.PopulatePtMarkGrid();
        }

        /// <summary>
        /// Populate the PointMarkGrid
        /// </summary>
        public void PopulatePtMarkGrid()
        {
            PropertyEnumerator dummyEnumerator;
            PropertyEnumerator dummyProperty;

            _SmartPropertyGrid.Clear();

            dummyEnumerator = _SmartPropertyGrid.AppendRootCategory(0, @"Point Marking Identification");

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"City/Twp", _LDCManager.Settings.PointMarkFields, @"CityTwp", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Description", _LDCManager.Settings.PointMarkFields, @"Description", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Project ID", _LDCManager.Settings.PointMarkFields, @"ProjectID", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Date Applied", _LDCManager.Settings.PointMarkFields, @"DateApplied", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyEnumerator = _SmartPropertyGrid.AppendRootCategory(0, @"Point Marking Physical Location");

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Milepoint", _LDCManager.Settings.PointMarkFields, @"Milepoint", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Referenced Int.", _LDCManager.Settings.PointMarkFields, @"Intersection", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Referenced Dist.", _LDCManager.Settings.PointMarkFields, @"RefDist", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Actual Referenced Dist.", _LDCManager.Settings.PointMarkFields, @"UserRefDist", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"GPS Coordinates", _LDCManager.Settings.PointMarkFields, @"GPSInformation", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Lateral Offset", _LDCManager.Settings.PointMarkFields, @"LateralOffset", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Offset Measured From", _LDCManager.Settings.PointMarkFields, @"OffsetSide", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Lane Direction", _LDCManager.Settings.PointMarkFields, @"LaneDirection", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });
                 
            dummyEnumerator = _SmartPropertyGrid.AppendRootCategory(0, @"Point Marking Physical Characteristics");

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Marking Type", _LDCManager.Settings.PointMarkFields, @"MarkType", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Material", _LDCManager.Settings.PointMarkFields, @"Material", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Material Thickness", _LDCManager.Settings.PointMarkFields, @"MaterialThickness", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Color", _LDCManager.Settings.PointMarkFields, @"Color", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Length", _LDCManager.Settings.PointMarkFields, @"Length", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Width", _LDCManager.Settings.PointMarkFields, @"Width", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Recessed", _LDCManager.Settings.PointMarkFields, @"Recessed", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(dummyEnumerator, 0, @"Black Contrast", _LDCManager.Settings.PointMarkFields, @"BlackContrast", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            var cat2 = _SmartPropertyGrid.AppendSubCategory(dummyEnumerator, 0, "Scheduled Replacement/Inspection Year");

            dummyProperty = _SmartPropertyGrid.AppendProperty(cat2, 0, @"Year to be Replaced", _LDCManager.Settings.PointMarkFields, @"ScheduledReplacementYear", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(cat2, 0, @"Condition", _LDCManager.Settings.PointMarkFields, @"Condition", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            dummyProperty = _SmartPropertyGrid.AppendProperty(cat2, 0, @"Inspection Date", _LDCManager.Settings.PointMarkFields, @"InspectionDate", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            cat2 = _SmartPropertyGrid.AppendSubCategory(dummyEnumerator, 0, "Miscellaneous");

            dummyProperty = _SmartPropertyGrid.AppendProperty(cat2, 0, @"Memo", _LDCManager.Settings.PointMarkFields, @"Memo", @"");
            dummyProperty.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel(@"checkbox");
            dummyProperty.Property.Value.Look = new PropertyCheckboxLook();
            dummyProperty.Property.Value.ResetDisplayedValues(new string[] { @"Visible", @"Hidden" });

            this._SmartPropertyGrid.AdjustLabelColumn();

            this._SmartPropertyGrid.Refresh();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Components

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._RooTTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _RooTTableLayoutPanel
            // 
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 2;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(305, 469);
            this._RooTTableLayoutPanel.TabIndex = 30;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Enter;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(299, 463);
            this._SmartPropertyGrid.TabIndex = 22;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.Label_Value;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.CommentWindow_Label;
            // 
            // PointMarkFieldSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 469);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PointMarkFieldSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Field Visibility";
            this.Tag = "";
            this.Text = "Field Visibility";
            this._RooTTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Designer Variables
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _RooTTableLayoutPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        #endregion
    }
}
