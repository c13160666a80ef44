// Stand-in for the DockPanelSuite VS2015 theme package: a plain light theme that supplies every factory
// DockPanelSuite 3.1.1 needs (pane tab strips, pane captions, auto-hide strips, drag indicators, outline,
// splitters), drawn with flat colours, so docked windows show, dock, float, auto-hide and close.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
	public class VS2015LightTheme : ThemeBase
	{
		internal static readonly Color StripBack = Color.FromArgb(238, 238, 242);
		internal static readonly Color ActiveBack = Color.FromArgb(0, 122, 204);
		internal static readonly Color InactiveBack = Color.FromArgb(204, 206, 219);
		internal static readonly Color ActiveText = Color.White;
		internal static readonly Color InactiveText = Color.FromArgb(30, 30, 30);

		public VS2015LightTheme()
		{
			Extender.DockPaneStripFactory = new Factory();
			Extender.DockPaneCaptionFactory = new Factory();
			Extender.AutoHideStripFactory = new Factory();
			Extender.AutoHideWindowFactory = new Factory();
			Extender.DockWindowFactory = new Factory();
			Extender.DockPaneSplitterControlFactory = new Factory();
			Extender.WindowSplitterControlFactory = new Factory();
			Extender.DockIndicatorFactory = new Factory();
			Extender.DockOutlineFactory = new Factory();
			Extender.PaneIndicatorFactory = new Factory();
			Extender.PanelIndicatorFactory = new Factory();
		}

		private sealed class Factory :
			DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory,
			DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
			DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockPaneSplitterControlFactory,
			DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockIndicatorFactory,
			DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory,
			DockPanelExtender.IPanelIndicatorFactory
		{
			public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new PlainDockPaneStrip(pane);
			public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new PlainDockPaneCaption(pane);
			public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new PlainAutoHideStrip(panel);
			public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new PlainAutoHideWindow(panel);
			public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) => new PlainDockWindow(dockPanel, dockState);
			public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new DockPane.SplitterControlBase(pane);
			public SplitterBase CreateSplitterControl(ISplitterHost host) => new PlainSplitter(host);
			public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) => new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
			public DockOutlineBase CreateDockOutline() => new PlainDockOutline();
			public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new PaneIndicator();
			public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new PanelIndicator(style);
		}

		internal static void DrawCross(Graphics g, Rectangle r, Color color)
		{
			using (var pen = new Pen(color, 1.6f))
			{
				g.DrawLine(pen, r.Left + 4, r.Top + 4, r.Right - 5, r.Bottom - 5);
				g.DrawLine(pen, r.Right - 5, r.Top + 4, r.Left + 4, r.Bottom - 5);
			}
		}
	}

	internal sealed class PlainDockWindow : DockWindow
	{
		public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
		{
		}
	}

	internal sealed class PlainSplitter : SplitterBase
	{
		private readonly ISplitterHost _Host;

		public PlainSplitter(ISplitterHost host)
		{
			_Host = host;
			BackColor = VS2015LightTheme.StripBack;
		}

		protected override int SplitterSize => _Host.IsDockWindow
			? _Host.DockPanel.Theme.Measures.SplitterSize
			: _Host.DockPanel.Theme.Measures.AutoHideSplitterSize;

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			bool vertical = Width < Height;
			Cursor = vertical ? Cursors.VSplit : Cursors.HSplit;
		}

		protected override void StartDrag()
		{
			if (_Host is ISplitterDragSource source)
				_Host.DockPanel.BeginDrag(source, RectangleToScreen(ClientRectangle));
		}
	}

	// Lays out the sliding window of an auto-hidden pane: the pane fills the displaying rectangle and the
	// splitter takes the inner edge.
	internal sealed class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
	{
		public PlainAutoHideWindow(DockPanel dockPanel) : base(dockPanel)
		{
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			int size = DockPanel.Theme.Measures.AutoHideSplitterSize;
			Rectangle r = ClientRectangle;
			switch (DockState)
			{
				case DockState.DockLeftAutoHide: m_splitter.Bounds = new Rectangle(r.Right - size, r.Top, size, r.Height); break;
				case DockState.DockRightAutoHide: m_splitter.Bounds = new Rectangle(r.Left, r.Top, size, r.Height); break;
				case DockState.DockTopAutoHide: m_splitter.Bounds = new Rectangle(r.Left, r.Bottom - size, r.Width, size); break;
				case DockState.DockBottomAutoHide: m_splitter.Bounds = new Rectangle(r.Left, r.Top, r.Width, size); break;
			}
			if (ActivePane != null)
				ActivePane.Bounds = DisplayingRectangle;
			base.OnLayout(levent);
		}
	}

	internal sealed class PlainDockPaneStrip : DockPaneStripBase
	{
		private const int TabPadding = 8;
		private Rectangle _CloseBounds;

		public PlainDockPaneStrip(DockPane pane) : base(pane)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Font = SystemFonts.MenuFont;
		}

		private bool IsDocument => Appearance == DockPane.AppearanceStyle.Document;

		protected override int MeasureHeight()
		{
			if (!IsDocument && Tabs.Count <= 1)
				return 0;
			return Font.Height + 8;
		}

		/// <summary>
		/// Tabs are never scrolled or hidden in this stub, because GetTabBounds shrinks them all to
		/// fit, at least 24 pixels each. The VS2015 theme instead leaves overflowing document tabs
		/// off the strip and lists them under a window-list button.
		/// </summary>
		protected override void EnsureTabVisible(IDockContent content) => Invalidate();

		// Tabs take the width of their text; when they do not all fit they shrink alike, so every tab stays reachable.
		protected override Rectangle GetTabBounds(Tab tab)
		{
			var widths = new int[Tabs.Count];
			int total = 0;
			using (Graphics g = CreateGraphics())
			{
				for (int i = 0; i < Tabs.Count; i++)
				{
					widths[i] = TextRenderer.MeasureText(g, Tabs[i].Content.DockHandler.TabText ?? string.Empty, Font).Width + 2 * TabPadding;
					total += widths[i] + 1;
				}
			}
			int available = Width - 4 - (IsDocument ? Height : 0);
			double scale = total > available && available > 0 ? (double)available / total : 1;
			int x = 2;
			for (int i = 0; i < Tabs.Count; i++)
			{
				int width = Math.Max(24, (int)(widths[i] * scale));
				if (Tabs[i] == tab)
					return new Rectangle(x, IsDocument ? 2 : 0, width, Height - 2);
				x += width + 1;
			}
			return Rectangle.Empty;
		}

		protected override int HitTest(Point point)
		{
			for (int i = 0; i < Tabs.Count; i++)
				if (GetTabBounds(Tabs[i]).Contains(point))
					return i;
			return -1;
		}

		/// <summary>
		/// The drag outline is the whole pane for any tab index, while the VS2015 theme outlines
		/// the dragged tab together with the pane.
		/// </summary>
		public override GraphicsPath GetOutline(int index)
		{
			var path = new GraphicsPath();
			path.AddRectangle(DockPane.RectangleToScreen(DockPane.ClientRectangle));
			return path;
		}

		protected override void OnRefreshChanges() => Invalidate();

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(VS2015LightTheme.StripBack);
			for (int i = 0; i < Tabs.Count; i++)
			{
				IDockContent content = Tabs[i].Content;
				Rectangle bounds = GetTabBounds(Tabs[i]);
				bool active = DockPane.ActiveContent == content;
				bool highlighted = active && (DockPane.IsActivated || IsDocument);
				using (var brush = new SolidBrush(highlighted ? VS2015LightTheme.ActiveBack : active ? Color.White : VS2015LightTheme.InactiveBack))
					e.Graphics.FillRectangle(brush, bounds);
				TextRenderer.DrawText(e.Graphics, content.DockHandler.TabText, Font, bounds,
					highlighted ? VS2015LightTheme.ActiveText : VS2015LightTheme.InactiveText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
			}
			// This stub draws a single close cross at the right end of a document strip, and only
			// for the active content. The VS2015 theme puts the close button on the document tab
			// itself.
			_CloseBounds = Rectangle.Empty;
			if (IsDocument && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButtonVisible)
			{
				_CloseBounds = new Rectangle(Width - Height, 2, Height - 4, Height - 4);
				VS2015LightTheme.DrawCross(e.Graphics, _CloseBounds,
					DockPane.ActiveContent.DockHandler.CloseButton ? VS2015LightTheme.InactiveText : SystemColors.GrayText);
			}
			using (var pen = new Pen(VS2015LightTheme.ActiveBack))
				e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && _CloseBounds.Contains(e.Location))
				return;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && _CloseBounds.Contains(e.Location)
				&& DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
			{
				DockPane.CloseActiveContent();
				return;
			}
			base.OnMouseUp(e);
		}
	}

	internal sealed class PlainDockPaneCaption : DockPaneCaptionBase
	{
		private Rectangle _CloseBounds;
		private Rectangle _PinBounds;

		public PlainDockPaneCaption(DockPane pane) : base(pane)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Font = SystemFonts.MenuFont;
		}

		protected override int MeasureHeight() => Font.Height + 8;

		protected override void OnRefreshChanges() => Invalidate();

		private bool CanAutoHide => !DockPane.IsFloat && DockPane.DockState != DockState.Document && DockPane.IsDockStateValid(DockHelper.ToggleAutoHideState(DockPane.DockState));

		protected override void OnPaint(PaintEventArgs e)
		{
			bool active = DockPane.IsActivated;
			Color back = active ? VS2015LightTheme.ActiveBack : VS2015LightTheme.InactiveBack;
			Color fore = active ? VS2015LightTheme.ActiveText : VS2015LightTheme.InactiveText;
			e.Graphics.Clear(back);
			int button = Height - 4;
			_CloseBounds = Rectangle.Empty;
			_PinBounds = Rectangle.Empty;
			int right = Width - 2;
			IDockContent content = DockPane.ActiveContent;
			if (content != null && content.DockHandler.CloseButtonVisible)
			{
				_CloseBounds = new Rectangle(right - button, 2, button, button);
				VS2015LightTheme.DrawCross(e.Graphics, _CloseBounds, content.DockHandler.CloseButton ? fore : SystemColors.GrayText);
				right = _CloseBounds.Left - 2;
			}
			// The caption offers only close and auto-hide buttons, whereas the VS2015 theme
			// caption also carries an options button.
			if (CanAutoHide)
			{
				_PinBounds = new Rectangle(right - button, 2, button, button);
				using (var pen = new Pen(fore, 1.4f))
				{
					Rectangle r = Rectangle.Inflate(_PinBounds, -5, -5);
					if (DockPane.IsAutoHide)
					{
						e.Graphics.DrawRectangle(pen, r.Left + 3, r.Top, r.Width - 3, r.Height / 2);
						e.Graphics.DrawLine(pen, r.Left, r.Top + r.Height / 4, r.Left + 3, r.Top + r.Height / 4);
					}
					else
					{
						e.Graphics.DrawRectangle(pen, r.Left + r.Width / 4, r.Top, r.Width / 2, r.Height / 2);
						e.Graphics.DrawLine(pen, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
						e.Graphics.DrawLine(pen, r.Left + r.Width / 2, r.Top + r.Height / 2, r.Left + r.Width / 2, r.Bottom);
					}
				}
				right = _PinBounds.Left - 2;
			}
			var textBounds = new Rectangle(4, 0, Math.Max(0, right - 4), Height);
			TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, textBounds, fore,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && (_CloseBounds.Contains(e.Location) || _PinBounds.Contains(e.Location)))
				return;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (_CloseBounds.Contains(e.Location) && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
				{
					DockPane.CloseActiveContent();
					return;
				}
				if (_PinBounds.Contains(e.Location))
				{
					DockPane.DockState = DockHelper.ToggleAutoHideState(DockPane.DockState);
					if (DockPane.IsAutoHide)
						DockPane.DockPanel.ActiveAutoHideContent = null;
					return;
				}
			}
			base.OnMouseUp(e);
		}
	}

	internal sealed class PlainAutoHideStrip : AutoHideStripBase
	{
		private const int TabPadding = 10;

		public PlainAutoHideStrip(DockPanel panel) : base(panel)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			Font = SystemFonts.MenuFont;
			BackColor = VS2015LightTheme.StripBack;
		}

		protected override int MeasureHeight() => Font.Height + 8;

		// The strip spans the whole dock panel and relies on a window region to let the dock windows show through;
		// where regions are not honoured it must lie behind them (they never overlap its edge strips).
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			KeepBehind();
		}

		private Control _Host;

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (_Host != null)
				_Host.ControlAdded -= Host_ControlAdded;
			_Host = Parent;
			if (_Host != null)
				_Host.ControlAdded += Host_ControlAdded;
			KeepBehind();
		}

		private void Host_ControlAdded(object sender, ControlEventArgs e) => KeepBehind();

		private void KeepBehind()
		{
			if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
				SendToBack();
		}

		private static readonly DockState[] States = { DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide };

		private static bool IsVertical(DockState state) => state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;

		protected override Rectangle GetTabBounds(Tab tab)
		{
			foreach (DockState state in States)
			{
				Rectangle strip = GetTabStripRectangle(state);
				bool vertical = IsVertical(state);
				int offset = 2;
				using (Graphics g = CreateGraphics())
				{
					foreach (Pane pane in GetPanes(state))
					{
						for (int i = 0; i < pane.AutoHideTabs.Count; i++)
						{
							Tab current = pane.AutoHideTabs[i];
							int length = TextRenderer.MeasureText(g, current.Content.DockHandler.TabText ?? string.Empty, Font).Width + 2 * TabPadding;
							if (current == tab)
								return vertical
									? new Rectangle(strip.Left, strip.Top + offset, strip.Width, length)
									: new Rectangle(strip.Left + offset, strip.Top, length, strip.Height);
							offset += length + 2;
						}
						offset += 6;
					}
				}
			}
			return Rectangle.Empty;
		}

		protected override IDockContent HitTest(Point point)
		{
			foreach (DockState state in States)
				foreach (Pane pane in GetPanes(state))
					for (int i = 0; i < pane.AutoHideTabs.Count; i++)
						if (GetTabBounds(pane.AutoHideTabs[i]).Contains(point))
							return pane.AutoHideTabs[i].Content;
			return null;
		}

		protected override void OnRefreshChanges() => Invalidate();

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(VS2015LightTheme.StripBack);
			foreach (DockState state in States)
				foreach (Pane pane in GetPanes(state))
					for (int i = 0; i < pane.AutoHideTabs.Count; i++)
					{
						IDockContent content = pane.AutoHideTabs[i].Content;
						Rectangle bounds = GetTabBounds(pane.AutoHideTabs[i]);
						bool active = DockPanel.ActiveAutoHideContent == content;
						using (var brush = new SolidBrush(active ? VS2015LightTheme.ActiveBack : VS2015LightTheme.InactiveBack))
							e.Graphics.FillRectangle(brush, bounds);
						Color fore = active ? VS2015LightTheme.ActiveText : VS2015LightTheme.InactiveText;
						if (IsVertical(state))
						{
							GraphicsState saved = e.Graphics.Save();
							e.Graphics.TranslateTransform(bounds.Left, bounds.Top);
							e.Graphics.RotateTransform(90);
							e.Graphics.TranslateTransform(0, -bounds.Width);
							using (var brush = new SolidBrush(fore))
							using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
								e.Graphics.DrawString(content.DockHandler.TabText, Font, brush, new RectangleF(0, 0, bounds.Height, bounds.Width), format);
							e.Graphics.Restore(saved);
						}
						else
						{
							TextRenderer.DrawText(e.Graphics, content.DockHandler.TabText, Font, bounds, fore,
								TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
						}
					}
		}
	}

	internal sealed class PlainDockOutline : DockOutlineBase
	{
		private DragForm _Form;

		protected override void OnShow()
		{
			Rectangle bounds = OutlineBounds();
			if (bounds.IsEmpty)
			{
				OnClose();
				return;
			}
			if (_Form == null)
				_Form = new DragForm { BackgroundColor = VS2015LightTheme.ActiveBack, Opacity = 0.4 };
			_Form.Bounds = bounds;
			if (!_Form.Visible)
				_Form.Show(false);
		}

		protected override void OnClose()
		{
			if (_Form != null)
			{
				_Form.Close();
				_Form.Dispose();
				_Form = null;
			}
		}

		private Rectangle OutlineBounds()
		{
			if (DockTo == null)
				return FloatWindowBounds;
			Rectangle target = DockTo.RectangleToScreen(DockTo.ClientRectangle);
			if (DockTo is DockPane && (Dock == DockStyle.Fill || ContentIndex != -1))
				return target;
			return Part(target, Dock, DockTo is DockPanel ? 3 : 2);
		}

		private static Rectangle Part(Rectangle r, DockStyle dock, int divisor)
		{
			switch (dock)
			{
				case DockStyle.Top: return new Rectangle(r.Left, r.Top, r.Width, r.Height / divisor);
				case DockStyle.Bottom: return new Rectangle(r.Left, r.Bottom - r.Height / divisor, r.Width, r.Height / divisor);
				case DockStyle.Left: return new Rectangle(r.Left, r.Top, r.Width / divisor, r.Height);
				case DockStyle.Right: return new Rectangle(r.Right - r.Width / divisor, r.Top, r.Width / divisor, r.Height);
				case DockStyle.Fill: return r;
				default: return Rectangle.Empty;
			}
		}
	}

	internal sealed class PanelIndicator : Control, DockPanel.IPanelIndicator
	{
		internal const int Cell = 32;
		private readonly DockStyle _Style;
		private DockStyle _Status = DockStyle.None;

		public PanelIndicator(DockStyle style)
		{
			_Style = style;
			Size = new Size(Cell, Cell);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
		}

		public DockStyle Status
		{
			get { return _Status; }
			set
			{
				if (_Status != value)
				{
					_Status = value;
					Invalidate();
				}
			}
		}

		public DockStyle HitTest(Point pt) => Visible && ClientRectangle.Contains(PointToClient(pt)) ? _Style : DockStyle.None;

		protected override void OnPaint(PaintEventArgs e)
		{
			PaneIndicator.DrawArrow(e.Graphics, ClientRectangle, _Style, _Status == _Style);
		}
	}

	internal sealed class PaneIndicator : Control, DockPanel.IPaneIndicator
	{
		private const int Cell = PanelIndicator.Cell;
		private DockStyle _Status = DockStyle.None;
		private readonly GraphicsPath _Path = new GraphicsPath();

		public PaneIndicator()
		{
			Size = new Size(3 * Cell, 3 * Cell);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			_Path.AddPolygon(new[]
			{
				new Point(Cell, 0), new Point(2 * Cell, 0), new Point(2 * Cell, Cell), new Point(3 * Cell, Cell),
				new Point(3 * Cell, 2 * Cell), new Point(2 * Cell, 2 * Cell), new Point(2 * Cell, 3 * Cell), new Point(Cell, 3 * Cell),
				new Point(Cell, 2 * Cell), new Point(0, 2 * Cell), new Point(0, Cell), new Point(Cell, Cell)
			});
			Region = new Region(_Path);
		}

		public GraphicsPath DisplayingGraphicsPath => _Path;

		public DockStyle Status
		{
			get { return _Status; }
			set
			{
				if (_Status != value)
				{
					_Status = value;
					Invalidate();
				}
			}
		}

		private static Rectangle CellOf(DockStyle style)
		{
			switch (style)
			{
				case DockStyle.Top: return new Rectangle(Cell, 0, Cell, Cell);
				case DockStyle.Bottom: return new Rectangle(Cell, 2 * Cell, Cell, Cell);
				case DockStyle.Left: return new Rectangle(0, Cell, Cell, Cell);
				case DockStyle.Right: return new Rectangle(2 * Cell, Cell, Cell, Cell);
				default: return new Rectangle(Cell, Cell, Cell, Cell);
			}
		}

		public DockStyle HitTest(Point pt)
		{
			if (!Visible)
				return DockStyle.None;
			Point client = PointToClient(pt);
			foreach (DockStyle style in new[] { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right, DockStyle.Fill })
				if (CellOf(style).Contains(client))
					return style;
			return DockStyle.None;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			foreach (DockStyle style in new[] { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right, DockStyle.Fill })
				DrawArrow(e.Graphics, CellOf(style), style, _Status == style);
		}

		internal static void DrawArrow(Graphics g, Rectangle cell, DockStyle style, bool hot)
		{
			using (var back = new SolidBrush(hot ? VS2015LightTheme.ActiveBack : Color.White))
				g.FillRectangle(back, cell);
			using (var border = new Pen(VS2015LightTheme.ActiveBack))
				g.DrawRectangle(border, cell.Left, cell.Top, cell.Width - 1, cell.Height - 1);
			Rectangle r = Rectangle.Inflate(cell, -7, -7);
			Color fore = hot ? Color.White : VS2015LightTheme.ActiveBack;
			using (var brush = new SolidBrush(fore))
			{
				switch (style)
				{
					case DockStyle.Top: g.FillRectangle(brush, r.Left, r.Top, r.Width, r.Height / 3); break;
					case DockStyle.Bottom: g.FillRectangle(brush, r.Left, r.Bottom - r.Height / 3, r.Width, r.Height / 3); break;
					case DockStyle.Left: g.FillRectangle(brush, r.Left, r.Top, r.Width / 3, r.Height); break;
					case DockStyle.Right: g.FillRectangle(brush, r.Right - r.Width / 3, r.Top, r.Width / 3, r.Height); break;
					default: g.FillRectangle(brush, r); break;
				}
			}
			using (var pen = new Pen(fore))
				g.DrawRectangle(pen, r);
		}
	}
}
