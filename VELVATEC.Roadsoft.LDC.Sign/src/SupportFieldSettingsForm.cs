/*
 * Shows a dockable panel titled Field Visibility where the user switches individual support fields
 * between Visible and Hidden. The constructor builds the controls, styles the grid, stores the
 * LDCManager and then fills the grid. PopulateSupportGrid binds each row to a named property of
 * the manager's Settings.SupportFields object, so that object is the state the panel edits. Rows
 * sit under two root categories, Support Location and Support Information, and each row uses the
 * same checkbox feel, checkbox look and pair of display labels.
 */
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Properties;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// InitializeComponent turns off the close button and control box, so the panel can't be
    /// dismissed from its own frame.
    /// </summary>
    internal class SupportFieldSettingsForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Supplies Settings.SupportFields, the object every grid row is bound to; set once in the
        /// constructor and read again on each PopulateSupportGrid call.
        /// </summary>
        private LDCManager _LDCManager;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds both categories of checkbox rows; created in InitializeComponent and refilled from
        /// scratch by PopulateSupportGrid.
        /// </summary>
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.TableLayoutPanel _RooTTableLayoutPanel;

        public SupportFieldSettingsForm(LDCManager ldcManager)
        {
            // Must run first because it creates _SmartPropertyGrid, which the next line styles.
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            // Stored before PopulateSupportGrid because that method reads _LDCManager.Settings for
            // every row; swapping these two lines would dereference a null manager.
            _LDCManager = ldcManager;
            PopulateSupportGrid();
        }

        /// <summary>
        /// Rebuilds the whole grid from the current SupportFields object. It is public and starts
        /// with Clear, so a second call replaces the rows instead of appending another copy of both
        /// categories.
        /// </summary>
        public void PopulateSupportGrid()
        {
            _SmartPropertyGrid.Clear();
            // pe is the parent for the rows that follow; it is reassigned at the second
            // AppendRootCategory, so each row lands under whichever category was created last.
            PropertyEnumerator pe = _SmartPropertyGrid.AppendRootCategory(0, "Support Location");
            // The fifth argument names the SupportFields property as a string, which is only
            // resolved at run time, so renaming that property without updating the string here is
            // not caught by the compiler.
            PropertyEnumerator support = _SmartPropertyGrid.AppendProperty(pe, 0, "City/Twp", _LDCManager.Settings.SupportFields, "CityTwp", "");
            // Every row repeats these three steps: the registered checkbox feel for editing, a
            // checkbox look for drawing, and Visible/Hidden as the two displayed labels in place
            // of the raw values.
            support.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            support.Property.Value.Look = new PropertyCheckboxLook();
            support.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator referenceIntersection = _SmartPropertyGrid.AppendProperty(pe, 0, "Reference Intersection", _LDCManager.Settings.SupportFields, "IntersectionName", "");
            referenceIntersection.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            referenceIntersection.Property.Value.Look = new PropertyCheckboxLook();
            referenceIntersection.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator referenceDistance = _SmartPropertyGrid.AppendProperty(pe, 0, "Reference Distance", _LDCManager.Settings.SupportFields, "ReferenceDistance", "");
            referenceDistance.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            referenceDistance.Property.Value.Look = new PropertyCheckboxLook();
            referenceDistance.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator milepoint = _SmartPropertyGrid.AppendProperty(pe, 0, "Milepoint", _LDCManager.Settings.SupportFields, "Milepoint", "");
            milepoint.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            milepoint.Property.Value.Look = new PropertyCheckboxLook();
            milepoint.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator sideOfStreet = _SmartPropertyGrid.AppendProperty(pe, 0, "Side of St.", _LDCManager.Settings.SupportFields, "SideOfStreet", "");
            sideOfStreet.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            sideOfStreet.Property.Value.Look = new PropertyCheckboxLook();
            sideOfStreet.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator latOffset = _SmartPropertyGrid.AppendProperty(pe, 0, "Lateral Offset", _LDCManager.Settings.SupportFields, "LatOffset", "");
            latOffset.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            latOffset.Property.Value.Look = new PropertyCheckboxLook();
            latOffset.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator gps = _SmartPropertyGrid.AppendProperty(pe, 0, "GPS Information", _LDCManager.Settings.SupportFields, "GPSInformation", "");
            gps.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            gps.Property.Value.Look = new PropertyCheckboxLook();
            gps.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            // Second category; the rows from Description down to Memo are appended to it with the
            // same three-step checkbox setup.
            pe = _SmartPropertyGrid.AppendRootCategory(0, "Support Information");
            PropertyEnumerator description = _SmartPropertyGrid.AppendProperty(pe, 0, "Description", _LDCManager.Settings.SupportFields, "Description", "");
            description.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            description.Property.Value.Look = new PropertyCheckboxLook();
            description.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator size = _SmartPropertyGrid.AppendProperty(pe, 0, "Size", _LDCManager.Settings.SupportFields, "Size", "");
            size.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            size.Property.Value.Look = new PropertyCheckboxLook();
            size.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator length = _SmartPropertyGrid.AppendProperty(pe, 0, "Length", _LDCManager.Settings.SupportFields, "Length", "");
            length.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            length.Property.Value.Look = new PropertyCheckboxLook();
            length.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator numLegs = _SmartPropertyGrid.AppendProperty(pe, 0, "Number of Legs", _LDCManager.Settings.SupportFields, "NumberOfLegs", "");
            numLegs.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            numLegs.Property.Value.Look = new PropertyCheckboxLook();
            numLegs.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator material = _SmartPropertyGrid.AppendProperty(pe, 0, "Material", _LDCManager.Settings.SupportFields, "Material", "");
            material.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            material.Property.Value.Look = new PropertyCheckboxLook();
            material.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator baseType = _SmartPropertyGrid.AppendProperty(pe, 0, "Base Type", _LDCManager.Settings.SupportFields, "BaseType", "");
            baseType.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            baseType.Property.Value.Look = new PropertyCheckboxLook();
            baseType.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator localeType = _SmartPropertyGrid.AppendProperty(pe, 0, "Locale Type", _LDCManager.Settings.SupportFields, "LocaleType", "");
            localeType.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            localeType.Property.Value.Look = new PropertyCheckboxLook();
            localeType.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator payCode = _SmartPropertyGrid.AppendProperty(pe, 0, "Pay Item Code", _LDCManager.Settings.SupportFields, "PayCode", "");
            payCode.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            payCode.Property.Value.Look = new PropertyCheckboxLook();
            payCode.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator logJobNumber = _SmartPropertyGrid.AppendProperty(pe, 0, "Log Job Number", _LDCManager.Settings.SupportFields, "LogJobNumber", "");
            logJobNumber.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            logJobNumber.Property.Value.Look = new PropertyCheckboxLook();
            logJobNumber.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator status = _SmartPropertyGrid.AppendProperty(pe, 0, "Status", _LDCManager.Settings.SupportFields, "Status", "");
            status.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            status.Property.Value.Look = new PropertyCheckboxLook();
            status.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });
            PropertyEnumerator memo = _SmartPropertyGrid.AppendProperty(pe, 0, "Memo", _LDCManager.Settings.SupportFields, "Memo", "");
            memo.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            memo.Property.Value.Look = new PropertyCheckboxLook();
            memo.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            // Runs only after every row exists, so the label column is adjusted against the full
            // set of labels; Refresh then redraws the grid with the new rows.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        /// <summary>
        /// Disposes the designer container only when called with disposing true, not from a
        /// finalizer, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the grid so it fills the single column of a two-row table layout panel, which in
        /// turn fills the form. BeginInit/EndInit and Suspend/ResumeLayout bracket the property
        /// changes so layout is done once at the end. The title and tab text are both Field
        /// Visibility, and the close, minimize and maximize controls are off.
        /// </summary>
        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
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
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(286, 484);
            this._SmartPropertyGrid.TabIndex = 22;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyInChildProperties;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues;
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
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(292, 490);
            this._RooTTableLayoutPanel.TabIndex = 29;
            // 
            // SupportFieldSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 490);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportFieldSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Field Visibility";
            this.Text = "Field Visibility";
            this.Icon = Resources.field_visibility_icon;
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
