// Stand-in for the ComponentOne FlexGrid for WinForms library: rows, columns, styles and cell ranges of the grid,
// kept in the DataGridView the grid is built on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class Row
    {
        private readonly C1FlexGrid _Grid;
        private readonly int _Index;

        internal Row(C1FlexGrid grid, int index)
        {
            _Grid = grid;
            _Index = index;
        }

        private DataGridViewRow GridRow => _Grid.GridRows[_Index];

        /// <summary>
        /// Style and Height can only be set, and the cell indexer below can only be read, in this
        /// stub. In C1FlexGrid all three can be both read and set.
        /// </summary>
        public CellStyle Style
        {
            set { GridRow.DefaultCellStyle = value?.GridStyle; }
        }

        public int Height
        {
            set { GridRow.Height = value; }
        }

        public bool Visible
        {
            get { return GridRow.Visible; }
            set { GridRow.Visible = value; }
        }

        public object this[int col] => _Grid[_Index, col];
    }

    /// <summary>
    /// All rows of the grid, the fixed (header) rows first. Rows asked for before the grid has
    /// columns are created when the first column is added.
    /// </summary>
    public class RowCollection : IEnumerable<Row>
    {
        private readonly C1FlexGrid _Grid;
        private int _Fixed;
        private int _Pending;

        internal RowCollection(C1FlexGrid grid)
        {
            _Grid = grid;
        }

        public int Count
        {
            get { return _Grid.ColumnCount == 0 ? _Pending : _Grid.GridRows.Count; }
            set
            {
                if (_Grid.ColumnCount == 0)
                {
                    _Pending = value;
                    return;
                }
                DataGridViewRowCollection rows = _Grid.GridRows;
                while (rows.Count > value)
                {
                    rows.RemoveAt(rows.Count - 1);
                }
                if (rows.Count < value)
                {
                    rows.Add(value - rows.Count);
                }
                _Grid.ApplyFixed();
                _Grid.MoveCursorOutOfFixedRows();
            }
        }

        public int Fixed
        {
            get { return _Fixed; }
            set
            {
                _Fixed = value;
                _Grid.ApplyFixed();
            }
        }

        public int DefaultSize
        {
            set
            {
                _Grid.RowTemplate.Height = value;
                foreach (DataGridViewRow row in _Grid.GridRows)
                {
                    row.Height = value;
                }
            }
        }

        public Row this[int index] => new Row(_Grid, index);

        internal void CreatePendingRows()
        {
            if (_Pending > 0 && _Grid.ColumnCount > 0)
            {
                int pending = _Pending;
                _Pending = 0;
                Count = pending;
            }
        }

        public IEnumerator<Row> GetEnumerator()
        {
            for (int i = 0; i < _Grid.GridRows.Count; i++)
            {
                yield return new Row(_Grid, i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Column
    {
        private readonly C1FlexGrid _Grid;
        private readonly DataGridViewColumn _Column;

        internal Column(C1FlexGrid grid, DataGridViewColumn column)
        {
            _Grid = grid;
            _Column = column;
        }

        /// <summary>
        /// Width can only be set in this stub, whereas C1FlexGrid also lets it be read.
        /// </summary>
        public int Width
        {
            set { _Column.Width = value; }
        }

        public bool Visible
        {
            get { return _Column.Visible; }
            set
            {
                _Column.Visible = value;
                _Grid.ApplyExtendLastCol();
            }
        }
    }

    public class ColumnCollection
    {
        private readonly C1FlexGrid _Grid;
        private int _Fixed;

        internal ColumnCollection(C1FlexGrid grid)
        {
            _Grid = grid;
        }

        public int Count
        {
            get { return _Grid.ColumnCount; }
            set
            {
                DataGridViewColumnCollection columns = _Grid.Columns;
                while (columns.Count > value)
                {
                    columns.RemoveAt(columns.Count - 1);
                }
                while (columns.Count < value)
                {
                    columns.Add(new DataGridViewTextBoxColumn
                    {
                        SortMode = _Grid.AllowSorting == AllowSortingEnum.None ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic
                    });
                }
                _Grid.Rows.CreatePendingRows();
                _Grid.ApplyFixed();
                _Grid.ApplyExtendLastCol();
            }
        }

        public int Fixed
        {
            get { return _Fixed; }
            set
            {
                _Fixed = value;
                _Grid.ApplyFixed();
            }
        }

        public Column this[int index] => new Column(_Grid, _Grid.Columns[index]);
    }

    /// <summary>
    /// A cell format. Styles given to rows share one DataGridView style, so changing a style
    /// later restyles every row that uses it.
    /// </summary>
    public class CellStyle
    {
        private readonly bool _IsHighlight;

        internal CellStyle(DataGridViewCellStyle gridStyle, bool isHighlight)
        {
            GridStyle = gridStyle;
            _IsHighlight = isHighlight;
        }

        internal DataGridViewCellStyle GridStyle { get; }

        public Font Font
        {
            get { return GridStyle.Font; }
            set { GridStyle.Font = value; }
        }

        public Color ForeColor
        {
            get { return _IsHighlight ? GridStyle.SelectionForeColor : GridStyle.ForeColor; }
            set
            {
                if (_IsHighlight)
                {
                    GridStyle.SelectionForeColor = value;
                }
                else
                {
                    GridStyle.ForeColor = value;
                }
            }
        }

        public TextAlignEnum TextAlign
        {
            get { return GridStyle.Alignment == DataGridViewContentAlignment.MiddleCenter ? TextAlignEnum.CenterCenter : TextAlignEnum.LeftCenter; }
            // Only CenterCenter is kept here. Every other alignment is stored as middle-left and
            // reads back as LeftCenter, whereas C1FlexGrid keeps each TextAlignEnum value as
            // given.
            set { GridStyle.Alignment = value == TextAlignEnum.CenterCenter ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft; }
        }
    }

    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> _Styles = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);

        internal CellStyleCollection(DataGridViewCellStyle gridStyle)
        {
            Highlight = new CellStyle(gridStyle, true);
        }

        /// <summary>
        /// The look of selected cells.
        /// </summary>
        public CellStyle Highlight { get; }

        /// <summary>
        /// Adds a named style; a name already added returns its style, so rows using it keep it.
        /// </summary>
        public CellStyle Add(string name)
        {
            CellStyle style;
            if (!_Styles.TryGetValue(name, out style))
            {
                style = new CellStyle(new DataGridViewCellStyle(), false);
                _Styles.Add(name, style);
            }
            return style;
        }

        public CellStyle this[string name]
        {
            get
            {
                CellStyle style;
                return _Styles.TryGetValue(name, out style) ? style : null;
            }
        }
    }

    public struct CellRange
    {
        private readonly C1FlexGrid _Grid;
        public int r1;
        public int c1;
        public int r2;
        public int c2;

        internal CellRange(C1FlexGrid grid, int row1, int col1, int row2, int col2)
        {
            _Grid = grid;
            r1 = row1;
            c1 = col1;
            r2 = row2;
            c2 = col2;
        }

        public int BottomRow => Math.Max(r1, r2);

        public int RightCol => Math.Max(c1, c2);

        public bool IsValid => _Grid != null && Math.Min(r1, r2) >= 0 && Math.Min(c1, c2) >= 0
            && BottomRow < _Grid.GridRows.Count && RightCol < _Grid.ColumnCount;

        public bool IsSingleCell => r1 == r2 && c1 == c2;

        /// <summary>
        /// Shows the image at the left of every cell in the range.
        /// </summary>
        public Image Image
        {
            set
            {
                for (int row = Math.Min(r1, r2); row <= BottomRow; row++)
                {
                    for (int col = Math.Min(c1, c2); col <= RightCol; col++)
                    {
                        _Grid.SetCellImage(row, col, value);
                    }
                }
            }
        }
    }

    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGrid _Grid;
        private readonly DataGridViewCellPaintingEventArgs _Paint;

        internal OwnerDrawCellEventArgs(C1FlexGrid grid, DataGridViewCellPaintingEventArgs paint)
        {
            _Grid = grid;
            _Paint = paint;
        }

        public int Row => _Paint.RowIndex;

        public int Col => _Paint.ColumnIndex;

        public Graphics Graphics => _Paint.Graphics;

        public Rectangle Bounds => _Paint.CellBounds;

        internal bool Drawn { get; private set; }

        /// <summary>
        /// Draws the cell as the grid would, so the handler can paint on top of it.
        /// </summary>
        public void DrawCell()
        {
            _Grid.PaintCell(_Paint);
            Drawn = true;
        }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
}
