/*
 * Runs a modal dialog where the user builds legend items for a map layer, either from chosen field
 * values or from numeric ranges. ShowLegendBuilder opens the form on a clone of the caller's
 * LegendManager, so edits touch only the copy until OK. Load fills the field combo box, and
 * choosing a field loads its values on a worker thread into _LegendValuesList, which the list box
 * binds to. The add actions turn the inputs into LegendQuery objects for _LegendItems. Events from
 * the clone keep the title and field lock current, and on OK the clone's items are imported into
 * the caller's manager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;

namespace VELVATEC.Tatuk
{
    public partial class LegendBuilderForm: DALRINOR.Common.WinForms.DALRINORBaseForm
    {
        #region Attributes
        /// <summary>
        /// Base caption that UpdateTitle adds the legend name and change markers to.
        /// </summary>
        private string _Title = "Legend Builder";
        /// <summary>
        /// The working clone made in the constructor; every edit in the dialog goes here and
        /// reaches the caller only through ShowLegendBuilder.
        /// </summary>
        private LegendManager _LegendManager;
        private MapLayer _MapLayer;
        /// <summary>
        /// Fields bound to _FieldComboBox; index 0 holds LegendField.EmptyField as the blank
        /// choice.
        /// </summary>
        private BindingList<LegendField> _LegendFieldsList;
        /// <summary>
        /// Values of the selected field, replaced on each field load and read by the add,
        /// validation and auto-range code; the first entry may be the LegendValue.LimitedValue
        /// marker.
        /// </summary>
        private BindingList<LegendValue> _LegendValuesList;

        /// <summary>
        /// These three flags are set only for vector layers, from the source manager's
        /// LayerVectorType; for other layers they stay false.
        /// </summary>
        private bool _isLineLayer;
        private bool _isPointLayer;
        private bool _isPolyLayer;

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns true only when the user pressed Apply and the import succeeded; Cancel, closing
        /// the window or a failed import all return false.
        /// </summary>
        public static bool ShowLegendBuilder(MapLayer mapLayer, LegendManager legendManager, Form ownerForm)
        {
            using (var legendBuilderForm = new LegendBuilderForm(mapLayer, legendManager))
            {
                if (ownerForm != null)
                {
                    legendBuilderForm.Font = ownerForm.Font;
                }

                // Apply sets DialogResult.OK only when the clone holds at least one item, so an
                // empty legend never reaches the import.
                if (legendBuilderForm.ShowDialog(ownerForm) == DialogResult.OK)
                {
                    try
                    {
                        // Copies the edited clone into the caller's manager along with the layer's
                        // label settings.
                        legendManager.ImportFromLegendManager(legendBuilderForm._LegendManager, mapLayer.VectorParameters.Labels);
                        return true;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("There appears to be an error with the selected legend.");
                        // A failed import clears the caller's legend, not just the clone, so the
                        // layer is left with no legend.
                        legendManager.ClearLegend();
                    }
                }
            }

            return false;
        }

        #endregion Static Methods

        #region Constructors

        /// <summary>
        /// The layer is read as a vector layer throughout: ParamsList[0] is cast to a vector params
        /// section with no type check, and a failed cast throws before the dialog is shown.
        /// </summary>
        private LegendBuilderForm(MapLayer mapLayer, LegendManager legendManager) : this()
        {
            this._MapLayer = mapLayer;

            if (_MapLayer.Type == LayerType.Vector)
            {
                this._isLineLayer = legendManager.LayerVectorType == VectorType.Line;
                this._isPointLayer = legendManager.LayerVectorType == VectorType.Point;
                this._isPolyLayer = legendManager.LayerVectorType == VectorType.Polygon;
            }

            // Working on a clone lets Cancel discard all edits just by dropping the form.
            this._LegendManager = legendManager.Clone();

            var vectorSection = (TatukGIS.NDK.TGIS_ParamsSectionVector)_MapLayer.ParamsList[0];
            _LegendItems.InitializeLegendManager(_LegendManager, vectorSection);
            // These handlers are attached to the clone, so only changes made inside this dialog
            // update the title and field lock.
            _LegendManager.Saved += new LegendManager.LegendEventHandler(_LegendManager_Saved);
            _LegendManager.Loaded += new EventHandler(_LegendManager_Loaded);
            _LegendManager.Cleared += new EventHandler(_LegendManager_Cleared);
            _LegendManager.LegendItemsModified += new EventHandler(_LegendManager_LegendItemsModified);
        }

        /// <summary>
        /// Runs InitializeComponent before the button images are set, because the controls do not
        /// exist until then.
        /// </summary>
        private LegendBuilderForm()
        {
            InitializeComponent();
            _ApplyButton.Image = VELVATEC.Tatuk.Properties.Resources.accept;
            _CancelButton.Image = VELVATEC.Tatuk.Properties.Resources.cancel;
            _AddValuesButton.Image = VELVATEC.Tatuk.Properties.Resources.add;
            _AutoAddRangesButton.Image = VELVATEC.Tatuk.Properties.Resources.lightning_add;
            this.Icon = VELVATEC.Tatuk.Properties.Resources.legend_icon;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Shown fires after Load, so the field combo box is already filled when this looks up the
        /// legend's field.
        /// </summary>
        public void LegendBuilderForm_Shown(object sender, EventArgs args)
        {
            // lock the field if there is any data in the legend
            _FieldComboBox.Enabled = !_LegendManager.Any();
            // IndexOf matches the item's field against the bound LegendField objects; with no
            // match SelectedIndex becomes -1 and no field is selected. A real selection raises
            // SelectedIndexChanged and loads that field's values.
            if (!_FieldComboBox.Enabled)
            {
                // set the selected field
                _FieldComboBox.SelectedIndex = _FieldComboBox.Items.IndexOf(_LegendManager[0].Query.Field);
            }
        }

        #region Button Events

        /// <summary>
        /// Shared by the Add button and the list box's double-click; the checked mode radio button
        /// decides whether unique or range items are added.
        /// </summary>
        private void _AddValues_Click(object sender, EventArgs e)
        {
            try
            {
                if (_UniqueValuesRadioButton.Checked)
                {
                    AddUniqueItems();
                }
                else if (_RangeValuesRadioButton.Checked)
                {
                    AddRangeItems();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        private void _AutoAddRangesButton_Click(object sender, EventArgs e)
        {
            try
            {
                AutoAddRangeValues();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Refuses to close with OK while the clone has no items, so the import in
        /// ShowLegendBuilder always receives a legend with at least one item.
        /// </summary>
        private void _ApplyButton_Click(object sender, EventArgs e)
        {
            if (_LegendManager.Count == 0)
            {
                MessageBox.Show(this, "You have to have at least one legend item to apply.", "Apply Legend", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion Button Events

        #region Form and Controls Events

        /// <summary>
        /// Any failure while loading shows the error and closes the dialog, since the form can't be
        /// used without its field list.
        /// </summary>
        private void LegendBuilderForm_Load(object sender, EventArgs e)
        {
            try
            {
                // get the list of fields
                _ProgressSpinner.Text = "Loading layer fields...";
                _ProgressSpinner.Visible = true;

                // Run before the fields load so the panels, Add button text and position match the
                // designer's default of Unique Values being checked.
                ToggleValueMode();

                // Binding the fields here makes EmptyField the first entry, so the dialog opens
                // with no real field chosen.
                LoadLayerFields();

                // Attached in code because the designer only wires SelectedIndexChanged.
                _FieldComboBox.MouseWheel += new MouseEventHandler(_FieldComboBox_MouseWheel);

                // A clone of a named legend shows its name at once; an unnamed one keeps the plain
                // title.
                if (!_LegendManager.Name.IsNullOrEmpty())
                {
                    UpdateTitle(_LegendManager.Name, false, false);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
                Close();
            }
        }

        /// <summary>
        /// Marks the wheel event handled while the list is closed, so scrolling over the box can't
        /// switch fields and start a new value load.
        /// </summary>
        private void _FieldComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!((ComboBox)sender).DroppedDown)
            {
                ((HandledMouseEventArgs)e).Handled = true;
            }
        }

        /// <summary>
        /// Every field change clears the Other box, resets to unique mode and reloads the value
        /// list.
        /// </summary>
        private void _FieldComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ProgressSpinner.Text = "Loading field values...";
            LoadLayerFieldValues();
        }

        /// <summary>
        /// Selecting the whole text on focus lets a new number replace the old one as it is typed.
        /// </summary>
        private void _RangeValueTextBox_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).SelectAll();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        /// <summary>
        /// Checks only that the text parses as a double under the current culture; emptiness and
        /// the min/max order are checked later in ValidateRangeValuesForAdd.
        /// </summary>
        private void _RangeValueTextBox_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string textToValidate = ((TextBox)sender).Text.Trim();

                // Blank text passes so the user can leave the box empty.
                if (string.IsNullOrEmpty(textToValidate))
                    return;

                double val;
                bool validated = double.TryParse(textToValidate, out val);

                // Cancelling keeps focus in the box until the user fixes or clears the text, for
                // example "12a".
                if (!validated)
                {
                    e.Cancel = true; // prevent the current control from losing focus
                    System.Media.SystemSounds.Asterisk.Play();

                    MessageBox.Show(this, "The value you specified: '" + textToValidate + "' does not parse as a numeric value." + Environment.NewLine + Environment.NewLine + "Please correct this, or clear the value entirely.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        /// <summary>
        /// Enter in the maximum box adds the range at once, the same as pressing Add in range mode.
        /// </summary>
        private void _RangeMaxValTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                AddRangeItems();
            }
        }
        /// <summary>
        /// Clears first, then selects each index in turn, so every value ends up selected no matter
        /// what was chosen before.
        /// </summary>
        private void _SelectAllUniqueValuesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _UniqueValuesListBox.SelectedIndices.Clear();

                for (int i = 0; i < _UniqueValuesListBox.Items.Count; i++)
                {
                    _UniqueValuesListBox.SelectedIndices.Add(i);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Every key press is written to trace output before it is handled.
        /// </summary>
        private void _UniqueValuesListBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Trace.WriteLine(string.Format("Shift: {0} Control: {1} KeyCode: {2} KeyData: {3} KeyValue: {4}",
                e.Shift, e.Control, e.KeyCode, e.KeyData, e.KeyValue), typeof(LegendBuilderForm).Name);

            try
            {
                // Ctrl+A selects all values, the same as the context menu's Select All.
                if (e.Control && e.KeyCode == Keys.A)
                {
                    _UniqueValuesListBox.SelectedIndices.Clear();

                    for (int i = 0; i < _UniqueValuesListBox.Items.Count; i++)
                    {
                        _UniqueValuesListBox.SelectedIndices.Add(i);
                    }
                    // Stops the A key from also going to the list box as a plain key press.
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Both radio buttons share this handler; ToggleValueMode reads the state of both, so it
        /// needs no sender.
        /// </summary>
        private void _ValuesModeRadioButtons_CheckedChanged(object sender, EventArgs e)
        {
            ToggleValueMode();
        }

        /// <summary>
        /// After a clear the title goes back to the plain caption.
        /// </summary>
        private void _LegendManager_Cleared(object sender, EventArgs e)
        {
            UpdateTitle(string.Empty, false, true);
        }

        private void _LegendManager_Loaded(object sender, EventArgs e)
        {
            UpdateTitle(_LegendManager.Name, false, false);
        }

        private void _LegendManager_Saved(object sender, LegendManager.LegendEventArgs e)
        {
            UpdateTitle(_LegendManager.Name, false, false);
        }

        /// <summary>
        /// Each item change marks the title unsaved and locks the field once the legend has any
        /// item, so every item keeps to one field.
        /// </summary>
        private void _LegendManager_LegendItemsModified(object sender, EventArgs e)
        {
            UpdateTitle(_LegendManager.Name, true, false);
            // lock the field if there is any data in the legend
            _FieldComboBox.Enabled = !_LegendManager.Any();
        }
        #endregion Form and Controls Events

        #endregion Events

        #region Methods

        /// <summary>
        /// Adds a single range item from the min and max boxes, after ValidateRangeValuesForAdd has
        /// shown any error and moved focus to the box to fix.
        /// </summary>
        private void AddRangeItems()
        {

            if (!ValidateRangeValuesForAdd())
            {
                return;
            }

            // With no ValueMember set, SelectedValue is the bound LegendField itself; the blank
            // EmptyField choice adds nothing.
            var legendField = _FieldComboBox.SelectedValue as LegendField;
            if (legendField == LegendField.EmptyField) { return; }

            // The trimmed text is stored as typed, for example "10" and "20.5", not as the parsed
            // numbers.
            var min = new LegendValue(_RangeMinValTextBox.Text.Trim());
            var max = new LegendValue(_RangeMaxValTextBox.Text.Trim());

            var query = new LegendQuery(legendField, min, max);
            _LegendItems.AddItemsToLegend(query);
            // Clearing both boxes and returning focus to the minimum box lets the next range be
            // typed at once.
            _RangeMinValTextBox.Text = string.Empty;
            _RangeMaxValTextBox.Text = string.Empty;
            _RangeMinValTextBox.Focus();

            // An empty title is passed; the caption comes from the clone's name and whether it is
            // new.
            UpdateTitle(string.Empty, true, IsNewLegend());
        }

        /// <summary>
        /// Builds one query per selected value, plus one for the Other text if given, and adds them
        /// all in a single call.
        /// </summary>
        private void AddUniqueItems()
        {
            if (!ValidateUniqueItemsForAdd())
            {
                return;
            }

            var legendValues = _UniqueValuesListBox.SelectedItems;

            var legendField = _FieldComboBox.SelectedValue as LegendField;
            if (legendField == LegendField.EmptyField) { return; }

            var queryList = new List<LegendQuery>();

            // Null entries and the LimitedValue marker are skipped, so selecting all never turns
            // the marker into a legend item.
            foreach (LegendValue val in legendValues)
            {
                if (val != null && !val.Equals(LegendValue.LimitedValue))
                {
                    var query = new LegendQuery(legendField, val);
                    queryList.Add(query);
                }
            }

            // A typed Other value is added even when nothing is selected, since
            // ValidateUniqueItemsForAdd accepts it alone.
            var otherValue = _OtherUniqueValueTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(otherValue))
            {
                queryList.Add(new LegendQuery(legendField, new LegendValue(otherValue)));
            }

            _LegendItems.AddItemsToLegend(queryList.ToArray());
            _OtherUniqueValueTextBox.Text = string.Empty;

            UpdateTitle(string.Empty, true, IsNewLegend());
        }

        /// <summary>
        /// Splits the field's value span into up to the chosen number of ranges; the first and last
        /// entries of _LegendValuesList are taken as the ends.
        /// </summary>
        private void AutoAddRangeValues()
        {
            var legendField = _FieldComboBox.SelectedValue as LegendField;
            if (legendField == LegendField.EmptyField) { return; }

            // The up-down box allows 2 to 10 and defaults to 10.
            int numberOfColors = 2;
            int.TryParse(_AutoAddRangesUpDown.Value.ToString(), out numberOfColors);

            double firstValue = 0;
            double lastValue = 0;
            double firstNum = 0;
            double lastNum = 0;
            double.TryParse(_LegendValuesList[0].Value.ToString(), out firstNum);
            // Parsed as (year field and 1900) or 0: a zero or unparsable first value on any field,
            // or 1900 on a field whose name contains "year", is replaced by the second entry when
            // there is one.
            if (legendField.FriendlyName.ToLower().Contains("year") && firstNum == 1900 || firstNum == 0)
            {
                if (_LegendValuesList.Count > 1)
                {
                    double.TryParse(_LegendValuesList[1].Value.ToString(), out firstNum);
                }
            }

            double.TryParse(_LegendValuesList.Last().Value.ToString(), out lastNum);
            // The same rule at the other end: a skipped last value is replaced by the
            // second-to-last entry.
            if (legendField.FriendlyName.ToLower().Contains("year") && lastNum == 1900 || lastNum == 0)
            {
                if (_LegendValuesList.Count > 1)
                {
                    double.TryParse(_LegendValuesList[_LegendValuesList.Count - 2].Value.ToString(), out lastNum);
                }
            }

            // Swapping makes the order of the value list irrelevant, so a descending list gives
            // the same span.
            if (firstNum > lastNum)
            {
                lastValue = firstNum;
                firstValue = lastNum;
            }
            else
            {
                firstValue = firstNum;
                lastValue = lastNum;
            }

            // A maximum of zero stops here; otherwise a zero-width or reversed span is rejected
            // next.
            if (lastValue == 0)
            {
                MessageBox.Show(this, "Unable to Add Range Values if max value is zero.", "Auto Add Range Values", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else if (firstValue >= lastValue)
            {
                MessageBox.Show(this, "Unable to Add Range Values if min value is >= max value.", "Auto Add Range Values", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var queryList = new List<LegendQuery>();

            // The difference is cast to int before dividing, so this is whole-number division with
            // a floor of 1: 10 to 95 in 4 ranges gives 85 / 4 = 21.
            int offset = Math.Max(1, (int)(lastValue - firstValue) / numberOfColors);
            double first = firstValue;
            double last = firstValue;

            // Each range ends offset above its start, the last range is stretched to lastValue,
            // and the next starts 1 above the previous end. For 10 to 95 in 4: 10–31, 32–52,
            // 53–73, 74–95. For 1 to 3 with 10 requested, offset is 1 and the loop stops after 1–2
            // and 3–3.
            for (int cur = 0; cur < numberOfColors; cur++)
            {
                last += offset;

                if (cur + 1 == numberOfColors || last > lastValue)
                {
                    last = lastValue;
                }

                var query = new LegendQuery(legendField, new LegendValue(first.ToString()), new LegendValue(last.ToString()));
                queryList.Add(query);
                // Stopping once the end is reached or the next start passes lastValue can give
                // fewer ranges than requested.
                first = last + 1;
                if (last == lastValue || first > lastValue)
                    break;
            }

            _LegendItems.AddItemsToLegend(queryList.ToArray());

            UpdateTitle(string.Empty, true, IsNewLegend());
        }

        /// <summary>
        /// Parses with the current culture, so a value such as "1,5" may or may not count as
        /// numeric depending on the system's settings.
        /// </summary>
        private bool IsNumeric(string value)
        {
            double retNum = 0;
            return double.TryParse(value, out retNum);
        }

        /// <summary>
        /// Fills the field combo box from the layer, dropping any field whose friendly name is
        /// "condvis" in any case.
        /// </summary>
        private void LoadLayerFields()
        {

            // Built before the try block, so an error reading the layer's fields reaches the
            // handler in LegendBuilderForm_Load, which closes the form.
            _LegendFieldsList = new BindingList<LegendField>(
                _MapLayer.GetLegendFieldList().Where(lf => !lf.FriendlyName.EqualsIgnoreCase("condvis")).ToList());

            // hide the spinner
            try
            {
                _ProgressSpinner.Visible = false;

                if (_LegendFieldsList == null)
                    return;


                _FieldComboBox.DisplayMember = nameof(LegendField.FriendlyName);
                // The blank entry goes first, so a fresh dialog and the Shown lookup both start
                // from a known index 0.
                _LegendFieldsList.Insert(0, LegendField.EmptyField);
                _FieldComboBox.DataSource = _LegendFieldsList;

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Reads the selected field's values on a worker thread, then rebinds the list box and
        /// updates the range controls in the callback.
        /// </summary>
        private void LoadLayerFieldValues()
        {
            LegendField tgisField = null;
            tgisField = _FieldComboBox.SelectedValue as LegendField;
            _OtherUniqueValueTextBox.Text = string.Empty;
            // The dialog returns to unique mode, and range mode stays off until the loaded values
            // are known to be numeric.
            _UniqueValuesRadioButton.Checked = true;
            _RangeValuesRadioButton.Enabled = false;
            _ProgressSpinner.Visible = true;

            // Runs on a worker thread through BeginInvoke; button changes are handed to
            // DoOnUIThread rather than made directly from here.
            MethodInvoker doIt = delegate
            {
                try
                {
                    if (tgisField == null || tgisField == LegendField.EmptyField)
                    {
                        _LegendValuesList = new BindingList<LegendValue>();
                        this.DoOnUIThread(delegate
                        {                            
                            _AddValuesButton.Enabled = false;
                        });
                    }
                    else
                    {
                        // Replaces the shared list that the add, validation and auto-range code
                        // read later.
                        _LegendValuesList = _MapLayer.GetLegendFieldValueList(tgisField);

                        this.DoOnUIThread(delegate
                        {                            
                            _AddValuesButton.Enabled = true;
                        });
                    }
                }
                catch (Exception ex)
                {
                    this.DoOnUIThread(delegate
                    {
                        CommonUtils.DisplayException(ex, this);
                    });
                }
            };

            // Called on the worker thread when doIt ends; every control update below goes through
            // DoOnUIThread.
            AsyncCallback callback = delegate (IAsyncResult ar)
 {
     try
     {
         // EndInvoke finishes the asynchronous call; doIt already catches its own errors.
         doIt.EndInvoke(ar);
         this.DoOnUIThread(delegate
         {
             Cursor.Current = Cursors.Default;
             // The form may have closed during the load, so nothing is updated once it is
             // disposed.
             if (this.IsDisposed)
             {
                 return;
             }

             _ProgressSpinner.Visible = false;

             // Unbinding first makes the new list bind fresh instead of keeping the previous
             // field's binding.
             _UniqueValuesListBox.DataSource = null;

             if (_LegendValuesList != null)
             {
                 _UniqueValuesListBox.DisplayMember = nameof(LegendValue.ValueDescription);
                 _UniqueValuesListBox.DataSource = _LegendValuesList;
             }

             if (_LegendValuesList != null && _LegendValuesList.Count > 0)
             {
                 // The Other box is shown only when the first value is the LimitedValue marker,
                 // for typing values that are not listed.
                 _OtherUniqueValueTextBox.Visible = _LegendValuesList[0].Equals(LegendValue.LimitedValue);
                 _LabelOtherValue.Visible = _OtherUniqueValueTextBox.Visible;
                 // Range mode is offered only when every value other than the marker parses as a
                 // number.
                 var isNumeric = ValuesAreNumeric();
                 _RangeValuesRadioButton.Enabled = isNumeric;

                 if (isNumeric)
                 {
                     double minVal = 0;
                     double maxVal = 0;
                     double FirstVal = 0;
                     double lastVal = 0;
                     double.TryParse(_LegendValuesList[0].Value.ToString(), out FirstVal);
                     // Uses the same first/last skip rule and swap as AutoAddRangeValues, so the
                     // labels show the span that auto-ranging will use, for example "Minimum Value
                     // [10]:".
                     if (tgisField.FriendlyName.ToLower().Contains("year") && FirstVal == 1900 || FirstVal == 0)
                     {
                         if (_LegendValuesList.Count > 1)
                         {
                             double.TryParse(_LegendValuesList[1].Value.ToString(), out FirstVal);
                         }
                     }
                     double.TryParse(_LegendValuesList.Last().Value.ToString(), out lastVal);
                     if (tgisField.FriendlyName.ToLower().Contains("year") && lastVal == 1900 || lastVal == 0)
                     {
                         if (_LegendValuesList.Count > 1)
                         {
                             double.TryParse(_LegendValuesList[_LegendValuesList.Count - 2].Value.ToString(), out lastVal);
                         }
                     }
                     if (FirstVal > lastVal)
                     {
                         maxVal = FirstVal;
                         minVal = lastVal;
                     }
                     else
                     {
                         minVal = FirstVal;
                         maxVal = lastVal;
                     }
                     _LabelMinVal.Text = string.Format("Minimum Value [{0}]:", minVal);
                     _LabelMaxValue.Text = string.Format("Maximum Value [{0}]:", maxVal);
                 }
                 else
                 {
                     _LabelMinVal.Text = "Minimum Value:";
                     _LabelMaxValue.Text = "Maximum Value:";
                 }
             }
         });
     }
     catch (Exception ex)
     {
         CommonUtils.DisplayException(ex, this);
     }
 };

            // Shows the wait cursor for the load; the callback sets it back to the default.
            Cursor.Current = Cursors.WaitCursor;
            doIt.BeginInvoke(callback, null);
        }

        /// <summary>
        /// Enables and frames only the active mode's panel and moves the shared Add button under
        /// it, with text for that mode.
        /// </summary>
        private void ToggleValueMode()
        {
            var rangeImageColumnIndex = 1;

            var rangeIsChecked = _RangeValuesRadioButton.Checked;
            var uniqueIsChecked = _UniqueValuesRadioButton.Checked;

            _RangeValuesPanel.Enabled = rangeIsChecked;
            // move the table indicators as well
            _RangeValuesPanel.BorderStyle = rangeIsChecked ? BorderStyle.FixedSingle : BorderStyle.None;
            _UniqueValuesPanel.Enabled = uniqueIsChecked;
            _UniqueValuesPanel.BorderStyle = uniqueIsChecked ? BorderStyle.FixedSingle : BorderStyle.None;
            _AddValuesButton.Text = uniqueIsChecked ? "Add Selected Unique Value(s)" : "Add Range Value";

            // re-position the Add button here
            var tableLayoutPositionCell = new TableLayoutPanelCellPosition(uniqueIsChecked ? 0 : rangeImageColumnIndex,
                _ValuesTableLayoutPanel.RowCount - 1);
            // The button goes in the last row: column 0 under the unique list, or column 1 under
            // the range panel.
            _ValuesTableLayoutPanel.SetCellPosition(_AddValuesButton, tableLayoutPositionCell);

            _AddValuesButton.Anchor = uniqueIsChecked ? AnchorStyles.Right : AnchorStyles.Left;
        }

        /// <summary>
        /// Checks in order: minimum present, minimum numeric, maximum present, maximum numeric, min
        /// &lt; max. The first failure shows a message, moves focus to the box to fix and returns
        /// false.
        /// </summary>
        private bool ValidateRangeValuesForAdd()
        {
            // Tests the untrimmed text, so "   " passes here and then fails as not numeric.
            if (string.IsNullOrEmpty(_RangeMinValTextBox.Text))
            {
                MessageBox.Show(this, "Minimum value is required.", "Range Value Validation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _RangeMinValTextBox.Focus();
                return false;
            }

            double minVal;
            if (!double.TryParse(_RangeMinValTextBox.Text.Trim(), out minVal))
            {
                MessageBox.Show(this, "Minimum value must be numeric.", "Range Value Validation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _RangeMinValTextBox.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(_RangeMaxValTextBox.Text))
            {
                MessageBox.Show(this, "Maximum value is required.", "Range Value Validation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _RangeMaxValTextBox.Focus();
                return false;
            }

            double maxVal;
            if (!double.TryParse(_RangeMaxValTextBox.Text.Trim(), out maxVal))
            {
                MessageBox.Show(this, "Maximum value must be numeric.", "Range Value Validation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _RangeMaxValTextBox.Focus();
                return false;
            }

            // Equal bounds fail too, so 5 to 5 is rejected.
            if (minVal >= maxVal)
            {
                MessageBox.Show(this, "Maximum Value must be greater than the Minimum Value.", "Range Value Validation", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _RangeMinValTextBox.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when Other text is typed or at least one value is selected; otherwise the
        /// message depends on whether the field had any values at all.
        /// </summary>
        private bool ValidateUniqueItemsForAdd()
        {
            // Typed Other text is enough, even with nothing selected.
            if (!string.IsNullOrEmpty(_OtherUniqueValueTextBox.Text.Trim()))
            {
                return true;
            }

            // The two messages tell a field with no values apart from one where the user just
            // didn't select.
            if (_UniqueValuesListBox.SelectedItems.Count == 0)
            {
                if (_LegendValuesList == null || _LegendValuesList.Count == 0)
                {
                    MessageBox.Show(this, "This field may not be valid to do a legend as there were no detected values available.", "No Value Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(this, "You must select at least one value to render on (or enter a value manually).", "No Value Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true for an empty list; the only call is made once the list has values.
        /// </summary>
        private bool ValuesAreNumeric()
        {
            foreach (var value in _LegendValuesList)
            {
                // Tests ValueDescription, the text shown in the list, and skips the LimitedValue
                // marker.
                if (!value.Equals(LegendValue.LimitedValue) && !IsNumeric(value.ValueDescription))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The caption comes from the clone's name: with changes, "Legend Builder - Roads * Unsaved
        /// Changes *"; a new legend shows "Legend Builder - New Unsaved Legend" with changes and
        /// the plain caption without them.
        /// </summary>
        private void UpdateTitle(string title, bool changes, bool isNew)
        {
            if (isNew)
            {
                if (changes)
                {
                    Text = _Title + " - New Unsaved Legend";
                }
                else
                {
                    Text = _Title;
                }
            }
            else
            {
                if (changes)
                {
                    Text = _Title + " - " + _LegendManager.Name + " * Unsaved Changes *";
                }
                else
                {
                    Text = _Title + " - " + _LegendManager.Name;
                }
            }
        }

        /// <summary>
        /// A legend counts as new while the clone has no name, null or empty.
        /// </summary>
        private bool IsNewLegend()
        {
            return _LegendManager.Name == string.Empty || _LegendManager.Name == null;
        }
        #endregion Methods
    }
}
