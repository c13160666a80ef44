// Stand-in for the TatukGIS DK.NET WinForms viewer: a control that draws the visible vector layers plainly with GDI+,
// converts screen and map coordinates, zooms, pans and prints. In Select mode a click selects nothing by itself: the
// program's MouseUp handlers select, as with the kernel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace TatukGIS.NDK.WinForms
{
    public class TGIS_ViewerWnd : UserControl, TGIS_Viewer
    {
        /// <summary>
        /// Scale here assumes 96 dpi and map units in meters, whatever CS is set, while TatukGIS
        /// takes the coordinate system's units into account.
        /// </summary>
        private const double MetersPerPixel = 0.0254 / 96;
        private double _Zoom = 1;
        private TGIS_Point _Center = new TGIS_Point();
        private int _LockLevel;
        private Point? _DragStart;
        private Point _DragLast;

        public TGIS_ViewerWnd()
        {
            Items = new TGIS_LayerList(() => Invalidate());
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        #region Settings

        public TGIS_ViewerMode Mode { get; set; } = TGIS_ViewerMode.Select;
        public Color SelectionColor { get; set; } = Color.Red;
        public Bitmap SelectionPattern { get; set; }
        /// <summary>
        /// Only stored: selected shapes are drawn in opaque SelectionColor in this stub, while
        /// TatukGIS applies this transparency to the selection.
        /// </summary>
        public int SelectionTransparency { get; set; } = 100;
        public int SelectionWidth { get; set; } = 2;
        public bool SelectionOutlineOnly { get; set; }
        public TGIS_CSCoordinateSystem CS { get; set; } = new TGIS_CSUnknownCoordinateSystem();
        public string PrintTitle { get; set; }
        public string PrintSubtitle { get; set; }
        public string PrintFooter { get; set; }
        public Font PrintTitleFont { get; set; } = new Font("Arial", 14, FontStyle.Bold);
        public Font PrintSubtitleFont { get; set; } = new Font("Arial", 10);
        public Font PrintFooterFont { get; set; } = new Font("Arial", 8);
        public Color PrintTitleFontColor { get; set; } = Color.Black;
        public Color PrintSubtitleFontColor { get; set; } = Color.Black;
        public Color PrintFooterFontColor { get; set; } = Color.Black;
        public string Copyright { get; set; }
        public Cursor CursorForDrag { get; set; } = Cursors.Hand;
        public Cursor CursorForEdit { get; set; } = Cursors.Cross;
        public Cursor CursorForSelect { get; set; } = Cursors.Arrow;
        public Cursor CursorForUserDefined { get; set; } = Cursors.Default;
        public Cursor CursorForZoom { get; set; } = Cursors.Cross;
        public Cursor CursorForZoomEx { get; set; } = Cursors.Cross;
        public TGIS_Device Device { get; set; }
        public bool FullPaint { get; set; }
        public bool PrinterModeForceBitmap { get; set; }
        public int PrinterTileSize { get; set; }
        /// <summary>
        /// Only stored: this stub always draws the map north up, unlike TatukGIS, which rotates the
        /// map by this angle.
        /// </summary>
        public double RotationAngle { get; set; }
        public double TemporaryScaleInternal { get; set; }
        /// <summary>
        /// Only stored: this stub never switches to a 3D view, unlike TatukGIS.
        /// </summary>
        public bool View3D { get; set; }
        public Point ViewportOffset { get; set; }
        public TGIS_MultiUser MultiUserMode { get; set; }
        public bool AutoCenter { get; set; }
        public int BigExtentMargin { get; set; }
        public int MinZoomSize { get; set; }
        public int CodePage { get; set; }
        public int OutCodePage { get; set; }

        #endregion

        public TGIS_LayerList Items { get; }

        public TGIS_Editor Editor { get; } = new TGIS_Editor();

        public TGIS_GDI Canvas { get; } = new TGIS_GDI();

        public bool IsEmpty => Items.Count == 0;

        public bool IsLocked => _LockLevel > 0;

        public event EventHandler VisibleExtentChange;
        public event EventHandler ZoomChange;
        public event EventHandler ExtentChange;
        public event TGIS_LayerEvent LayerDelete;
        public event TGIS_PrintPageEvent PrintPage;

        #region Layers

        public void Add(TGIS_LayerAbstract layer)
        {
            bool wasEmpty = IsEmpty;
            if (!layer.IsOpened) layer.Open();
            if (string.IsNullOrEmpty(layer.Name)) layer.Name = "Layer" + (Items.Count + 1).ToString(CultureInfo.InvariantCulture);
            if (Get(layer.Name) != null) throw new ArgumentException("A layer named '" + layer.Name + "' is already on the viewer.");
            layer.Viewer = this;
            Items.Add(layer);
            if (wasEmpty) FullExtent();
            ExtentChange?.Invoke(this, EventArgs.Empty);
        }

        public TGIS_LayerAbstract Get(string name) =>
            string.IsNullOrEmpty(name) ? null : Items.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));

        public void Delete(string name)
        {
            var layer = Get(name);
            if (layer == null) return;
            Items.Remove(layer);
            layer.Viewer = null;
            LayerDelete?.Invoke(this, new TGIS_LayerEventArgs());
            ExtentChange?.Invoke(this, EventArgs.Empty);
        }

        public void Close()
        {
            foreach (var layer in Items.ToList()) Delete(layer.Name);
        }

        public void SetCSByEPSG(int epsg) => CS = TGIS_Utils.CSByEPSG(epsg);

        public void SetCSByWKT(string wkt) => CS = TGIS_Utils.CSByWKT(wkt);

        #endregion

        #region Extents and zoom

        public TGIS_Extent Extent
        {
            get
            {
                TGIS_Extent extent = null;
                foreach (var layer in Items)
                {
                    var e = layer.Extent;
                    if (e.IsEmpty || (e.XMin == 0 && e.XMax == 0 && e.YMin == 0 && e.YMax == 0)) continue;
                    extent = extent == null ? e : TGIS_Utils.GisMaxExtent(extent, e);
                }
                return extent ?? new TGIS_Extent();
            }
        }

        public void RecalcExtent() => ExtentChange?.Invoke(this, EventArgs.Empty);

        /// <summary>The map point at the middle of the window; setting it pans the visible extent without zooming.</summary>
        public TGIS_Point Center
        {
            get { return new TGIS_Point(_Center.X, _Center.Y); }
            set
            {
                if (value == null) return;
                _Center = new TGIS_Point(value.X, value.Y);
                ViewChanged(false);
            }
        }

        /// <summary>Screen pixels per map unit.</summary>
        public double Zoom
        {
            get { return _Zoom; }
            set
            {
                if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value) || value == _Zoom) return;
                _Zoom = value;
                ViewChanged(true);
            }
        }

        public double ZoomEx { get { return Zoom; } set { Zoom = value; } }

        public double ScaleAsFloat
        {
            get { return _Zoom * MetersPerPixel; }
            set { if (value > 0) Zoom = value / MetersPerPixel; }
        }

        public string ScaleAsText
        {
            get { return "1:" + Math.Round(1 / ScaleAsFloat).ToString(CultureInfo.InvariantCulture); }
            set
            {
                var parts = (value ?? string.Empty).Split(':');
                if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double a)
                    && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double b) && a > 0 && b > 0)
                    ScaleAsFloat = a / b;
            }
        }

        public TGIS_Extent VisibleExtent
        {
            get
            {
                double w = Math.Max(1, ClientSize.Width) / 2.0 / _Zoom, h = Math.Max(1, ClientSize.Height) / 2.0 / _Zoom;
                return new TGIS_Extent(_Center.X - w, _Center.Y - h, _Center.X + w, _Center.Y + h);
            }
            set
            {
                if (value == null) return;
                _Center = new TGIS_Point((value.XMin + value.XMax) / 2, (value.YMin + value.YMax) / 2);
                double w = value.XMax - value.XMin, h = value.YMax - value.YMin;
                double zoom = Math.Min(w > 0 ? Math.Max(1, ClientSize.Width) / w : double.MaxValue, h > 0 ? Math.Max(1, ClientSize.Height) / h : double.MaxValue);
                bool zoomChanged = zoom != double.MaxValue && zoom != _Zoom;
                if (zoomChanged) _Zoom = zoom;
                ViewChanged(zoomChanged);
            }
        }

        public void FullExtent()
        {
            var extent = Extent;
            if (extent.XMax > extent.XMin || extent.YMax > extent.YMin) VisibleExtent = extent;
            else { _Center = new TGIS_Point(extent.XMin, extent.YMin); ViewChanged(false); }
        }

        public double FullExtentScale()
        {
            var extent = Extent;
            double w = extent.XMax - extent.XMin, h = extent.YMax - extent.YMin;
            double zoom = Math.Min(w > 0 ? Math.Max(1, ClientSize.Width) / w : double.MaxValue, h > 0 ? Math.Max(1, ClientSize.Height) / h : double.MaxValue);
            return zoom == double.MaxValue ? ScaleAsFloat : zoom * MetersPerPixel;
        }

        private void ViewChanged(bool zoomChanged)
        {
            Invalidate();
            VisibleExtentChange?.Invoke(this, EventArgs.Empty);
            if (zoomChanged) ZoomChange?.Invoke(this, EventArgs.Empty);
        }

        public TGIS_Point ScreenToMap(Point pt) =>
            new TGIS_Point(_Center.X + (pt.X - ClientSize.Width / 2.0) / _Zoom, _Center.Y - (pt.Y - ClientSize.Height / 2.0) / _Zoom);

        public Point MapToScreen(TGIS_Point ptg) =>
            new Point((int)Math.Round((ptg.X - _Center.X) * _Zoom + ClientSize.Width / 2.0), (int)Math.Round(ClientSize.Height / 2.0 - (ptg.Y - _Center.Y) * _Zoom));

        public TGIS_Extent ScreenToMapRect(Rectangle rect)
        {
            var a = ScreenToMap(new Point(rect.Left, rect.Bottom));
            var b = ScreenToMap(new Point(rect.Right, rect.Top));
            return new TGIS_Extent(a.X, a.Y, b.X, b.Y);
        }

        /// <summary>Screen pixels to twips (1/1440 inch) at 96 dpi.</summary>
        public int PixelsToTwips(int pixels) => pixels * 15;

        #endregion

        #region Painting

        public new void Update()
        {
            if (IsLocked) return;
            Invalidate();
            base.Update();
        }

        public void Lock() { _LockLevel++; }

        public void Unlock()
        {
            if (_LockLevel > 0) _LockLevel--;
            if (_LockLevel == 0) Invalidate();
        }

        public void InvalidateExtent(TGIS_Extent extent, bool deep = false)
        {
            if (IsLocked || IsDisposed) return;
            if (deep)
                foreach (var layer in Items.OfType<TGIS_LayerVector>()) layer.ReadAttributes();
            if (IsHandleCreated && InvokeRequired) BeginInvoke((Action)Invalidate);
            else Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (IsLocked) return;
            new MapPainter(this, e.Graphics, VisibleExtent, p => MapToScreen(p), 1).Paint();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        /// <summary>Draws the map fitted to <paramref name="extent"/> in a rectangle of a canvas; <paramref name="scale"/> returns the device pixels per map unit used.</summary>
        public void PrintRect(TGIS_GDI canvas, Rectangle rect, TGIS_Extent extent, ref double scale)
        {
            double w = Math.Max(1e-12, extent.XMax - extent.XMin), h = Math.Max(1e-12, extent.YMax - extent.YMin);
            double zoom = Math.Min(rect.Width / w, rect.Height / h);
            double cx = (extent.XMin + extent.XMax) / 2, cy = (extent.YMin + extent.YMax) / 2;
            var g = canvas.Graphics;
            var state = g.Save();
            g.SetClip(rect);
            new MapPainter(this, g, extent, p => new Point((int)Math.Round(rect.Left + rect.Width / 2.0 + (p.X - cx) * zoom), (int)Math.Round(rect.Top + rect.Height / 2.0 - (p.Y - cy) * zoom)),
                g.DpiX / 96f).Paint();
            g.Restore(state);
            scale = zoom;
        }

        /// <summary>Prints through the document: PrintPage handlers draw the page, otherwise the visible map fills the margins.</summary>
        public void Print(PrintDocument document)
        {
            document.PrintPage += DrawPage;
            try { document.Print(); }
            finally { document.PrintPage -= DrawPage; }
        }

        internal void DrawPage(object sender, PrintPageEventArgs e)
        {
            var canvas = new TGIS_GDI(e.Graphics);
            var printer = new TGIS_Printer(e.MarginBounds, (int)e.Graphics.DpiX, e.PageBounds.Width, e.PageBounds.Height);
            var args = new TGIS_PrintPageEventArgs(canvas, printer);
            if (PrintPage != null) PrintPage(this, args);
            else
            {
                double scale = 0;
                PrintRect(canvas, e.MarginBounds, VisibleExtent, ref scale);
            }
            e.HasMorePages = !args.LastPage;
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) { _DragStart = e.Location; _DragLast = e.Location; }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_DragStart.HasValue && Mode == TGIS_ViewerMode.Drag)
            {
                _Center = new TGIS_Point(_Center.X - (e.X - _DragLast.X) / _Zoom, _Center.Y + (e.Y - _DragLast.Y) / _Zoom);
                _DragLast = e.Location;
                ViewChanged(false);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_DragStart.HasValue && e.Button == MouseButtons.Left)
            {
                var start = _DragStart.Value;
                _DragStart = null;
                if (Mode == TGIS_ViewerMode.Zoom || Mode == TGIS_ViewerMode.ZoomEx)
                {
                    var rect = Rectangle.FromLTRB(Math.Min(start.X, e.X), Math.Min(start.Y, e.Y), Math.Max(start.X, e.X), Math.Max(start.Y, e.Y));
                    if (rect.Width > 3 && rect.Height > 3) VisibleExtent = ScreenToMapRect(rect);
                    else
                    {
                        _Center = ScreenToMap(e.Location);
                        Zoom = _Zoom * 2;
                    }
                }
            }
            base.OnMouseUp(e);
        }

        #endregion
    }
}
