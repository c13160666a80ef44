using System;
using C1.Win.C1FlexGrid;
using System.Drawing;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class FlexGridBorderPainter
    {
        /// <summary>
        /// The pen that the borders will be drawn with.
        /// </summary>
        private Pen pen;
        /// <summary>
        /// Indicates where the borders are located.
        /// </summary>
        private BorderType[,] arrBorders;
        /// <summary>
        /// The Flexgrid that this FlexGridBorderPainter draws on.
        /// </summary>
        private C1FlexGrid flexGrid;

        /// <summary>
        /// Instantiates a FlexGridBorderPainter.
        /// </summary>
        /// <param name="_flexGrid">The Flexgrid that this FlexGridBorderPainter draws on.</param>
        /// <param name="_pen">The pen that the borders will be drawn with.</param>
        public FlexGridBorderPainter(C1FlexGrid _flexGrid, Pen _pen)
        {
            if (_flexGrid == null)
            {
                throw new ArgumentNullException("_flexGrid");
            }
            if (_pen == null)
            {
                throw new ArgumentNullException("_pen");
            }

            this.flexGrid = _flexGrid;
            this.pen = _pen;
        }
        /// <summary>
        /// Clears the borders of the grid and provides space to store the borders for the new grid.
        /// </summary>
        /// <param name="_intRowCount">Number of rows in the grid.</param>
        /// <param name="_intColCount">Number of columns in the grid.</param>
        public void ResetGrid(int _intRowCount, int _intColCount)
        {
            // This must be called before SetBorders, ResetBorders or GetBorders, because
            // arrBorders is null until then. The counts should match flexGrid.Rows.Count and
            // Cols.Count, since GetBorders indexes the array with neighbouring grid rows and
            // columns. Calling it again discards every border already set.
            arrBorders = new BorderType[_intRowCount, _intColCount];

            for (int i = 0; i < _intRowCount; i++)
            {
                for (int j = 0; j < _intColCount; j++)
                {
                    arrBorders[i, j] = BorderType.None;
                }
            }
        }
        #region SetBorders
        /// <summary>
        /// Sets the outer borders around a rectangular region.
        /// </summary>
        /// <param name="_intTopRow">Top row of the region.</param>
        /// <param name="_intLeftCol">Left column of the region.</param>
        /// <param name="_intBottomRow">Bottom row of the region.</param>
        /// <param name="_intRightCol">Right column of the region.</param>
        public void SetBorders(int _intTopRow, int _intLeftCol, int _intBottomRow, int _intRightCol)
        {
            SetBorders(_intTopRow, _intLeftCol, _intBottomRow, _intRightCol,
                BorderType.Top | BorderType.Right | BorderType.Bottom | BorderType.Left);
        }
        /// <summary>
        /// Sets the desired borders of a rectangular region.
        /// </summary>
        /// <param name="_intTopRow">Top row of the region.</param>
        /// <param name="_intLeftCol">Left column of the region.</param>
        /// <param name="_intBottomRow">Bottom row of the region.</param>
        /// <param name="_intRightCol">Right column of the region.</param>
        /// <param name="_borderType">The borders to set.</param>
        public void SetBorders(int _intTopRow, int _intLeftCol, int _intBottomRow, int _intRightCol, BorderType _borderType)
        {
            // Row and column values are not checked against the array size; an index outside it
            // throws IndexOutOfRangeException. A single row or column is allowed, because equal
            // top and bottom values pass the check.
            this.CheckRange(_intTopRow, _intLeftCol, _intBottomRow, _intRightCol);

            // draw the left border
            if ((_borderType & BorderType.Left) == BorderType.Left)
            {
                for (int i = _intTopRow; i <= _intBottomRow; i++)
                {
                    // Only the cells on the region's edges get flags; interior cells stay
                    // untouched. Flags are OR-ed in, so earlier borders on the same cells are
                    // kept.
                    this.arrBorders[i, _intLeftCol] |= BorderType.Left;
                }
            }
            
            // draw the right border
            if ((_borderType & BorderType.Right) == BorderType.Right)
            {
                for (int i = _intTopRow; i <= _intBottomRow; i++)
                {
                    this.arrBorders[i, _intRightCol] |= BorderType.Right;
                }
            }

            // draw the top border
            if ((_borderType & BorderType.Top) == BorderType.Top)
            {
                for (int j = _intLeftCol; j <= _intRightCol; j++)
                {
                    this.arrBorders[_intTopRow, j] |= BorderType.Top;
                }
            }
            
            // draw the bottom border
            if ((_borderType & BorderType.Bottom) == BorderType.Bottom)
            {
                for (int j = _intLeftCol; j <= _intRightCol; j++)
                {
                    this.arrBorders[_intBottomRow, j] |= BorderType.Bottom;
                }
            }
        }
        #endregion
        /// <summary>
        /// Indicates which borders of a cell need to be drawn. 
        /// Corrects for merged columns/rows.
        /// </summary>
        /// <param name="_intRow">The row of the cell.</param>
        /// <param name="_intCol">The column of the cell.</param>
        /// <returns>The borders of a cell that need to be drawn.</returns>
        public BorderType GetBorders(int _intRow, int _intCol)
        {
            // A cell edge counts as bordered if either of the two cells sharing it has that side
            // marked, so a border set on one side of an edge also shows on the other. Row and
            // column indices must be within the array sized by ResetGrid.
            BorderType bordReturn = this.arrBorders[_intRow, _intCol];
            CellRange mergedRange = this.flexGrid.GetMergedRange(_intRow, _intCol);

            // if the cell is merged
            if (mergedRange.IsValid && mergedRange.IsSingleCell == false)
            {
                // For a merged cell, the right and bottom flags are read from the far column and
                // far row of the merged range, so a border marked there applies to the whole
                // merged cell.
                if ((this.arrBorders[_intRow, mergedRange.RightCol] & BorderType.Right) == BorderType.Right)
                {
                    bordReturn |= BorderType.Right;
                }
                if ((this.arrBorders[mergedRange.BottomRow, _intCol] & BorderType.Bottom) == BorderType.Bottom)
                {
                    bordReturn |= BorderType.Bottom;
                }
            }

            // if the cell is not in the first row
            if (_intRow > 0)
            {
                int i;
                // skip past rows that are not visible
                for (i = _intRow - 1; i >= 0 && !this.flexGrid.Rows[i].Visible; i--) ;
                if(i>=0 && (this.arrBorders[i, _intCol] & BorderType.Bottom) == BorderType.Bottom)
                {
                    bordReturn |= BorderType.Top;
                }
            }

            // if the cell is not in the last row
            if (_intRow < this.flexGrid.Rows.Count - 1)
            {
                int i = -1;
                // if the cell is merged go below the merged range, otherwise go below the cell
                if (mergedRange.IsValid)
                {
                    // Below a merged range, the search starts after its last row, not after this
                    // cell's row.
                    i = mergedRange.BottomRow + 1;
                }
                else
                {
                    i = _intRow + 1;
                }
                // while the row underneath is not visible, go further down
                while(i < this.flexGrid.Rows.Count && !this.flexGrid.Rows[i].Visible)
                {
                    i++;
                }
                if (i < this.flexGrid.Rows.Count && (this.arrBorders[i, _intCol] & BorderType.Top) == BorderType.Top)
                {
                    bordReturn |= BorderType.Bottom;
                }
            }

            // if the cell is not in the last column
            if (_intCol < this.flexGrid.Cols.Count - 1)
            {
                int i;
                // Hidden columns are skipped the same way, so the next visible column to the right
                // supplies the shared edge.
                for (i = _intCol + 1; i < this.flexGrid.Cols.Count && !this.flexGrid.Cols[i].Visible; i++) ;
                if (i < this.flexGrid.Cols.Count && (this.arrBorders[_intRow, i] & BorderType.Left) == BorderType.Left)
                {
                    bordReturn |= BorderType.Right;
                }
            }

            // if the cell is not in the first column
            if (_intCol > 0)
            {
                int i;
                // The nearest visible column to the left supplies the shared left edge. If every
                // column to the left is hidden, i ends at -1.
                for (i = _intCol - 1; i >= 0 && !this.flexGrid.Cols[i].Visible; i--) ;
                if (i >= 0 && ( this.arrBorders[_intRow, i] & BorderType.Right) == BorderType.Right)
                {
                    bordReturn |= BorderType.Left;
                }
            }

            return bordReturn;
        }
        #region ResetBorders
        /// <summary>
        /// Resets (removes) the desired borders of a rectangular region.
        /// </summary>
        /// <param name="_intTopRow">Top row of the region.</param>
        /// <param name="_intLeftCol">Left column of the region.</param>
        /// <param name="_intBottomRow">Bottom row of the region.</param>
        /// <param name="_intRightCol">Right column of the region.</param>
        public void ResetBorders(int _intTopRow, int _intLeftCol, int _intBottomRow, int _intRightCol)
        {
            this.CheckRange(_intTopRow, _intLeftCol, _intBottomRow, _intRightCol);

            // reset the left border
            for (int i = _intTopRow; i <= _intBottomRow; i++)
            {
                // All four sides are always cleared, with no BorderType argument. Only this
                // region's edge flags are removed. A neighbour's matching flag on the shared edge
                // stays, so GetBorders can still draw that edge.
                this.arrBorders[i, _intLeftCol] &= ~BorderType.Left;
            }

            // reset the right border
            for (int i = _intTopRow; i <= _intBottomRow; i++)
            {
                this.arrBorders[i, _intRightCol] &= ~BorderType.Right;
            }

            // reset the top border
            for (int j = _intLeftCol; j <= _intRightCol; j++)
            {
                this.arrBorders[_intTopRow, j] &= ~BorderType.Top;
            }

            // reset the bottom border
            for (int j = _intLeftCol; j <= _intRightCol; j++)
            {
                this.arrBorders[_intBottomRow, j] &= ~BorderType.Bottom;
            }
        }
        #endregion
        /// <summary>
        /// Draws the borders of a cell.
        /// </summary>
        /// <param name="_e">Grid draw args.</param>
        public void DrawBorders(OwnerDrawCellEventArgs _e)
        {
            DrawBorders(_e, BorderType.Top | BorderType.Right | BorderType.Bottom | BorderType.Left);
        }
        /// <summary>
        /// Draws the desired borders of a cell. 
        /// Corrects for merged columns/rows, invisible columns/rows.
        /// </summary>
        /// <param name="_e">Grid draw args</param>
        /// <param name="_borderType">The desired borders of the cell.</param>
        public void DrawBorders(OwnerDrawCellEventArgs _e, BorderType _borderType)
        {
            // An all-zero Bounds rectangle is treated as nothing to paint, so no lines are drawn
            // for it.
            if (_e.Bounds.X == 0 && _e.Bounds.Y == 0 && _e.Bounds.Width == 0 && _e.Bounds.Height == 0)
                return;

            // Cells after the first column are shifted one pixel left, so a left border lands on
            // the same line as the previous cell's right border. For example, Bounds.X 50 and
            // Width 30 give a left line at x 49 and a right line at x 79. In column 0 the width
            // shrinks instead: X 0 and Width 30 put the right line at x 29, inside the cell.
            int intX = _e.Bounds.X;
            int intWidth = _e.Bounds.Width;
            if (_e.Col > 0)
            {
                intX--;
            }
            else
            {
                intWidth--;
            }

            // Rows get the same adjustment: a one-pixel shift up after row 0, and one pixel less
            // height in row 0.
            int intY = _e.Bounds.Y;
            int intHeight = _e.Bounds.Height;
            if (_e.Row > 0)
            {
                intY--;
            }
            else
            {
                intHeight--;
            }

            // The merged, hidden and neighbour corrections are applied before _borderType filters
            // which edges are drawn.
            BorderType bordDraw = this.GetBorders(_e.Row, _e.Col);

            // draw bottom border?
            if ((_borderType & BorderType.Bottom) == BorderType.Bottom &&
                (bordDraw & BorderType.Bottom) == BorderType.Bottom)
            {
                _e.Graphics.DrawLine(this.pen, intX, intY + intHeight, intX + intWidth, intY + intHeight);
            }
            // draw right border?
            if ((_borderType & BorderType.Right) == BorderType.Right &&
                (bordDraw & BorderType.Right) == BorderType.Right)
            {
                _e.Graphics.DrawLine(this.pen, intX + intWidth, intY, intX + intWidth, intY + intHeight);
            }
            // draw top border?
            if ((_borderType & BorderType.Top) == BorderType.Top &&
                (bordDraw & BorderType.Top) == BorderType.Top)
            {
                _e.Graphics.DrawLine(this.pen, intX, intY, intX + intWidth, intY);
            }
            // draw left border?
            if ((_borderType & BorderType.Left) == BorderType.Left &&
                (bordDraw & BorderType.Left) == BorderType.Left)
            {
                _e.Graphics.DrawLine(this.pen, intX, intY, intX, intY + intHeight);
            }
        }

        #region PROPERTIES
        /// <summary>
        /// The pen that the borders will be drawn with.
        /// </summary>
        public Pen Pen
        {
            get
            {
                return this.pen;
            }
        }
        #endregion

        #region HELPER METHODS
        /// <summary>
        /// Throws an argument exception if the range is invalid.
        /// </summary>
        /// <param name="_intTopRow">Top row of the region.</param>
        /// <param name="_intLeftCol">Left column of the region.</param>
        /// <param name="_intBottomRow">Bottom row of the region.</param>
        /// <param name="_intRightCol">Right column of the region.</param>
        private void CheckRange(int _intTopRow, int _intLeftCol, int _intBottomRow, int _intRightCol)
        {
            // Equal values pass the check, so a range of one row or one column is valid. Only
            // reversed ranges throw.
            if (_intTopRow > _intBottomRow)
            {
                throw new ArgumentException("TopRow (" + _intTopRow.ToString() + ") must be smaller than BottomRow (" + _intBottomRow.ToString() + ")");
            }
            if (_intLeftCol > _intRightCol)
            {
                throw new ArgumentException("LeftCol (" + _intLeftCol.ToString() + ") must be smaller than RightCol (" + _intRightCol.ToString() + ")");
            }
        }
        #endregion
    }
}
