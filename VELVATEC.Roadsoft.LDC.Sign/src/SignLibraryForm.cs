/*
 * Shows a library of sign definitions in a grid, filtered by sign type, search text and an
 * optional top-20 limit, with an enlarged image and a property grid for the selected sign, and can
 * hand the chosen code and type back to the form that opened it. On load the filter controls are
 * set up while `_IgnoreEvent` mutes their handlers, then a `SignLibraryWindows` list is built and
 * bound, and the row matching the caller's code is selected. Each later filter change goes through
 * `FillDataGrid`, which offers to save pending edits, disposes the old list, builds and binds a
 * new one and selects its first row. Selection always ends in the `SelectedSign` setter: it sizes
 * the preview, enables editing only for user-defined signs, moves the `PropertyChanged`
 * subscription, opens an edit session and rebuilds the property grid. `ReturnToModule` copies the
 * code and type into the result properties and closes the dialog with OK or Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DALRINOR.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.LDC.Sign.Properties;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static VELVATEC.Roadsoft.Sign.PCL.OM.DAL;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Holds one shared piece of state: the selected item in `_SelectedSignItem`, which the
    /// property grid edits directly and whose edit session save, refilter and close all commit
    /// through `EndEdit`.
    /// </summary>
    public class SignLibraryForm : RSLDCBaseForm
    {
        #region Private Fields

        /// <summary>
        /// The list bound to the grid. It is owned by this form: `FillDataGrid` disposes every item
        /// before replacing it, and `Dispose` disposes it when the form goes away.
        /// </summary>
        private SignLibraryWindows _SignLibraryData;
        /// <summary>
        /// Backing field for `SelectedSign`. Set it only through that property so that the
        /// `PropertyChanged` handler and the edit session follow the item.
        /// </summary>
        private SignLibraryItemWindows _SelectedSignItem;
        /// <summary>
        /// Kept in a field so that `NewSign` can still be read after the add dialog has closed.
        /// </summary>
        private AddSignLibraryItemForm _AddNewSign;
        /// <summary>
        /// Code passed in by the caller. It is an empty string when there is none. On load it
        /// presets the type filter and picks the row to select.
        /// </summary>
        private string _SignModule_Mutcd;
        /// <summary>
        /// Filled by `GetSignTypeData` from the MUTCD row. On load it is cast to `SignType` to
        /// preset the type combo box.
        /// </summary>
        private byte _SignModuleSignType;
        /// <summary>
        /// Filled by `GetSignTypeData` from the `FuncCat` column of the same row.
        /// </summary>
        private byte _SignModuleFuncCat;
        /// <summary>
        /// Result code read through `MUTCD_Selected`. `ReturnToModule` writes this field directly.
        /// </summary>
        private string _ReturnMutcd;
        private SignType _ReturnSignType;
        /// <summary>
        /// While true, the filter handlers return without reloading. It is set around programmatic
        /// changes in `Load` and `ClearFilter`.
        /// </summary>
        private bool _IgnoreEvent;
        private Image _CurrentImage;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Private, so callers must go through one of the public constructors or `JustForViewing`.
        /// It loads the button and form icons and styles both grids.
        /// </summary>
        private SignLibraryForm()
        {
            InitializeComponent();
            _ClearImageButton.Image = Resources.delete_image;
            _LoadImageButton.Image = Resources.add_image;
            _AddSignButton.Image = Shared.Properties.Resources.add;
            _DeleteSignButton.Image = Shared.Properties.Resources.delete;
            _SaveSignEditButton.Image = Shared.Properties.Resources.disk;
            _SelectSignButton.Image = Shared.Properties.Resources.accept;
            // Property grid is styled editable, without the comment pane.
            _SignSmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            Icon = Resources.library;

            // Only the designer columns are shown, each bound through its `DataPropertyName`. This
            // keeps `Cells[1]` as the MUTCD column that the add and load code read.
            _SignDataGridView.AutoGenerateColumns = false;
            _SignDataGridView.SetDataGridViewDefaults();
        }

        /// <summary>
        /// form with data filtered
        /// </summary>
        /// <param name="Mutcd"></param>
        public SignLibraryForm(string Mutcd) : this()
        {
            // An empty code means no preset filter and no row to preselect on load.
            _SignModule_Mutcd = "";
            // `Mutcd` must not be null because `Length` is read directly. An empty string leaves
            // the field as `""`.
            if (Mutcd.Length > 0)
            {
                _SignModule_Mutcd = Mutcd;
            }
        }

        /// <summary>
        /// form with blank data, ready for new entry.
        /// </summary>
        /// <param name="newSign"></param>
        public SignLibraryForm(bool newSign)
            : this()
        {
            // A blank code means the list opens on default filters.
            _SignModule_Mutcd = "";
        }

        /// <summary>
        /// Opens the library with no preset code and hides the select button, so nothing can be
        /// handed back to a caller.
        /// </summary>
        public static SignLibraryForm JustForViewing()
        {
            // Goes through the private constructor, so `_SignModule_Mutcd` stays null. `Load`
            // treats that as no preset code.
            var result = new SignLibraryForm();
            result.DisableSelectSignButton();
            return result;
        }

        #endregion Public Constructors

        #region Private Event Handlers

        private void _AddSignButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid is disabled while the add dialog is open and re-enabled only on the
                // normal path.
                _SignDataGridView.Enabled = false;
                var existingSignCode = "";
                // grab the current MUTCD code
                if (_SignDataGridView.Rows.Count > 0)
                {
                    // Reads `Cells[1]`, the MUTCD column, from the current row. The add dialog
                    // opens prefilled with that code, and the code is later compared with the new
                    // sign's code.
                    existingSignCode = (string)_SignDataGridView.Rows[_SignDataGridView.CurrentRow.Index].Cells[1].Value;
                }
                _AddNewSign = new AddSignLibraryItemForm(existingSignCode);
                // `ShowDialog` blocks until the add dialog closes, so `NewSign` is final when it
                // is read below.
                _AddNewSign.ShowDialog(this);
                // The grid is only rebuilt when the dialog returned a sign whose code differs from
                // the row that was current when it opened; a cancelled dialog leaves the list as
                // it was.
                if (_AddNewSign.NewSign != null && existingSignCode != _AddNewSign.NewSign.MUTCDCode)
                {
                    // Filters are cleared under _IgnoreEvent; setting the type to the UNDEFINED
                    // description afterwards is not suppressed, so the list reloads showing
                    // user-defined signs, where the new one belongs.
                    ClearFilter();
                    _FindTypeComboBox.Text = PortableUtils.GetEnumDescription(SignType.UNDEFINED);

                    if (_SignDataGridView.Rows.Count > 0)
                    {
                        _SignDataGridView.ClearSelection();
                        // The grid is bound to `_SignLibraryData`, so a list index is also a row
                        // index in the reloaded grid.
                        var indexOfNewSign = _SignLibraryData.IndexOf(_AddNewSign.NewSign);
                        // When the new sign is not found in the reloaded list, the first row is
                        // selected instead.
                        if (indexOfNewSign < 0)
                        { indexOfNewSign = 0; }
                        _SignDataGridView.Rows[indexOfNewSign].Selected = true;
                        // Scrolls so that the selected row is the first one visible.
                        _SignDataGridView.FirstDisplayedScrollingRowIndex = _SignDataGridView.Rows[indexOfNewSign].Index;
                        // Moves the preview and the property grid to the row just selected.
                        ChangeSelectedItem();
                    }
                }
                _SignDataGridView.Enabled = true;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than rethrown. On that path the grid stays
                // disabled.
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _ClearImageButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Needs both a selected row and a bound item. Otherwise there is nothing to clear.
                if (_SignDataGridView.SelectedRows.Count <= 0)
                {
                    return;
                }
                if (_SelectedSignItem == null)
                {
                    return;
                }
                // Only an explicit No cancels. Yes is the default button here, unlike the delete
                // and save prompts.
                if (MessageBox.Show("Clear Image from Sign.  Continue?",
                    "Clear Image?",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // Clears the stored image bytes and shows the placeholder image in the grid row
                // and the property grid.
                _SelectedSignItem.Image = null;
                _SelectedSignItem.DisplayImage = Resources.EmptySignImage;
                _SignDataGridView.Refresh();
                _SignSmartPropertyGrid.Refresh();
                // resize
                var maxSize = 230;
                var s = Resources.EmptySignImage.Size;
                if (s.Height < maxSize && s.Width < maxSize)
                {
                    if (s.Height < s.Width)
                        maxSize = s.Width;
                    else
                        maxSize = s.Height;
                }
                var ThumbSize = SharedUtils.GetProportionalSize(Resources.EmptySignImage.Size,
                    SharedUtils.AdjustSizeDimensionForDPI(maxSize, this));
                var img = SharedUtils.ResizeImage(Resources.EmptySignImage, ThumbSize.Width, ThumbSize.Height);
                _BigSignPictureBox.Image = img;

                // Flags the image change so saving writes the cleared image, not just the other
                // properties.
                _SelectedSignItem.ImageUpdated = true;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataGridView_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-clicking a row does the same as the select button: it stores the current
                // sign as the result and closes the dialog.
                ReturnToModule();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // A click only moves the selection once a selection already exists.
                if (_SignDataGridView.SelectedRows.Count < 1)
                {
                    return;
                }
                // Maps the mouse position to a grid cell so that the row under the pointer can be
                // selected on mouse down.
                var datagridview_hit = _SignDataGridView.HitTest(e.X, e.Y);
                // RowIndex -1 means the click fell on a header or empty area, which leaves the
                // selection alone.
                if (datagridview_hit.RowIndex == -1)
                {
                    return;
                }
                // Clears the selection first so that only the clicked row stays selected before
                // the editor is rebound to it.
                _SignDataGridView.ClearSelection();
                _SignDataGridView.Rows[datagridview_hit.RowIndex].Selected = true;
                ChangeSelectedItem();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _DeleteSignButton_Click(object sender, EventArgs e)
        {
            try
            {
                // No bound list means no item to inspect, for example while `FillDataGrid` has
                // detached the data source.
                if (_SignDataGridView.DataSource == null)
                {
                    return;
                }
                if (_SignDataGridView.SelectedRows.Count <= 0)
                {
                    return;
                }
                // Library signs cannot be deleted; only UNDEFINED (user-defined) signs pass this
                // check.
                if (((SignLibraryItem)_SignDataGridView.SelectedRows[0].DataBoundItem).Type !=
                    SignType.UNDEFINED)
                {
                    MessageBox.Show(this,
                        "You can only delete signs that have been definied by you, or other Roadsoft users.",
                        "Unable To Delete",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return;
                }
                _SignDataGridView.Enabled = false;
                // Deletion goes ahead only when no inventory sign uses this code; any use blocks
                // it with a count message.
                var signCount = SignLibraryItem.CountOfSignsUsingCode(SelectedSign.MUTCDCode);
                switch (signCount)
                {
                    case 0:
                        // The default button is No, so pressing Enter does not delete.
                        if (MessageBox.Show("The selected sign will be deleted.  Continue?",
                            "Delete Pending",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // The database delete happens before the grid rebuild. If the rebuild
                            // then fails, the sign is already gone and the error is shown by the
                            // inner catch.
                            SignLibraryItem.DeleteMUTCD(
                                SelectedSign.MUTCDCode);
                            try
                            {
                                // The grid is rebuilt after the delete so the removed sign drops
                                // out and the first remaining row becomes selected.
                                FillDataGrid();
                                MessageBox.Show("Sign deleted successfully.",
                                    "Delete Sign",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                            }
                            catch (Exception ex)
                            {
                                CommonUtils.DisplayException(ex, this);
                            }
                        }
                        break;

                    // One use gets its own singular wording.
                    case 1:
                        MessageBox.Show("Unable to delete.  1 instance of this sign is in your sign inventory.",
                            "Cannot Delete",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        break;

                    // Counts above one get the numbered message. A negative count shows nothing
                    // and leaves the sign in place.
                    default:
                        if (signCount > 1)
                        {
                            MessageBox.Show(
                                string.Format("Unable to delete.  {0} instances of this sign are in your sign inventory.",
                                    signCount),
                                "Cannot Delete",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                        break;
                }
                _SignDataGridView.Enabled = true;
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        private void SignLibraryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // With no selected sign there is no edit session, so closing needs no prompt.
                if (_SelectedSignItem == null)
                {
                    return;
                }
                // Unsaved edits on the selected sign are offered for saving on close; the default
                // button is No, and declining discards them.
                if (_SelectedSignItem.ChangesPending())
                {
                    if (MessageBox.Show("Save Changes?",
                        "Save",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        // `EndEdit` commits the pending edits. The close itself goes ahead
                        // whichever answer is given.
                        _SelectedSignItem.EndEdit();
                    }
                }
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        private void SignLibraryForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Suppresses the combo box and search handlers while the filter controls are set
                // up, so assigning the DataSource or Text does not trigger FillDataGrid before
                // _SignLibraryData exists.
                _IgnoreEvent = true;
                //set up combo boxes
                var signTypes = SharedUtils.MakeEnumDescriptionList<SignType>(true);
                _FindTypeComboBox.DataSource = signTypes;
                
                // filter initially to MUTCD Code
                if (_SignModule_Mutcd != null && _SignModule_Mutcd.Length > 0 && _SignModule_Mutcd.ToUpper() != "UNDEFINED")
                {
                    // Looks up the caller's code to learn its type. The type is then shown in the
                    // combo box so the list opens on that type.
                    GetSignTypeData(_SignModule_Mutcd);
                    // Runs while _IgnoreEvent is still true, so the new type filter only takes
                    // effect in the SignLibraryWindows built below.
                    _FindTypeComboBox.Text = PortableUtils.GetEnumDescription((SignType)_SignModuleSignType);
                }
                _IgnoreEvent = false;
                // Same limit logic as `FillDataGrid`: 20 when the box is checked, which is its
                // designer default, otherwise 0.
                var filterCount = 0;
                if (_FilterTop20Checkbox.Checked)
                {
                    filterCount = 20;
                }
                // The first list is built here directly, not through `FillDataGrid`, because no
                // previous list or selection exists yet.
                _SignLibraryData = new SignLibraryWindows(
                    _FindTypeComboBox.Text,
                    _SearchTextBox.Text,
                    filterCount);
                _SignDataGridView.DataSource = _SignLibraryData;
                
                // A first row is selected up front; a matching row found by the loop takes over
                // the selection.
                if (_SignDataGridView.Rows.Count > 0)
                    _SignDataGridView.Rows[0].Selected = true;
                var bFound = false;
                // Each row whose MUTCD cell equals the caller's code is selected and bound. With
                // single selection, the last match ends up selected.
                foreach (DataGridViewRow row in _SignDataGridView.Rows)
                {
                    if ((string)_SignDataGridView.Rows[row.Index].Cells[1].Value == _SignModule_Mutcd)
                    {
                        _SignDataGridView.Rows[row.Index].Selected = true;
                        bFound = true;
                        _SignDataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                        ChangeSelectedItem();
                    }
                }
                // With no row matching the calling module's code, the grid is rebuilt so the first
                // row is selected and bound to the editor through ChangeSelectedItem.
                if (!bFound)
                {
                    // `FillDataGrid` rebuilds the list a second time. Unlike the plain `Rows[0]`
                    // selection above, it also binds the first row to the editor.
                    FillDataGrid();
                }
                SetToolTips();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
                // A failed load closes the form once the error has been shown.
                Close();
            }
        }

        private void SignLibraryForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Runs after the form is first displayed, so focus lands in the search box, ready
                // for typing.
                _SearchTextBox.Focus();
            }
            catch (Exception ex) { CommonUtils.DisplayException(ex, this); }
        }

        private void _LoadImageButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_SignDataGridView.SelectedRows.Count <= 0)
                {
                    return;
                }
                if (_SelectedSignItem == null)
                {
                    return;
                }
                // A null result leaves the sign unchanged.
                var img = SharedUtils.ImageLoadProcess(1000000);
                if (img != null)
                {
                    // set _SelectedSignItem.Image to be updated
                    _SelectedSignItem.DisplayImage = img;
                    // `DisplayImage` feeds the grid and the preview, while `Image` holds the bytes
                    // that are saved. Both are set so the two stay in step.
                    _SelectedSignItem.Image = img.ConvertToByteArray();
                    _SignSmartPropertyGrid.Refresh();
                    _SignDataGridView.Refresh();
                    _BigSignPictureBox.Image = img;
                    // Flags the new image so a later EndEdit writes it out along with the other
                    // properties.
                    _SelectedSignItem.ImageUpdated = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _FindTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while `_IgnoreEvent` is set. That covers the `DataSource` and `Text`
                // assignments during load and `ClearFilter`.
                if (!_IgnoreEvent)
                {
                    FillDataGrid();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _FindFcnComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard as the type combo box, checked before the `try` because there is nothing
            // to catch.
            if (_IgnoreEvent)
            {
                return;
            }
            try
            {
                FillDataGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _FindCodeStartsTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_IgnoreEvent)
            {
                return;
            }
            // The key names this box's pending timer. Another box's key never matches it.
            var key = "FindCodeStartsTextBox TextChanged";
            
            // Debounce: a timer is registered only when none is pending under this key, so a burst
            // of keystrokes causes one reload 500 ms after the first one rather than one per key.
            if (!DelayedEventHandler.DelayedEvent(this, key))
            {
                // SynchronizationContext.Current is captured here on the UI thread so the callback
                // that touches controls runs back on it.
                DelayedEventHandler.DelayedEvent(this, key, SynchronizationContext.Current, 500,
                    () =>
                    {
                        try
                        {
                            FillDataGrid();
                        }
                        catch (Exception ex)
                        {
                            CommonUtils.DisplayException(ex, this);
                        }
                    });
            }
        }

        private void _FindCodeContainsTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_IgnoreEvent)
            {
                return;
            }
            // Key for this box's pending timer. It differs from the other boxes' keys.
            var key = "FindCodeContainsTextBox TextChanged";
            if (!DelayedEventHandler.DelayedEvent(this, key))
            {
                // Same 500 ms debounce as the code-starts box, under its own key so the two boxes
                // never cancel each other.
                DelayedEventHandler.DelayedEvent(this, key, SynchronizationContext.Current, 500,
                    () =>
                    {
                        try
                        {
                            FillDataGrid();
                        }
                        catch (Exception ex)
                        {
                            CommonUtils.DisplayException(ex, this);
                        }
                    });
            }
        }

        private void _FindDescrTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_IgnoreEvent)
            {
                return;
            }
            // Key for the description box's pending timer.
            var key = "FindDescrTextBox TextChanged";
            if (!DelayedEventHandler.DelayedEvent(this, key))
            {
                // Same 500 ms debounce, keyed separately for the description box.
                DelayedEventHandler.DelayedEvent(this, key, SynchronizationContext.Current, 500,
                    () =>
                    {
                        try
                        {
                            FillDataGrid();
                        }
                        catch (Exception ex)
                        {
                            CommonUtils.DisplayException(ex, this);
                        }
                    });
            }
        }

        private void _SaveEditButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Needs a selected row. Commit and restart both act on `_SelectedSignItem`.
                if (_SignDataGridView.SelectedRows.Count <= 0)
                {
                    return;
                }
                // Commits the pending edits, then opens a fresh edit session so further changes
                // are still tracked.
                _SelectedSignItem.EndEdit();
                _SelectedSignItem.BeginEdit();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SelectSignButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Same path as a double-click on a row: the selected sign becomes the dialog
                // result.
                ReturnToModule();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion Private Event Handlers

        #region Internal Properties

        /// <summary>
        /// Every change of selected sign passes through this setter, from `ChangeSelectedItem`.
        /// </summary>
        internal SignLibraryItemWindows SelectedSign
        {
            get { return _SelectedSignItem; }
            set
            {
                // Cleared first, so the preview stays empty when `value` is null.
                _BigSignPictureBox.Image = null;
                if (value != null)
                {
                    // resize image
                    const int thumbSize = 230;
                    {
                        var maxSize = thumbSize;
                        // Requires a non-null `DisplayImage`. Its size decides the preview size.
                        var s = value.DisplayImage.Size;
                        // Images smaller than 230 on both sides are bounded by their own larger
                        // side, so they are never enlarged. Example: 120x80 gives a bound of 120
                        // and stays 120x80; 460x300 is bounded by 230 and becomes 230x150. The
                        // bound is then scaled for DPI.
                        if (s.Height < maxSize && s.Width < maxSize)
                        {
                            if (s.Height < s.Width)
                                maxSize = s.Width;
                            else
                                maxSize = s.Height;
                        }
                        // `GetProportionalSize` keeps the aspect ratio within the DPI-scaled
                        // bound, and `ResizeImage` draws a copy at that size.
                        var ThumbSize = SharedUtils.GetProportionalSize(value.DisplayImage.Size,
                            SharedUtils.AdjustSizeDimensionForDPI(maxSize, this));
                        var img = SharedUtils.ResizeImage(value.DisplayImage, ThumbSize.Width, ThumbSize.Height);
                        _BigSignPictureBox.Image = img;
                    }
                    // Only signs of type UNDEFINED, the user-defined ones, may be edited, cleared,
                    // reimaged, saved or deleted; library signs stay read-only.
                    var editable = (value.Type == SignType.UNDEFINED);
                    _DeleteSignButton.Enabled = editable;
                    _SignSmartPropertyGrid.Enabled = editable;
                    _ClearImageButton.Enabled = editable;
                    _LoadImageButton.Enabled = editable;
                    _SaveSignEditButton.Enabled = editable;
                }
                // The handler is detached from the outgoing item before it is replaced, so image
                // changes on a previously selected sign no longer repaint the big picture box.
                if (_SelectedSignItem != null)
                {
                    _SelectedSignItem.PropertyChanged -= _SelectedSign_OnPropertyChanged;
                }
                _SelectedSignItem = value;
                if (_SelectedSignItem != null)
                {
                    _SelectedSignItem.PropertyChanged += _SelectedSign_OnPropertyChanged;
                }
                // Opens an edit session on the new item; EndEdit from save, close or refilter
                // commits it, and ChangesPending reports edits made since this call.
                _SelectedSignItem.BeginEdit();
                // Rebinds every property-grid row to the new item. Without it, the grid would
                // still edit the previous sign.
                PopulateGrid();
            }
        }

        /// <summary>
        /// Keeps the enlarged preview in step when the image of the selected sign changes through
        /// the property grid.
        /// </summary>
        private void _SelectedSign_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the `Image` property. Other property changes leave the preview alone.
            if (e.PropertyName == "Image")
            {
                // resize image
                _BigSignPictureBox.Image = null;

                // Same 230 cap as SelectedSign: smaller images keep their size, larger ones shrink
                // proportionally.
                var maxSize = 230;
                // Reads the image from `_SelectedSignItem` rather than from the sender. Only the
                // current item is subscribed, so the two are the same object.
                var s = _SelectedSignItem.DisplayImage.Size;
                if (s.Height < maxSize && s.Width < maxSize)
                {
                    if (s.Height < s.Width)
                        maxSize = s.Width;
                    else
                        maxSize = s.Height;
                }
                var ThumbSize = SharedUtils.GetProportionalSize(_SelectedSignItem.DisplayImage.Size,
                    SharedUtils.AdjustSizeDimensionForDPI(maxSize, this));
                var img = SharedUtils.ResizeImage(_SelectedSignItem.DisplayImage, ThumbSize.Width, ThumbSize.Height);
                _BigSignPictureBox.Image = img;
                // Repaints the preview immediately after the image is swapped.
                _BigSignPictureBox.Refresh();                
            }
        }

        /// <summary>
        /// Code chosen by the user, read by the caller after an OK result.
        /// </summary>
        public string MUTCD_Selected
        {
            get { return _ReturnMutcd; }
            set
            {
                // Stores only a changed value. `ReturnToModule` bypasses this and writes the field
                // directly.
                if (_ReturnMutcd != value)
                {
                    _ReturnMutcd = value;
                }
            }
        }

        /// <summary>
        /// Sign type of the chosen code, set together with MUTCD_Selected.
        /// </summary>
        public SignType SignType_Selected
        {
            get { return _ReturnSignType; }
            set
            {
                // Stores only a changed type, the same way as `MUTCD_Selected`.
                if (_ReturnSignType != value)
                {
                    _ReturnSignType = value;
                }
            }
        }

        #endregion Internal Properties

        #region Private Methods

        private void ChangeSelectedItem()
        {
            // Returns while no list is bound, as during a rebuild.
            if (_SignDataGridView.DataSource == null)
            {
                return;
            }
            // With no selected row, the select button is disabled and the current sign is left as
            // it was.
            if (_SignDataGridView.SelectedRows.Count <= 0)
            {
                _SelectSignButton.Enabled = false;
                return;
            }
            _SelectSignButton.Enabled = true;
            // With single selection, `SelectedRows[0]` is the only selected row, and its bound
            // item is the sign to edit.
            var item = (SignLibraryItemWindows)_SignDataGridView.SelectedRows[0].DataBoundItem;
            SelectedSign = item;
        }

        private void GetSignTypeData(string mutcd)
        {
            // The `using` disposes the returned table once both values are read.
            using (var tbl = OMDAL.MUTCD.GetMUTCD(mutcd))
            {
                // Expects at least one MUTCD row for the code; the casts require both columns to
                // hold bytes.
                var row = tbl.Rows[0];
                // `Rows[0]` requires at least one MUTCD row for the code. The direct casts require
                // both columns to hold bytes.
                _SignModuleSignType = (byte)row["SignType"];
                _SignModuleFuncCat = (byte)row["FuncCat"];
            }
        }

        /// <summary>
        /// Rebuilds the list from the current filters, offering first to save edits on the selected
        /// sign, since reloading drops it.
        /// </summary>
        private void FillDataGrid()
        {
            // check if data changed
            if (_SelectedSignItem != null && _SelectedSignItem.ChangesPending())
            {
                if (MessageBox.Show("Save Changes?",
                    "Save",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // `EndEdit` commits the edits. Declining leaves them uncommitted, and the
                    // items are disposed just below.
                    _SelectedSignItem.EndEdit();
                }
            }
            //refill new selection
            try
            {
                // clear any existing info to release resources
                if (_SignLibraryData != null)
                {
                    // The grid is detached before the items are disposed so it does not repaint
                    // from disposed items or their images.
                    _SignDataGridView.DataSource = null;
                    // Disposes each item before the list is cleared. This releases what each item
                    // holds, such as its image.
                    foreach (var item in _SignLibraryData)
                    {
                        item.Dispose();
                    }
                    _SignLibraryData.Clear();
                    _SignLibraryData = null;
                    _BigSignPictureBox.Image = null;
                }
                var filterCount = 0;
                // 20 is passed when the top-20 box is checked, otherwise 0.
                if (_FilterTop20Checkbox.Checked)
                {
                    filterCount = 20;
                }
                if (_SignLibraryData != null) _SignLibraryData.Dispose();
                // fill with new selection
                _SignLibraryData = new SignLibraryWindows(
                    _FindTypeComboBox.Text,
                    _SearchTextBox.Text,
                    filterCount);
                // Binding the new list creates one grid row per item, in list order.
                _SignDataGridView.DataSource = _SignLibraryData;
                // clear old selection
                _SignDataGridView.ClearSelection();
                // With an empty result every edit control is disabled, because no sign exists to
                // edit.
                if (_SignDataGridView.RowCount > 0)
                {
                    // Selects the first row. `ChangeSelectedItem` below then binds it to the
                    // preview and the editor.
                    _SignDataGridView.Rows[0].Selected = true;
                }
                else
                {
                    _SignSmartPropertyGrid.Enabled = false;
                    _ClearImageButton.Enabled = false;
                    _LoadImageButton.Enabled = false;
                    _DeleteSignButton.Enabled = false;
                    _SaveSignEditButton.Enabled = false;
                }
                // Moves the selection, its image and the property grid to the newly selected row,
                // or disables the select button when nothing is selected.
                ChangeSelectedItem();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Rebuilds the property grid bound to _SelectedSignItem; each row edits the named property
        /// of that item directly.
        /// </summary>
        public void PopulateGrid()
        {
            // Clears the grid first, so each call rebuilds it from scratch rather than appending.
            _SignSmartPropertyGrid.Clear();
            var rootEnum = _SignSmartPropertyGrid.AppendRootCategory(0, "Selected Sign");
            // Each row is bound to the item by property name. The name must match a property on
            // `SignLibraryItemWindows`.
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "MUTCD", _SelectedSignItem, "MUTCDCode", "");
            var boxEnum = _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Description",
                _SelectedSignItem, "MUTCDDescription", "");
            // Doubles the row height and gives the description a multiline look and editor, so
            // longer text can be typed and read.
            boxEnum.Property.HeightMultiplier = 2;
            boxEnum.Property.Look = new PropertyMultilineEditLook();
            boxEnum.Property.Feel = _SignSmartPropertyGrid.GetRegisteredFeel("multilineedit");
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Functional Category", 
                _SelectedSignItem, "FunctionalCategory", "");
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Sign Type",
                _SelectedSignItem, "Type", "").SetPropertyReadOnly();
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Background Color", 
                _SelectedSignItem, "BackgroundColor", "");
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Legend Color", 
                _SelectedSignItem, "LegendColor", "");
            var symbolEnum = _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Bold Symbol",
                _SelectedSignItem, "BoldSymbol", "");
            // Shows the bold-symbol value as a checkbox, with both the look and the editor set.
            symbolEnum.Property.Feel = _SignSmartPropertyGrid.GetRegisteredFeel("checkbox");
            symbolEnum.Property.Look = new PropertyCheckboxLook();
            
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Sheet Shape", _SelectedSignItem, "SheetShape", "");
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Auxiliary Color 1", _SelectedSignItem, "AuxColor1", "");
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Auxiliary Color 2", _SelectedSignItem, "AuxColor2", "");
            // Blank read-only row placed as a spacer before the image row.
            _SignSmartPropertyGrid.AppendManagedProperty(rootEnum, 0, "   ", typeof(string), "", "")
                .SetPropertyReadOnly();
            _SignSmartPropertyGrid.AppendProperty(rootEnum, 0, "Sign Image", 
                _SelectedSignItem, "DisplayImage", "");

            // Sizes the label column to fit the labels just added.
            _SignSmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// Hands the selected code and type back to the caller through MUTCD_Selected and
        /// SignType_Selected; with no sign selected the dialog closes as Cancel.
        /// </summary>
        private void ReturnToModule()
        {
            // A null sign returns Cancel. The result properties then keep their earlier values.
            if (_SelectedSignItem == null)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                _ReturnMutcd = _SelectedSignItem.MUTCDCode;
                _ReturnSignType = _SelectedSignItem.Type;
                // OK tells the caller to read `MUTCD_Selected` and `SignType_Selected`.
                DialogResult = DialogResult.OK;
            }
            // Closing raises `FormClosing`, which offers to save pending edits first.
            Close();
        }

        private void SetToolTips()
        {
            // Tooltips for the buttons, set once at the end of load.
            _ToolTip.SetToolTip(_SaveSignEditButton, "Save Changes");
            _ToolTip.SetToolTip(_DeleteSignButton, "Delete Sign from Database");
            _ToolTip.SetToolTip(_AddSignButton, "Add New User Defined Sign");
            _ToolTip.SetToolTip(_LoadImageButton, "Load Image");
            _ToolTip.SetToolTip(_ClearImageButton, "Clear Image");
            _ToolTip.SetToolTip(_SelectSignButton, "Use the selected MUTCD Code for the sign");
        }

        private void ClearFilter()
        {
            _IgnoreEvent = true;
            // Runs under _IgnoreEvent so clearing both filters does not reload the list twice; the
            // caller decides when to reload.
            _FindTypeComboBox.Text = "ALL";
            // An empty search text removes the text filter, while `ALL` removes the type filter.
            _SearchTextBox.Text = "";
            _IgnoreEvent = false;
        }

        private void _FilterTop20Checkbox_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the limit rebuilds at once, with no `_IgnoreEvent` check. `FillDataGrid`
            // catches errors from its own rebuild.
            FillDataGrid();
        }

        /// <summary>
        /// The button is hidden as well as disabled, because ChangeSelectedItem enables it again
        /// whenever a row is selected.
        /// </summary>
        private void DisableSelectSignButton()
        {
            _SelectSignButton.Enabled = false;
            _SelectSignButton.Visible = false;
        }

        private void _SearchTextBox_Search(object sender, EventArgs e)
        {
            try
            {
                // Ignored during programmatic changes, like the other filter handlers.
                if (_IgnoreEvent)
                {
                    return;
                }
                FillDataGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion Private Methods

        #region Dispose

        /// <summary>
        /// Disposes the current sign list along with the designer components; any exception from
        /// that dispose is ignored so the base dispose still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_SignLibraryData != null)
                {
                    try
                    {
                        // The list is disposed as a whole here. Its items are disposed one by one
                        // only in `FillDataGrid`.
                        _SignLibraryData.Dispose();
                    }
                    catch { }
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Designer generated code

        private IContainer components;
        private Label _FindTypeLabel;
        private ComboBox _FindTypeComboBox;
        /// <summary>
        /// Read-only and single-select by full row. Its column order (image, MUTCD, description,
        /// function, type) fixes `Cells[1]` as the MUTCD code.
        /// </summary>
        private DataGridView _SignDataGridView;
        private Label _FilterLabel;
        private ToolTip _ToolTip;

        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private TableLayoutPanel _FilterTableLayoutPanel;
        private Panel _FilterForLooksPanel;
        private Panel _SignEditForLooksPanel;
        private TableLayoutPanel _RootTableLayoutPanel;
        /// <summary>
        /// Checked by default, so the list first opens limited to 20.
        /// </summary>
        private CheckBox _FilterTop20Checkbox;
        private TableLayoutPanel _EditTableLayoutPanel;
        private TableLayoutPanel _SignImageButtonsTableLayoutPanel;
        private Button _ClearImageButton;
        private Button _LoadImageButton;
        private Label _ViewLabel;
        private PictureBox _BigSignPictureBox;
        private TableLayoutPanel _SignEditButtonsTableLayoutPanel;
        private Button _AddSignButton;
        private Button _DeleteSignButton;
        private Button _SaveSignEditButton;
        /// <summary>
        /// The editor bound to `_SelectedSignItem`. It is enabled only for user-defined signs.
        /// </summary>
        private PropertyGrid _SignSmartPropertyGrid;
        private Button _SelectSignButton;
        private DataGridViewImageColumn _ImageColumn;
        private DataGridViewTextBoxColumn _MUTCDTextboxColumn;
        private DataGridViewTextBoxColumn _DescriptionTextboxColumn;
        /// <summary>
        /// The function and type columns are hidden and have no `DataPropertyName`, so they show no
        /// data.
        /// </summary>
        private DataGridViewTextBoxColumn _FunctionTextboxColumn;
        private DataGridViewTextBoxColumn _TypeTextboxColumn;
        private SearchTextBox _SearchTextBox;

        /// <summary>
        /// Builds the layout and wires the handlers: the type combo box, the search box's `Search`
        /// event, the top-20 box, grid double-click and mouse down, the five edit and image
        /// buttons, the select button, and the form's `Load`, `Shown` and `FormClosing`.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            _FindTypeComboBox = new ComboBox();
            _FindTypeLabel = new Label();
            _SignDataGridView = new DataGridView();
            _ImageColumn = new DataGridViewImageColumn();
            _MUTCDTextboxColumn = new DataGridViewTextBoxColumn();
            _DescriptionTextboxColumn = new DataGridViewTextBoxColumn();
            _FunctionTextboxColumn = new DataGridViewTextBoxColumn();
            _TypeTextboxColumn = new DataGridViewTextBoxColumn();
            _FilterLabel = new Label();
            _ToolTip = new ToolTip(components);
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            _FilterForLooksPanel = new Panel();
            _FilterTableLayoutPanel = new TableLayoutPanel();
            _SearchTextBox = new SearchTextBox();
            _FilterTop20Checkbox = new CheckBox();
            _SignEditForLooksPanel = new Panel();
            _EditTableLayoutPanel = new TableLayoutPanel();
            _SignImageButtonsTableLayoutPanel = new TableLayoutPanel();
            _ClearImageButton = new Button();
            _LoadImageButton = new Button();
            _ViewLabel = new Label();
            _BigSignPictureBox = new PictureBox();
            _SignEditButtonsTableLayoutPanel = new TableLayoutPanel();
            _AddSignButton = new Button();
            _DeleteSignButton = new Button();
            _SaveSignEditButton = new Button();
            _SignSmartPropertyGrid = new PropertyGrid();
            _RootTableLayoutPanel = new TableLayoutPanel();
            _SelectSignButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(_SignDataGridView)).BeginInit();
            _FilterForLooksPanel.SuspendLayout();
            _FilterTableLayoutPanel.SuspendLayout();
            _SignEditForLooksPanel.SuspendLayout();
            _EditTableLayoutPanel.SuspendLayout();
            _SignImageButtonsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_BigSignPictureBox)).BeginInit();
            _SignEditButtonsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_SignSmartPropertyGrid)).BeginInit();
            _RootTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _FindTypeComboBox
            // 
            _FindTypeComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            _FindTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _FindTypeComboBox.FormattingEnabled = true;
            _FindTypeComboBox.Location = new Point(86, 56);
            _FindTypeComboBox.Name = "_FindTypeComboBox";
            _FindTypeComboBox.Size = new Size(290, 21);
            _FindTypeComboBox.TabIndex = 4;
            _FindTypeComboBox.SelectedIndexChanged += _FindTypeComboBox_SelectedIndexChanged;
            // 
            // _FindTypeLabel
            // 
            _FindTypeLabel.Anchor = ((AnchorStyles)((AnchorStyles.Right)));
            _FindTypeLabel.AutoSize = true;
            _FindTypeLabel.Location = new Point(22, 60);
            _FindTypeLabel.Name = "_FindTypeLabel";
            _FindTypeLabel.Size = new Size(58, 13);
            _FindTypeLabel.TabIndex = 3;
            _FindTypeLabel.Text = "Sign Type:";
            // 
            // _SignDataGridView
            // 
            _SignDataGridView.AllowUserToAddRows = false;
            _SignDataGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = Color.White;
            _SignDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            _SignDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            _SignDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            _SignDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _SignDataGridView.Columns.AddRange(_ImageColumn, _MUTCDTextboxColumn, _DescriptionTextboxColumn, _FunctionTextboxColumn, _TypeTextboxColumn);
            _SignDataGridView.Dock = DockStyle.Fill;
            _SignDataGridView.Location = new Point(3, 91);
            _SignDataGridView.MultiSelect = false;
            _SignDataGridView.Name = "_SignDataGridView";
            _SignDataGridView.ReadOnly = true;
            _SignDataGridView.RowHeadersVisible = false;
            _SignDataGridView.RowHeadersWidth = 4;
            _SignDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _SignDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _SignDataGridView.Size = new Size(381, 383);
            _SignDataGridView.StandardTab = true;
            _SignDataGridView.TabIndex = 0;
            _SignDataGridView.DoubleClick += _SignDataGridView_DoubleClick;
            _SignDataGridView.MouseDown += _SignDataGridView_MouseDown;
            // 
            // _ImageColumn
            // 
            _ImageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            _ImageColumn.DataPropertyName = "DisplayImage";
            _ImageColumn.HeaderText = "Image";
            _ImageColumn.ImageLayout = DataGridViewImageCellLayout.Zoom;
            _ImageColumn.Name = "_ImageColumn";
            _ImageColumn.ReadOnly = true;
            _ImageColumn.Resizable = DataGridViewTriState.False;
            _ImageColumn.Width = 42;
            // 
            // _MUTCDTextboxColumn
            // 
            _MUTCDTextboxColumn.DataPropertyName = "MUTCDCode";
            _MUTCDTextboxColumn.HeaderText = "MUTCD";
            _MUTCDTextboxColumn.Name = "_MUTCDTextboxColumn";
            _MUTCDTextboxColumn.ReadOnly = true;
            _MUTCDTextboxColumn.Width = 71;
            // 
            // _DescriptionTextboxColumn
            // 
            _DescriptionTextboxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _DescriptionTextboxColumn.DataPropertyName = "MUTCDDescription";
            _DescriptionTextboxColumn.HeaderText = "Description";
            _DescriptionTextboxColumn.MinimumWidth = 100;
            _DescriptionTextboxColumn.Name = "_DescriptionTextboxColumn";
            _DescriptionTextboxColumn.ReadOnly = true;
            // 
            // _FunctionTextboxColumn
            // 
            _FunctionTextboxColumn.HeaderText = "Function";
            _FunctionTextboxColumn.Name = "_FunctionTextboxColumn";
            _FunctionTextboxColumn.ReadOnly = true;
            _FunctionTextboxColumn.Visible = false;
            _FunctionTextboxColumn.Width = 87;
            // 
            // _TypeTextboxColumn
            // 
            _TypeTextboxColumn.HeaderText = "Type";
            _TypeTextboxColumn.Name = "_TypeTextboxColumn";
            _TypeTextboxColumn.ReadOnly = true;
            _TypeTextboxColumn.Visible = false;
            _TypeTextboxColumn.Width = 62;
            // 
            // _FilterLabel
            // 
            _FilterLabel.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            _FilterLabel.AutoSize = true;
            _FilterLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _FilterLabel.Location = new Point(3, 5);
            _FilterLabel.Margin = new Padding(3);
            _FilterLabel.Name = "_FilterLabel";
            _FilterLabel.Size = new Size(77, 13);
            _FilterLabel.TabIndex = 0;
            _FilterLabel.Text = "Library Filter";
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewTextBoxColumn1.DataPropertyName = "MUTCDCode";
            dataGridViewTextBoxColumn1.HeaderText = "MUTCD";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn2.DataPropertyName = "MUTCDDescription";
            dataGridViewTextBoxColumn2.HeaderText = "Description";
            dataGridViewTextBoxColumn2.MinimumWidth = 100;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.HeaderText = "Function";
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.Visible = false;
            dataGridViewTextBoxColumn3.Width = 73;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.HeaderText = "Type";
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.Visible = false;
            dataGridViewTextBoxColumn4.Width = 56;
            // 
            // _FilterForLooksPanel
            // 
            _FilterForLooksPanel.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            _FilterForLooksPanel.AutoSize = true;
            _FilterForLooksPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _FilterForLooksPanel.BackColor = SystemColors.ActiveBorder;
            _FilterForLooksPanel.Controls.Add(_FilterTableLayoutPanel);
            _FilterForLooksPanel.Location = new Point(3, 3);
            _FilterForLooksPanel.Name = "_FilterForLooksPanel";
            _FilterForLooksPanel.Padding = new Padding(1);
            _FilterForLooksPanel.Size = new Size(381, 82);
            _FilterForLooksPanel.TabIndex = 40;
            // 
            // _FilterTableLayoutPanel
            // 
            _FilterTableLayoutPanel.AutoSize = true;
            _FilterTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _FilterTableLayoutPanel.BackColor = SystemColors.Control;
            _FilterTableLayoutPanel.ColumnCount = 2;
            _FilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _FilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _FilterTableLayoutPanel.Controls.Add(_SearchTextBox, 0, 1);
            _FilterTableLayoutPanel.Controls.Add(_FilterTop20Checkbox, 1, 0);
            _FilterTableLayoutPanel.Controls.Add(_FindTypeComboBox, 1, 2);
            _FilterTableLayoutPanel.Controls.Add(_FindTypeLabel, 0, 2);
            _FilterTableLayoutPanel.Controls.Add(_FilterLabel, 0, 0);
            _FilterTableLayoutPanel.Dock = DockStyle.Fill;
            _FilterTableLayoutPanel.Location = new Point(1, 1);
            _FilterTableLayoutPanel.Margin = new Padding(0);
            _FilterTableLayoutPanel.Name = "_FilterTableLayoutPanel";
            _FilterTableLayoutPanel.RowCount = 4;
            _FilterTableLayoutPanel.RowStyles.Add(new RowStyle());
            _FilterTableLayoutPanel.RowStyles.Add(new RowStyle());
            _FilterTableLayoutPanel.RowStyles.Add(new RowStyle());
            _FilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _FilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _FilterTableLayoutPanel.Size = new Size(379, 80);
            _FilterTableLayoutPanel.TabIndex = 0;
            this._FilterTableLayoutPanel.SetColumnSpan(this._SearchTextBox, 2);
            // 
            // _SearchTextBox
            // 
            _SearchTextBox.Dock = DockStyle.Fill;
            _SearchTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _SearchTextBox.Location = new Point(3, 26);
            _SearchTextBox.Name = "_SearchTextBox";
            _SearchTextBox.SearchPrompt = "Search by MUTCD or Description";
            _SearchTextBox.Size = new Size(373, 24);
            _SearchTextBox.TabIndex = 2;
            _SearchTextBox.Search += _SearchTextBox_Search;
            // 
            // _FilterTop20Checkbox
            // 
            _FilterTop20Checkbox.AutoSize = true;
            _FilterTop20Checkbox.Checked = true;
            _FilterTop20Checkbox.CheckState = CheckState.Checked;
            _FilterTop20Checkbox.Location = new Point(86, 3);
            _FilterTop20Checkbox.Name = "_FilterTop20Checkbox";
            _FilterTop20Checkbox.Size = new Size(114, 17);
            _FilterTop20Checkbox.TabIndex = 1;
            _FilterTop20Checkbox.Text = "Filter Top 20 Signs";
            _FilterTop20Checkbox.UseVisualStyleBackColor = true;
            _FilterTop20Checkbox.CheckedChanged += _FilterTop20Checkbox_CheckedChanged;
            // 
            // _SignEditForLooksPanel
            // 
            _SignEditForLooksPanel.AutoSize = true;
            _SignEditForLooksPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _SignEditForLooksPanel.BackColor = SystemColors.ActiveBorder;
            _SignEditForLooksPanel.Controls.Add(_EditTableLayoutPanel);
            _SignEditForLooksPanel.Dock = DockStyle.Fill;
            _SignEditForLooksPanel.Location = new Point(390, 3);
            _SignEditForLooksPanel.Name = "_SignEditForLooksPanel";
            _SignEditForLooksPanel.Padding = new Padding(1);
            _RootTableLayoutPanel.SetRowSpan(_SignEditForLooksPanel, 2);
            _SignEditForLooksPanel.Size = new Size(382, 471);
            _SignEditForLooksPanel.TabIndex = 42;
            // 
            // _EditTableLayoutPanel
            // 
            _EditTableLayoutPanel.AutoSize = true;
            _EditTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _EditTableLayoutPanel.BackColor = SystemColors.Control;
            _EditTableLayoutPanel.ColumnCount = 2;
            _EditTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _EditTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _EditTableLayoutPanel.Controls.Add(_SignImageButtonsTableLayoutPanel, 1, 2);
            _EditTableLayoutPanel.Controls.Add(_ViewLabel, 0, 0);
            _EditTableLayoutPanel.Controls.Add(_BigSignPictureBox, 0, 2);
            _EditTableLayoutPanel.Controls.Add(_SignEditButtonsTableLayoutPanel, 1, 1);
            _EditTableLayoutPanel.Controls.Add(_SignSmartPropertyGrid, 0, 1);
            _EditTableLayoutPanel.Dock = DockStyle.Fill;
            _EditTableLayoutPanel.Location = new Point(1, 1);
            _EditTableLayoutPanel.Margin = new Padding(0);
            _EditTableLayoutPanel.Name = "_EditTableLayoutPanel";
            _EditTableLayoutPanel.RowCount = 3;
            _EditTableLayoutPanel.RowStyles.Add(new RowStyle());
            _EditTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _EditTableLayoutPanel.RowStyles.Add(new RowStyle());
            _EditTableLayoutPanel.Size = new Size(380, 469);
            _EditTableLayoutPanel.TabIndex = 0;
            // 
            // _SignImageButtonsTableLayoutPanel
            // 
            _SignImageButtonsTableLayoutPanel.AutoSize = true;
            _SignImageButtonsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _SignImageButtonsTableLayoutPanel.ColumnCount = 1;
            _SignImageButtonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _SignImageButtonsTableLayoutPanel.Controls.Add(_ClearImageButton, 0, 1);
            _SignImageButtonsTableLayoutPanel.Controls.Add(_LoadImageButton, 0, 0);
            _SignImageButtonsTableLayoutPanel.Location = new Point(359, 232);
            _SignImageButtonsTableLayoutPanel.Name = "_SignImageButtonsTableLayoutPanel";
            _SignImageButtonsTableLayoutPanel.RowCount = 2;
            _SignImageButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _SignImageButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _SignImageButtonsTableLayoutPanel.Size = new Size(18, 36);
            _SignImageButtonsTableLayoutPanel.TabIndex = 43;
            // 
            // _ClearImageButton
            // 
            _ClearImageButton.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            _ClearImageButton.AutoSize = true;
            _ClearImageButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _ClearImageButton.Location = new Point(3, 21);
            _ClearImageButton.Name = "_ClearImageButton";
            _ClearImageButton.Padding = new Padding(3);
            _ClearImageButton.Size = new Size(12, 12);
            _ClearImageButton.TabIndex = 1;
            _ClearImageButton.UseVisualStyleBackColor = true;
            _ClearImageButton.Click += _ClearImageButton_Click;
            // 
            // _LoadImageButton
            // 
            _LoadImageButton.AccessibleRole = AccessibleRole.None;
            _LoadImageButton.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            _LoadImageButton.AutoSize = true;
            _LoadImageButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _LoadImageButton.Location = new Point(3, 3);
            _LoadImageButton.Name = "_LoadImageButton";
            _LoadImageButton.Padding = new Padding(3);
            _LoadImageButton.Size = new Size(12, 12);
            _LoadImageButton.TabIndex = 0;
            _LoadImageButton.UseVisualStyleBackColor = true;
            _LoadImageButton.Click += _LoadImageButton_Click;
            // 
            // _ViewLabel
            // 
            _ViewLabel.AutoSize = true;
            this._EditTableLayoutPanel.SetColumnSpan(this._ViewLabel, 2);
            _ViewLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            _ViewLabel.Location = new Point(3, 3);
            _ViewLabel.Margin = new Padding(3);
            _ViewLabel.Name = "_ViewLabel";
            _ViewLabel.Size = new Size(153, 13);
            _ViewLabel.TabIndex = 0;
            _ViewLabel.Text = "View / Edit Selected Sign";
            // 
            // _BigSignPictureBox
            // 
            _BigSignPictureBox.Anchor = ((AnchorStyles)((AnchorStyles.Top)));
            _BigSignPictureBox.Location = new Point(3, 232);
            _BigSignPictureBox.MinimumSize = new Size(2, 200);
            _BigSignPictureBox.Name = "_BigSignPictureBox";
            _BigSignPictureBox.Size = new Size(350, 234);
            _BigSignPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            _BigSignPictureBox.TabIndex = 35;
            _BigSignPictureBox.TabStop = false;
            // 
            // _SignEditButtonsTableLayoutPanel
            // 
            _SignEditButtonsTableLayoutPanel.AutoSize = true;
            _SignEditButtonsTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _SignEditButtonsTableLayoutPanel.ColumnCount = 1;
            _SignEditButtonsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _SignEditButtonsTableLayoutPanel.Controls.Add(_AddSignButton, 0, 0);
            _SignEditButtonsTableLayoutPanel.Controls.Add(_DeleteSignButton, 0, 2);
            _SignEditButtonsTableLayoutPanel.Controls.Add(_SaveSignEditButton, 0, 1);
            _SignEditButtonsTableLayoutPanel.Location = new Point(359, 22);
            _SignEditButtonsTableLayoutPanel.Name = "_SignEditButtonsTableLayoutPanel";
            _SignEditButtonsTableLayoutPanel.RowCount = 3;
            _SignEditButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _SignEditButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _SignEditButtonsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _SignEditButtonsTableLayoutPanel.Size = new Size(18, 54);
            _SignEditButtonsTableLayoutPanel.TabIndex = 41;
            // 
            // _AddSignButton
            // 
            _AddSignButton.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            _AddSignButton.AutoSize = true;
            _AddSignButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _AddSignButton.Location = new Point(3, 3);
            _AddSignButton.Name = "_AddSignButton";
            _AddSignButton.Padding = new Padding(3);
            _AddSignButton.Size = new Size(12, 12);
            _AddSignButton.TabIndex = 0;
            _AddSignButton.UseVisualStyleBackColor = true;
            _AddSignButton.Click += _AddSignButton_Click;
            // 
            // _DeleteSignButton
            // 
            _DeleteSignButton.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            _DeleteSignButton.AutoSize = true;
            _DeleteSignButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _DeleteSignButton.Location = new Point(3, 39);
            _DeleteSignButton.Name = "_DeleteSignButton";
            _DeleteSignButton.Padding = new Padding(3);
            _DeleteSignButton.Size = new Size(12, 12);
            _DeleteSignButton.TabIndex = 2;
            _DeleteSignButton.UseVisualStyleBackColor = true;
            _DeleteSignButton.Click += _DeleteSignButton_Click;
            // 
            // _SaveSignEditButton
            // 
            _SaveSignEditButton.AccessibleRole = AccessibleRole.None;
            _SaveSignEditButton.Anchor = ((AnchorStyles)((AnchorStyles.None)));
            _SaveSignEditButton.AutoSize = true;
            _SaveSignEditButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _SaveSignEditButton.Location = new Point(3, 21);
            _SaveSignEditButton.Name = "_SaveSignEditButton";
            _SaveSignEditButton.Padding = new Padding(3);
            _SaveSignEditButton.Size = new Size(12, 12);
            _SaveSignEditButton.TabIndex = 1;
            _SaveSignEditButton.UseVisualStyleBackColor = true;
            _SaveSignEditButton.Click += _SaveEditButton_Click;
            // 
            // _SignSmartPropertyGrid
            // 
            _SignSmartPropertyGrid.BorderStyle = BorderStyle.None;
            _SignSmartPropertyGrid.DisabledForeColor = Color.RoyalBlue;
            _SignSmartPropertyGrid.Dock = DockStyle.Fill;
            _SignSmartPropertyGrid.GridColor = Color.LightSteelBlue;
            _SignSmartPropertyGrid.LabelColumnWidthRatio = 0.42D;
            _SignSmartPropertyGrid.Location = new Point(3, 22);
            _SignSmartPropertyGrid.MinimumSize = new Size(275, 200);
            _SignSmartPropertyGrid.Name = "_SignSmartPropertyGrid";
            _SignSmartPropertyGrid.PropertyLabelBackColor = SystemColors.Window;
            _SignSmartPropertyGrid.PropertyValueBackColor = SystemColors.Window;
            _SignSmartPropertyGrid.SelectedNotFocusedBackColor = Color.LightSteelBlue;
            _SignSmartPropertyGrid.Size = new Size(350, 204);
            _SignSmartPropertyGrid.TabIndex = 1;
            _SignSmartPropertyGrid.ToolTipMode = PropertyGrid.ToolTipModes.ToolTipsOnLabels | PropertyGrid.ToolTipModes.ToolTipsOnValues;
            // 
            // _RootTableLayoutPanel
            // 
            _RootTableLayoutPanel.ColumnCount = 2;
            _RootTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _RootTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _RootTableLayoutPanel.Controls.Add(_SelectSignButton, 0, 2);
            _RootTableLayoutPanel.Controls.Add(_FilterForLooksPanel, 0, 0);
            _RootTableLayoutPanel.Controls.Add(_SignEditForLooksPanel, 1, 0);
            _RootTableLayoutPanel.Controls.Add(_SignDataGridView, 0, 1);
            _RootTableLayoutPanel.Dock = DockStyle.Fill;
            _RootTableLayoutPanel.Location = new Point(0, 0);
            _RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            _RootTableLayoutPanel.RowCount = 2;
            _RootTableLayoutPanel.RowStyles.Add(new RowStyle());
            _RootTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _RootTableLayoutPanel.RowStyles.Add(new RowStyle());
            _RootTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _RootTableLayoutPanel.Size = new Size(775, 543);
            _RootTableLayoutPanel.TabIndex = 0;
            // 
            // _SelectSignButton
            // 
            _SelectSignButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this._RootTableLayoutPanel.SetColumnSpan(this._SelectSignButton, 2);
            _SelectSignButton.Location = new Point(628, 480);
            _SelectSignButton.MinimumSize = new Size(0, 60);
            _SelectSignButton.Name = "_SelectSignButton";
            _SelectSignButton.Size = new Size(144, 60);
            _SelectSignButton.TabIndex = 1;
            _SelectSignButton.Text = "Use &selected Sign";
            _SelectSignButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _SelectSignButton.UseVisualStyleBackColor = true;
            _SelectSignButton.Click += _SelectSignButton_Click;
            // 
            // SignLibraryForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(775, 543);
            Controls.Add(_RootTableLayoutPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(711, 537);
            Name = "SignLibraryForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Sign Library";
            FormClosing += SignLibraryForm_FormClosing;
            Load += SignLibraryForm_Load;
            Shown += SignLibraryForm_Shown;
            ((System.ComponentModel.ISupportInitialize)(_SignDataGridView)).EndInit();
            _FilterForLooksPanel.ResumeLayout(false);
            _FilterForLooksPanel.PerformLayout();
            _FilterTableLayoutPanel.ResumeLayout(false);
            _FilterTableLayoutPanel.PerformLayout();
            _SignEditForLooksPanel.ResumeLayout(false);
            _SignEditForLooksPanel.PerformLayout();
            _EditTableLayoutPanel.ResumeLayout(false);
            _EditTableLayoutPanel.PerformLayout();
            _SignImageButtonsTableLayoutPanel.ResumeLayout(false);
            _SignImageButtonsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_BigSignPictureBox)).EndInit();
            _SignEditButtonsTableLayoutPanel.ResumeLayout(false);
            _SignEditButtonsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_SignSmartPropertyGrid)).EndInit();
            _RootTableLayoutPanel.ResumeLayout(false);
            _RootTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion Designer generated code
    }
}
