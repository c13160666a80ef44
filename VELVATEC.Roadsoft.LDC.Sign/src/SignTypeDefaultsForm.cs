/*
 * Shows and edits the stored defaults for each sign type in a dockable form. A combo box picks the
 * type, a property grid shows the fields of one shared SignTypeDefault object, and the Save and
 * Delete buttons store or remove that object. Picking a type loads its defaults into the same
 * object and rebuilds the grid; Reload and Delete reuse that same path. Any property change on the
 * object turns on Save. Background and legend products are chosen in a RetroProductListForm dialog
 * opened from grid buttons; the retro type and lot number may then be taken from the product, the
 * defaults are saved at once, and the product row is rebuilt with read-only children.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DALRINOR.Common.PCL.BindingLists;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

#endregion Using Directives

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Dockable form whose grid rows are all bound, by property name, to the single
    /// _SignTypeDefault instance.
    /// </summary>
    internal class SignTypeDefaultsForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Grid row ids for the two product rows that carry an Edit button. Every other row is
        /// added with id 0, so these negative values are the only ones FindProperty and the button
        /// handler can tell apart.
        /// </summary>
        private enum PropertyIDs
        {
            EditRetroBackgroundProduct = -1,
            EditRetroLegendProduct = -2
        };

        /// <summary>
        /// The one object every grid row reads and writes. Load changes it in place rather than
        /// replacing it, which keeps the PropertyChanged subscription made in the constructor
        /// working.
        /// </summary>
        internal SignTypeDefault _SignTypeDefault;

        private System.ComponentModel.IContainer components;

        private VisualHint.SmartPropertyGrid.PropertyGrid _SignDefaultSmartPropertyGrid;
        private Button _SaveButton;
        private ComboBox _SignDefaultComboBox;
        private Button _DeleteButton;
        private TableLayoutPanel _RooTTableLayoutPanel;
        private TableLayoutPanel _ButtonsTableLayoutPanel;

        #region Constructors

        /// <summary>
        /// Setup order matters here: the grid style is set, the combo box is bound, a first grid is
        /// built for an empty SignTypeDefault, the event handlers are attached, and finally a
        /// selection is set so the real defaults get loaded.
        /// </summary>
        public SignTypeDefaultsForm()
        {
            this.InitializeComponent();

            _SaveButton.Image = Shared.Properties.Resources.accept;
            _DeleteButton.Image = Shared.Properties.Resources.cancel;

            _SignDefaultSmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            _SignDefaultSmartPropertyGrid.SetTabStopOnUnits();

            // Created before PopulateSignGrid, because every AppendProperty call binds to this
            // instance.
            _SignTypeDefault = new SignTypeDefault();

            // The combo box shows each entry's Key and returns its Value; the selected-index
            // handler reads SelectedIndex, not this Value.
            var signTypeBindingList = BindingListHelper.GenerateEnumerationDescriptionBindingList<SignType>();

            _SignDefaultComboBox.DisplayMember = "Key";

            _SignDefaultComboBox.ValueMember = "Value";

            _SignDefaultComboBox.DataSource = signTypeBindingList;

            _SignDefaultComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

            _SignDefaultComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;

            // Builds the grid once for the freshly created object, so the form is not left empty
            // before any selection handler runs.
            PopulateSignGrid();

            // Attached after the first grid build. From here on, any change reported by the bound
            // object enables Save.
            _SignTypeDefault.PropertyChanged += _SignTypeDefault_PropertyChanged;
            _SignDefaultSmartPropertyGrid.InPlaceCtrlVisible += _SignDefaultSmartPropertyGrid_InPlaceCtrlVisible;
            _SignDefaultSmartPropertyGrid.PropertyButtonClicked += _SignDefaultSmartPropertyGrid_PropertyButtonClicked;

            _SignDefaultComboBox.SelectedValue = SignType.Object; // Just to trigger a reload.
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Loads the defaults for the chosen sign type and rebuilds the grid. Reload also calls
        /// this handler directly, and it ignores its sender and event arguments.
        /// </summary>
        private void _SignDefaultComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips calls made while the combo box has no data source or no selected item,
                // such as calls made while it is being bound.
                if (_SignDefaultComboBox.DataSource == null || _SignDefaultComboBox.SelectedItem == null)
                {
                    return;
                }

                // PopulateSignGrid also clears the grid as its first step, so no rows stay bound
                // while Load changes the object.
                _SignDefaultSmartPropertyGrid.Clear();

                // The position in the list is cast straight to SignType, so this relies on list
                // position N matching the enum value N.
                var newSignType = (SignType)_SignDefaultComboBox.SelectedIndex;

                _SignTypeDefault.Load(newSignType);

                PopulateSignGrid();
            }
            catch (System.Exception ex)
            {
                // Errors are shown to the user rather than passed on, since this runs from a UI
                // event.
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves the object as it stands. Save is enabled by
                // _SignTypeDefault_PropertyChanged, and this handler leaves its Enabled state as
                // it is.
                _SignTypeDefault.Save();
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Delete is followed by Reload, which reloads the currently selected type through
                // the selection handler and rebuilds the grid from whatever Load then yields.
                _SignTypeDefault.Delete();

                Reload();
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignTypeDefault_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The designer starts Save disabled; any change on the bound object switches it
                // on.
                _SaveButton.Enabled = true;
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Runs when a grid row's Edit button is clicked. Only the two product row ids are handled,
        /// and the legend and background branches mirror each other field for field.
        /// </summary>
        private void _SignDefaultSmartPropertyGrid_PropertyButtonClicked(
            object sender,
            PropertyButtonClickedEventArgs e)
        {
            try
            {
                switch(e.PropertyEnum.Property.Id)
                {
                    case (int)PropertyIDs.EditRetroLegendProduct:

                        // The dialog opens on the current legend product. Its result is used only
                        // on OK with a non-null product.
                        using (var retroProductListForm = new RetroProductListForm(_SignTypeDefault.LegendRetroProduct))
                        {
                            if (retroProductListForm.ShowDialog(this) == DialogResult.OK &&
                                retroProductListForm.RetroProduct != null)
                            {
                                _SignTypeDefault.LegendRetroProduct = retroProductListForm.RetroProduct;

                                // The ASTM type is copied only when the chosen product has a retro
                                // type with a positive ID; otherwise the existing LegendRetroType
                                // is kept.
                                if (retroProductListForm.RetroProduct.RetroType.ID > 0)
                                {
                                    _SignTypeDefault.LegendRetroType = retroProductListForm.RetroProduct.RetroType;
                                }

                                // An empty lot number is filled silently with the product's
                                // current lot. A non-empty one is replaced only after a Yes
                                // answer, and the question is asked only when the product has a
                                // lot. Example: the existing value "A12" with product lot "B7"
                                // asks first; with product lot "" it keeps "A12" without asking.
                                if (_SignTypeDefault.LegendLotNumber.Length == 0)
                                {
                                    _SignTypeDefault.LegendLotNumber = retroProductListForm.RetroProduct.CurrentLotNumber;
                                }
                                else
                                {
                                    if ((retroProductListForm.RetroProduct.CurrentLotNumber.Length > 0) && MessageBox.Show("Set the Legend Lot Number to " + retroProductListForm.RetroProduct.CurrentLotNumber + "?", "Set Legend Lot Number", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    {
                                        _SignTypeDefault.LegendLotNumber = retroProductListForm.RetroProduct.CurrentLotNumber;
                                    }
                                }

                                // Redraws the grid so it shows the values just changed on the
                                // bound object.
                                _SignDefaultSmartPropertyGrid.Refresh();

                                // The pick is saved right away. A failed save is shown, but the
                                // product row is still rebuilt below.
                                try
                                {
                                    _SignTypeDefault.Save();
                                }
                                catch(System.Exception ex)
                                {
                                    CommonUtils.DisplayException(ex, this);
                                }
                            
                                // The product row is found by its id and recreated so its child
                                // rows show the new product. It is then looked up again, and its
                                // children are made read-only once more, as PopulateSignGrid first
                                // set them.
                                PropertyEnumerator signDefaultCategory = _SignDefaultSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroLegendProduct);

                                _SignDefaultSmartPropertyGrid.RecreateProperty(signDefaultCategory);

                                signDefaultCategory = _SignDefaultSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroLegendProduct);

                                DisableSmartPropertyGridChildren(signDefaultCategory, _SignDefaultSmartPropertyGrid);
                            }
                        }
                    
                        break;

                    // Same steps as the legend case, applied to the BackgroundRetroProduct,
                    // BackgroundRetroType and BackgroundLotNumber fields.
                    case (int)PropertyIDs.EditRetroBackgroundProduct:
                    {
                        using (var retroProductListForm = new RetroProductListForm(_SignTypeDefault.BackgroundRetroProduct))
                        {
                            if (retroProductListForm.ShowDialog(this) == DialogResult.OK &&
                                retroProductListForm.RetroProduct != null)
                            {
                                _SignTypeDefault.BackgroundRetroProduct = retroProductListForm.RetroProduct;

                                if (retroProductListForm.RetroProduct.RetroType.ID > 0)
                                {
                                    _SignTypeDefault.BackgroundRetroType = retroProductListForm.RetroProduct.RetroType;
                                }

                                if (_SignTypeDefault.BackgroundLotNumber.Length == 0)
                                {
                                    _SignTypeDefault.BackgroundLotNumber = retroProductListForm.RetroProduct.CurrentLotNumber;
                                }
                                else
                                {
                                    if ((retroProductListForm.RetroProduct.CurrentLotNumber.Length > 0) && MessageBox.Show("Set the Background Lot Number to " + retroProductListForm.RetroProduct.CurrentLotNumber + "?", "Set Background Lot Number", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                    {
                                        _SignTypeDefault.BackgroundLotNumber = retroProductListForm.RetroProduct.CurrentLotNumber;
                                    }
                                }

                                _SignDefaultSmartPropertyGrid.Refresh();

                                try
                                {
                                    _SignTypeDefault.Save();
                                }
                                catch (System.Exception ex)
                                {
                                    CommonUtils.DisplayException(ex, this);
                                }

                                PropertyEnumerator signDefaultCategory = _SignDefaultSmartPropertyGrid.FindProperty(
                                    (int) PropertyIDs.EditRetroBackgroundProduct);

                                _SignDefaultSmartPropertyGrid.RecreateProperty(signDefaultCategory);

                                signDefaultCategory = _SignDefaultSmartPropertyGrid.FindProperty(
                                    (int) PropertyIDs.EditRetroBackgroundProduct);

                                DisableSmartPropertyGridChildren(signDefaultCategory, _SignDefaultSmartPropertyGrid);
                            }
                        }

                        break;
                    }
                    // Buttons on any other row are ignored.
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Labels every in-place button "Edit". In this grid only the two product rows are given
        /// the button feel.
        /// </summary>
        private void _SignDefaultSmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceButton)
                {
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// Makes each descendant of catEnum read-only. RestrictedToThisLevelAndUnder keeps MoveNext
        /// inside that subtree, and the loop stops at its RightBound.
        /// </summary>
        private void DisableSmartPropertyGridChildren(PropertyEnumerator catEnum, VisualHint.SmartPropertyGrid.PropertyGrid grid)
        {
            PropertyEnumerator child = catEnum.Children;
            child.RestrictedToThisLevelAndUnder = true;

            while(child != child.RightBound)
            {
                child.SetPropertyReadOnly();

                child.MoveNext();
            }
        }

        /// <summary>
        /// Rebuilds the whole grid from scratch. The order of the calls below sets the order of
        /// rows and categories on screen. Each row is bound to a property of _SignTypeDefault by
        /// its name string, so renaming a property there breaks the row silently.
        /// </summary>
        private void PopulateSignGrid()
        {
            _SignDefaultSmartPropertyGrid.Clear();

        #region Sign Type

            PropertyEnumerator signTypeCategory = _SignDefaultSmartPropertyGrid.AppendRootCategory(0, "Sign Type");

            // Read-only because the type is chosen in the combo box, not in the grid.
            _SignDefaultSmartPropertyGrid.AppendProperty(
                signTypeCategory,
                0,
                "Sign Type",
                _SignTypeDefault,
                "SignType",
                "").SetPropertyReadOnly();
        #endregion Sign Type

        #region Sign Information
        
            PropertyEnumerator signInformationCategory = _SignDefaultSmartPropertyGrid.AppendRootCategory(0, "Sign Information");

            _SignDefaultSmartPropertyGrid.AppendProperty(
                signInformationCategory,
                0,
                "Inventory Number",
                _SignTypeDefault,
                "InventoryNumber",
                "");

            var descriptionProperty = _SignDefaultSmartPropertyGrid.AppendProperty(
                signInformationCategory,
                0,
                "User Description",
                _SignTypeDefault,
                "Description",
                "");

            // Shown as a multiline editor two rows high.
            descriptionProperty.Property.Look = new PropertyMultilineEditLook();
            descriptionProperty.Property.HeightMultiplier = 2;

            _SignDefaultSmartPropertyGrid.AppendProperty(
                signInformationCategory,
                0,
                "Pay Item Code",
                _SignTypeDefault,
                "PayCode",
                "");

            var sightDistanceProperty = _SignDefaultSmartPropertyGrid.AppendProperty(
                signInformationCategory,
                0,
                "Sight Distance",
                _SignTypeDefault,
                "SightDistance",
                "");

            // Input longer than 20 characters is rejected by the grid validator.
            sightDistanceProperty.Property.Value.Validator = new PropertyValidatorStringLength(20);

            _SignDefaultSmartPropertyGrid.AppendProperty(
                signInformationCategory,
                0,
                "Direction Faces",
                _SignTypeDefault,
                "DirectionFaces",
                "");

            _SignDefaultSmartPropertyGrid.AppendProperty(
                signInformationCategory,
                0,
                "Bottom Height",
                _SignTypeDefault,
                "BottomHeight",
                "");
        #endregion Sign Information

        #region Sheet Material
        
            // Added directly under Sign Information, not as a sub-category; the choices come from
            // Lookups.SubstrateMaterialLookup.
            _SignDefaultSmartPropertyGrid.AppendProperty(signInformationCategory, 0, "Substrate Material", _SignTypeDefault, "SubstrateMaterial", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.SubstrateMaterialLookup.ToArray()));

        #endregion Sheet Material

        #region Sheet Dimensions
        
            // Sub-category under Sign Information that holds the height and width rows, each with
            // its own unit.
            PropertyEnumerator sheetCategory = _SignDefaultSmartPropertyGrid.AppendSubCategory(signInformationCategory, 0, "Sheet Dimensions");

            var heightProp = _SignDefaultSmartPropertyGrid.AppendProperty(
                sheetCategory,
                0,
                "Height",
                _SignTypeDefault,
                "Height",
                "");

            // A second value named "unit" is bound to HeightUnit; PropertyUnitLook and the
            // "editunit" feel show and edit the number and its unit together. The validator
            // accepts 0 to 9999, so 10000 is refused.
            heightProp.Property.AddValue("unit", _SignTypeDefault, "HeightUnit", null);
            heightProp.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
            heightProp.Property.Look = new PropertyUnitLook();
            heightProp.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("editunit");

            var widthProp = _SignDefaultSmartPropertyGrid.AppendProperty(
                sheetCategory,
                0,
                "Width",
                _SignTypeDefault,
                "Width",
                "");

            // Same unit setup and 0 to 9999 range as Height, bound to WidthUnit.
            widthProp.Property.AddValue("unit", _SignTypeDefault, "WidthUnit", null);
            widthProp.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
            widthProp.Property.Look = new PropertyUnitLook();
            widthProp.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("editunit");
        #endregion Sheet Dimensions

        #region Background Material

            PropertyEnumerator backgroundCategory = _SignDefaultSmartPropertyGrid.AppendSubCategory(signInformationCategory, 0, "Background Material");

            // The ASTM type is chosen from Lookups.RetroTypeLookup. The product dialog can also
            // overwrite this value.
            _SignDefaultSmartPropertyGrid.AppendProperty(
                backgroundCategory,
                0,
                "ASTM Type",
                _SignTypeDefault,
                "BackgroundRetroType",
                "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));

            // Given the EditRetroBackgroundProduct id so the button handler and FindProperty can
            // find this row. The "button" feel puts an Edit button on it.
            PropertyEnumerator productEnum = _SignDefaultSmartPropertyGrid.AppendProperty(
                backgroundCategory,
                (int)PropertyIDs.EditRetroBackgroundProduct,
                "Backgrd Product",
                _SignTypeDefault,
                "BackgroundRetroProduct",
                "");

            productEnum.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("button");
            // The row starts collapsed, and its child rows are made read-only, so the product can
            // only be changed through the dialog.
            _SignDefaultSmartPropertyGrid.ExpandProperty(productEnum, false);

            DisableSmartPropertyGridChildren(productEnum, _SignDefaultSmartPropertyGrid);

            _SignDefaultSmartPropertyGrid.AppendProperty(
                backgroundCategory,
                0,
                "Lot Number",
                _SignTypeDefault,
                "BackgroundLotNumber",
                "");
        #endregion Background Material

        #region Legend Material

            // Mirrors the background sub-category, using the legend fields and the
            // EditRetroLegendProduct id.
            PropertyEnumerator legendCategory = _SignDefaultSmartPropertyGrid.AppendSubCategory(signInformationCategory, 0, "Legend Material");

            _SignDefaultSmartPropertyGrid.AppendProperty(
                legendCategory,
                0,
                "ASTM Type",
                _SignTypeDefault,
                "LegendRetroType",
                "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));

            productEnum = _SignDefaultSmartPropertyGrid.AppendProperty(
                legendCategory,
                (int)PropertyIDs.EditRetroLegendProduct,
                "Legend Product",
                _SignTypeDefault,
                "LegendRetroProduct",
                "");

            productEnum.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("button");

            _SignDefaultSmartPropertyGrid.ExpandProperty(productEnum, false);

            DisableSmartPropertyGridChildren(productEnum, _SignDefaultSmartPropertyGrid);

            _SignDefaultSmartPropertyGrid.AppendProperty(
                legendCategory,
                0,
                "Lot Number",
                _SignTypeDefault,
                "LegendLotNumber",
                "");
        #endregion Legend Material
            
        #region Memo
            
            PropertyEnumerator miscCategory = _SignDefaultSmartPropertyGrid.AppendSubCategory(signInformationCategory, 0, "Misc");

            // The memo uses the TextBoxEditor UI editor and is shown three rows high.
            var memoProperty = _SignDefaultSmartPropertyGrid.AppendProperty(
                miscCategory,
                0,
                "Memo",
                _SignTypeDefault,
                "Memo",
                "",
                new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));

            memoProperty.Property.Look = new PropertyMultilineEditLook();
            memoProperty.Property.HeightMultiplier = 3;
        #endregion Memo
            
            // Sized only after all rows are added, so every label is taken into account.
            _SignDefaultSmartPropertyGrid.AdjustLabelColumn();

            _SignDefaultSmartPropertyGrid.Refresh();
        }

        /// <summary>
        /// Public entry point that reloads the type currently selected in the combo box and
        /// rebuilds the grid, the same way a new selection does.
        /// </summary>
        public void Reload()
        {
            _SignDefaultComboBox_SelectedIndexChanged(this, EventArgs.Empty);
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer's component container, if there is one, before the base form is
        /// disposed.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._SignDefaultSmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._SaveButton = new System.Windows.Forms.Button();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._SignDefaultComboBox = new System.Windows.Forms.ComboBox();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SignDefaultSmartPropertyGrid)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SignDefaultSmartPropertyGrid
            // 
            this._SignDefaultSmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SignDefaultSmartPropertyGrid.CommentsHeight = 70;
            this._SignDefaultSmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SignDefaultSmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SignDefaultSmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SignDefaultSmartPropertyGrid.LabelColumnWidthRatio = 0.3D;
            this._SignDefaultSmartPropertyGrid.Location = new System.Drawing.Point(3, 30);
            this._SignDefaultSmartPropertyGrid.Name = "_SignDefaultSmartPropertyGrid";
            this._SignDefaultSmartPropertyGrid.NavigationKeyMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes)(VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Enter));
            this._SignDefaultSmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SignDefaultSmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SignDefaultSmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SignDefaultSmartPropertyGrid.Size = new System.Drawing.Size(286, 404);
            this._SignDefaultSmartPropertyGrid.TabIndex = 22;
            this._SignDefaultSmartPropertyGrid.TabKeyNavigationMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes)(VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.NextControl));
            this._SignDefaultSmartPropertyGrid.Text = "propertyGrid1";
            this._SignDefaultSmartPropertyGrid.ToolTipMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Comments | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Panel)));
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Enabled = false;
            this._SaveButton.Location = new System.Drawing.Point(147, 3);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(2);
            this._SaveButton.Size = new System.Drawing.Size(62, 60);
            this._SaveButton.TabIndex = 30;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _DeleteButton
            // 
            this._DeleteButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._DeleteButton.AutoSize = true;
            this._DeleteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DeleteButton.Location = new System.Drawing.Point(215, 3);
            this._DeleteButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._DeleteButton.Name = "_DeleteButton";
            this._DeleteButton.Padding = new System.Windows.Forms.Padding(2);
            this._DeleteButton.Size = new System.Drawing.Size(68, 60);
            this._DeleteButton.TabIndex = 31;
            this._DeleteButton.Text = "&Delete";
            this._DeleteButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._DeleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _SignDefaultComboBox
            // 
            this._SignDefaultComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SignDefaultComboBox.FormattingEnabled = true;
            this._SignDefaultComboBox.Location = new System.Drawing.Point(3, 3);
            this._SignDefaultComboBox.Name = "_SignDefaultComboBox";
            this._SignDefaultComboBox.Size = new System.Drawing.Size(286, 21);
            this._SignDefaultComboBox.TabIndex = 32;
            this._SignDefaultComboBox.SelectedIndexChanged += new System.EventHandler(this._SignDefaultComboBox_SelectedIndexChanged);
            // 
            // _RooTTableLayoutPanel
            // 
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.Controls.Add(this._SignDefaultSmartPropertyGrid, 0, 1);
            this._RooTTableLayoutPanel.Controls.Add(this._SignDefaultComboBox, 0, 0);
            this._RooTTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 2);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 3;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(292, 509);
            this._RooTTableLayoutPanel.TabIndex = 29;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 2;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._DeleteButton, 1, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 440);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(286, 66);
            this._ButtonsTableLayoutPanel.TabIndex = 6;
            // 
            // SignTypeDefaultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 509);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignTypeDefaultsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Type Defaults";
            this.Text = "Type Defaults";
            this.Icon = Shared.Properties.Resources.defaults_icon;
            ((System.ComponentModel.ISupportInitialize)(this._SignDefaultSmartPropertyGrid)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this._RooTTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
