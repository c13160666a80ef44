// Stand-in for the ComponentOne FlexGrid for WinForms library: an unbound grid addressed by [row, col], where
// the first Rows.Fixed rows and Cols.Fixed columns are header cells, built on the WinForms DataGridView.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : DataGridView
    {
        private readonly RowCollection _Rows;
        private readonly ColumnCollection _Cols;
        private bool _Redraw = true;
        private bool _ExtendLastCol;
        private bool _Selecting;
        private SelectionModeEnum _SelectionMode;
        private AllowSortingEnum _AllowSorting = AllowSortingEnum.Free;
        private AllowMergingEnum _AllowMerging;
        private DrawModeEnum _DrawMode;

        public C1FlexGrid()
        {
            _Rows = new RowCollection(this);
            _Cols = new ColumnCollection(this);
            Styles = new CellStyleCollection(DefaultCellStyle);
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            ColumnHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
            ClipSeparators = "\t\n";
            SelectionMode = SelectionModeEnum.CellRange;
        }

        internal DataGridViewRowCollection GridRows => base.Rows;

        public new RowCollection Rows => _Rows;

        public ColumnCollection Cols => _Cols;

        public CellStyleCollection Styles { get; }

        public new object this[int row, int col]
        {
            get { return base.Rows[row].Cells[col].Value; }
            set { base.Rows[row].Cells[col].Value = value; }
        }

        /// <summary>
        /// The row of the cursor cell, or -1 when there is none.
        /// </summary>
        public int Row => CurrentCellAddress.Y;

        /// <summary>
        /// The selected range; r1/c1 is the cursor cell and r2/c2 the opposite corner.
        /// </summary>
        public CellRange Selection
        {
            get
            {
                Point cursor = CurrentCellAddress;
                if (cursor.Y < 0)
                {
                    return new CellRange(this, -1, -1, -1, -1);
                }
                var cells = SelectedCells.Cast<DataGridViewCell>().ToList();
                int row2 = cursor.Y, col2 = cursor.X;
                if (cells.Count > 0)
                {
                    int maxRow = cells.Max(c => c.RowIndex), maxCol = cells.Max(c => c.ColumnIndex);
                    row2 = maxRow != cursor.Y ? maxRow : cells.Min(c => c.RowIndex);
                    col2 = maxCol != cursor.X ? maxCol : cells.Min(c => c.ColumnIndex);
                }
                return new CellRange(this, cursor.Y, cursor.X, row2, col2);
            }
        }

        public event EventHandler SelChange;

        public event OwnerDrawCellEventHandler OwnerDrawCell;

        /// <summary>
        /// While false the grid is not repainted, so a batch of changes shows at once.
        /// </summary>
        public bool Redraw
        {
            get { return _Redraw; }
            set
            {
                _Redraw = value;
                if (value)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Separators AddItem splits its text with: the first character separates cells.
        /// </summary>
        public string ClipSeparators { get; set; }

        /// <summary>
        /// The designer's serialized cell styles, kept as given.
        /// </summary>
        public string StyleInfo { get; set; }

        /// <summary>
        /// The designer's serialized column layout; its first two fields are the column count and
        /// the fixed column count.
        /// </summary>
        public string ColumnInfo
        {
            set
            {
                string[] fields = (value ?? string.Empty).Split(',');
                int count, fixedCount;
                if (fields.Length > 1 && int.TryParse(fields[0], out count) && int.TryParse(fields[1], out fixedCount))
                {
                    Cols.Count = count;
                    Cols.Fixed = fixedCount;
                }
            }
        }

        public bool ExtendLastCol
        {
            get { return _ExtendLastCol; }
            set
            {
                _ExtendLastCol = value;
                ApplyExtendLastCol();
            }
        }

        public bool AllowEditing
        {
            get { return !ReadOnly; }
            set { ReadOnly = !value; }
        }

        /// <summary>
        /// Any value other than None only lets columns be reordered here. C1FlexGrid can also drag
        /// rows.
        /// </summary>
        public AllowDraggingEnum AllowDragging
        {
            get { return AllowUserToOrderColumns ? AllowDraggingEnum.Columns : AllowDraggingEnum.None; }
            set { AllowUserToOrderColumns = value != AllowDraggingEnum.None; }
        }

        /// <summary>
        /// Rows are never resizable in this stub, whatever the value. C1FlexGrid can also allow row
        /// resizing.
        /// </summary>
        public AllowResizingEnum AllowResizing
        {
            get { return AllowUserToResizeColumns ? AllowResizingEnum.Columns : AllowResizingEnum.None; }
            set { AllowUserToResizeColumns = value != AllowResizingEnum.None; }
        }

        public AllowSortingEnum AllowSorting
        {
            get { return _AllowSorting; }
            set
            {
                _AllowSorting = value;
                foreach (DataGridViewColumn column in Columns)
                {
                    column.SortMode = value == AllowSortingEnum.None ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                }
            }
        }

        /// <summary>
        /// With Spill, text runs on into the empty cells to its right.
        /// </summary>
        public AllowMergingEnum AllowMerging
        {
            get { return _AllowMerging; }
            set
            {
                _AllowMerging = value;
                Invalidate();
            }
        }

        public DrawModeEnum DrawMode
        {
            get { return _DrawMode; }
            set
            {
                _DrawMode = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only None changes painting here. Every other value draws the ordinary DataGridView focus
        /// rectangle, unlike C1FlexGrid's distinct focus styles.
        /// </summary>
        public FocusRectEnum FocusRect { get; set; }

        public new SelectionModeEnum SelectionMode
        {
            get { return _SelectionMode; }
            set
            {
                _SelectionMode = value;
                base.SelectionMode = value == SelectionModeEnum.Row ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
                MultiSelect = value == SelectionModeEnum.CellRange;
            }
        }

        public new Color BackColor
        {
            get { return DefaultCellStyle.BackColor; }
            set
            {
                DefaultCellStyle.BackColor = value;
                BackgroundColor = value;
            }
        }

        public Row AddItem(string item)
        {
            return AddItem(item, base.Rows.Count);
        }

        /// <summary>
        /// Inserts a row at index, filling its cells from item split on the first ClipSeparators
        /// character.
        /// </summary>
        public Row AddItem(string item, int index)
        {
            char separator = string.IsNullOrEmpty(ClipSeparators) ? '\t' : ClipSeparators[0];
            object[] values = (item ?? string.Empty).Split(separator).Take(ColumnCount).Cast<object>().ToArray();
            if (index >= base.Rows.Count)
            {
                index = base.Rows.Add(values);
            }
            else
            {
                base.Rows.Insert(index, values);
            }
            ApplyFixed();
            MoveCursorOutOfFixedRows();
            return new Row(this, index);
        }

        /// <summary>
        /// Finds the first row from rowStart on whose cell in col matches text (whole text or its
        /// start); with wrap the search goes on from the first scrollable row. Returns -1 if none.
        /// </summary>
        public int FindRow(string text, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
        {
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int count = base.Rows.Count;
            for (int pass = 0; pass < (wrap ? 2 : 1); pass++)
            {
                int first = pass == 0 ? Math.Max(rowStart, 0) : _Rows.Fixed;
                int last = pass == 0 ? count : Math.Min(rowStart, count);
                for (int row = first; row < last; row++)
                {
                    string cellText = Convert.ToString(this[row, col]) ?? string.Empty;
                    if (fullMatch ? string.Equals(cellText, text, comparison) : cellText.StartsWith(text, comparison))
                    {
                        return row;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Selects the range and puts the cursor on its first cell, raising SelChange once.
        /// </summary>
        public void Select(int row1, int col1, int row2, int col2)
        {
            ApplySelection(row1, col1, row2, col2);
            SelChange?.Invoke(this, EventArgs.Empty);
        }

        private void ApplySelection(int row1, int col1, int row2, int col2)
        {
            _Selecting = true;
            try
            {
                ClearSelection();
                int cursorCol = Enumerable.Range(Math.Min(col1, col2), Math.Abs(col2 - col1) + 1)
                    .OrderBy(c => c != col1)
                    .FirstOrDefault(c => Columns[c].Visible);
                CurrentCell = base.Rows[row1].Cells[cursorCol];
                for (int row = Math.Min(row1, row2); row <= Math.Max(row1, row2); row++)
                {
                    if (_SelectionMode == SelectionModeEnum.Row)
                    {
                        base.Rows[row].Selected = true;
                    }
                    else if (_SelectionMode == SelectionModeEnum.CellRange)
                    {
                        for (int col = Math.Min(col1, col2); col <= Math.Max(col1, col2); col++)
                        {
                            if (Columns[col].Visible) base.Rows[row].Cells[col].Selected = true;
                        }
                    }
                }
            }
            finally
            {
                _Selecting = false;
            }
        }

        public CellRange GetCellRange(int row1, int col1, int row2, int col2)
        {
            return new CellRange(this, row1, col1, row2, col2);
        }

        /// <summary>
        /// The cells drawn as one with the given cell: with Spill, a text cell and the empty cells
        /// after it in the row (hidden columns are passed over); otherwise the cell alone.
        /// </summary>
        public CellRange GetMergedRange(int row, int col)
        {
            // Only Spill merges here. Under its other merge modes, C1FlexGrid also joins adjacent
            // cells with equal content.
            var single = new CellRange(this, row, col, row, col);
            if (_AllowMerging != AllowMergingEnum.Spill || row < _Rows.Fixed || col < _Cols.Fixed)
            {
                return single;
            }
            int start = col;
            while (start >= _Cols.Fixed && (!Columns[start].Visible || IsEmptyCell(row, start)))
            {
                start--;
            }
            if (start < _Cols.Fixed || !Columns[start].Visible)
            {
                return single;
            }
            int end = start;
            int lastVisible = start;
            while (end + 1 < ColumnCount && (!Columns[end + 1].Visible || IsEmptyCell(row, end + 1)))
            {
                end++;
                if (Columns[end].Visible) lastVisible = end;
            }
            return lastVisible >= col && lastVisible > start ? new CellRange(this, row, start, row, lastVisible) : single;
        }

        private bool IsEmptyCell(int row, int col)
        {
            return string.IsNullOrEmpty(Convert.ToString(this[row, col]));
        }

        internal void SetCellImage(int row, int col, Image image)
        {
            base.Rows[row].Cells[col].Tag = image;
            InvalidateCell(col, row);
        }

        internal void ApplyFixed()
        {
            ApplyFrozen(base.Rows.Count, _Rows.Fixed, i => base.Rows[i]);
            ApplyFrozen(ColumnCount, _Cols.Fixed, i => Columns[i]);
        }

        private static void ApplyFrozen(int count, int fixedCount, Func<int, DataGridViewBand> band)
        {
            if (fixedCount < count)
            {
                band(fixedCount).Frozen = false;
            }
            if (fixedCount > 0 && fixedCount <= count)
            {
                band(fixedCount - 1).Frozen = true;
            }
        }

        internal void ApplyExtendLastCol()
        {
            DataGridViewColumn last = Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
            foreach (DataGridViewColumn column in Columns)
            {
                column.AutoSizeMode = _ExtendLastCol && column == last ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
            }
        }

        /// <summary>
        /// The cursor never rests on a fixed row while scrollable rows exist.
        /// </summary>
        internal void MoveCursorOutOfFixedRows()
        {
            if (CurrentCellAddress.Y >= _Rows.Fixed || base.Rows.Count <= _Rows.Fixed || !base.Rows[_Rows.Fixed].Visible)
            {
                return;
            }
            DataGridViewColumn column = Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible && c.Index >= _Cols.Fixed);
            if (column != null)
            {
                CurrentCell = base.Rows[_Rows.Fixed].Cells[column.Index];
            }
        }

        private bool IsFixedCell(int row, int col)
        {
            return row < _Rows.Fixed || col < _Cols.Fixed;
        }

        /// <summary>
        /// Creating the window and joining a form rebind a DataGridView, which moves the cursor to
        /// the first cell; the grid keeps the selection made before instead.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            KeepSelection(() => base.OnHandleCreated(e));
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            KeepSelection(() => base.OnBindingContextChanged(e));
        }

        private void KeepSelection(Action rebind)
        {
            CellRange selection = Selection;
            _Selecting = true;
            try
            {
                rebind();
            }
            finally
            {
                _Selecting = false;
            }
            CellRange now = Selection;
            if (selection.IsValid && (now.r1 != selection.r1 || now.c1 != selection.c1 || now.r2 != selection.r2 || now.c2 != selection.c2))
            {
                ApplySelection(selection.r1, selection.c1, selection.r2, selection.c2);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Redraw)
            {
                base.OnPaint(e);
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!_Selecting)
            {
                SelChange?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && IsFixedCell(hit.RowIndex, hit.ColumnIndex))
            {
                return;
            }
            base.OnMouseDown(e);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.PageUp || (e.KeyCode == Keys.Home && e.Control))
                && CurrentCellAddress.Y >= 0 && CurrentCellAddress.Y <= _Rows.Fixed)
            {
                return true;
            }
            return base.ProcessDataGridViewKey(e);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && IsFixedCell(e.RowIndex, e.ColumnIndex))
            {
                e.CellStyle.BackColor = SystemColors.Control;
                e.CellStyle.SelectionBackColor = SystemColors.Control;
                e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.Handled || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (_DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
            {
                var args = new OwnerDrawCellEventArgs(this, e);
                OwnerDrawCell(this, args);
                if (args.Drawn)
                {
                    e.Handled = true;
                    return;
                }
            }
            PaintCell(e);
        }

        /// <summary>
        /// Paints a cell with its image at the left and, under Spill, the part of the spilled text
        /// that falls in it.
        /// </summary>
        internal void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            DataGridViewPaintParts parts = e.PaintParts;
            if (FocusRect == FocusRectEnum.None)
            {
                parts &= ~DataGridViewPaintParts.Focus;
            }
            var image = base.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as Image;
            CellRange merged = GetMergedRange(e.RowIndex, e.ColumnIndex);
            if (image == null && merged.IsSingleCell)
            {
                e.Paint(e.ClipBounds, parts);
                e.Handled = true;
                return;
            }

            e.Paint(e.ClipBounds, parts & ~DataGridViewPaintParts.ContentForeground);
            Rectangle bounds = e.CellBounds;
            GraphicsState state = e.Graphics.Save();
            try
            {
                e.Graphics.SetClip(bounds, CombineMode.Intersect);
                if (image != null)
                {
                    e.Graphics.DrawImage(image, bounds.X + 2, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                }
                if (!merged.IsSingleCell)
                {
                    var textBounds = new Rectangle(bounds.X - VisibleWidth(merged.c1, e.ColumnIndex), bounds.Y,
                        VisibleWidth(merged.c1, merged.c2 + 1), bounds.Height);
                    DrawCellText(e, Convert.ToString(this[e.RowIndex, merged.c1]), textBounds);
                }
                else
                {
                    DrawCellText(e, Convert.ToString(e.FormattedValue), bounds);
                }
            }
            finally
            {
                e.Graphics.Restore(state);
            }
            e.Handled = true;
        }

        private static void DrawCellText(DataGridViewCellPaintingEventArgs e, string text, Rectangle bounds)
        {
            DataGridViewCellStyle style = e.CellStyle;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
                | (style.Alignment == DataGridViewContentAlignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, text, style.Font, bounds, selected ? style.SelectionForeColor : style.ForeColor, flags);
        }

        private int VisibleWidth(int fromCol, int toCol)
        {
            int width = 0;
            for (int col = fromCol; col < toCol; col++)
            {
                if (Columns[col].Visible) width += Columns[col].Width;
            }
            return width;
        }
    }
}
