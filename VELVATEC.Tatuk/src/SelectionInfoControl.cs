/*
 * Shows the attribute rows of a map layer's current selection in a read-only grid, and lets the
 * user act on one row's feature through that layer. Assigning CurrentMapLayer subscribes to the
 * layer, pushes the record limit into it, and binds its SelectionInfoDataTable through
 * CurrentInfoDataTable, which feeds the grid. DataSourceChanged then hides id columns, applies
 * captions and column order, and freezes leading columns. Row additions, deletions and clears are
 * debounced: the grid is hidden while rows change and shown again with a refreshed status line.
 * Row actions read the integer in the grid's "uid" column and pass it to the layer to flash, zoom,
 * center, deselect or run its custom action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;
using DALRINOR.Common.Extensions;
using VELVATEC.Tatuk.Translation;
using Trace = System.Diagnostics.Trace;
using VELVATEC.Tatuk.Properties;

namespace VELVATEC.Tatuk
{
    public partial class SelectionInfoControl : UserControl, INotifyPropertyChanged
    {
        #region Private member variables

        /// <summary>
        /// Layer whose selection is shown. Change it only through CurrentMapLayer, so that its
        /// Disposed and PropertyChanged handlers are detached and reattached in step.
        /// </summary>
        private MapLayer _CurrentMapLayer = null;
        /// <summary>
        /// Table bound to the grid. Assign it through CurrentInfoDataTable, which keeps the
        /// row-change handlers attached to the table that is currently bound and no other.
        /// </summary>
        private DataTable _CurrentInfoDataTable;
        /// <summary>
        /// Whether the record limit applies. When false, the layer is given
        /// ALL_SELECTION_INFO_RECORDS instead of _LimitSelectionTo.
        /// </summary>
        private bool _LimitSelection;
        /// <summary>
        /// Maximum number of records requested from the layer while _LimitSelection is true. It is
        /// bound to the limit text box.
        /// </summary>
        private int _LimitSelectionTo;
        /// <summary>
        /// Number of visible leading grid columns to freeze. It is bound to the up-down control,
        /// whose maximum is 10.
        /// </summary>
        private byte _FrozenColumns;
        private List<String> _AdditionalHiddenColumnNames;
        /// <summary>
        /// Set once the option controls are bound. This stops a later layer assignment from adding
        /// a second binding for the same control property, which WinForms rejects with an
        /// ArgumentException.
        /// </summary>
        private bool _DataBindingInitialized;

        /// <summary>
        /// Set when Up or Down is released and cleared by the RowEnter handler that uses it. Row
        /// entries with the flag clear do not flash a shape.
        /// </summary>
        private bool _ArrowKeyPressed = false;
        private SynchronizationContext _UIContext;

        #endregion

        public SelectionInfoControl()
        {
            this.InitializeComponent();

            this._ZoomToSelectedFeatureMenuItem.Image = Resources._24_zoom_actual;
            this._CenterSelectedFeatureInMapMenuItem.Image = Resources._24_zoom_fill;
            this._RemoveSelectedFeatureFromSelectionMenuItem.Image = Resources.DeleteHS;
            this._CustomActionMenuItem.Image = Resources.go_arrow_round_16;

            this._StatusLabel.Image = Resources.note;
            this._ShowOptionsButton.Image = Resources.widget_down;

            this._UIContext = SynchronizationContext.Current;

            // Replaces the designer's fixed texts and tooltips with localized ones. The status
            // label, export item and custom action item keep their designer or runtime text.
            _LimitSelectionInfoCheckbox.Text = Localization.LimitInfoShown;
            _RecordLimitLabel.Text = Localization.LimitTo;
            _FrozenColumnsLabel.Text = Localization.FrozenColumns;
            _ZoomToSelectedFeatureMenuItem.Text = Localization.ZoomtoSelectedFeature;
            _CenterSelectedFeatureInMapMenuItem.Text = Localization.CenterSelectedFeature;
            _RemoveSelectedFeatureFromSelectionMenuItem.Text = Localization.RemoveSelectedFeature;
            _Tooltips.SetToolTip(_LimitSelectionInfoCheckbox, Localization.LimitRecordsTooltip);
            _Tooltips.SetToolTip(_RecordLimitTextbox, Localization.MaximumSelectionsTooltip);
            _Tooltips.SetToolTip(_FrozenColumnsUpDown, Localization.FrozenColumnsTooltip);
            _Tooltips.SetToolTip(_ShowOptionsButton, Localization.ShowSelectionInfoWindowOptions);

            // With DisplayedCells sizing, widths fit only the cells on screen, so scrolling in new
            // rows calls for a resize. The resize is debounced through DelayedEventHandler under
            // this key rather than run on every Scroll event.
            this._SelectionsDataGridView.Scroll += (s, sea) =>
            {
                var delayedHandlerKey = "_SelectionsDataGridView";
                // If this three-argument check returns true, the handler leaves without scheduling
                // a resize.
                if (DelayedEventHandler.DelayedEvent(this, delayedHandlerKey, true)) return;

                // schedule an event 500ms from now if we are the first
                // to require an event.  If we are not the first, then
                // any call to this method will result in the previous
                // event being cancelled.
                DelayedEventHandler.DelayedEvent(this, delayedHandlerKey, SynchronizationContext.Current, 500, () =>
                {
                    this._SelectionsDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
                }, true);
            };

            this._SelectionsDataGridView.HandleGridRightClickForRowSelection();
        }

        #region Public Properties

        /// <summary>
        /// Header names of extra columns to hide, in upper case, because DataSourceChanged compares
        /// them with the upper-cased header text. The getter creates an empty list on first read,
        /// and again after null is assigned, so it never returns null.
        /// </summary>
        [Browsable(false)]
        public List<String> AdditionalHiddenColumnNames
        {
            get
            {
                if (_AdditionalHiddenColumnNames == null)
                    _AdditionalHiddenColumnNames = new List<string>();
                return _AdditionalHiddenColumnNames;
            }
            set { _AdditionalHiddenColumnNames = value; }
        }

        [Browsable(false)]
        public DataTable CurrentInfoDataTable
        {
            get { return this._CurrentInfoDataTable; }
            set
            {
                // This is a reference comparison, so assigning the table that is already bound
                // does nothing and does not rebind the grid.
                if (this._CurrentInfoDataTable == value) return;

                // Unhooking the old table stops its row changes from triggering reloads. Clearing
                // DataSource makes the grid drop the old table before the new one is bound.
                if (this._CurrentInfoDataTable != null)
                {
                    // remove event handlers for events that don't make sense anymore
                    this._CurrentInfoDataTable.RowDeleted -= SelectionInfoDataTable_RowDeleted;
                    this._CurrentInfoDataTable.TableNewRow -= SelectionInfoDataTable_TableNewRow;
                    this._CurrentInfoDataTable.TableCleared -= SelectionInfoDataTable_TableCleared;

                    // set the data source to null to reset it
                    this._SelectionsDataGridView.DataSource = null;
                }

                this._CurrentInfoDataTable = value;

                // add event handlers and set the data source
                if (this._CurrentInfoDataTable != null)
                {
                    this._CurrentInfoDataTable.RowDeleted += SelectionInfoDataTable_RowDeleted;
                    this._CurrentInfoDataTable.TableNewRow += SelectionInfoDataTable_TableNewRow;
                    this._CurrentInfoDataTable.TableCleared += SelectionInfoDataTable_TableCleared;


                    // Binding the new table raises DataSourceChanged, which hides, captions,
                    // orders and freezes the generated columns.
                    this._SelectionsDataGridView.SuspendLayout();
                    this._SelectionsDataGridView.DataSource = this._CurrentInfoDataTable;
                    this._SelectionsDataGridView.ResumeLayout();
                }


            }
        }

        [Browsable(false)]
        public MapLayer CurrentMapLayer
        {
            get { return this._CurrentMapLayer; }
            set
            {
                if (this._CurrentMapLayer != value)
                {
                    // Before switching, detach from the old layer, unbind its table by setting
                    // CurrentInfoDataTable to null, and hide its custom menu entry.
                    if (this._CurrentMapLayer != null)
                    {
                        this._CurrentMapLayer.Disposed -= this._CurrentMapLayer_Disposed;
                        this._CurrentMapLayer.PropertyChanged -= CurrentMapLayer_PropertyChanged;
                        this.CurrentInfoDataTable = null;
                        this._CustomToolstripSeparator.Visible = false;
                        this._CustomActionMenuItem.Visible = false;
                    }
                    this._CurrentMapLayer = value;
                    if (this._CurrentMapLayer != null)
                    {
                        // Bindings are created with the first non-null layer and only that once.
                        // The options panel starts collapsed, so the button shows the down arrow.
                        if (!_DataBindingInitialized)
                        {
                            _OptionsTableLayoutPanel.Visible = false;
                            _ShowOptionsButton.Image = Resources.widget_down;
                            _LimitSelectionInfoCheckbox.DataBindings.Add("Checked", this, "LimitSelection", false, DataSourceUpdateMode.OnPropertyChanged);
                            // The text is converted into LimitSelectionTo only when the text box
                            // validates, not on every keystroke.
                            _RecordLimitTextbox.DataBindings.Add("Text", this, "LimitSelectionTo", false, DataSourceUpdateMode.OnValidation);
                            // Copy the current value into the up-down before binding, so the
                            // control starts from FrozenColumns.
                            _FrozenColumnsUpDown.Value = FrozenColumns;
                            _FrozenColumnsUpDown.DataBindings.Add("Value", this, "FrozenColumns", false, DataSourceUpdateMode.OnPropertyChanged);
                            _DataBindingInitialized = true;
                            _ShowOptionsButton.Image = _OptionsTableLayoutPanel.Visible ? Resources.widget_up : Resources.widget_down;
                        }

                        // Same rule as in LimitSelection and LimitSelectionTo. With the limit on
                        // and set to 200, the layer gets 200; with the limit off, it gets
                        // ALL_SELECTION_INFO_RECORDS whatever the number. The limit is set before
                        // the layer's table is bound.
                        this._CurrentMapLayer.SelectionInfoLimit = this._LimitSelection ? this._LimitSelectionTo : MapLayer.ALL_SELECTION_INFO_RECORDS;

                        this._CurrentMapLayer.Disposed += this._CurrentMapLayer_Disposed;
                        this._CurrentMapLayer.PropertyChanged += CurrentMapLayer_PropertyChanged;

                        this.CurrentInfoDataTable = this._CurrentMapLayer.SelectionInfoDataTable;
                        // The custom action item and its separator appear only when the layer
                        // supplies non-empty text, and that text becomes the item's caption.
                        if (!string.IsNullOrEmpty(this._CurrentMapLayer.CustomSelectionInfoMenuItemText))
                        {
                            this._CustomActionMenuItem.Text = this._CurrentMapLayer.CustomSelectionInfoMenuItemText;
                            this._CustomToolstripSeparator.Visible = true;
                            this._CustomActionMenuItem.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds the grid when the layer replaces its selection table. All other property changes
        /// of the layer are ignored.
        /// </summary>
        void CurrentMapLayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectionInfoDataTable")
            {
                this.CurrentInfoDataTable = this._CurrentMapLayer.SelectionInfoDataTable;
            }
        }

        [Browsable(false)]
        public byte FrozenColumns
        {
            get { return this._FrozenColumns; }
            // Raises PropertyChanged and then refreezes the grid columns with the new count.
            // Nothing happens when the value is unchanged.
            set
            {
                if (this._FrozenColumns != value)
                {
                    this._FrozenColumns = value;
                    OnPropertyChanged("FrozenColumns");
                    UpdateFrozenGridColumns();
                }
            }
        }

        [Browsable(false)]
        public bool LimitSelection
        {
            get { return this._LimitSelection; }
            set
            {
                if (this._LimitSelection != value)
                {
                    this._LimitSelection = value;
                    OnPropertyChanged("LimitSelection");
                    // Push the new effective limit to the layer right away. If no layer is set,
                    // the limit is applied at the next CurrentMapLayer assignment.
                    if (this._CurrentMapLayer != null)
                    {
                        this._CurrentMapLayer.SelectionInfoLimit = this._LimitSelection ? this._LimitSelectionTo : MapLayer.ALL_SELECTION_INFO_RECORDS;
                    }
                }
            }
        }

        [Browsable(false)]
        public int LimitSelectionTo
        {
            get { return this._LimitSelectionTo; }
            set
            {
                // Same as LimitSelection: a changed value raises PropertyChanged and, when a layer
                // is present, recomputes its SelectionInfoLimit.
                if (this._LimitSelectionTo != value)
                {
                    this._LimitSelectionTo = value;
                    OnPropertyChanged("LimitSelectionTo");
                    if (this._CurrentMapLayer != null)
                    {
                        this._CurrentMapLayer.SelectionInfoLimit = this._LimitSelection ? this._LimitSelectionTo : MapLayer.ALL_SELECTION_INFO_RECORDS;
                    }
                }
            }
        }
        #endregion

        #region Property Changed Event
        /// <summary>
        /// NonSerialized keeps the event's subscribers out of any serialization of this object's
        /// fields.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by FrozenColumns, LimitSelection and LimitSelectionTo, and only when their value
        /// actually changes.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Centers the map on the feature of the current grid row.
        /// </summary>
        private void _CenterSelectedFeatureInMapMenuItem_Click(object sender, EventArgs e)
        {
            if (this._CurrentMapLayer == null) return;

            // if nothing is selected in the datagrid, get out
            if (this._SelectionsDataGridView.SelectedRows.Count == 0)
                return;

            try
            {
                // get the UID for this row
                object uidObj = this._SelectionsDataGridView["uid", this._SelectionsDataGridView.CurrentRow.Index].Value;
                if (uidObj == null)
                    return;


                int uid;
                // A missing or non-integer uid is ignored without any message. Any exception is
                // shown against the parent form.
                if (Int32.TryParse(uidObj.ToString(), out uid))
                {
                    // Call method to center the map on the feature described by the UID
                    this._CurrentMapLayer.CenterMapTo(uid);

                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Disposal of the layer clears it through the setter, which detaches the handlers and
        /// unbinds the grid.
        /// </summary>
        private void _CurrentMapLayer_Disposed(object sender, EventArgs e)
        {
            this.CurrentMapLayer = null;
        }

        /// <summary>
        /// Clearing the table, adding a row and deleting a row all lead to the same debounced
        /// reload. Edits to existing rows do not.
        /// </summary>
        private void SelectionInfoDataTable_TableCleared(object sender, DataTableClearEventArgs e)
        {
            this.SelectionInfoDataTable_Changed();
        }

        private void SelectionInfoDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            SelectionInfoDataTable_Changed();
        }

        private void SelectionInfoDataTable_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            SelectionInfoDataTable_Changed();
        }

        /// <summary>
        /// Hides the grid and shows "Loading data..." as soon as the table starts changing. In a
        /// DelayedEventHandler callback after 500 ms, it then refreshes the status text, resumes
        /// layout, shows the grid and sizes its columns.
        /// </summary>
        private void SelectionInfoDataTable_Changed()
        {
            var delayedHandlerKey = "SelectionInfoTable_Changed";
            // When this check returns true, the method returns before touching the UI, so the hide
            // step runs only when the check returns false.
            if (DelayedEventHandler.DelayedEvent(this, delayedHandlerKey, true)) return;

            // hide the grid while the data is loading
            this.ParentForm.DoOnUIThread(() =>
            {
                // This SuspendLayout is paired with the ResumeLayout in the delayed callback
                // below.
                this._SelectionsDataGridView.SuspendLayout();
                this._SelectionsDataGridView.Visible = false;
                this._StatusLabel.Text = "Loading data...";
                this.Refresh();
            }, true);

            DelayedEventHandler.DelayedEvent(this, delayedHandlerKey, SynchronizationContext.Current, 500, () =>
            {
                this.ParentForm.DoOnUIThread(() =>
                {
                    this.UpdateStatusLabel();
                    this._SelectionsDataGridView.ResumeLayout();
                    this._SelectionsDataGridView.Visible = true;
                    this._SelectionsDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
                }, false);
            }, true);
        }

        /// <summary>
        /// Runs the layer's custom action for the feature of the current grid row.
        /// </summary>
        private void _CustomActionMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._CurrentMapLayer == null) return;

                // if nothing is selected in the datagrid, get out
                if (this._SelectionsDataGridView.SelectedRows.Count == 0)
                    return;

                // get the UID for this row
                object uidObj = this._SelectionsDataGridView["uid", this._SelectionsDataGridView.CurrentRow.Index].Value;
                if (uidObj == null)
                    return;


                int uid;
                // The layer's custom action receives the parsed uid. Non-integer uids are ignored,
                // and exceptions are shown against the parent form.
                if (Int32.TryParse(uidObj.ToString(), out uid))
                {
                    _CurrentMapLayer.CustomSelectionActionRequested(uid);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// A mouse click on any cell of a data row flashes that row's feature. Header clicks arrive
        /// with a negative row index and are skipped.
        /// </summary>
        private void _SelectionsDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this._CurrentMapLayer == null) return;

            // clicked on row header
            if (e.RowIndex < 0) return;


            try
            {
                this.FlashShapeForSelectedRow(e.RowIndex);
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        private void _SelectionsDataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Only row entries flagged by an Up or Down key release flash a shape. Mouse selection
            // is handled by CellClick.
            if (!this._ArrowKeyPressed) return;

            if (this._CurrentMapLayer == null) return;

            // clicked on row header
            if (e.RowIndex < 0) return;


            try
            {
                // The flag is cleared before flashing, so one key release leads to at most one
                // flash.
                this._ArrowKeyPressed = false;

                this.FlashShapeForSelectedRow(e.RowIndex);
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Runs after each table is bound, and only when the grid has generated columns. For each
        /// column it may hide it, then applies the table's caption and order, then freezes leading
        /// visible columns.
        /// </summary>
        private void _SelectionsDataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            if (this._SelectionsDataGridView.DataSource == null) return;
            if (this._SelectionsDataGridView.Columns.Count <= 0) return;

            Boolean pfVisible = false;

            try
            {
                DataTable PRG_SelectionInfoDataTable = this._SelectionsDataGridView.DataSource as DataTable;
                int visibleColNum = 0;

                foreach (DataGridViewColumn col in _SelectionsDataGridView.Columns)
                {
                    // A column is treated as an id column when its header is UID or FWSegID in any
                    // case, or when its upper-cased header is in AdditionalHiddenColumnNames.
                    if (col.HeaderText.Equals("UID", StringComparison.OrdinalIgnoreCase)
                        || col.HeaderText.Equals("FWSegID", StringComparison.OrdinalIgnoreCase) ||
                        this.AdditionalHiddenColumnNames.Contains(col.HeaderText.ToUpper()))

                    {
                        // In a table whose name ends in ".shp", these columns stay visible and
                        // keep their normal color. pfVisible stays false, so in every other table
                        // they are colored red, hidden and frozen.
                        Boolean isNotFlowmapLayer = false;
                        if (PRG_SelectionInfoDataTable != null)
                        {
                            if (PRG_SelectionInfoDataTable.TableName.EndsWith(".shp"))
                                isNotFlowmapLayer = true;
                        }

                        // highlight text of columns we are hiding
                        if (!isNotFlowmapLayer)
                            col.DefaultCellStyle.ForeColor = System.Drawing.Color.Red;

                        if ((!pfVisible) && (!isNotFlowmapLayer))
                        {
                            col.Visible = false;
                            col.Frozen = true;
                        }
                    }

                    if (PRG_SelectionInfoDataTable != null)
                    {
                        // Columns[col.Name] returns null when the table has no column of that
                        // name, and that column keeps its header. A non-empty caption replaces the
                        // header and, for unfrozen non-Hidden columns, moves the column to the
                        // table ordinal.
                        DataColumn tcol = PRG_SelectionInfoDataTable.Columns[col.Name];
                        if ((tcol != null) && (tcol.Caption != null) && (tcol.Caption != string.Empty))
                        {
                            col.HeaderText = tcol.Caption;
                            if ((col.Frozen == false) && (tcol.ColumnMapping != MappingType.Hidden))
                                col.DisplayIndex = tcol.Ordinal;
                        }
                    }

                    // Only visible columns are counted. With the up-down at 2 and columns uid
                    // (hidden), Name, Route and Length, the columns Name and Route are frozen; uid
                    // is already frozen from the hiding step.
                    if (col.Visible)
                    {
                        if (visibleColNum < this._FrozenColumnsUpDown.Value)
                            col.Frozen = true;
                        visibleColNum++;
                    }
                }

                this.UpdateStatusLabel();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        private void exportCurrentInfoToCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (var saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.Filter = "csv files | *.csv";
                    if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        StringBuilder sbGridData = new StringBuilder();

                        // Header row: column names joined by ", " without quoting, after which the
                        // trailing separator is cut. Every table column is exported, including
                        // those hidden in the grid.
                        foreach (DataColumn col in _CurrentInfoDataTable.Columns)
                        {
                            sbGridData.Append(col.ColumnName).Append(", ");
                        }
                        //remove the last ", "
                        sbGridData.Remove(sbGridData.Length - 2, 2);
                        sbGridData.AppendLine();

                        // Values pass through CsvField, and each is followed by ", " with the last
                        // separator trimmed, so a row holding A and B is written as "A, B".
                        foreach (DataRow row in _CurrentInfoDataTable.Rows)
                        {
                            foreach (DataColumn col in _CurrentInfoDataTable.Columns)
                            {
                                sbGridData.Append(CsvField(row[col.ColumnName].ToString())).Append(", ");
                            }
                            //remove the last ", "
                            sbGridData.Remove(sbGridData.Length - 2, 2);
                            sbGridData.AppendLine();
                        }

                        // Disposing the writer flushes the built text into the chosen file.
                        using (Stream stream = saveFileDialog.OpenFile())
                        {
                            using (var writer = new StreamWriter(stream))
                            {
                                writer.Write(sbGridData.ToString());
                            }

                            stream.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Quotes a value only when it holds a comma, a double quote or a line break, and doubles
        /// any quotes inside it: a"b becomes "a""b", while abc stays as it is.
        /// </summary>
        private static string CsvField(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private void _RecordLimitTextbox_Validating(object sender, CancelEventArgs e)
        {
            long lvar;
            if (!Int64.TryParse(this._RecordLimitTextbox.Text, out lvar))
            {
                MessageBox.Show(this, Localization.InvalidNumericValue, Localization.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Removes the feature of the current grid row from the layer's selection.
        /// </summary>
        private void _RemoveSelectedFeatureFromSelectionMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.RemoveSelectedFeatureFromSelection();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        private void _SelectionsDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    this.RemoveSelectedFeatureFromSelection();
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        private void _SelectionsDataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    this._ArrowKeyPressed = true;
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Shows or hides the options row. The arrow image points up while the row is shown and
        /// down while it is hidden.
        /// </summary>
        private void _ToggleOptionsButton_Click(object sender, EventArgs e)
        {
            try
            {
                _OptionsTableLayoutPanel.Visible = !_OptionsTableLayoutPanel.Visible;
                _ShowOptionsButton.Image = _OptionsTableLayoutPanel.Visible ? Resources.widget_up : Resources.widget_down;
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Zooms the map to the feature of the current grid row.
        /// </summary>
        private void _ZoomToSelectedFeatureMenuItem_Click(object sender, EventArgs e)
        {
            if (this._CurrentMapLayer == null) return;

            // if nothing is selected in the datagrid, get out
            if (this._SelectionsDataGridView.SelectedRows.Count == 0)
                return;

            try
            {
                // get the UID for this row
                if (this._SelectionsDataGridView.CurrentRow == null)
                {
                    _SelectionsDataGridView.Rows[1].Selected = true;
                }
                     
                object uidObj = this._SelectionsDataGridView["uid", this._SelectionsDataGridView.CurrentRow.Index].Value;
                if (uidObj == null)
                    return;


                int uid;
                // The parsed uid is passed to ZoomTo. Non-integer uids are ignored, and exceptions
                // are shown against the parent form.
                if (Int32.TryParse(uidObj.ToString(), out uid))
                {
                    // Call method to zoom to feature on map
                    this._CurrentMapLayer.ZoomTo(uid);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Unfreezes columns in collection order and stops at the first column that is not frozen.
        /// Columns[colNum] refers to the same column as the one being enumerated.
        /// </summary>
        void ClearFrozenGridColumns()
        {
            if (this._SelectionsDataGridView.DataSource == null) return;
            if (this._SelectionsDataGridView.Columns.Count <= 0) return;

            int colNum = 0;

            foreach (DataGridViewColumn col in this._SelectionsDataGridView.Columns)
            {
                if (col.Frozen == false)
                    break;

                this._SelectionsDataGridView.Columns[colNum].Frozen = false;
                colNum++;
            }
        }

        private void FlashShapeForSelectedRow(int gridRowIndex)
        {
            if (this._CurrentMapLayer == null) return;

            if (gridRowIndex < 0) return;  // clicked on row header

            // don't flash shape when hushed
            if (HushHelper.IsKeyHushed(_CurrentMapLayer.SelectedUIDs) ||
                HushHelper.IsKeyHushed(MapLayer.UpdateHushSync)) return;

            // get the UID for this row
            object uidObj = this._SelectionsDataGridView["uid", gridRowIndex].Value;
            if (uidObj == null)
                return;

            int uid;
            if (Int32.TryParse(uidObj.ToString(), out uid))
            {
                // Call method to flash the shape described by the UID
                this._CurrentMapLayer.FlashShape(uid, 2, 50);

            }
        }

        /// <summary>
        /// Asks for confirmation, showing the current row's leading values, then toggles that uid
        /// in the layer's selection and calls the layer's Update.
        /// </summary>
        private void RemoveSelectedFeatureFromSelection()
        {
            if (this._CurrentMapLayer == null) return;

            // if nothing is selected in the datagrid, get out
            if (this._SelectionsDataGridView.SelectedRows.Count == 0)
                return;


            try
            {
                // get the UID for the row that has the current cell (do not use selected row - it doesnt't work for single item deletes)
                object uidObj = this._SelectionsDataGridView["uid", this._SelectionsDataGridView.CurrentRow.Index].Value;
                if (uidObj == null)
                    return;



                int uid;
                if (Int32.TryParse(uidObj.ToString(), out uid))
                {
                    // At most six columns are listed, in collection order and including hidden
                    // ones: a grid with four columns lists all four, and one with ten lists the
                    // first six, each as a line like "uid: 12".
                    int colNums = 6;
                    if (this._SelectionsDataGridView.ColumnCount < 6)
                        colNums = this._SelectionsDataGridView.ColumnCount;

                    string message = string.Empty;
                    for (int count = 0; count < colNums; count++)
                    {
                        message += Environment.NewLine + this._SelectionsDataGridView.Columns[count].Name + ": " + this._SelectionsDataGridView[count, this._SelectionsDataGridView.CurrentRow.Index].Value.ToString();
                    }

                    string confirm = Localization.RemoveSelectedRowFromSelection + message;
                    if (MessageBox.Show(this, confirm, Localization.RemoveItemFromSelection, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;


                    // Toggling runs under UpdateHushSync so that FlashShapeForSelectedRow stays
                    // quiet. Update is called only after the hush scope has ended.
                    using (new HushHelper(MapLayer.UpdateHushSync))
                    {
                        // Call method to toggle display of map feature
                        this._CurrentMapLayer.ToggleShapeSelect(new int[] { uid });
                    }

                    this._CurrentMapLayer.Update();
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Clears the existing freezing, then freezes the first N visible columns, with N taken
        /// from the up-down. Nothing happens without a data source or columns, and exceptions are
        /// shown rather than thrown.
        /// </summary>
        private void UpdateFrozenGridColumns()
        {
            if (this._SelectionsDataGridView.DataSource == null) return;
            if (this._SelectionsDataGridView.Columns.Count <= 0) return;

            try
            {
                this.ClearFrozenGridColumns();

                int colNum = 0;

                foreach (DataGridViewColumn col in this._SelectionsDataGridView.Columns)
                {
                    if (col.Visible)
                    {
                        if (colNum < this._FrozenColumnsUpDown.Value)
                            col.Frozen = true;
                        colNum++;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this.ParentForm);
            }
        }

        /// <summary>
        /// Builds the status text from the layer's counts and enables export based on the table's
        /// row count. It reads both the current layer and the current table, so both must be set.
        /// </summary>
        private void UpdateStatusLabel()
        {
            String AdditionalInfo = string.Empty;
            decimal roadSelectionMiles = 0.0m;
            decimal roadSelectionLaneMiles = 0.0m;

            roadSelectionMiles = _CurrentMapLayer.RoadSelectionMiles;
            roadSelectionLaneMiles = _CurrentMapLayer.RoadSelectionLaneMiles;
            // The mileage suffix is added only for a layer named TTK_RptSeg, compared
            // case-insensitively, and only when both totals are above zero.
            if (string.Compare("TTK_RptSeg", this._CurrentMapLayer.Name, true) == 0 &&
                decimal.Compare(roadSelectionMiles, 0.0m) > 0 && decimal.Compare(roadSelectionLaneMiles, 0.0m) > 0)
            {
                AdditionalInfo = "(" + roadSelectionMiles.ToString() + " centerline miles selected, " + roadSelectionLaneMiles.ToString() + " lane miles selected)";
            }
            else
            {
                AdditionalInfo = string.Empty;
            }

            // Fewer table rows than selected uids means the limit cut the list. With 100 rows out
            // of 250 selected, the text reads "100 of 250 selections shown on" followed by the
            // display name; otherwise it shows only the selected count.
            if (this._CurrentMapLayer.SelectionInfoDataTable.Rows.Count < this._CurrentMapLayer.SelectedUIDs.Count())
                this._StatusLabel.Text = string.Format("{0} of {1} selections shown on {2} {3}", this._CurrentMapLayer.SelectionInfoDataTable.Rows.Count, this._CurrentMapLayer.SelectedUIDs.Count(), this._CurrentMapLayer.DisplayName, AdditionalInfo);
            else
                this._StatusLabel.Text = string.Format("{0} selections shown on {1} {2}", this._CurrentMapLayer.SelectedUIDs.Count(), this._CurrentMapLayer.DisplayName, AdditionalInfo);

            // Export is enabled only while the bound table has at least one row.
            if (this._CurrentInfoDataTable.Rows.Count > 0)
                this.exportCurrentInfoToCSVToolStripMenuItem.Enabled = true;
            else
                this.exportCurrentInfoToCSVToolStripMenuItem.Enabled = false;
        }

    }
}
