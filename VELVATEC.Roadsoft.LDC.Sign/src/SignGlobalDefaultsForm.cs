/*
 * Edits one SignDefault object through a property grid and saves it on request. The constructor
 * builds the controls, creates a fresh SignDefault, fills the grid with rows bound to that
 * object's properties by name, and only then listens for its change events, so the Save button
 * turns on at the first edit. Two rows for the background and legend products carry an Edit
 * button. Clicking one opens a product picker, copies the choice (and possibly its ASTM type and
 * lot number) into the object, saves at once, then rebuilds that row and locks its child rows.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;

using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using DALRINOR.Common.DB.PCL;

using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;

using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;


namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Form for editing the global sign defaults
    /// </summary>
    ///
    internal class SignGlobalDefaultsForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Grid row IDs for the two product rows. Every other row is appended with ID 0, so these
        /// distinct negative values are what the button-click switch and FindProperty match on.
        /// </summary>
        private enum PropertyIDs
        {
            EditRetroBackgroundProduct = -1,
            EditRetroLegendProduct     = -2
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The grid rows hold this instance by reference. Replacing it after PopulateSignGrid would
        /// leave the grid editing the old object and drop the PropertyChanged subscription.
        /// </summary>
        internal SignDefault _SignDefault = null;

        private PropertyGrid                     _SignDefaultSmartPropertyGrid;
        private System.Windows.Forms.Button      _SaveButton;
        private System.Windows.Forms.TableLayoutPanel _RooTTableLayoutPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignGlobalDefaultsForm"/> class.
        /// </summary>
        public SignGlobalDefaultsForm()
        {
            // Must run first, since it creates the grid and Save button that the following lines
            // configure.
            InitializeComponent();

            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;

            _SignDefaultSmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SignDefaultSmartPropertyGrid.SetTabStopOnUnits();

            // The object is created before PopulateSignGrid because every row binds to it.
            _SignDefault = new SignDefault();
            PopulateSignGrid();

            // Subscribed after the grid is filled. The designer creates Save disabled, and only a
            // later property change enables it.
            _SignDefault.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_SignDefault_PropertyChanged);

            // InPlaceCtrlVisible relabels the in-place buttons, and PropertyButtonClicked runs the
            // product picker for the two rows that have button feel.
            _SignDefaultSmartPropertyGrid.InPlaceCtrlVisible     += new PropertyGrid.InPlaceCtrlVisibleEventHandler(_SignDefaultSmartPropertyGrid_InPlaceCtrlVisible);
            _SignDefaultSmartPropertyGrid.PropertyButtonClicked  += new PropertyGrid.PropertyButtonClickedEventHandler(_SignDefaultSmartPropertyGrid_PropertyButtonClicked);
        }

        #region Event Handlers

        //-------------------------------------------Save button Click-------------------------
        //
        //-------------------------------------------------------------------------------------
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A failed save is reported to the user, not rethrown. Save stays enabled, so the
                // user can try again.
                _SignDefault.Save();
            }
            catch (Exception exc)
            {
                CommonUtils.DisplayException(exc, this);
            }
        }

        private void _SignDefault_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Any property change on the object enables Save. Nothing in this form disables it
                // again.
                _SaveButton.Enabled = true;
            }
            catch (Exception exc)
            {
                CommonUtils.DisplayException(exc, this);
            }
        }

        private void _SignDefaultSmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // Ordinary rows have ID 0, match no case below, and are ignored.
                int propertyID = e.PropertyEnum.Property.Id;

                switch (propertyID)
                {
                    case (int)PropertyIDs.EditRetroLegendProduct:
                        // The picker opens with the current legend product selected, and the using
                        // block disposes it after the dialog closes.
                        using (RetroProductListForm retroProductListForm = new RetroProductListForm(_SignDefault.LegendRetroProduct))
                        {
                            // Cancelling, or confirming with no product, leaves the object
                            // unchanged.
                            if(retroProductListForm.ShowDialog(this) == DialogResult.OK
                             && retroProductListForm.RetroProduct != null)
                            {
                                _SignDefault.LegendRetroProduct = retroProductListForm.RetroProduct;
                                // The ASTM type follows the product only when the product's retro
                                // type has a positive ID. An ID of 0 or below keeps the type
                                // already set.
                                if (retroProductListForm.RetroProduct.RetroType.ID > 0)
                                    _SignDefault.LegendRetroType = retroProductListForm.RetroProduct.RetroType;

                                // An empty lot number takes the product's current lot without
                                // asking, even if that lot is also empty. A filled one is replaced
                                // only if the product has a non-empty lot and the user answers
                                // Yes. If the product's lot is empty, the existing value stays and
                                // no prompt appears.
                                if (_SignDefault.LegendLotNumber.Length == 0)
                                    _SignDefault.LegendLotNumber = retroProductListForm.RetroProduct.CurrentLotNumber;
                                else if (retroProductListForm.RetroProduct.CurrentLotNumber.Length > 0
                                    && MessageBox.Show("Set the Legend Lot Number to " + retroProductListForm.RetroProduct.CurrentLotNumber + "?",
                                                        "Set Legend Lot Number",
                                                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    _SignDefault.LegendLotNumber = retroProductListForm.RetroProduct.CurrentLotNumber;

                                // Redraws the grid so it shows the values set in code above.
                                _SignDefaultSmartPropertyGrid.Refresh();

                                // Saves straight away without the Save button. If the save fails,
                                // the error is shown and the row is still rebuilt below.
                                try
                                {
                                    _SignDefault.Save();
                                }
                                catch (Exception exc)
                                {
                                    CommonUtils.DisplayException(exc, this);
                                }

                                // Rebuilds the product row so its child rows reflect the newly
                                // assigned product object.
                                PropertyEnumerator pan = _SignDefaultSmartPropertyGrid.FindProperty(propertyID);
                                _SignDefaultSmartPropertyGrid.RecreateProperty(pan);

                                // Looked up again after RecreateProperty so the lock-down walks
                                // the rebuilt row, not the enumerator fetched before it.
                                pan = _SignDefaultSmartPropertyGrid.FindProperty(propertyID);
                                // Restores the read-only children that PopulateSignGrid set up, so
                                // product details change only through the picker.
                                DisableSmartPropertyGridChildren(pan, _SignDefaultSmartPropertyGrid);
                            }
                        }
                        break;

                    // Mirrors the legend case, using the background product, ASTM type and lot
                    // number instead.
                    case (int)PropertyIDs.EditRetroBackgroundProduct:
                        using (RetroProductListForm retroBackgroundProductListForm = new RetroProductListForm(_SignDefault.BackgroundRetroProduct))
                        {
                            if(retroBackgroundProductListForm.ShowDialog(this) == DialogResult.OK
                             && retroBackgroundProductListForm.RetroProduct != null)
                            {
                                _SignDefault.BackgroundRetroProduct = retroBackgroundProductListForm.RetroProduct;
                                if (retroBackgroundProductListForm.RetroProduct.RetroType.ID > 0)
                                    _SignDefault.BackgroundRetroType = retroBackgroundProductListForm.RetroProduct.RetroType;

                                if (_SignDefault.BackgroundLotNumber.Length == 0)
                                    _SignDefault.BackgroundLotNumber = retroBackgroundProductListForm.RetroProduct.CurrentLotNumber;
                                else if (retroBackgroundProductListForm.RetroProduct.CurrentLotNumber.Length > 0
                                    && MessageBox.Show("Set the Background Lot Number to " + retroBackgroundProductListForm.RetroProduct.CurrentLotNumber + "?",
                                                        "Set Background Lot Number",
                                                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    _SignDefault.BackgroundLotNumber = retroBackgroundProductListForm.RetroProduct.CurrentLotNumber;

                                _SignDefaultSmartPropertyGrid.Refresh();

                                try
                                {
                                    _SignDefault.Save();
                                }
                                catch (Exception exc)
                                {
                                    CommonUtils.DisplayException(exc, this);
                                }

                                PropertyEnumerator pan = _SignDefaultSmartPropertyGrid.FindProperty(propertyID);
                                _SignDefaultSmartPropertyGrid.RecreateProperty(pan);

                                pan = _SignDefaultSmartPropertyGrid.FindProperty(propertyID);
                                DisableSmartPropertyGridChildren(pan, _SignDefaultSmartPropertyGrid);
                            }
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                CommonUtils.DisplayException(exc, this);
            }
        }

        // This event lets you modify the exact editor that will be used when the user edits a cell.
        private void _SignDefaultSmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Every in-place button in this grid gets the caption "Edit". Only the two product
                // rows are given button feel.
                if (e.InPlaceCtrl is PropInPlaceButton)
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
            }
            catch (Exception exc)
            {
                CommonUtils.DisplayException(exc, this);
            }
        }
        #endregion

#region Private Methods

        /// <summary>
        /// Steps an enumerator from the first child of catEnum, marking each row read-only until it
        /// reaches RightBound. RestrictedToThisLevelAndUnder keeps MoveNext inside that row's
        /// subtree, so rows after it stay editable.
        /// </summary>
        private void DisableSmartPropertyGridChildren(PropertyEnumerator catEnum, PropertyGrid grid)
        {
            PropertyEnumerator pe = catEnum.Children;
            pe.RestrictedToThisLevelAndUnder = true;

            while (pe != pe.RightBound)
            {
                // Set the sub property read-only
                pe.SetPropertyReadOnly();

                // Goto next sub property
                pe.MoveNext();
            }
        }

        //---------------------------------------PopulateSignGrid--------------------------------
        //
        //---------------------------------------------------------------------------------------
        private void PopulateSignGrid()
        {
            // Clear the grid
            _SignDefaultSmartPropertyGrid.Clear();

            // The root category
            PropertyEnumerator rootEnum = _SignDefaultSmartPropertyGrid.AppendRootCategory(0, "Sign Information");

            // Each row binds to a SignDefault property by its name as a string, so renaming a
            // property there requires changing the matching string here.
            _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "Inventory Number", _SignDefault, "InventoryNumber", "");
            PropertyEnumerator px = _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "User Description", _SignDefault, "Description", "");
            px.Property.Look = new PropertyMultilineEditLook();
            // A height multiplier of 2 makes this a two-line text editor. Memo below uses 3.
            px.Property.HeightMultiplier = 2;

            _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "Pay Item Code", _SignDefault, "PayCode", "");
            // Sight Distance accepts text of at most 20 characters.
            _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "Sight Distance", _SignDefault, "SightDistance", "").Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(20);
            _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "Direction Faces", _SignDefault, "DirectionFaces", "");
            _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "Bottom Height", _SignDefault, "BottomHeight", "");
            // Substrate Material is shown with the values from SubstrateMaterialLookup.
            _SignDefaultSmartPropertyGrid.AppendProperty(rootEnum, 0, "Substrate Material", _SignDefault, "SubstrateMaterial", "", new PropertyValueDisplayedAsAttribute(false, Lookups.SubstrateMaterialLookup.ToArray()));

            PropertyEnumerator catEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(rootEnum, 0, "Sheet Dimensions");

            PropertyEnumerator pan = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "Height", _SignDefault, "Height", "");
            // A second value named "unit" binds to HeightUnit. PropertyUnitLook and the "editunit"
            // feel display and edit the number and its unit together, and the validator keeps the
            // number between 0 and 9999.
            pan.Property.AddValue("unit", _SignDefault, "HeightUnit");
            pan.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(0m, 9999m);
            pan.Property.Look = new PropertyUnitLook();
            pan.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("editunit");

            // Width is set up exactly like Height, with its own WidthUnit value and the same 0 to
            // 9999 range.
            pan = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "Width", _SignDefault, "Width", "");
            pan.Property.AddValue("unit", _SignDefault, "WidthUnit");
            pan.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorMinMaxEx(0m, 9999m);
            pan.Property.Look = new PropertyUnitLook();
            pan.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("editunit");

            catEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(rootEnum, 0, "Background Material");
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "ASTM Type", _SignDefault, "BackgroundRetroType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));
            // The negative ID sends this row's button clicks to the background case of the click
            // handler. The row is collapsed, and its children are made read-only.
            PropertyEnumerator list = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, (int)PropertyIDs.EditRetroBackgroundProduct, "Backgrd Product", _SignDefault, "BackgroundRetroProduct", "");
            list.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("button");
            _SignDefaultSmartPropertyGrid.ExpandProperty(list, false);
            DisableSmartPropertyGridChildren(list, _SignDefaultSmartPropertyGrid);

            // Filled from the chosen product by the click handler, but also directly editable
            // here.
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "Lot Number", _SignDefault, "BackgroundLotNumber", "");

            catEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(rootEnum, 0, "Legend Material");
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "ASTM Type", _SignDefault, "LegendRetroType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));
            // Same setup as the background product row, using the legend ID so clicks reach the
            // legend case.
            list = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, (int)PropertyIDs.EditRetroLegendProduct, "Legend Product", _SignDefault, "LegendRetroProduct", "");
            list.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("button");
            _SignDefaultSmartPropertyGrid.ExpandProperty(list, false);
            DisableSmartPropertyGridChildren(list, _SignDefaultSmartPropertyGrid);

            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "Lot Number", _SignDefault, "LegendLotNumber", "");

            catEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(rootEnum, 0, "Misc");
            // The Memo row uses TextBoxEditor as its UITypeEditor, shown three lines high.
            px = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0, "Memo", _SignDefault, "Memo", "", new System.Attribute[] { new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(UITypeEditor)) });
            px.Property.Look = new PropertyMultilineEditLook();
            px.Property.HeightMultiplier = 3;
            
            // Called after every row is added, so the label column is sized over all labels.
            _SignDefaultSmartPropertyGrid.AdjustLabelColumn();
            _SignDefaultSmartPropertyGrid.Refresh();
        }
#endregion



        /// <summary>
        /// Disposes the components container when disposing and it exists, then lets the base form
        /// finish its own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a one-column, two-row table with the grid filling the percent-sized top
        /// row and the auto-sized Save button anchored right below it. Save starts disabled, and
        /// the close, minimize and maximize controls are turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this._SignDefaultSmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._SaveButton = new System.Windows.Forms.Button();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SignDefaultSmartPropertyGrid)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SignDefaultSmartPropertyGrid
            // 
            this._SignDefaultSmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SignDefaultSmartPropertyGrid.CommentsHeight = 70;
            this._SignDefaultSmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SignDefaultSmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SignDefaultSmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SignDefaultSmartPropertyGrid.LabelColumnWidthRatio = 0.25D;
            this._SignDefaultSmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SignDefaultSmartPropertyGrid.Name = "_SignDefaultSmartPropertyGrid";
            this._SignDefaultSmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.EnterNextCell;
            this._SignDefaultSmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SignDefaultSmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SignDefaultSmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SignDefaultSmartPropertyGrid.Size = new System.Drawing.Size(286, 418);
            this._SignDefaultSmartPropertyGrid.TabIndex = 22;
            this._SignDefaultSmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.GridCellsThenOutsideControls;
            this._SignDefaultSmartPropertyGrid.Text = "propertyGrid1";
            this._SignDefaultSmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ShowOnYellowBackground;
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right);
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Enabled = false;
            this._SaveButton.Location = new System.Drawing.Point(227, 427);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(2);
            this._SaveButton.Size = new System.Drawing.Size(62, 60);
            this._SaveButton.TabIndex = 30;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _RooTTableLayoutPanel
            // 
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.Controls.Add(this._SignDefaultSmartPropertyGrid, 0, 0);
            this._RooTTableLayoutPanel.Controls.Add(this._SaveButton, 0, 1);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 2;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(292, 490);
            this._RooTTableLayoutPanel.TabIndex = 29;
            // 
            // SignGlobalDefaultsForm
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
            this.Name = "SignGlobalDefaultsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Global Defaults";
            this.Text = "Global Defaults";
            this.Icon = VELVATEC.Roadsoft.Shared.Properties.Resources.defaults_icon;
            ((System.ComponentModel.ISupportInitialize)(this._SignDefaultSmartPropertyGrid)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this._RooTTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
