/*
 * Lets the user choose a sign code, edit that code's stored defaults in a property grid, and save
 * or delete them. The constructor binds the combo box to every MUTCD code. Form_Load builds the
 * grid, hooks the events, reads from the database which code is the current new-sign default, and
 * selects it. Each selection change loads the chosen code into the one shared SignCodeDefault and
 * rebuilds the grid from it. Edits to that object set _HasUnsavedEdits, which stops Activated from
 * reloading over them; Save, Delete and the product dialogs all work on the same object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DALRINOR.Common.Utils;

using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using DALRINOR.Common.DB.PCL;

using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;


namespace VELVATEC.Roadsoft.LDC.Sign
{
    internal partial class SignCodeDefaultsForm : RSLDCBaseDockableForm
    {
        #region private variables
        /// <summary>
        /// One instance is reused for every code: the selection handler calls Load on it rather
        /// than replacing it, so the PropertyChanged subscription made in Form_Load keeps working
        /// and the grid properties stay bound to it by property name.
        /// </summary>
        internal SignCodeDefault _SignCodeDefault;        //sign code default being edited
        /// <summary>
        /// Code read by GetNewSignDefaultMUTCDcode, or "Undefined" when no row matches; read again
        /// after Save and Delete because either one can change which code is the default.
        /// </summary>
        private String _CurrentNewSignDefault;
        /// <summary>
        /// The label shows this prefix followed by the code, which replaces the designer's text
        /// once Form_Load runs.
        /// </summary>
        private String _StartDefaultText = "Current New Sign Default: ";
        /// <summary>
        /// Set by _SignCodeDefault_PropertyChanged and cleared after a load or a save; while it is
        /// true, Activated does not reload, so edits in the grid are not thrown away.
        /// </summary>
        private bool _HasUnsavedEdits;

        /// <summary>
        /// Negative IDs mark the two product properties so the button handler and FindProperty can
        /// pick them out; every other property is appended with ID 0.
        /// </summary>
        private enum PropertyIDs
        {
            EditRetroBackgroundProduct = -1,
            EditRetroLegendProduct = -2
        }
        #endregion private variables


        /**********************************************************************
        *  Name:    SignCodeDefaultsForm
        *  Purpose: constructor
        *  Entry:
        *  Exit:
        *  Calls:   none
        *  Notes:   none
        **********************************************************************/
        public SignCodeDefaultsForm()
        {
            // Must come first, because the lines below use the controls created by the designer.
            InitializeComponent();

            _SaveButton.Image = Shared.Properties.Resources.accept;
            _DeleteButton.Image = Shared.Properties.Resources.cancel;
            SmartPropertyGridExtensions.SetStyle(_SignDefaultSmartPropertyGrid, SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            SmartPropertyGridExtensions.SetTabStopOnUnits(_SignDefaultSmartPropertyGrid);

            // Created before DataSource is set below, because binding can select the first item
            // and raise SelectedIndexChanged, and that handler loads into this object.
            _SignCodeDefault = new SignCodeDefault();

            // Copies the codes into a list so the BindingList has a fixed collection to wrap.
            List<MUTCD> codes = MUTCD.GetAllMUTCDs().ToList<MUTCD>();

            BindingList<MUTCD> bindingList = new BindingList<MUTCD>(codes);

            // DisplayMember and ValueMember are set before DataSource so the first binding already
            // shows FullDescription and uses Code as the value.
            _SignDefaultComboBox.DisplayMember = "FullDescription";
            _SignDefaultComboBox.ValueMember = "Code";
            _SignDefaultComboBox.DataSource = bindingList;
            // Typed text is completed against the bound items, so the user can jump to a code by
            // typing it.
            _SignDefaultComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            _SignDefaultComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
        }



        #region event handlers
        /// <summary>
        /// Also called directly by Reload with this as sender. It returns early until the combo box
        /// has a data source and a selection. Otherwise it loads the selected MUTCD into the shared
        /// object and rebuilds the grid.
        /// </summary>
        private void _SignDefaultComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_SignDefaultComboBox.DataSource == null || _SignDefaultComboBox.SelectedItem == null)
                    return;

                _SignDefaultSmartPropertyGrid.Clear();
                MUTCD item = _SignDefaultComboBox.SelectedItem as MUTCD;
                _SignCodeDefault.Load(item);
                PopulateSignGrid();
                // Cleared only after the load and the rebuild, so any PropertyChanged raised while
                // Load runs does not count as a user edit.
                _HasUnsavedEdits = false;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // If Save throws, the flag and the label stay as they were and the exception is
                // shown.
                _SignCodeDefault.Save();
                _HasUnsavedEdits = false;
                // The database is read again because the saved "Default as New Sign?" value can
                // change which code is the default.
                _CurrentNewSignDefault = this.GetNewSignDefaultMUTCDcode();
                _NewSignDefaultLabel.Text = _StartDefaultText + _CurrentNewSignDefault;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignCodeDefaultsForm_Click(object sender, EventArgs e)
        {
            try
            {
                // This runs on Activated, not Click, so when the docked window regains focus
                // the selected code is reloaded and its grid rebuilt, unless the grid holds
                // edits that were not saved yet.
                if (!_HasUnsavedEdits)
                    this.Reload();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The grid is first built from the object's initial state. PropertyChanged is subscribed
        /// only after the constructor's binding, so loads from that binding do not enable Save.
        /// Setting SelectedItem at the end loads the chosen code when it changes the selection.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            PopulateSignGrid();
            _SignCodeDefault.PropertyChanged += new PropertyChangedEventHandler(_SignCodeDefault_PropertyChanged);
            _SignDefaultSmartPropertyGrid.InPlaceCtrlVisible += new PropertyGrid.InPlaceCtrlVisibleEventHandler(_SignDefaultSmartPropertyGrid_InPlaceCtrlVisible);
            _SignDefaultSmartPropertyGrid.PropertyButtonClicked += new PropertyGrid.PropertyButtonClickedEventHandler(_SignDefaultSmartPropertyGrid_PropertyButtonClicked);

            _CurrentNewSignDefault = this.GetNewSignDefaultMUTCDcode();
            _NewSignDefaultLabel.Text = _StartDefaultText + _CurrentNewSignDefault;

            // If no default row exists, "Undefined" becomes "UNDEFINED" and R1-1 is selected
            // instead. ToUpper makes the check ignore case.
            if (_CurrentNewSignDefault.ToUpper() != "UNDEFINED")
                _SignDefaultComboBox.SelectedItem = MUTCD.GetMUTCD(_CurrentNewSignDefault);
            else
                _SignDefaultComboBox.SelectedItem = MUTCD.GetMUTCD("R1-1");
         }

        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                // After Delete, the default is read again, since the deleted row may have been the
                // default. Reload then loads the selected code afresh and clears _HasUnsavedEdits.
                _SignCodeDefault.Delete();
                _CurrentNewSignDefault = this.GetNewSignDefaultMUTCDcode();
                _NewSignDefaultLabel.Text = _StartDefaultText + _CurrentNewSignDefault;
                this.Reload();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Any change to the bound object marks the form as edited and enables Save, which starts
        /// disabled in the designer.
        /// </summary>
        private void _SignCodeDefault_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                _SaveButton.Enabled = true;
                _HasUnsavedEdits = true;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        //event fires when the property is button clicked
        private void _SignDefaultSmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // Only the two negative product IDs are handled. Clicks on any other property fall
                // through the switch and do nothing.
                switch (e.PropertyEnum.Property.Id)
                {
                    case (int)PropertyIDs.EditRetroLegendProduct:
                        // The dialog starts with the current legend product. Changes are applied
                        // only on OK with a product chosen; Cancel leaves everything unchanged.
                        using (RetroProductListForm retroForm = new RetroProductListForm(_SignCodeDefault.LegendRetroProduct))
                        {
                            if (retroForm.ShowDialog(this) == DialogResult.OK && retroForm.RetroProduct != null)
                            {
                                _SignCodeDefault.LegendRetroProduct = retroForm.RetroProduct;
                                // A product whose retro type ID is 0 or less leaves the ASTM type
                                // that was already chosen.
                                if (retroForm.RetroProduct.RetroType.ID > 0)
                                    _SignCodeDefault.LegendRetroType = retroForm.RetroProduct.RetroType;

                                //populate legend lot number if empty
                                if (_SignCodeDefault.LegendLotNumber.Length == 0)
                                    _SignCodeDefault.LegendLotNumber = retroForm.RetroProduct.CurrentLotNumber;
                                else if (retroForm.RetroProduct.CurrentLotNumber.Length > 0)
                                {
                                    if (MessageBox.Show("Set the Legend Lot Number to " + retroForm.RetroProduct.CurrentLotNumber + "?",
                                        "Set Legend Lot Number", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                        _SignCodeDefault.LegendLotNumber = retroForm.RetroProduct.CurrentLotNumber;
                                }

                                _SignDefaultSmartPropertyGrid.Refresh();

                                try
                                {
                                    // Saved at once, in its own try, so a failed save is still
                                    // reported but the grid is rebuilt anyway.
                                    _SignCodeDefault.Save();
                                }
                                catch (Exception ex)
                                {
                                    CommonUtils.DisplayException(ex, this);
                                }

                                // The property is recreated so it shows the new product. It is
                                // then looked up again and its children are set read-only again,
                                // matching how PopulateSignGrid leaves them.
                                PropertyEnumerator propEnum = _SignDefaultSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroLegendProduct);
                                _SignDefaultSmartPropertyGrid.RecreateProperty(propEnum);
                                propEnum = _SignDefaultSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroLegendProduct);
                                DisableSmartPropertyGridChildren(propEnum, _SignDefaultSmartPropertyGrid);
                            }
                            break;
                        }
                    case (int)PropertyIDs.EditRetroBackgroundProduct:
                        // Same steps as the legend case, applied to the background product, its
                        // retro type and its lot number.
                        using (RetroProductListForm retroForm = new RetroProductListForm(_SignCodeDefault.BackgroundRetroProduct))
                        {
                            if (retroForm.ShowDialog(this) == DialogResult.OK && retroForm.RetroProduct != null)
                            {
                                _SignCodeDefault.BackgroundRetroProduct = retroForm.RetroProduct;
                                if (retroForm.RetroProduct.RetroType.ID > 0)
                                    _SignCodeDefault.BackgroundRetroType = retroForm.RetroProduct.RetroType;

                                //populate background lot number if empty
                                if (_SignCodeDefault.BackgroundLotNumber.Length == 0)
                                    _SignCodeDefault.BackgroundLotNumber = retroForm.RetroProduct.CurrentLotNumber;
                                else if (retroForm.RetroProduct.CurrentLotNumber.Length > 0)
                                {
                                    if (MessageBox.Show("Set the Background Lot Number to " + retroForm.RetroProduct.CurrentLotNumber + "?",
                                        "Set Background Lot Number", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                        _SignCodeDefault.BackgroundLotNumber = retroForm.RetroProduct.CurrentLotNumber;
                                }

                                _SignDefaultSmartPropertyGrid.Refresh();

                                try
                                {
                                    _SignCodeDefault.Save();
                                }
                                catch (Exception ex)
                                {
                                    CommonUtils.DisplayException(ex, this);
                                }

                                PropertyEnumerator propEnum = _SignDefaultSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroBackgroundProduct);
                                _SignDefaultSmartPropertyGrid.RecreateProperty(propEnum);
                                propEnum = _SignDefaultSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroBackgroundProduct);
                                DisableSmartPropertyGridChildren(propEnum, _SignDefaultSmartPropertyGrid);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDefaultSmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Only the two product properties use the button feel in PopulateSignGrid, so
                // their in-place buttons read "Edit".
                if (e.InPlaceCtrl is PropInPlaceButton)
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion event handlers

        #region private functions
        /**********************************************************************
        *  Name:    GetNewSignDefaultMUTCDcode
        *  Purpose: gets the MUTCDcode from the default new sign
        *  Entry:	 
        *  Exit:    MUTCDcode string
        *  Calls:   none
        *  Notes:   none
        **********************************************************************/
        private string GetNewSignDefaultMUTCDcode()
        {
            // Returned when no row matches; Form_Load compares against this value to decide on its
            // fallback.
            string MUTCDcode = "Undefined";

            // The connection comes from the Sign OM data layer's provider and is disposed by the
            // using block.
            using (DbConnection conn = ((IDAL)VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL).ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand comm = conn.CreateCommand())
                {
                    comm.CommandType = CommandType.Text;
                    // TreeLevel=2 and fUseDefaults=1 pick the code marked as the new-sign default.
                    // There is no ORDER BY, so if several rows match, SingleRow returns whichever
                    // row the database gives first.
                    comm.CommandText = "SELECT MMUTCD as MUTCD FROM SIGN_SignDef WHERE fUseDefaults=1 and TreeLevel=2";
                    using (DbDataReader reader = comm.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        if (reader.HasRows)
                        {
                            reader.Read();
                            // A NULL column gives an empty string, not "Undefined", so Form_Load
                            // would then look up an empty code.
                            MUTCDcode = reader["MUTCD"].ToString();
                        }
                        reader.Close();
                    }
                }
            }

            return (MUTCDcode);
        }


        /**************************************************************************
         Function: DisableSmartPropertyGridChildren
                 : 
          Purpose: Makes all child properties of the given property read only.      
              In: the parent property and the grid holding it      
              Out: none  
            Notes: none                      
        **************************************************************************/
        private void DisableSmartPropertyGridChildren(PropertyEnumerator catEnum, PropertyGrid grid)
        {
            // The walk starts at the first child. RestrictedToThisLevelAndUnder keeps MoveNext
            // inside this subtree, and RightBound marks where the subtree ends, so only
            // descendants of catEnum become read-only.
            PropertyEnumerator currentEnum = catEnum.Children;

            currentEnum.RestrictedToThisLevelAndUnder = true;

            while (currentEnum != currentEnum.RightBound)
            {
                currentEnum.SetPropertyReadOnly();
                currentEnum.MoveNext();
            }
        }

        /// <summary>
        /// Clears the grid and builds it again from scratch, binding each row by property name to
        /// _SignCodeDefault, so it always shows that object's current values.
        /// </summary>
        private void PopulateSignGrid()
        {
            _SignDefaultSmartPropertyGrid.Clear();
            PropertyEnumerator catEnum = _SignDefaultSmartPropertyGrid.AppendRootCategory(0,
                                                                       "Sign Code");
            // Read-only, because the code is chosen with the combo box and not typed into the
            // grid.
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "MUTCD Code", _SignCodeDefault, "MUTCDCode", "").SetPropertyReadOnly();

            PropertyEnumerator defaultProperty = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                                                                       "Default as New Sign?", _SignCodeDefault, "UseDefaults", "");
            // The boolean is shown as a checkbox, with Yes and No as its displayed text.
            defaultProperty.Property.Value.Look = new PropertyCheckboxLook();
            defaultProperty.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

            catEnum = _SignDefaultSmartPropertyGrid.AppendRootCategory(0,
                                                                       "Sign Information");
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "Inventory Number", _SignCodeDefault, "InventoryNumber", "");

            PropertyEnumerator multiLineProp = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "User Description", _SignCodeDefault, "Description", "");
            multiLineProp.Property.Look = new PropertyMultilineEditLook();
            multiLineProp.Property.HeightMultiplier = 2;

            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "Pay Item Code", _SignCodeDefault, "PayCode", "");
            PropertyEnumerator numberProp = _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "Sight Distance", _SignCodeDefault, "SightDistance", "");
            // Limits the text entered for Sight Distance to 20 characters.
            numberProp.Property.Value.Validator = new DALRINOR.SmartPropertyGrid.PropertyValidatorStringLength(20);
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "Direction Faces", _SignCodeDefault, "DirectionFaces", "");

            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "Bottom Height", _SignCodeDefault, "BottomHeight", "");

            // Values are limited to the shared lookup list, turned into an array each time the
            // grid is built.
            _SignDefaultSmartPropertyGrid.AppendProperty(catEnum, 0,
                "Substrate Material", _SignCodeDefault, "SubstrateMaterial", "",
                new PropertyValueDisplayedAsAttribute(false,  Lookups.SubstrateMaterialLookup.ToArray()));

            //subcategory - sheet dimensions
            PropertyEnumerator subCatEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(catEnum, 0,
                                                                       "Sheet Dimensions");

            PropertyEnumerator heightProperty = _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "Height", _SignCodeDefault, "Height", "");
            // A second value bound to HeightUnit is edited next to the number through the unit
            // look and the "editunit" feel. The validator keeps the height between 0 and 9999, so
            // 10000 is rejected.
            heightProperty.Property.AddValue("unit", _SignCodeDefault, "HeightUnit", null);
            heightProperty.Property.Value.Validator = new PropertyValidatorMinMaxEx(0M, 9999M);
            heightProperty.Property.Look = new PropertyUnitLook();
            heightProperty.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("editunit");

            PropertyEnumerator widthProperty = _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "Width", _SignCodeDefault, "Width", "");
            // The same setup as Height: WidthUnit is the second value, and the width must also be
            // between 0 and 9999.
            widthProperty.Property.AddValue("unit", _SignCodeDefault, "WidthUnit", null);
            widthProperty.Property.Value.Validator = new PropertyValidatorMinMaxEx(0M, 9999M);
            widthProperty.Property.Look = new PropertyUnitLook();
            widthProperty.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("editunit");

            //subcategory - blackground material
            subCatEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(catEnum, 0,
                                                                       "Background Material");
            _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "ASTM Type", _SignCodeDefault, "BackgroundRetroType", "",
                new PropertyValueDisplayedAsAttribute(false,  Lookups.RetroTypeLookup.ToArray()));

            // The negative ID routes this button's clicks to the background case of the click
            // handler. The row is collapsed and its children made read-only, so the product can
            // only change through the dialog.
            PropertyEnumerator buttonProperty = _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, (int)PropertyIDs.EditRetroBackgroundProduct,
                "Backgrd Product", _SignCodeDefault, "BackgroundRetroProduct", "");
            buttonProperty.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("button");
            _SignDefaultSmartPropertyGrid.ExpandProperty(buttonProperty, false);
            DisableSmartPropertyGridChildren(buttonProperty, _SignDefaultSmartPropertyGrid);

            _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "Lot Number", _SignCodeDefault, "BackgroundLotNumber", "");

            //subcategory - legend material
            subCatEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(catEnum, 0,
                                                                       "Legend Material");
            _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "ASTM Type", _SignCodeDefault, "LegendRetroType", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));

            // The same as the background product, but the legend ID sends clicks to the legend
            // case.
            buttonProperty = _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, (int)PropertyIDs.EditRetroLegendProduct,
                "Legend Product", _SignCodeDefault, "LegendRetroProduct", "");
            buttonProperty.Property.Feel = _SignDefaultSmartPropertyGrid.GetRegisteredFeel("button");
            _SignDefaultSmartPropertyGrid.ExpandProperty(buttonProperty, false);
            DisableSmartPropertyGridChildren(buttonProperty, _SignDefaultSmartPropertyGrid);

            _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "Lot Number", _SignCodeDefault, "LegendLotNumber", "");

            //subcategory - misc
            subCatEnum = _SignDefaultSmartPropertyGrid.AppendSubCategory(catEnum, 0,
                                                                       "Misc");

            // Memo gets a TextBoxEditor and three times the normal row height for longer text.
            multiLineProp = _SignDefaultSmartPropertyGrid.AppendProperty(subCatEnum, 0,
                "Memo", _SignCodeDefault, "Memo", "",
                new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            multiLineProp.Property.Look = new PropertyMultilineEditLook();
            multiLineProp.Property.HeightMultiplier = 3;

            // Run after every row exists, so the label column width fits all the labels.
            _SignDefaultSmartPropertyGrid.AdjustLabelColumn();
            _SignDefaultSmartPropertyGrid.Refresh();
        }

        /// <summary>
        /// Runs the selection handler for the code already selected, reloading it from storage
        /// without changing the selection.
        /// </summary>
        private void Reload()
        {
            _SignDefaultComboBox_SelectedIndexChanged(this, EventArgs.Empty);
        }

        #endregion private functions
   }
}
