/*
 * A dockable panel that shows length totals for the current map selection. The constructor builds
 * a SegmentTotals from the data manager and lists four of its properties under one category in a
 * property grid. It then refreshes the grid whenever the totals raise TotalUpdateEventHandler. It
 * also exposes the combined list of segments that the totals could not use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using WeifenLuo.WinFormsUI.Docking;
using static VELVATEC.Roadsoft.Shared.SharedUtils;


namespace VELVATEC.PavementMark.Shared.Linear
{
    public class SegmentTotalsForm : RSLDCBaseDockableForm
    {
        readonly LinearMarkDataManagerBase _LMDataManager;
        readonly SegmentTotals _Totals;
        SortableBindingList<Segment> _SegsWithUndefinedLengthUnits;

        IContainer components;
        TableLayoutPanel tableLayoutPanel1;
        VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        /// <summary>
        /// Builds a new list on every read: the calculated-unusable segments first, then the
        /// user-unusable ones. Distinct then drops repeats under Segment's equality, so a segment
        /// in both sources appears once.
        /// </summary>
        public SortableBindingList<Segment> SegmentsWithUndefinedLengthUnits
        {
            get
            {
                _SegsWithUndefinedLengthUnits = new SortableBindingList<Segment>();
                _SegsWithUndefinedLengthUnits.AddRange(_Totals.CalcUnusableSegments);
                _SegsWithUndefinedLengthUnits.AddRange(_Totals.UserUnusableSegments);
                _SegsWithUndefinedLengthUnits = new SortableBindingList<Segment>(_SegsWithUndefinedLengthUnits.Distinct());
                return _SegsWithUndefinedLengthUnits;
            }
        }

        public SegmentTotalsForm(LinearMarkDataManagerBase lmDataManager)
        {
            // InitializeComponent must run first because it creates the grid styled on the next
            // lines.
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();
            
            _LMDataManager = lmDataManager;
            // The totals must exist before PopulateSmartPropertyGrid, which binds each grid row to
            // this object.
            _Totals = new SegmentTotals(lmDataManager);
            PopulateSmartPropertyGrid();
            // Subscribing after the grid is populated means a refresh always has rows to redraw.
            _Totals.TotalUpdateEventHandler += _Totals_TotalUpdateEventHandler;
        }

        void PopulateSmartPropertyGrid()
        {

            _SmartPropertyGrid.Clear();
            _SmartPropertyGrid.CommentsVisibility = true;
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.CommentsHeight = 50;
            string displayName, description;



            // CalculatedLength is appended with id -2 and the other three rows with -1, matching
            // the values in the Field enum.
            var categoryRoad = _SmartPropertyGrid.AppendRootCategory(0, "Map Selection Totals");
            // Each SmartPropertyGridInformation call fills displayName and description for the
            // property named in the lambda. Those values are then passed to AppendProperty with
            // _Totals as the target object.
            SmartPropertyGridInformation(out displayName, out description, () => _Totals.UserLength);
            _SmartPropertyGrid.AppendProperty(categoryRoad, -1, displayName, _Totals, description);

            SmartPropertyGridInformation(out displayName, out description, () => _Totals.UserLengthUnit);
            _SmartPropertyGrid.AppendProperty(categoryRoad, -1, displayName, _Totals, description);

            SmartPropertyGridInformation(out displayName, out description, () => _Totals.CalculatedLength);
            _SmartPropertyGrid.AppendProperty(categoryRoad, -2, displayName, _Totals, description);

            SmartPropertyGridInformation(out displayName, out description, () => _Totals.CalcLengthUnit);
            _SmartPropertyGrid.AppendProperty(categoryRoad, -1, displayName, _Totals, description);

        }

        /// <summary>
        /// Refreshing redraws the rows so they show the new values held by _Totals. An exception
        /// thrown by the DoOnUIThread call is handed to DisplayException instead of reaching the
        /// code that raised the event.
        /// </summary>
        void _Totals_TotalUpdateEventHandler(object sender, EventArgs e)
        {
            try
            {
                this.DoOnUIThread(() =>
                {

                    _SmartPropertyGrid.Refresh(); ;
                });
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a single-cell table holding the property grid, which fills the form. The panel
        /// has no close button and no minimize or maximize buttons.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SegmentTotalsForm));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 90F));
            this.tableLayoutPanel1.Size = new Size(311, 254);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = BorderStyle.None;
            this._SmartPropertyGrid.DisabledForeColor = Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = Color.White;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new Size(305, 248);
            this._SmartPropertyGrid.TabIndex = 9;
            this._SmartPropertyGrid.Text = "_SmartPropertyGrid";
            this._SmartPropertyGrid.ToolTipMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues)));
            // 
            // SegmentTotalsForm
            // 
            this.AutoHidePortion = 100D;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(311, 254);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SegmentTotalsForm";
            this.Text = "Totals";
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These values match the ids passed to AppendProperty. UserLength and UserLengthUnit both
        /// equal -1.
        /// </summary>
        private enum Field
        {
            UserLength = -1,
            CalcLength = -2,
            UserLengthUnit = -1
        }

    }
}
