/*
 * Keeps two grids in step with a linear-mark data manager: the left grid lists PRs and the right
 * grid lists the segments of the manager's current PR. A selection made in either grid is pushed
 * to the manager through UpdateCurrentPR or UpdateCurrentSegment. The manager's
 * PRNoSelectionChanged and SegmentSelectionChanged events move the grids' current cells back to
 * match. Each grid's SelectionChanged handler returns early while its own HushHelper key is held,
 * and the event handlers that rebind or move a grid hold that key around the change. Rebinding
 * either grid raises DataSourceChanged, which rebuilds column order, widths and visibility. A
 * mouse-down on the segment grid decides whether the clicked row's Checked flag is set at once or
 * deferred until SegmentDataGridView_SelectionChanged has made that row the current segment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.PavementMark.Shared.Linear {
    public class LinearMarkSegmentSelectionInfoForm : RSLDCBaseDockableForm {
        /// <summary>
        /// Key for the HushHelper held while the Load handler subscribes to events and binds the
        /// grids.
        /// </summary>
        private const string _LOADING = "LOADING";
        private readonly LinearMarkDataManagerBase _LMDataManager;
        /// <summary>
        /// Set by a mouse-down on the check column of a row that is not selected;
        /// SegmentDataGridView_SelectionChanged checks the new current segment and then clears the
        /// flag.
        /// </summary>
        private bool _AddToSelection;
        /// <summary>
        /// Grid column name of Segment.Checked, filled each time the segment grid is rebound and
        /// used by the mouse-down hit test.
        /// </summary>
        private string _CheckedColumnName;
        /// <summary>
        /// Counterpart of _AddToSelection for unchecking: it is set and cleared in the same places.
        /// </summary>
        private bool _RemoveFromSelection;
        private IContainer components;
        private SplitContainer splitContainer1;
        private DataGridView _PRNoDataGridView;
        private DataGridView _SegmentDataGridView;
        private ToolTip toolTip1;

        public LinearMarkSegmentSelectionInfoForm(LinearMarkDataManagerBase lmDataManager) {
            InitializeComponent();
            _LMDataManager = lmDataManager;
            // Runs after InitializeComponent because both grids must already exist.
            Utilities.SetDataGridViewDefaults(_PRNoDataGridView);
            Utilities.SetDataGridViewDefaults(_SegmentDataGridView);
        }

        /// <summary>
        /// Handles the manager's PRNoSelectionChanged event by moving the PR grid to the manager's
        /// current PR and rebinding the segment grid to that PR's segments.
        /// </summary>
        private void LMDataManager_CurrentPRChanged(object sender, EventArgs e) {
            try {
                this.DoOnUIThread(() => {
                    // Update the row selection in the _PRNoDataGridView to match whatever this current PR is. 
                    _PRNoDataGridView.CurrentCell = _PRNoDataGridView.Rows.Cast<DataGridViewRow>()
                        .First(row => ((PR)row.DataBoundItem).PRNo == _LMDataManager.CurrentPR.PRNo).Cells[0];
                    // The segment grid's key is held so that any SelectionChanged raised by the
                    // rebind returns early instead of calling UpdateCurrentSegment. The rebind
                    // itself raises DataSourceChanged, which lays the columns out again.
                    using (new HushHelper(_SegmentDataGridView)) {
                        if (!_LMDataManager.HistoryViewer) {
                            _SegmentDataGridView.DataSource = _LMDataManager.CurrentSegmentList;
                        }
                        else {
                            _SegmentDataGridView.DataSource = _LMDataManager.CurrentFrameworkSegmentList;
                        }
                    }
                });
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Handles the manager's SegmentSelectionChanged event by moving the segment grid's current
        /// cell to the row whose ID matches the manager's current segment.
        /// </summary>
        private void LMDataManager_SegmentSelectionChanged(object sender, EventArgs e) {
            try {
                this.DoOnUIThread(() => {
                    // Update the row selection in the _SegmentDataGridView to match whatever this current Segment is. 
                    _SegmentDataGridView.CurrentCell = _SegmentDataGridView.Rows.Cast<DataGridViewRow>()
                        .First(row => ((Segment)row.DataBoundItem).ID == _LMDataManager.CurrentSegment.ID).Cells["BMP"];
                });
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Wires the handlers in a required order. DataSourceChanged handlers are attached before
        /// the first binding, so the initial bind already lays out the columns. SelectionChanged
        /// handlers are attached after it, so the selection changes caused by binding never reach
        /// the manager.
        /// </summary>
        private void LinearMarkSegmentSelectionInfoForm_Load(object sender, EventArgs e) {
            using (new HushHelper(_LOADING)) {
                _LMDataManager.SegmentSelectionChanged += LMDataManager_SegmentSelectionChanged;
                _LMDataManager.PRNoSelectionChanged += LMDataManager_CurrentPRChanged;
                _SegmentDataGridView.DataSourceChanged += SegmentDataGridView_DataSourceChanged;
                _PRNoDataGridView.DataSourceChanged += PRNoDataGridView_DataSourceChanged;
                // If this is in multiple select mode, we only want to use the PRs found in the LM list, otherwise use ALL PRs. 
                if (_LMDataManager.SelectMode == LinearMarkDataManagerBase.SelectModeEnum.Multiple)
                    _PRNoDataGridView.DataSource = _LMDataManager.CurrentPRList;
                else
                    _PRNoDataGridView.DataSource = _LMDataManager.PRList;
                // As in LMDataManager_CurrentPRChanged, framework segments are shown in history
                // viewer mode instead of the current segment list.
                if (!_LMDataManager.HistoryViewer)
                    _SegmentDataGridView.DataSource = _LMDataManager.CurrentSegmentList;
                else
                    _SegmentDataGridView.DataSource = _LMDataManager.CurrentFrameworkSegmentList;
                // These handlers are attached only here, not in InitializeComponent, so grid
                // selection is not forwarded before the form loads.
                _PRNoDataGridView.SelectionChanged += PRNoDataGridView_SelectionChanged;
                _SegmentDataGridView.SelectionChanged += SegmentDataGridView_SelectionChanged;
                _SegmentDataGridView.DataError += SegmentDataGridView_DataError;
                _PRNoDataGridView.DataError += PRNoDataGridView_DataError;
            }
        }

        /// <summary>
        /// Handling DataError replaces the grid's default error dialog. The catch covers a failure
        /// while the exception is being shown.
        /// </summary>
        private void PRNoDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            try {
                e.Exception.DisplayException();
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Runs on every rebind of the PR grid. It puts the PR number first and the name second,
        /// and lets the name column fill the remaining width.
        /// </summary>
        private void PRNoDataGridView_DataSourceChanged(object sender, EventArgs e) {
            try {
                _PRNoDataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                var columnDisplayIndex = 0;

                string columnHeader, columnName, prNoColumnName;


                // SmartPropertyGridInformation returns a header and a column name for the property
                // selected by the expression. PR.Empty serves only as the expression target, and
                // the header is not used.
                SharedUtils.SmartPropertyGridInformation(out columnHeader, out prNoColumnName,
                    () => PR.Empty.PRNo);
                _PRNoDataGridView.Columns[prNoColumnName].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;

                SharedUtils.SmartPropertyGridInformation(out columnHeader, out columnName,
                    () => PR.Empty.Name);
                _PRNoDataGridView.Columns[columnName].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;

                _PRNoDataGridView.Columns[columnName].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                _PRNoDataGridView.Columns[columnName].FillWeight = 100f;

                _PRNoDataGridView.Columns[prNoColumnName].Width = 60;
                _PRNoDataGridView.Columns[columnName].Width = 110;

                _PRNoDataGridView.ColumnHeadersHeight = 20;
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Forwards a selection made in the PR grid to the manager. A selection set in code while
        /// the grid lacks focus, such as from LMDataManager_CurrentPRChanged, returns at once.
        /// </summary>
        private void PRNoDataGridView_SelectionChanged(object sender, EventArgs e) {
            if (!_PRNoDataGridView.ContainsFocus) return;
            try {
                if (HushHelper.IsKeyHushed(_PRNoDataGridView)) {
                    return;
                }

                // The grid's key is held during UpdateCurrentPR, so a selection change it causes
                // in this grid returns at the hush check above.
                using (new HushHelper(_PRNoDataGridView)) {
                    var dgv = (DataGridView) sender;
                    // MultiSelect is off and rows are selected whole, so SelectedRows[0] is the
                    // only selected row.
                    if (dgv.SelectedRows.Count > 0) {
                        var pr = dgv.SelectedRows[0].DataBoundItem as PR;
                        _LMDataManager.UpdateCurrentPR(pr, LinearMarkDataManagerBase.SegmentChangeInitiatorEnum.DataGridView);
                    }
                }
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Commits a pending edit as soon as the cell becomes dirty. A check-box toggle therefore
        /// reaches the bound Segment straight away, not only when the cell loses focus.
        /// </summary>
        private void SegmentDataGridView_CurrentCellDirtyStateChanged(object sender,
            EventArgs e) {
            try {
                if (_SegmentDataGridView.IsCurrentCellDirty) _SegmentDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        private void SegmentDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            try {
                e.Exception.DisplayException();
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Lays out the segment grid's columns on every rebind. It also records the checked
        /// column's name in _CheckedColumnName, which the mouse-down handler reads.
        /// </summary>
        private void SegmentDataGridView_DataSourceChanged(object sender, EventArgs e) {
            try {
                _SegmentDataGridView.AutoGenerateColumns = false;
                // A sample segment serves only as the target of the property expressions below.
                // Segment.First() is used when CurrentSegmentList is empty. In history-viewer mode
                // this still reads CurrentSegmentList, even though the grid is bound to the
                // framework list.
                var seg = _LMDataManager.CurrentSegmentList.Count > 0
                    ? _LMDataManager.CurrentSegmentList.First()
                    : Segment.First();
                string colheader;
                string colid;

                SharedUtils.SmartPropertyGridInformation(out colheader, out colid, () => seg.ID);
                string colUID;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colUID, () => seg.UID);
                string colfwsegid;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colfwsegid, () => seg.FWSegID);
                string colbmp;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colbmp, () => seg.BMP);
                string colemp;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colemp, () => seg.EMP);
                string colname;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colname, () => seg.Name);
                string colfallsbetween;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colfallsbetween, () => seg.FallsBetween);
                string coldirection;
                SharedUtils.SmartPropertyGridInformation(out colheader, out coldirection,
                    () => seg.DirectionOfTravel);
                string colarchived;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colarchived, () => seg.Archived);
                string colsortindex;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colsortindex, () => seg.SortIndex);
                SharedUtils.SmartPropertyGridInformation(out colheader, out _CheckedColumnName, () => seg.Checked);

                // position stuff
                string colbgpsx;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colbgpsx, () => seg.BGPSX);
                string colbgpsy;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colbgpsy, () => seg.BGPSY);
                string coleeppsx;
                SharedUtils.SmartPropertyGridInformation(out colheader, out coleeppsx, () => seg.EGPSX);
                string coleeppsy;
                SharedUtils.SmartPropertyGridInformation(out colheader, out coleeppsy, () => seg.EGPSY);
                string colcalclength;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colcalclength, () => seg.CalculatedLength);
                string colcalcunit;
                SharedUtils.SmartPropertyGridInformation(out colheader, out colcalcunit,
                    () => seg.CalculatedLengthUnit);
                string coluserlength;
                SharedUtils.SmartPropertyGridInformation(out colheader, out coluserlength, () => seg.UserLength);
                string coluserunit;
                SharedUtils.SmartPropertyGridInformation(out colheader, out coluserunit,
                    () => seg.UserLengthUnit);
                // Only the checked column is editable. It is narrow and has a blank header, and it
                // is hidden in Single select mode, where checking rows is not offered. Every other
                // column is read-only.
                foreach (DataGridViewColumn col in _SegmentDataGridView.Columns
                    ) {
                    if (col.Name.Equals(_CheckedColumnName, StringComparison.OrdinalIgnoreCase)) {
                        col.ReadOnly = false;
                        col.HeaderText = "";
                        col.Width = 25;
                        col.ToolTipText =
                            "Checked marks are selected on the map and used for creating projects, etc...";
                        if (_LMDataManager.SelectMode == LinearMarkDataManagerBase.SelectModeEnum.Single)
                            col.Visible = false;
                    }
                    else {
                        col.ReadOnly = true;
                    }
                    // The ten ID, sort, archive, position, direction and framework-ID columns are
                    // hidden; the red styling shows only if one of them is made visible.
                    if (col.Name.Equals(colid, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(colUID, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(colsortindex, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(colarchived, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(colbgpsx, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(colbgpsy, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(coleeppsx, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(coleeppsy, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(coldirection, StringComparison.OrdinalIgnoreCase) ||
                        col.Name.Equals(colfwsegid, StringComparison.OrdinalIgnoreCase)) {
                        col.DefaultCellStyle.ForeColor = Color.Red;
                        col.HeaderCell.Style.ForeColor = Color.Red;
                        col.Visible = false;
                    }
                }
                _SegmentDataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                // The order shown is: check, BMP, EMP, name, falls-between, calculated length and
                // unit, user length and unit, then the hidden columns. A missing column name makes
                // an indexer throw, and the remaining layout steps are then skipped.
                var columnDisplayIndex = 0;
                _SegmentDataGridView.Columns[_CheckedColumnName].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colbmp].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colemp].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colname].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colfallsbetween].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colcalclength].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colcalcunit].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[coluserlength].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[coluserunit].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colid].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colfwsegid].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colUID].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colarchived].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colbgpsx].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colbgpsy].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[coleeppsx].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[coleeppsy].DisplayIndex = columnDisplayIndex;
                columnDisplayIndex++;
                _SegmentDataGridView.Columns[colbmp].Width = 45;
                _SegmentDataGridView.Columns[colemp].Width = 45;
                _SegmentDataGridView.Columns[colname].Width = 110;
                _SegmentDataGridView.Columns[colcalclength].Width = 75;
                _SegmentDataGridView.Columns[coluserlength].Width = 75;
                _SegmentDataGridView.Columns[coluserunit].Width = 45;
                _SegmentDataGridView.Columns[colcalcunit].Width = 45;

                _SegmentDataGridView.ColumnHeadersHeight = 20;
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Forwards a segment selection made by the user to the manager, then applies any check
        /// change that the mouse-down handler deferred.
        /// </summary>
        private void SegmentDataGridView_SelectionChanged(object sender, EventArgs e) {
            if (!_SegmentDataGridView.ContainsFocus) return;
            try {
                if (HushHelper.IsKeyHushed(_SegmentDataGridView)) {
                    return;
                }
                if (_SegmentDataGridView.CurrentRow != null) {
                    using (new HushHelper(_SegmentDataGridView)) {
                        var segment = _SegmentDataGridView.CurrentRow.DataBoundItem as Segment;

                        // Returning here when the segment is already current skips the flag reset
                        // below. The flags stay as the mouse-down handler left them until the next
                        // mouse-down clears them.
                        if ((segment != null) && segment.ID == _LMDataManager.CurrentSegment.ID) return;
                        _LMDataManager.UpdateCurrentSegment(segment,
                            LinearMarkDataManagerBase.SegmentChangeInitiatorEnum.DataGridView);
                        // The flags are applied after UpdateCurrentSegment so that CurrentSegment
                        // is the clicked row. For example, a click on the check box of an
                        // unselected, checked row sets _RemoveFromSelection in MouseDown; the row
                        // then becomes current here and is unchecked.
                        if (_RemoveFromSelection) _LMDataManager.CurrentSegment.Checked = false;
                        if (_AddToSelection) _LMDataManager.CurrentSegment.Checked = true;
                    }
                }
                _RemoveFromSelection = false;
                _AddToSelection = false;
            }
            catch (Exception ex) {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Decides what a click on the segment grid does to the Checked flag. The flags are reset
        /// first, so a deferred change never outlives one click.
        /// </summary>
        private void _SegmentDataGridView_MouseDown(object sender, MouseEventArgs e) {
            try {
                _RemoveFromSelection = false;
                _AddToSelection = false;

                if (_SegmentDataGridView.SelectedRows.Count < 1)
                    return;

                var myHitTest = _SegmentDataGridView.HitTest(e.X, e.Y);
                // A row index of -1 means a header or the empty area under the rows was hit.
                if (myHitTest.RowIndex == -1) return;
                var selected = _SegmentDataGridView.Rows[myHitTest.RowIndex].Selected;
                if ((myHitTest.ColumnIndex == _SegmentDataGridView.Columns[_CheckedColumnName].Index) &&
                    (myHitTest.RowIndex > -1)) {
                    // On a selected row, the row is taken to be the manager's current segment, so
                    // its Checked flag is flipped directly. On an unselected row, the change waits
                    // for SelectionChanged to make the row current.
                    if ((bool) _SegmentDataGridView.Rows[myHitTest.RowIndex].Cells[_CheckedColumnName].Value) {
                        // We clicked on CHECK column, and this row is checked
                        if (selected) {
                            // We clicked on CHECK column, and this row is checked, and this row is selected
                            _LMDataManager.CurrentSegment.Checked = false;
                        }
                        else {
                            _RemoveFromSelection = true;
                        }
                    }
                    else {
                        // We clicked on CHECK column, and this row is NOT checked
                        if (selected) {
                            // We clicked on CHECK column, and this row is NOT checked, and this row is selected
                            _LMDataManager.CurrentSegment.Checked = true;
                        }
                        else {
                            _AddToSelection = true;
                        }
                    }
                }
                else {
                    // Clicking any other column of the row that is already selected calls
                    // FlashShape on the manager.
                    if (selected) _LMDataManager.FlashShape(); // clicked on row that is already selected
                }
            }
            catch (Exception ex) {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// The designer container is disposed here, and the handlers attached to the data manager
        /// in Load are detached.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (_LMDataManager != null)) {
                _LMDataManager.SegmentSelectionChanged -= LMDataManager_SegmentSelectionChanged;
                _LMDataManager.PRNoSelectionChanged -= LMDataManager_CurrentPRChanged;
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The MouseDown and CurrentCellDirtyStateChanged handlers are attached here, so they are
        /// active from construction, unlike those attached in Load. The PR grid sits in the left
        /// panel and the segment grid in the right. The form has no close button and docks only as
        /// a document.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            splitContainer1 = new SplitContainer();
            _PRNoDataGridView = new DataGridView();
            _SegmentDataGridView = new DataGridView();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize) splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize) _PRNoDataGridView).BeginInit();
            ((ISupportInitialize) _SegmentDataGridView).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(_PRNoDataGridView);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(_SegmentDataGridView);
            splitContainer1.Size = new Size(499, 136);
            splitContainer1.SplitterDistance = 181;
            splitContainer1.TabIndex = 8;
            // 
            // _PRNoDataGridView
            // 
            _PRNoDataGridView.AllowUserToAddRows = false;
            _PRNoDataGridView.AllowUserToDeleteRows = false;
            _PRNoDataGridView.AllowUserToResizeRows = false;
            _PRNoDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _PRNoDataGridView.Dock = DockStyle.Fill;
            _PRNoDataGridView.Location = new Point(0, 0);
            _PRNoDataGridView.MultiSelect = false;
            _PRNoDataGridView.Name = "_PRNoDataGridView";
            _PRNoDataGridView.ReadOnly = true;
            _PRNoDataGridView.RowHeadersVisible = false;
            _PRNoDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _PRNoDataGridView.Size = new Size(181, 136);
            _PRNoDataGridView.TabIndex = 3;
            // 
            // _SegmentDataGridView
            // 
            _SegmentDataGridView.AllowUserToAddRows = false;
            _SegmentDataGridView.AllowUserToDeleteRows = false;
            _SegmentDataGridView.AllowUserToResizeRows = false;
            _SegmentDataGridView.Dock = DockStyle.Fill;
            _SegmentDataGridView.Location = new Point(0, 0);
            _SegmentDataGridView.MultiSelect = false;
            _SegmentDataGridView.Name = "_SegmentDataGridView";
            _SegmentDataGridView.ReadOnly = true;
            _SegmentDataGridView.RowHeadersVisible = false;
            _SegmentDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _SegmentDataGridView.Size = new Size(314, 136);
            _SegmentDataGridView.TabIndex = 4;
            _SegmentDataGridView.CurrentCellDirtyStateChanged += SegmentDataGridView_CurrentCellDirtyStateChanged;
            _SegmentDataGridView.MouseDown += _SegmentDataGridView_MouseDown;
            // 
            // LinearMarkSegmentSelectionInfoForm
            // 
            AllowEndUserDocking = false;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(499, 136);
            CloseButton = false;
            CloseButtonVisible = false;
            ControlBox = false;
            Controls.Add(splitContainer1);
            DockAreas = DockAreas.Document;
            Name = "LinearMarkSegmentSelectionInfoForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Segment Selection";
            Load += LinearMarkSegmentSelectionInfoForm_Load;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize) splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((ISupportInitialize) _PRNoDataGridView).EndInit();
            ((ISupportInitialize) _SegmentDataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
