// Stand-in for the VisualHint SmartPropertyGrid library: layout, drawing, mouse and keyboard handling of the grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyGrid
    {
        private const int GutterWidth = 16;
        private const int IndentWidth = 12;

        private int GridWidth => ClientSize.Width - (_ScrollBar.Visible ? _ScrollBar.Width : 0);

        private int GridHeight => ClientSize.Height - (_CommentsPanel.Visible ? _CommentsPanel.Height : 0);

        private int LabelWidth => (int)(GridWidth * _LabelColumnWidthRatio);

        private int BaseRowHeight => Font.Height + 6;

        private int ScrollOffset => _ScrollBar.Visible ? _ScrollBar.Value : 0;

        private int RowHeight(Property row)
        {
            return BaseRowHeight * row.HeightMultiplier;
        }

        private int Indent(Property row)
        {
            return GutterWidth + Math.Max(0, row.Depth - 1) * IndentWidth + (ShowAdditionalIndentation ? IndentWidth : 0);
        }

        private Font RowFont(Property row)
        {
            if (row.Font != null)
                return row.Font;
            if (!row.IsCategory)
                return Font;
            if (_BoldFont == null || !_BoldFont.FontFamily.Equals(Font.FontFamily) || _BoldFont.Size != Font.Size)
            {
                _BoldFont?.Dispose();
                _BoldFont = new Font(Font, FontStyle.Bold);
            }
            return _BoldFont;
        }

        private Font _BoldFont;

        /// <summary>Works out the displayed rows and their positions, and the scroll range.</summary>
        internal void LayoutRows()
        {
            if (_UpdateDepth > 0 || _Initializing)
                return;
            _Rows.Clear();
            _RowTops.Clear();
            int top = 0;
            var stack = new Stack<Property>();
            for (int i = Roots.Count - 1; i >= 0; i--)
                stack.Push(Roots[i]);
            while (stack.Count > 0)
            {
                var row = stack.Pop();
                if (!row.Visible)
                    continue;
                _Rows.Add(row);
                _RowTops.Add(top);
                top += RowHeight(row);
                if (row.Expanded)
                    for (int i = row.ChildList.Count - 1; i >= 0; i--)
                        stack.Push(row.ChildList[i]);
            }
            bool needScroll = top > GridHeight && GridHeight > 0;
            _ScrollBar.Visible = needScroll;
            if (needScroll)
            {
                _ScrollBar.SetBounds(ClientSize.Width - _ScrollBar.Width, 0, _ScrollBar.Width, GridHeight);
                _ScrollBar.Maximum = top;
                _ScrollBar.LargeChange = Math.Max(1, GridHeight);
                _ScrollBar.SmallChange = BaseRowHeight;
                if (_ScrollBar.Value > top - GridHeight + 1)
                    _ScrollBar.Value = Math.Max(0, top - GridHeight + 1);
            }
            if (_EditedRow != null && !_Rows.Contains(_EditedRow))
                HideEditor(false);
            PlaceEditor();
            Invalidate();
        }

        private Rectangle RowBounds(Property row)
        {
            int index = _Rows.IndexOf(row);
            if (index < 0)
                return Rectangle.Empty;
            return new Rectangle(0, _RowTops[index] - ScrollOffset, GridWidth, RowHeight(row));
        }

        private Rectangle ValueBounds(Property row)
        {
            var bounds = RowBounds(row);
            return new Rectangle(LabelWidth + 1, bounds.Y + 1, Math.Max(1, GridWidth - LabelWidth - 1), Math.Max(1, bounds.Height - 1));
        }

        private Property RowAt(int y)
        {
            y += ScrollOffset;
            for (int i = 0; i < _Rows.Count; i++)
                if (y >= _RowTops[i] && y < _RowTops[i] + RowHeight(_Rows[i]))
                    return _Rows[i];
            return null;
        }

        private void EnsureVisible(Property row)
        {
            int index = _Rows.IndexOf(row);
            if (index < 0 || !_ScrollBar.Visible)
                return;
            int top = _RowTops[index];
            if (top < _ScrollBar.Value)
                _ScrollBar.Value = top;
            else if (top + RowHeight(row) > _ScrollBar.Value + GridHeight)
                _ScrollBar.Value = Math.Min(_ScrollBar.Maximum - _ScrollBar.LargeChange + 1, top + RowHeight(row) - GridHeight);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutRows();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutRows();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SetClip(new Rectangle(0, 0, GridWidth, GridHeight));
            using (var gridPen = new Pen(GridColor))
            using (var gutterBrush = new SolidBrush(GridColor))
            {
                int bottom = 0;
                for (int i = 0; i < _Rows.Count; i++)
                {
                    var row = _Rows[i];
                    var bounds = new Rectangle(0, _RowTops[i] - ScrollOffset, GridWidth, RowHeight(row));
                    bottom = bounds.Bottom;
                    if (bounds.Bottom < 0 || bounds.Top > GridHeight)
                        continue;
                    DrawRow(g, row, bounds, gutterBrush, gridPen);
                }
                if (bottom < GridHeight)
                    g.FillRectangle(gutterBrush, 0, bottom, GutterWidth, GridHeight - bottom);
            }
        }

        private void DrawRow(Graphics g, Property row, Rectangle bounds, Brush gutterBrush, Pen gridPen)
        {
            var font = RowFont(row);
            bool selected = row == _Selected;
            var selectedBack = Focused || ContainsFocus ? SelectedBackColor : SelectedNotFocusedBackColor;
            var selectedFore = Focused || ContainsFocus ? SystemColors.HighlightText : ForeColor;
            if (row.Kind == PropertyKind.RootCategory)
            {
                g.FillRectangle(gutterBrush, bounds);
                DrawGlyph(g, row, new Rectangle(0, bounds.Y, GutterWidth, bounds.Height));
                var text = new Rectangle(GutterWidth, bounds.Y, bounds.Width - GutterWidth, bounds.Height);
                if (selected)
                    using (var b = new SolidBrush(selectedBack))
                        g.FillRectangle(b, text);
                TextRenderer.DrawText(g, row.DisplayName, font, text, selected ? selectedFore : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                return;
            }
            g.FillRectangle(gutterBrush, 0, bounds.Y, GutterWidth, bounds.Height);
            int indent = Indent(row);
            var labelBack = row.BackColor.IsEmpty ? PropertyLabelBackColor : row.BackColor;
            var valueBack = row.BackColor.IsEmpty ? PropertyValueBackColor : row.BackColor;
            var labelRect = new Rectangle(GutterWidth, bounds.Y, LabelWidth - GutterWidth, bounds.Height);
            var valueRect = new Rectangle(LabelWidth + 1, bounds.Y, GridWidth - LabelWidth - 1, bounds.Height);
            using (var b = new SolidBrush(selected ? selectedBack : labelBack))
                g.FillRectangle(b, row.Kind == PropertyKind.HyperLink ? Rectangle.Union(labelRect, valueRect) : labelRect);
            if (row.Kind != PropertyKind.HyperLink)
                using (var b = new SolidBrush(valueBack))
                    g.FillRectangle(b, valueRect);
            if (row.ChildList.Exists(c => c.Visible))
                DrawGlyph(g, row, new Rectangle(indent - GutterWidth + 2, bounds.Y, GutterWidth, Math.Min(bounds.Height, BaseRowHeight)));
            var fore = !row.Enabled || !Enabled ? (row.DisabledForeColor.IsEmpty ? DisabledForeColor : row.DisabledForeColor)
                : row.ForeColor.IsEmpty ? ForeColor : row.ForeColor;
            var labelText = new Rectangle(indent + 2, bounds.Y, Math.Max(0, LabelWidth - indent - 2), Math.Min(bounds.Height, BaseRowHeight));
            if (row.Kind == PropertyKind.HyperLink)
            {
                using (var linkFont = new Font(font, FontStyle.Underline))
                    TextRenderer.DrawText(g, row.DisplayName, linkFont, new Rectangle(labelText.X, bounds.Y, GridWidth - labelText.X, Math.Min(bounds.Height, BaseRowHeight)),
                        row.Enabled ? (selected ? selectedFore : Color.Blue) : fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            else
            {
                TextRenderer.DrawText(g, row.DisplayName, font, labelText, selected ? selectedFore : fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                g.DrawLine(gridPen, LabelWidth, bounds.Y, LabelWidth, bounds.Bottom);
                if (row.Value != null && row != _EditedRow)
                    DrawValue(g, row, Rectangle.Inflate(valueRect, -2, 0), font, fore);
            }
            g.DrawLine(gridPen, GutterWidth, bounds.Bottom - 1, GridWidth, bounds.Bottom - 1);
        }

        private void DrawValue(Graphics g, Property row, Rectangle bounds, Font font, Color fore)
        {
            var value = row.Value;
            if (value.ReadOnly && ReadOnlyVisual == ReadOnlyVisuals.Grey && row.Enabled)
                fore = ReadOnlyForeColor;
            if (value.Image != null && value.ImageSource == ImageSources.User)
            {
                var size = value.ImageSize.IsEmpty ? new Size(bounds.Height - 2, bounds.Height - 2) : value.ImageSize;
                g.DrawImage(value.Image, new Rectangle(bounds.X, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height));
                bounds = new Rectangle(bounds.X + size.Width + 3, bounds.Y, Math.Max(0, bounds.Width - size.Width - 3), bounds.Height);
            }
            var look = value.Look;
            if (look == null && IsFeel(row, FeelNames.Checkbox))
                look = CheckboxLook;
            if (look != null)
                look.Draw(g, bounds, row, font, fore);
            else
                TextRenderer.DrawText(g, value.DisplayString, font, bounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        private static readonly PropertyCheckboxLook CheckboxLook = new PropertyCheckboxLook();

        private void DrawGlyph(Graphics g, Property row, Rectangle area)
        {
            if (!row.ChildList.Exists(c => c.Visible))
                return;
            var box = new Rectangle(area.X + (area.Width - 9) / 2, area.Y + (area.Height - 9) / 2, 8, 8);
            g.FillRectangle(Brushes.White, box);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
            if (!row.Expanded)
                g.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
        }

        private bool IsFeel(Property row, string feelName)
        {
            return string.Equals(EffectiveFeel(row), feelName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The feel set on the row, or the one that suits its value when none is set.</summary>
        private string EffectiveFeel(Property row)
        {
            if (row.Feel != null)
                return row.Feel.Kind;
            var value = row.Value;
            if (value == null)
                return FeelNames.None;
            if (value.Editor != null)
                return FeelNames.UITypeEditor;
            if (value.Look is PropertyCheckboxLook)
                return FeelNames.Checkbox;
            if (value.Look is PropertyMultilineEditLook)
                return FeelNames.MultilineEdit;
            if (value.Look is PropertyUnitLook && row.UnitValue != null)
                return FeelNames.EditUnit;
            var type = Nullable.GetUnderlyingType(value.UnderlyingType) ?? value.UnderlyingType;
            if (type == typeof(DateTime))
                return FeelNames.DateTime;
            if (value.GetChoices().Count > 0)
                return value.Look is PropertyRadioButtonLook ? FeelNames.RadioButton : FeelNames.List;
            return FeelNames.Edit;
        }

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button != MouseButtons.Left || e.Y >= GridHeight)
                return;
            if (OnColumnSplit(e.X))
            {
                HideEditor(true);
                _DraggingSplit = true;
                return;
            }
            var row = RowAt(e.Y);
            if (row == null)
                return;
            Select(row);
            if (!_Rows.Contains(row))
                return;
            var bounds = RowBounds(row);
            int glyphRight = row.Kind == PropertyKind.RootCategory ? GutterWidth : Indent(row) + 2;
            if (row.ChildList.Count > 0 && (e.X < glyphRight || row.IsCategory && e.Clicks > 1))
            {
                ExpandProperty(new PropertyEnumerator(this, row), !row.Expanded);
                return;
            }
            if (row.Kind == PropertyKind.HyperLink)
            {
                if (row.Enabled && Enabled && (!NeedsControlKeyForHyperlinks || (ModifierKeys & Keys.Control) != 0))
                    HyperLinkPropertyClicked?.Invoke(this, new PropertyHyperLinkClickedEventArgs(new PropertyEnumerator(this, row)));
                return;
            }
            if (row.Kind == PropertyKind.Property && e.X > LabelWidth && e.Y < bounds.Bottom)
                ShowEditor(row);
            else if (row.ChildList.Count > 0 && e.Clicks > 1)
                ExpandProperty(new PropertyEnumerator(this, row), !row.Expanded);
        }

        private bool _DraggingSplit;

        private bool OnColumnSplit(int x)
        {
            return !ColumnsLock && Math.Abs(x - LabelWidth) <= 2;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _DraggingSplit = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_DraggingSplit && GridWidth > 0)
                LabelColumnWidthRatio = (double)Math.Max(GutterWidth + 10, Math.Min(GridWidth - 20, e.X)) / GridWidth;
            Cursor = _DraggingSplit || OnColumnSplit(e.X) ? Cursors.VSplit : Cursors.Default;
            var row = e.Y < GridHeight ? RowAt(e.Y) : null;
            bool onLabel = e.X <= LabelWidth;
            bool wanted = row != null && !string.IsNullOrEmpty(row.Comment)
                && ((onLabel && (ToolTipMode & ToolTipModes.ToolTipsOnLabels) != 0) || (!onLabel && (ToolTipMode & ToolTipModes.ToolTipsOnValues) != 0));
            if (!wanted)
                row = null;
            if (row == _ToolTipRow)
                return;
            _ToolTipRow = row;
            _ToolTip.SetToolTip(this, row == null ? null : row.Comment);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!_ScrollBar.Visible)
                return;
            int value = _ScrollBar.Value - Math.Sign(e.Delta) * BaseRowHeight * 3;
            _ScrollBar.Value = Math.Max(0, Math.Min(_ScrollBar.Maximum - _ScrollBar.LargeChange + 1, value));
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    int index = _Rows.IndexOf(_Selected) + (e.KeyCode == Keys.Down ? 1 : -1);
                    if (index >= 0 && index < _Rows.Count)
                    {
                        Select(_Rows[index]);
                        EnsureVisible(_Rows[index]);
                    }
                    e.Handled = true;
                    break;
                case Keys.Left:
                case Keys.Right:
                    if (_Selected != null && _Selected.ChildList.Count > 0)
                        ExpandProperty(new PropertyEnumerator(this, _Selected), e.KeyCode == Keys.Right);
                    e.Handled = true;
                    break;
                case Keys.Enter:
                case Keys.F2:
                case Keys.Space:
                    if (_Selected?.Kind == PropertyKind.HyperLink)
                        HyperLinkPropertyClicked?.Invoke(this, new PropertyHyperLinkClickedEventArgs(new PropertyEnumerator(this, _Selected)));
                    else if (_Selected?.Kind == PropertyKind.Property)
                        ShowEditor(_Selected);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>Tab (and Enter or the arrows, per NavigationKeyMode) move between rows while an editor is open.</summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            bool backwards = (keyData & Keys.Shift) != 0;
            bool move = key == Keys.Tab && TabKeyNavigationMode != TabKeyNavigationModes.NextControl
                || key == Keys.Enter && _Editor != null && NavigationKeyMode == NavigationKeyModes.Enter;
            if (_Editor != null && key == Keys.Escape)
            {
                HideEditor(false);
                Focus();
                return true;
            }
            if (_Editor != null && key == Keys.Enter && !move && !(_Editor is TextBox && ((TextBox)_Editor).Multiline))
            {
                HideEditor(true);
                Focus();
                return true;
            }
            if (move)
            {
                var next = NextEditableRow(_EditedRow ?? _Selected, backwards);
                if (next != null || TabKeyNavigationMode == TabKeyNavigationModes.FullNavigation)
                {
                    HideEditor(true);
                    next = next ?? NextEditableRow(null, backwards);
                    if (next != null)
                    {
                        Select(next);
                        EnsureVisible(next);
                        if (TabKeyNavigationMode != TabKeyNavigationModes.TabKeyInChildProperties)
                            ShowEditor(next);
                        else
                            Focus();
                        return true;
                    }
                }
                HideEditor(true);
            }
            return base.ProcessDialogKey(keyData);
        }

        private Property NextEditableRow(Property from, bool backwards)
        {
            int index = from == null ? (backwards ? _Rows.Count : -1) : _Rows.IndexOf(from);
            for (int i = index + (backwards ? -1 : 1); i >= 0 && i < _Rows.Count; i += backwards ? -1 : 1)
            {
                var row = _Rows[i];
                if (row.Kind == PropertyKind.Property && row.Enabled && row.Value != null && !row.Value.ReadOnly && !IsFeel(row, FeelNames.None))
                    return row;
            }
            return null;
        }

        private void Select(Property row)
        {
            if (row == _Selected)
                return;
            if (_EditedRow != null && _EditedRow != row)
                HideEditor(true);
            _Selected = row;
            _CommentsPanel.Text = row == null ? "" : row.DisplayName + Environment.NewLine + row.Comment;
            Invalidate();
            if (row != null)
                PropertySelected?.Invoke(this, new PropertySelectedEventArgs(new PropertyEnumerator(this, row)));
        }

        #endregion
    }
}
