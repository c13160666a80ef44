/*
 * Shows the current sign of a SignDataManager in a docked property grid and lets the user edit it.
 * The manager's selection and maintenance events rebuild the grid through PopulateSignGrid. That
 * method binds most rows to the current sign's properties by name, so grid edits land on the sign
 * object itself. PropertyChanged, hyperlink and button handlers route on the fixed row IDs in
 * PropertyIDs to change the MUTCD code, open the sign library, pick retro products or delete the
 * sign. Some of these paths then reload the support's signs and raise SignUpdatedEvent through
 * UpdateForm, and may offer stored defaults through UpdateSignToDefaults before rebuilding the
 * grid. The shared _STFU flag makes the selection, maintenance and MUTCD-code handlers ignore
 * changes the form makes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Sign;

namespace VELVATEC.Roadsoft.LDC.Sign
{
#pragma warning disable CA1707 // Identifiers should not contain underscores

    internal partial class SignForm : RSLDCBaseDockableForm
    {
#pragma warning restore CA1707 // Identifiers should not contain underscores

        /// <summary>
        /// Raised through OnSignUpdated with the support whose sign list was just reloaded, so
        /// listeners can refresh their view of that support.
        /// </summary>
        public event UpdateSupportEventHandler SignUpdatedEvent;

        /// <summary>
        /// SignUpdatedEvent is raised only when something is subscribed to it.
        /// </summary>
        private void OnSignUpdated(SupportDetails supportDetails)
        {
            // The args are built before the null check, so they are created even when nothing is
            // subscribed; only the invocation depends on a subscriber.
            UpdateSupportEventArgs args = new UpdateSupportEventArgs(supportDetails);
            if (SignUpdatedEvent != null)
            {
                SignUpdatedEvent.Invoke(args);
            }
        }

        /// <summary>
        /// Backing field for the manager whose CurrentSign, CurrentSupport and LDCManager settings
        /// every handler reads; assign it only through the property below so the event wiring stays
        /// paired.
        /// </summary>
        private SignDataManager _SignDataManager;
        private SignDataManager SignDataManager
        {
            get => _SignDataManager;
            set
            {
                // Reassigning the same manager does nothing, which keeps each handler subscribed
                // once rather than twice.
                if (_SignDataManager != value)
                {
                    // The old manager is unhooked first so it can no longer call into this form;
                    // Dispose relies on this by setting the property to null.
                    if (_SignDataManager != null)
                    {
                        _SignDataManager.SignSelectionChanged -= _SignDataManager_SignSelectionChanged;
                        _SignDataManager.OpenSignLibrary -= _SignDataManager_OpenSignLibrary;
                        _SignDataManager.MaintenanceChanged -= _SignDataManager_MaintenanceChanged;
                    }
                    _SignDataManager = value;
                    // A null value leaves the form with no manager subscriptions at all.
                    if (_SignDataManager != null)
                    {
                        _SignDataManager.SignSelectionChanged += _SignDataManager_SignSelectionChanged;
                        _SignDataManager.OpenSignLibrary += _SignDataManager_OpenSignLibrary;
                        _SignDataManager.MaintenanceChanged += _SignDataManager_MaintenanceChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Codes of every MUTCD loaded by PopulateMUTCDList; used both as the drop-down choices of
        /// the MUTCD row and as the set of codes the MUTCD edit accepts.
        /// </summary>
        private List<string> _MutcdList;
        private List<MUTCD> _Mutcds;
        /// <summary>
        /// When true, the selection and maintenance handlers and the MUTCD branch of
        /// PropertyChanged return at once; it is set while PopulateSignGrid rebuilds the grid and
        /// while the form writes values back into the grid or the sign.
        /// </summary>
        private bool _STFU;
        // The install date as it was before the current grid edit; the grid has already written
        // the edited value to the sign when PropertyChanged fires, so Cancel puts this one back.
        private DateTime _DateInstalled;

        /// <summary>
        /// Row IDs for the grid's action and lookup rows; the handlers cast Property.Id to this
        /// enum and switch on it, while ordinary field rows are appended with the current sign's ID
        /// instead.
        /// </summary>
        private enum PropertyIDs
        {
            DeleteSign = -2,
            AddSign = -3,
            EditSubstrate = -9,
            EditBackground = -10,
            EditLegend = -11,
            OpenSignLibrary = -12,
            MUTCD = -13,
            EditRetroType = -14,
            EditRetroBackgroundProduct = -15,
            EditRetroLegendProduct = -16
        }

        public SignForm(SignDataManager signDataManager)
        {
            InitializeComponent();
            // The code list is filled before the manager is assigned, so _MutcdList exists before
            // any manager event can reach PopulateSignGrid, which hands that list to the MUTCD
            // row.
            PopulateMUTCDList();
            //Essential for SignDataManager to subscribe to the event here Rather than in the InitializeComponent();
            SignDataManager = signDataManager;

            // Style and unit tab stops come from extension methods; the in-place control and
            // button handlers are wired here, while PropertyChanged and HyperLinkPropertyClicked
            // are wired in InitializeComponent.
            _SignSmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SignSmartPropertyGrid.SetTabStopOnUnits();

            _SignSmartPropertyGrid.InPlaceCtrlVisible += _SignSmartPropertyGrid_InPlaceCtrlVisible;
            _SignSmartPropertyGrid.PropertyButtonClicked += _SignSmartPropertyGrid_PropertyButtonClicked;
        }


        #region Event Handlers
        /// <summary>
        /// Lets the manager ask the form to open the sign library; like the other handlers here,
        /// any exception is shown to the user rather than escaping into the code that raised the
        /// event.
        /// </summary>
        private void _SignDataManager_OpenSignLibrary(object sender, EventArgs e)
        {
            try
            {
                OpenSignLibrary();
            }
            catch (Exception exp)
            {
                // DisplayException reports the failure with this form as owner, and the form stays
                // open for the next edit.
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// Rebuilds the grid when the manager selects another sign, unless _STFU says the form
        /// itself caused the change.
        /// </summary>
        private void _SignDataManager_SignSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (_STFU) { return; }
                PopulateSignGrid();
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// Same as the selection handler: a maintenance change rebuilds the whole grid, and is
        /// ignored while _STFU is set.
        /// </summary>
        private void _SignDataManager_MaintenanceChanged(object sender, EventArgs e)
        {
            try
            {
                if (_STFU) { return; }
                PopulateSignGrid();
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// Handles the Edit buttons of the two retro product rows; the legend and background
        /// branches match apart from which sign properties they touch. Any other row ID falls
        /// through the switch and does nothing.
        /// </summary>
        private void _SignSmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                switch ((PropertyIDs)e.PropertyEnum.Property.Id)
                {
                    case PropertyIDs.EditRetroLegendProduct:
                        // The dialog opens on the sign's current product; nothing changes unless
                        // the user picks OK and the dialog returns a product.
                        using (RetroProductListForm rDlg = new RetroProductListForm(SignDataManager.CurrentSign.LegendRetroProduct))
                        {
                            if (rDlg.ShowDialog(this) == DialogResult.OK && rDlg.RetroProduct != null)
                            {
                                SignDataManager.CurrentSign.LegendRetroProduct = rDlg.RetroProduct;

                                // The product's type is copied only when its ID is above 0;
                                // otherwise the sign keeps its current legend type.
                                if (rDlg.RetroProduct.RetroType.ID > 0)
                                {
                                    SignDataManager.CurrentSign.LegendRetroType = rDlg.RetroProduct.RetroType;
                                }

                                // An empty lot number is filled from the product without asking. A
                                // filled one is replaced only if the product has a lot number and
                                // the user says Yes: with sign lot A1 and product lot B2 the user
                                // is asked; with an empty product lot, A1 stays.
                                if (SignDataManager.CurrentSign.LegendLotNumber.Length == 0)
                                {
                                    SignDataManager.CurrentSign.LegendLotNumber = rDlg.RetroProduct.CurrentLotNumber;
                                }
                                else if (rDlg.RetroProduct.CurrentLotNumber.Length > 0 && MessageBox.Show("Set the Legend Lot Number to " + rDlg.RetroProduct.CurrentLotNumber + "?", "Set Legend Lot Number", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    SignDataManager.CurrentSign.LegendLotNumber = rDlg.RetroProduct.CurrentLotNumber;
                                }

                                // The sign is saved after the grid refresh; the product row is
                                // then recreated to show the new product's sub-values, and the
                                // enumerator is looked up again after the recreate before its
                                // children are made read-only.
                                _SignSmartPropertyGrid.Refresh();
                                SignDataManager.CurrentSign.Save();
                                PropertyEnumerator pe = _SignSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroLegendProduct);
                                _SignSmartPropertyGrid.RecreateProperty(pe);
                                pe = _SignSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroLegendProduct);
                                DisableSmartPropertyGridChildren(pe, _SignSmartPropertyGrid);
                            }
                        }
                        break;
                    // Mirror of the legend branch for the background product, background type and
                    // background lot number.
                    case PropertyIDs.EditRetroBackgroundProduct:
                        using (RetroProductListForm rDlg = new RetroProductListForm(SignDataManager.CurrentSign.BackgroundRetroProduct))
                        {
                            if (rDlg.ShowDialog(this) == DialogResult.OK && rDlg.RetroProduct != null)
                            {
                                SignDataManager.CurrentSign.BackgroundRetroProduct = rDlg.RetroProduct;

                                // As in the legend branch, a product type ID of 0 or less leaves
                                // the sign's background type as it was.
                                if (rDlg.RetroProduct.RetroType.ID > 0)
                                {
                                    SignDataManager.CurrentSign.BackgroundRetroType = rDlg.RetroProduct.RetroType;
                                }

                                if (SignDataManager.CurrentSign.BackgroundLotNumber.Length == 0)
                                {
                                    SignDataManager.CurrentSign.BackgroundLotNumber = rDlg.RetroProduct.CurrentLotNumber;
                                }
                                else if (rDlg.RetroProduct.CurrentLotNumber.Length > 0 && MessageBox.Show("Set the Background Lot Number to " + rDlg.RetroProduct.CurrentLotNumber + "?", "Set Background Lot Number", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    SignDataManager.CurrentSign.BackgroundLotNumber = rDlg.RetroProduct.CurrentLotNumber;
                                }

                                _SignSmartPropertyGrid.Refresh();
                                SignDataManager.CurrentSign.Save();
                                PropertyEnumerator pe = _SignSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroBackgroundProduct);
                                _SignSmartPropertyGrid.RecreateProperty(pe);
                                pe = _SignSmartPropertyGrid.FindProperty((int)PropertyIDs.EditRetroBackgroundProduct);
                                DisableSmartPropertyGridChildren(pe, _SignSmartPropertyGrid);
                            }
                        }
                        break;

                }
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// Every in-place button the grid shows gets the caption Edit, which covers the retro
        /// product rows that use the registered button feel.
        /// </summary>
        private void _SignSmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceButton)
                {
                    ((PropInPlaceButton)e.InPlaceCtrl).ButtonText = "Edit";
                }
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }
        /// <summary>
        /// Routes clicks on the hyperlink rows added by PopulateSignGrid: the library link and the
        /// Delete Sign link.
        /// </summary>
        private void _SignSmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                switch ((PropertyIDs)e.PropertyEnum.Property.Id)
                {
                    case PropertyIDs.OpenSignLibrary:
                        OpenSignLibrary();
                        break;

                    case PropertyIDs.DeleteSign:
                        {
                            // Only signs with ArchiveInd false are counted; if exactly one is
                            // left, the delete is refused. A support with two live signs and one
                            // archived sign allows the delete, leaving one live sign.
                            if (this.SignDataManager.CurrentSupport.Signs.Where(x => x.ArchiveInd == false).Count() == 1)
                            {
                                MessageBox.Show("Unable to delete the last sign on a support.", "Unable to Delete", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            // After confirmation the sign is deleted, and UpdateForm reloads the
                            // support's signs and raises SignUpdatedEvent.
                            if (MessageBox.Show("Delete Sign?", "Delete Sign", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                SignDataManager.CurrentSign.Delete();
                                UpdateForm();
                            }
                            break;
                        }

                }
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// Recomputes the label column width whenever the mouse enters the grid.
        /// </summary>
        private void _SignSmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                _SignSmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// When this fires the grid has already written the edited value, so rejecting an edit
        /// means setting the old value back. Two rows are checked: the install date by property
        /// name and the MUTCD code by its fixed ID.
        /// </summary>
        private void _SignSmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Name.CompareTo("DateInstalled") == 0)
                {
                    DateTime newDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                    // Dates after 6 June 2079 are rejected. Any year after 2079 is too late; in
                    // 2079 only months after June, or June days after the 6th, are. So 2080-01-01
                    // and 2079-07-01 are caught, while 2079-06-06 passes.
                    if (newDate.Year > 2079)
                    {
                        if (MessageBox.Show("Date Excedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            // Cancel restores the last accepted date and returns before
                            // _DateInstalled is updated, so the baseline stays the same for the
                            // next attempt.
                            e.PropertyEnum.Property.Value.SetValue(_DateInstalled);
                            return;
                        }
                        // OK replaces the entered date with 6 June 2079 and goes on to record it
                        // as the new baseline.
                        e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 06, 06));
                    }
                    else if (newDate.Year == 2079)
                    {
                        if (newDate.Month > 6)
                        {
                            if (MessageBox.Show("Date Excedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                            {
                                e.PropertyEnum.Property.Value.SetValue(_DateInstalled);
                                return;
                            }
                            e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 06, 06));
                        }
                        else if (newDate.Month == 6 && newDate.Day > 6)
                        {
                            if (MessageBox.Show("Date Excedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                            {
                                e.PropertyEnum.Property.Value.SetValue(_DateInstalled);
                                return;
                            }
                            e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 06, 06));
                        }
                    }
                    // Whatever value survived, the entered date or the clamped limit, becomes the
                    // baseline for the next Cancel.
                    _DateInstalled = (DateTime)e.PropertyEnum.Property.Value.GetValue();
                }
                if (e.PropertyEnum.Property.Id == (int)PropertyIDs.MUTCD)
                {
                    // Writes to this row made by PopulateSignGrid or by the revert below arrive
                    // with _STFU set and are ignored here.
                    if (_STFU) { return; }
                    // The row holds a string, and List.Contains compares it exactly, case
                    // included, against the loaded codes.
                    string MutcdCode = (string)e.PropertyEnum.Property.Value.GetValue();

                    if (_MutcdList.Contains(MutcdCode))
                    {
                        // Cancel puts the sign's current code back into the row and leaves the
                        // sign unchanged.
                        if (MessageBox.Show("Change sign to code: " + MutcdCode, "Change Sign Code", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            e.PropertyEnum.Property.Value.SetValue(SignDataManager.CurrentSign.Mutcd.Code);
                            return;
                        }

                        // The new code is saved first, then the support's signs are reloaded and
                        // listeners told.
                        SignDataManager.CurrentSign.Mutcd = MUTCD.GetMUTCD(MutcdCode);
                        SignDataManager.CurrentSign.Save();
                        UpdateForm();

                        // The sign is read back from storage and CurrentSign is rebuilt from it,
                        // keeping its stored ordering, so the default lookup and the grid work
                        // from the saved state.
                        VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign = VELVATEC.Roadsoft.Sign.PCL.OM.Sign.GetSign(this.SignDataManager.CurrentSign.ID, this.SignDataManager.CurrentSign.SupportID);
                        SignDataManager.CurrentSign = new SignDetails(sign.SupportID, sign.ID, sign.MUTCDCode, sign.MUTCDDescription, sign.Image, sign.Type, sign.FunctionalCategory, sign.BackgroundColor, sign.LegendColor, sign.AuxColor1,
                                                                    sign.AuxColor2, sign.BoldSymbol, sign.SheetShape, sign.Ordering);
                        // UpdateSignToDefaults may prompt and overwrite the sign in the database
                        // and in CurrentSign; the grid is rebuilt afterwards so it shows the
                        // result either way.
                        UpdateSignToDefaults();
                        PopulateSignGrid();
                    }
                    else
                    {
                        // Codes not in _MutcdList are reverted to the sign's code; raising _STFU
                        // around the revert makes this branch return at once if the write raises
                        // PropertyChanged again.
                        _STFU = true;
                        e.PropertyEnum.Property.Value.SetValue(SignDataManager.CurrentSign.Mutcd.Code);
                        _STFU = false;
                        return;
                    }
                }
            }
            catch (Exception exp)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(exp, this);
            }
        }

        /// <summary>
        /// Makes every row below catEnum read-only: the enumerator starts at its first child, is
        /// kept to that subtree, and walks until it reaches the subtree's right bound.
        /// </summary>
        private void DisableSmartPropertyGridChildren(PropertyEnumerator catEnum, VisualHint.SmartPropertyGrid.PropertyGrid grid)
        {
            var pe = catEnum.Children;
            pe.RestrictedToThisLevelAndUnder = true;
            while (pe != pe.RightBound)
            {
                pe.SetPropertyReadOnly();
                pe.MoveNext();
            }
        }
        #endregion Event Handlers

        #region Helper Functions
        /// <summary>
        /// With no current sign the library opens for browsing only and its result is ignored.
        /// Otherwise it opens on the sign's code and acts only on OK.
        /// </summary>
        private void OpenSignLibrary()
        {
            if (SignDataManager.CurrentSign == null)
            {
                using (SignLibraryForm slf = new SignLibraryForm(string.Empty))
                {
                    slf.ShowDialog(this);
                }
            }
            else
            {
                using (SignLibraryForm slf = new SignLibraryForm(SignDataManager.CurrentSign.Mutcd.Code))
                {
                    if (slf.ShowDialog(this) == DialogResult.OK)
                    {
                        // The code list is reloaded after the dialog closes, before the chosen
                        // code is compared and before the grid is rebuilt.
                        PopulateMUTCDList();
                        // Choosing another code copies code, type, colors, bold symbol and sheet
                        // shape from the library sign, saves, reloads the support and offers
                        // defaults, all with _STFU raised so the manager and MUTCD handlers ignore
                        // the changes along the way. PopulateSignGrid also clears _STFU at its own
                        // end.
                        if (SignDataManager.CurrentSign.Mutcd.Code != slf.MUTCD_Selected)
                        {
                            _STFU = true;
                            SignDataManager.CurrentSign.Mutcd = MUTCD.GetMUTCD(slf.MUTCD_Selected);
                            SignDataManager.CurrentSign.Type = slf.SignType_Selected;
                            SignDataManager.CurrentSign.BackgroundColor = slf.SelectedSign.BackgroundColor;
                            SignDataManager.CurrentSign.LegendColor = slf.SelectedSign.LegendColor;
                            SignDataManager.CurrentSign.AuxColor1 = slf.SelectedSign.AuxColor1;
                            SignDataManager.CurrentSign.AuxColor2 = slf.SelectedSign.AuxColor2;
                            SignDataManager.CurrentSign.BoldSymbol = slf.SelectedSign.BoldSymbol;
                            SignDataManager.CurrentSign.SheetShape = slf.SelectedSign.SheetShape;

                            SignDataManager.CurrentSign.Save();
                            UpdateForm();

                            UpdateSignToDefaults();
                            PopulateSignGrid();
                            _STFU = false;
                        }
                        else
                        {
                            //same as default
                            if (SignDataManager.CurrentSign.Type == 0)
                            {
                                // Reached when the same code was picked and the sign's Type is 0.
                                // Only the appearance fields are copied from the library sign and
                                // saved; the support is not reloaded and no defaults are offered.
                                SignDataManager.CurrentSign.BackgroundColor = slf.SelectedSign.BackgroundColor;
                                SignDataManager.CurrentSign.LegendColor = slf.SelectedSign.LegendColor;
                                SignDataManager.CurrentSign.AuxColor1 = slf.SelectedSign.AuxColor1;
                                SignDataManager.CurrentSign.AuxColor2 = slf.SelectedSign.AuxColor2;
                                SignDataManager.CurrentSign.BoldSymbol = slf.SelectedSign.BoldSymbol;
                                SignDataManager.CurrentSign.SheetShape = slf.SelectedSign.SheetShape;

                                SignDataManager.CurrentSign.Save();
                                PopulateSignGrid();
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every MUTCD and rebuilds the code list from it, replacing both fields wholesale.
        /// </summary>
        private void PopulateMUTCDList()
        {
            _Mutcds = new List<MUTCD>(MUTCD.GetAllMUTCDs());
            _MutcdList = new List<string>();
            _MutcdList = _Mutcds.Select(num => num.Code).ToList();
        }

        /// <summary>
        /// Rebuilds the whole grid from CurrentSign. _STFU stays set for the whole rebuild so
        /// change events raised while rows are added are ignored, and it is cleared at the end.
        /// Most rows bind to a sign property by name, and each optional row appears only when its
        /// flag in LDCManager.Settings.SignFields is set.
        /// </summary>
        public void PopulateSignGrid()
        {
            _STFU = true;
            _SignSmartPropertyGrid.Clear();
            if (SignDataManager.CurrentSign != null)
            {
                PropertyEnumerator rootCat;
                // Writes the sign's width to the trace output under this form's type name.
                Trace.WriteLine((this.SignDataManager.CurrentSign.Width.ToString()), this.GetType().Name);
                rootCat = _SignSmartPropertyGrid.AppendRootCategory(0, "Sign Information");

                // The root starts with the library link, the MUTCD code and the description,
                // regardless of the field settings.
                _SignSmartPropertyGrid.AppendHyperLinkProperty(rootCat, (int)PropertyIDs.OpenSignLibrary, "Open Sign Library...", "");
                // The MUTCD row is a managed string value rather than a bound property, offered
                // with _MutcdList as choices; edits reach the sign only through the
                // PropertyChanged handler.
                _SignSmartPropertyGrid.AppendManagedProperty(rootCat, (int)PropertyIDs.MUTCD, "MUTCD Code", typeof(string), SignDataManager.CurrentSign.Mutcd.Code, "Codes from the Manual on Uniform Traffic Control Devices or a user defined code", new PropertyValueDisplayedAsAttribute(_MutcdList));
                PropertyEnumerator pe = _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "MUTCD Description", this.SignDataManager.CurrentSign, "MUTCDDescription", "",
                    new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                // The MUTCD description is shown read-only on a two-line multiline look.
                pe.SetPropertyReadOnly();
                pe.Property.Look = new PropertyMultilineEditLook();
                pe.Property.HeightMultiplier = 2;

                if (this.SignDataManager.LDCManager.Settings.SignFields.Description)
                {
                    pe = _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "User Description", this.SignDataManager.CurrentSign, "Description", "");
                    // String rows get length validators: 50 for the description, inventory and
                    // order numbers, 20 for sight distance, 15 for bottom height and 25 for each
                    // lot number.
                    pe.Property.Value.Validator = new PropertyValidatorStringLength(50);
                    pe.Property.Look = new PropertyMultilineEditLook();
                    pe.Property.HeightMultiplier = 2;
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.DateInstalled)
                {
                    // The baseline for the install date check is taken when its row is built, so a
                    // Cancel in PropertyChanged can restore it.
                    _DateInstalled = SignDataManager.CurrentSign.DateInstalled;
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Sheeting Install Date", this.SignDataManager.CurrentSign, "DateInstalled", "");
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.OriginalDateInstalled)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Original Install Date", this.SignDataManager.CurrentSign, "OriginalDateInstalled", "");
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.InventoryNumber)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Inventory Number", this.SignDataManager.CurrentSign, "InventoryNumber", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.TCONumber)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Traffic Control Order Number", this.SignDataManager.CurrentSign, "TCONumber", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.PayCode)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Pay Item Code", this.SignDataManager.CurrentSign, "PayCode", "");
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.SightDistance)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Sight Distance", this.SignDataManager.CurrentSign, "SightDistance", "").Property.Value.Validator = new PropertyValidatorStringLength(20);
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.DirectionFaces)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Direction Faces", this.SignDataManager.CurrentSign, "DirectionFaces", "");
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.BottomHeight)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Bottom Height", this.SignDataManager.CurrentSign, "BottomHeight", "").Property.Value.Validator = new PropertyValidatorStringLength(15);
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.SubstrateMaterial)
                {
                    _SignSmartPropertyGrid.AppendProperty(rootCat, SignDataManager.CurrentSign.ID, "Substrate Material", this.SignDataManager.CurrentSign, "SubstrateMaterial", "",
                        new PropertyValueDisplayedAsAttribute(false, Lookups.SubstrateMaterialLookup.ToArray()));
                }
                PropertyEnumerator catSheetDimensions = null;
                // The dimensions group appears if either size flag is set, and then always holds
                // both Height and Width. Each row binds the string value plus a second unit value,
                // accepts 0 to 9999 and uses the registered editunit feel.
                if (this.SignDataManager.LDCManager.Settings.SignFields.Height || this.SignDataManager.LDCManager.Settings.SignFields.Width)
                {
                    catSheetDimensions = _SignSmartPropertyGrid.AppendSubCategory(rootCat, 0, "Sheet Dimensions");
                    PropertyEnumerator heightPropEnum = _SignSmartPropertyGrid.AppendProperty(catSheetDimensions, SignDataManager.CurrentSign.ID, "Height", this.SignDataManager.CurrentSign, "HeightString", "");
                    heightPropEnum.Property.AddValue("unit", this.SignDataManager.CurrentSign, "HeightUnit", null);
                    heightPropEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
                    heightPropEnum.Property.Look = new PropertyUnitLook();
                    heightPropEnum.Property.Feel = _SignSmartPropertyGrid.GetRegisteredFeel("editunit");

                    PropertyEnumerator widthPropEnum = _SignSmartPropertyGrid.AppendProperty(catSheetDimensions, SignDataManager.CurrentSign.ID, "Width", this.SignDataManager.CurrentSign, "WidthString", "");
                    widthPropEnum.Property.AddValue("unit", this.SignDataManager.CurrentSign, "WidthUnit", null);
                    widthPropEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
                    widthPropEnum.Property.Look = new PropertyUnitLook();
                    widthPropEnum.Property.Feel = _SignSmartPropertyGrid.GetRegisteredFeel("editunit");
                }
                PropertyEnumerator catBackgoundMaterial = null;
                if (this.SignDataManager.LDCManager.Settings.SignFields.BackgroundLotNumber
                    || this.SignDataManager.LDCManager.Settings.SignFields.BackgroundRetroProduct
                    || this.SignDataManager.LDCManager.Settings.SignFields.BackgroundRetroType)
                {
                    // The background group appears if any of its three flags is set; its caption
                    // shows the sign's background color.
                    catBackgoundMaterial = _SignSmartPropertyGrid.AppendSubCategory(rootCat, 0, "Background Material: Color - " + SignDataManager.CurrentSign.BackgroundColor.ToString());
                    if (this.SignDataManager.LDCManager.Settings.SignFields.BackgroundRetroType)
                    {
                        // Both ASTM type rows pick from the shared retro type lookup.
                        _SignSmartPropertyGrid.AppendProperty(catBackgoundMaterial, SignDataManager.CurrentSign.ID, "ASTM Type", this.SignDataManager.CurrentSign, "BackgroundRetroType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));
                    }
                    if (this.SignDataManager.LDCManager.Settings.SignFields.BackgroundRetroProduct)
                    {
                        // The product row uses the fixed EditRetroBackgroundProduct ID so
                        // PropertyButtonClicked can route its button. It is collapsed, and its
                        // sub-rows are made read-only, so the product changes only through the
                        // dialog.
                        PropertyEnumerator hlpe = _SignSmartPropertyGrid.AppendProperty(catBackgoundMaterial, (int)PropertyIDs.EditRetroBackgroundProduct, "Backgrd Product", this.SignDataManager.CurrentSign, "BackgroundRetroProduct", "");
                        hlpe.Property.Feel = _SignSmartPropertyGrid.GetRegisteredFeel("button");
                        _SignSmartPropertyGrid.ExpandProperty(hlpe, false);
                        this.DisableSmartPropertyGridChildren(hlpe, _SignSmartPropertyGrid);
                    }
                    if (this.SignDataManager.LDCManager.Settings.SignFields.BackgroundLotNumber)
                    {
                        _SignSmartPropertyGrid.AppendProperty(catBackgoundMaterial, SignDataManager.CurrentSign.ID, "Lot Number", this.SignDataManager.CurrentSign, "BackgroundLotNumber", "").Property.Value.Validator = new PropertyValidatorStringLength(25);
                    }
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.LegendLotNumber
                    || this.SignDataManager.LDCManager.Settings.SignFields.LegendRetroProduct
                    || this.SignDataManager.LDCManager.Settings.SignFields.LegendRetroType)
                {
                    // The legend group reuses the background variable but is a new subcategory
                    // under the root, built the same way with the legend properties and the
                    // EditRetroLegendProduct ID.
                    catBackgoundMaterial = _SignSmartPropertyGrid.AppendSubCategory(rootCat, 0, "Legend Material: Color - " + SignDataManager.CurrentSign.LegendColor.ToString());
                    if (this.SignDataManager.LDCManager.Settings.SignFields.LegendRetroType)
                    {
                        _SignSmartPropertyGrid.AppendProperty(catBackgoundMaterial, SignDataManager.CurrentSign.ID, "ASTM Type", this.SignDataManager.CurrentSign, "LegendRetroType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.RetroTypeLookup.ToArray()));
                    }
                    if (this.SignDataManager.LDCManager.Settings.SignFields.LegendRetroProduct)
                    {
                        PropertyEnumerator hlpe = _SignSmartPropertyGrid.AppendProperty(catBackgoundMaterial, (int)PropertyIDs.EditRetroLegendProduct, "Legend Product", this.SignDataManager.CurrentSign, "LegendRetroProduct", "");
                        hlpe.Property.Feel = _SignSmartPropertyGrid.GetRegisteredFeel("button");
                        _SignSmartPropertyGrid.ExpandProperty(hlpe, false);
                        this.DisableSmartPropertyGridChildren(hlpe, _SignSmartPropertyGrid);
                    }
                    if (this.SignDataManager.LDCManager.Settings.SignFields.LegendLotNumber)
                    {
                        _SignSmartPropertyGrid.AppendProperty(catBackgoundMaterial, SignDataManager.CurrentSign.ID, "Lot Number", this.SignDataManager.CurrentSign, "LegendLotNumber", "").Property.Value.Validator = new PropertyValidatorStringLength(25);
                    }
                }
                if (this.SignDataManager.LDCManager.Settings.SignFields.Memo)
                {
                    // The Misc group reuses the dimensions variable; the memo is a three-line
                    // multiline text row.
                    catSheetDimensions = _SignSmartPropertyGrid.AppendSubCategory(rootCat, 0, "Misc");
                    pe = _SignSmartPropertyGrid.AppendProperty(catSheetDimensions, SignDataManager.CurrentSign.ID, "Memo", this.SignDataManager.CurrentSign, "Memo", "",
                        new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                    pe.Property.Look = new PropertyMultilineEditLook();
                    pe.Property.HeightMultiplier = 3;
                }

                // Delete Sign goes into the category that holds the last appended row. That is
                // Misc when the memo is shown, the legend or an earlier group when that came last,
                // or the root category when no subgroup was added.
                _SignSmartPropertyGrid.AppendHyperLinkProperty(_SignSmartPropertyGrid.LastProperty.Parent, (int)PropertyIDs.DeleteSign, "Delete Sign...", "");
                _SignSmartPropertyGrid.AdjustLabelColumn();
                _SignSmartPropertyGrid.Refresh();
            }
            else
            {
                // Without a current sign the grid shows only a placeholder category.
                PropertyEnumerator rootCat = _SignSmartPropertyGrid.AppendRootCategory(0, "No Sign Selected");
            }
            _STFU = false;
        }

        /// <summary>
        /// Reloads the signs of the current support from storage, then raises SignUpdatedEvent with
        /// that support; callers run it after saving or deleting a sign.
        /// </summary>
        private void UpdateForm()
        {
            SignDataManager.CurrentSupport.PopulateSigns(this.SignDataManager.CurrentSupport.ID);
            OnSignUpdated(this.SignDataManager.CurrentSupport);
        }

        /// <summary>
        /// Asks first, and on No nothing changes. Otherwise it picks the most specific stored
        /// defaults, writes them over the sign row in the database and rebuilds CurrentSign from
        /// storage. Callers rebuild the grid afterwards.
        /// </summary>
        private void UpdateSignToDefaults()
        {
            // The prompt lists the lookup order using the sign's current code and type, matching
            // the order of the checks below.
            if (MessageBox.Show(this, "Set the sign to stored Default values?" +
                    Environment.NewLine +
                     Environment.NewLine + "NOTE: Roadsoft will set the values in the following priority (if default exists):" +
                    Environment.NewLine + "1 - Code: " + SignDataManager.CurrentSign.Mutcd.Code.ToString() +
                    Environment.NewLine + "2 - Sign Type: " + SignDataManager.CurrentSign.Type.ToString() +
                    Environment.NewLine + "3 - Global Defaults", "Default Values?",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            SignDefault defaults = null;

            //First try to get by MUTCD Code
            long count = (long)DALUtils.Inline.GetScalar(DAL.OMDAL.ConnectionProvider, true,
                "SELECT COUNT(SIGN_SignDef.SignType) AS 'CountOfRecords' FROM SIGN_SignDef WHERE SIGN_SignDef.MMUTCD = @MUTCD AND TreeLevel = 2",
                "@MUTCD", SignDataManager.CurrentSign.Mutcd.Code);
            //Now try to get by MUTCD Type
            long countTypes = (long)DALUtils.Inline.GetScalar(DAL.OMDAL.ConnectionProvider, true,
                "SELECT COUNT(SIGN_SignDef.SignType) AS 'CountOfRecords' FROM SIGN_SignDef WHERE SIGN_SignDef.SignType = @SignType AND TreeLevel = 1",
                "@SignType", (byte)SignDataManager.CurrentSign.Type);

            //Not try global
            long countGlobal = (long)DALUtils.Inline.GetScalar(DAL.OMDAL.ConnectionProvider, true,
                "SELECT COUNT(SIGN_SignDef.SignType) AS 'CountOfRecords' FROM SIGN_SignDef WHERE TreeLevel = 0 ",
                "@SignType", (byte)SignDataManager.CurrentSign.Type);
            // Three counts decide the source: rows for this code at TreeLevel 2, rows for this
            // sign type at TreeLevel 1, and rows at TreeLevel 0. The first nonzero count wins, so
            // counts of 0, 3 and 1 load the type defaults.
            if (count > 0)
            {
                // Code defaults load by type and code, and type defaults by type alone; in the
                // global case the SignDefault is used as constructed.
                defaults = new SignCodeDefault();
                defaults.Load(SignDataManager.CurrentSign.Type, SignDataManager.CurrentSign.Mutcd);
            }
            else if (countTypes > 0)
            {
                defaults = new SignTypeDefault();
                defaults.Load(SignDataManager.CurrentSign.Type, null);
            }
            else if (countGlobal > 0)
            {
                defaults = new SignDefault();
            }
            //Must be a custom code for the description that must have default values
            if (defaults == null)
            {
                // With no defaults at any level the sign is left as it is.
                return;
            }
            // One UPDATE overwrites every listed column of the SIGN row matched by ID and
            // SupportID, including fields hidden from the grid by settings. Lookups are stored by
            // their IDs, and the single SizeUnit column takes the width unit.
            DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, true,
                                        @"UPDATE [SIGN]
             SET UserInvNo = @UserInvNo,
		         DirFaces = @DirFaces,
		         BottomHt = @BottomHt,
		         SubstrMat = @SubstrMat,
		         BackgrdMat = @BackgrdMat,
		         LegendMat = @LegendMat,
		         sDesc = @sDesc,
		         RetReflect = @RetReflect,
		         SightDist = @SightDist,
		         Memo = @Memo,
		         Height = @Height,
		         Width = @Width,
		         PayCode = @PayCode,
		         SizeUnit = @SizeUnit,
		         BackgrdRetroType = @BackgrdRetroType,
		         BackgrdProduct = @BackgrdProduct,
		         BackgrdLotNo = @BackgrdLotNo,
		         LegendRetroType = @LegendRetroType,
		         LegendProduct = @LegendProduct,
		         LegendLotNo = @LegendLotNo,
                 TCONumber = @TCONumber
              WHERE SIGN.ID = @ID AND SIGN.SupportID = @SupportID",
                                        "@ID", SignDataManager.CurrentSign.ID,
                                        "@SupportID", SignDataManager.CurrentSign.SupportID,
                                        "@UserInvNo", defaults.InventoryNumber,
                                        "@DirFaces", defaults.DirectionFaces,
                                        "@BottomHt", defaults.BottomHeight,
                                        "@SubstrMat", defaults.SubstrateMaterial.ID,
                                        "@BackgrdMat", defaults.BackgroundMaterial.ID,
                                        "@LegendMat", defaults.LegendMaterial.ID,
                                        "@sDesc", defaults.Description,
                                        "@RetReflect", defaults.RetroReflectivity,
                                        "@SightDist", defaults.SightDistance,
                                        "@Memo", defaults.Memo,
                                        "@PayCode", defaults.PayCode,
                                        "@Height", defaults.Height,
                                        "@Width", defaults.Width,
                                        "@SizeUnit", defaults.WidthUnit,
                                        "@BackgrdRetroType", defaults.BackgroundRetroType.ID,
                                        "@BackgrdProduct", defaults.BackgroundRetroProduct.ID,
                                        "@BackgrdLotNo", defaults.BackgroundLotNumber,
                                        "@LegendRetroType", defaults.LegendRetroType.ID,
                                        "@LegendProduct", defaults.LegendRetroProduct.ID,
                                        "@LegendLotNo", defaults.LegendLotNumber,
                                        "@TCONumber", defaults.TCONumber
                                        );
            // CurrentSign is rebuilt from the stored row so it reflects the written defaults; the
            // ordering passed here is 0, whereas the reload after a MUTCD edit passes the stored
            // ordering.
            VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign = VELVATEC.Roadsoft.Sign.PCL.OM.Sign.GetSign(this.SignDataManager.CurrentSign.ID, this.SignDataManager.CurrentSign.SupportID);
            SignDataManager.CurrentSign = new SignDetails(sign.SupportID, sign.ID, sign.MUTCDCode, sign.MUTCDDescription, sign.Image, sign.Type, sign.FunctionalCategory, sign.BackgroundColor, sign.LegendColor, sign.AuxColor1,
                                                                    sign.AuxColor2, sign.BoldSymbol, sign.SheetShape, 0);
        }
        #endregion Helper Functions



        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignForm));
            this._SignSmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SignSmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _SignSmartPropertyGrid
            // 
            this._SignSmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SignSmartPropertyGrid.CommentsHeight = 70;
            this._SignSmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            resources.ApplyResources(this._SignSmartPropertyGrid, "_SignSmartPropertyGrid");
            this._SignSmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SignSmartPropertyGrid.Name = "_SignSmartPropertyGrid";
            this._SignSmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.NavigateOnlyWithinGrid;
            this._SignSmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SignSmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SignSmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SignSmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SignSmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.WrapCell;
            this._SignSmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ShowAll;
            this._SignSmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SignSmartPropertyGrid_PropertyChanged);
            this._SignSmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SignSmartPropertyGrid_HyperLinkPropertyClicked);

            // 
            // SignForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._SignSmartPropertyGrid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignForm";
            ((System.ComponentModel.ISupportInitialize)(this._SignSmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    }
}
