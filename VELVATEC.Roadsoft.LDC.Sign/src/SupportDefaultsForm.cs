/*
 * Shows a dockable form for editing the default values applied to new supports, backed by one
 * SupportDefault model object. Property-grid rows and a checkbox are bound to that model's
 * properties, so edits go straight into it. Any PropertyChanged event from the model enables the
 * Save button, and Save writes the model. The constructor needs the model to exist before the grid
 * is populated, because every row binds to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DALRINOR.Common.DB.PCL;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    public partial class SupportDefaultsForm : RSLDCBaseDockableForm
    {
        #region Constructors
        /// <summary>
        /// The order matters: controls must exist before they are styled, and _SupportDefault must
        /// be created before PopulateSupportGrid binds rows to it. The PropertyChanged handler is
        /// attached last, so setup alone does not enable Save.
        /// </summary>
        public SupportDefaultsForm()
        {
            InitializeComponent();//this method builds the form

            //set all bitmaps we use manually
            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;

            //set colour scheme and style for form - use default for datagrid
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            
            //gotta have the all important data source
            _SupportDefault = new SupportDefault();

            //fill and format the grid and display it
            PopulateSupportGrid();
        
            //The bound checkbox updates its datasource as soon as the property changes.
            //The other binding mode (OnValidation) ONLY updates its datasource when the control is validated.
            //This does not occur when clicking on the checkbox hence we choose OnPropertyChanged.
            //Control - datasource
            _UseDefaultsCheckbox.DataBindings.Add("Checked",_SupportDefault,"UseDefaults",false, DataSourceUpdateMode.OnPropertyChanged);

            //We also watch the class for changed individually in case we want to support 
            //more in the future
            this._SupportDefault.PropertyChanged += _SupportDefault_PropertyChanged;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Any exception from Save is shown to the user with this form as owner instead of
        /// propagating. The button is not disabled again afterwards.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                _SupportDefault.Save();

            }//---
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex,this);
            }
        }//---
        //controls Defaults needing saving
        private void _SupportDefault_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The designer creates the button disabled, so this is the only place in this
                // class that enables it.
                _SaveButton.Enabled = true;
            }//---
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }//---
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds the whole grid from _SupportDefault, grouped under three root categories:
        /// location, information and memo. It is public, so it can be called again after
        /// construction.
        /// </summary>
        public void PopulateSupportGrid()
        {
            // Clearing first means a repeated call replaces the rows instead of appending
            // duplicates.
            _SmartPropertyGrid.Clear();

            var supportCat = _SmartPropertyGrid.AppendRootCategory(0, "Support Location");
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Side of St.", _SupportDefault,"SideOfStreet", "");
            // The bounds are passed as short values, unlike the int bounds used for Length.
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Lateral Offset", _SupportDefault, "LatOffset", "").Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)99);


            ///////////////////////////
            supportCat = _SmartPropertyGrid.AppendRootCategory(0, "Support Information");
            //desc
            var infoItem = _SmartPropertyGrid.AppendProperty(supportCat, 0, "Description", _SupportDefault, "Description", "");
            //make it validate at 50 chars
            infoItem.Property.Value.Validator = new PropertyValidatorStringLength(50);
            //enable editable multiline textbox
            infoItem.Property.Look = new PropertyMultilineEditLook();
            // Gives the multiline description two row heights, where the memo later gets three.
            infoItem.Property.HeightMultiplier = 2;
            ///////////////////////////
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Support Type", _SupportDefault, "Type", "", new PropertyValueDisplayedAsAttribute(false,Lookups.SupportTypeLookup.ToArray()));
            // Size is limited to 20 characters, while Description allows 50.
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Size", _SupportDefault, "Size", "").Property.Value.Validator = new PropertyValidatorStringLength(20);
            //length and units
            var suppPropertyRefItem = _SmartPropertyGrid.AppendProperty(supportCat, 0, "Length", _SupportDefault, "LengthString", "");
            // Binds a second value named "unit" to LengthUnit on the same row, so one row edits
            // both the length text and its unit.
            suppPropertyRefItem.Property.AddValue("unit", _SupportDefault, "LengthUnit", null);
            // Limits the value to between 0 and 9999.
            suppPropertyRefItem.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 9999);
            suppPropertyRefItem.Property.Look = new PropertyUnitLook();
            // The unit look and the registered "editunit" feel work together so the row shows and
            // edits the number alongside the unit added above.
            suppPropertyRefItem.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            ///////////////////////////
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Number of Legs", _SupportDefault, "NumberOfLegs", "").Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)10);
            // Material, base type and locale type use their lookup arrays as displayed values, as
            // Support Type does.
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Material", _SupportDefault, "Material", "", new PropertyValueDisplayedAsAttribute(false, Lookups.SupportMaterialLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Base Type", _SupportDefault, "BaseType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.BaseTypeLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Locale Type", _SupportDefault, "LocaleType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.LocaleTypeLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Pay Item Code", _SupportDefault, "PayCode", "");
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Log Job Number", _SupportDefault, "LogJobNumber", "");
            _SmartPropertyGrid.AppendProperty(supportCat, 0, "Status", _SupportDefault, "Status", "");
            ///////////////////////////

            supportCat = _SmartPropertyGrid.AppendRootCategory(0, "Support Memo");
            // Besides the multiline look, the memo gets a TextBoxEditor through an
            // EditorAttribute, so it has its own editor for longer text.
            var memoItem = _SmartPropertyGrid.AppendProperty(supportCat, 0, "Memo", _SupportDefault, "Memo", "",new Attribute[] { new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)) });
            memoItem.Property.Look = new PropertyMultilineEditLook();
            memoItem.Property.HeightMultiplier = 3;

            // The label column is sized after all rows exist, so it can fit the longest label.
            _SmartPropertyGrid.AdjustLabelColumn();
            this._SmartPropertyGrid.Refresh();
        }//---        
        #endregion

        #region Boilerplate
        /// <summary>
        /// Disposes the designer's component container only on explicit disposal, then defers to
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }//---
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.CheckBox _UseDefaultsCheckbox;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.TableLayoutPanel _RooTTableLayoutPanel;
        #endregion
        #region Fields
        //Model
        SupportDefault _SupportDefault;
        #endregion Fields
        #region Initialise
        /// <summary>
        /// Lays out one column of three rows: the checkbox and the Save button are auto-sized, and
        /// the grid's 50% row takes the remaining height. Save starts disabled until the model
        /// reports a change.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportDefaultsForm));
            this._SaveButton = new System.Windows.Forms.Button();
            this._UseDefaultsCheckbox = new System.Windows.Forms.CheckBox();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Enabled = false;
            this._SaveButton.Location = new System.Drawing.Point(264, 513);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this._SaveButton.Size = new System.Drawing.Size(51, 78);
            this._SaveButton.TabIndex = 30;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _UseDefaultsCheckbox
            // 
            this._UseDefaultsCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._UseDefaultsCheckbox.AutoSize = true;
            this._UseDefaultsCheckbox.Location = new System.Drawing.Point(3, 4);
            this._UseDefaultsCheckbox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._UseDefaultsCheckbox.Name = "_UseDefaultsCheckbox";
            this._UseDefaultsCheckbox.Size = new System.Drawing.Size(312, 23);
            this._UseDefaultsCheckbox.TabIndex = 32;
            this._UseDefaultsCheckbox.Text = "Always apply Defaults to new supports";
            this._UseDefaultsCheckbox.UseVisualStyleBackColor = true;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 35);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.NavigationKeysLikeGeneric;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(312, 470);
            this._SmartPropertyGrid.TabIndex = 33;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeysChangeChildrenFirst;
            this._SmartPropertyGrid.Text = "Support Defaults";
            this._SmartPropertyGrid.ToolTipMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)((((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.DescriptionToolTipInLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.DescriptionToolTipInValues) 
            | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ValidatorToolTipInLabels) 
            | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ValidatorToolTipInValues)));
            // 
            // _RooTTableLayoutPanel
            // 
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.Controls.Add(this._SaveButton, 0, 2);
            this._RooTTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._RooTTableLayoutPanel.Controls.Add(this._UseDefaultsCheckbox, 0, 0);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 3;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(318, 595);
            this._RooTTableLayoutPanel.TabIndex = 27;
            // 
            // SupportDefaultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 595);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Icon = global::VELVATEC.Roadsoft.Shared.Properties.Resources.defaults_icon;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportDefaultsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Support Defaults";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this._RooTTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }//---
        #endregion
    }
}
