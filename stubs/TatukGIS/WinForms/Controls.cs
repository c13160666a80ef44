// Stand-in for the TatukGIS DK.NET WinForms controls: the map painter, and the legend, scale bar and print preview
// controls, drawn plainly with GDI+.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace TatukGIS.NDK.WinForms
{
    /// <summary>Draws the vector layers of a viewer (bottom first) onto a Graphics.</summary>
    internal class MapPainter
    {
        private readonly TGIS_ViewerWnd _Viewer;
        private readonly Graphics _Graphics;
        private readonly TGIS_Extent _Extent;
        private readonly Func<TGIS_Point, Point> _ToScreen;
        private readonly float _PixelScale;

        internal MapPainter(TGIS_ViewerWnd viewer, Graphics graphics, TGIS_Extent extent, Func<TGIS_Point, Point> toScreen, float pixelScale)
        {
            _Viewer = viewer; _Graphics = graphics; _Extent = extent; _ToScreen = toScreen; _PixelScale = pixelScale;
        }

        /// <summary>Sizes below zero are pixels, above zero twips.</summary>
        private float Pixels(int size) => (size < 0 ? -size : size / 15f) * _PixelScale;

        internal void Paint()
        {
            double scale = _Viewer.ScaleAsFloat;
            foreach (var layer in _Viewer.Items.OfType<TGIS_LayerVector>().ToList())
            {
                if (!layer.ParamsList[0].Visible) continue;
                foreach (var shape in layer.Loop(_Extent))
                {
                    if (shape.IsHidden) continue;
                    var section = shape.HasOwnParams ? shape.Params : layer.ParamsFor(shape);
                    if (!section.Visible || !section.InScale(scale)) continue;
                    Draw(shape, section);
                }
            }
        }

        private void Draw(TGIS_Shape shape, TGIS_ParamsSectionVector section)
        {
            bool selected = shape.IsSelected;
            Color selection = _Viewer.SelectionColor;
            switch (shape.ShapeType)
            {
                case TGIS_ShapeType.Point:
                case TGIS_ShapeType.MultiPoint:
                    var marker = section.Marker;
                    float size = Math.Max(3, Pixels(marker.Size));
                    foreach (var p in shape.Parts.SelectMany(part => part)) DrawMarker(_ToScreen(p), size, marker, selected ? selection : marker.Color);
                    break;
                case TGIS_ShapeType.Arc:
                    var line = section.Line;
                    if (line.Style == TGIS_PenStyle.Clear && !selected) break;
                    using (var pen = TGIS_GDI.MakePen(selected ? selection : line.Color, selected ? Math.Max(_Viewer.SelectionWidth, Pixels(line.Width)) : Pixels(line.Width), line.Style))
                    {
                        foreach (var part in shape.Parts.Where(p => p.Count > 1)) _Graphics.DrawLines(pen, part.Select(_ToScreen).ToArray());
                    }
                    break;
                case TGIS_ShapeType.Polygon:
                    var area = section.Area;
                    var path = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate);
                    foreach (var part in shape.Parts.Where(p => p.Count > 2)) path.AddPolygon(part.Select(_ToScreen).ToArray());
                    if (area.Pattern != TGIS_BrushStyle.Clear && !(selected && _Viewer.SelectionOutlineOnly))
                    {
                        using (var brush = TGIS_GDI.MakeBrush(selected ? selection : area.Color, area.Pattern)) _Graphics.FillPath(brush, path);
                    }
                    if (area.OutlineStyle != TGIS_PenStyle.Clear || selected)
                    {
                        using (var pen = TGIS_GDI.MakePen(selected ? selection : area.OutlineColor, Pixels(area.OutlineWidth), area.OutlineStyle)) _Graphics.DrawPath(pen, path);
                    }
                    path.Dispose();
                    break;
            }
            DrawLabel(shape, section.Labels);
        }

        private void DrawMarker(Point at, float size, TGIS_ParamsMarker marker, Color color)
        {
            var rect = new RectangleF(at.X - size / 2, at.Y - size / 2, size, size);
            using (var pen = TGIS_GDI.MakePen(color, Math.Max(1, Pixels(marker.OutlineWidth)), marker.OutlineStyle))
            {
                if (marker.Symbol is TGIS_SymbolFont symbol)
                {
                    using (var font = new Font(symbol.FontName, size, GraphicsUnit.Pixel))
                    using (var brush = new SolidBrush(color))
                        _Graphics.DrawString(symbol.Character.ToString(), font, brush, rect.Location);
                    return;
                }
                switch (marker.Style)
                {
                    case TGIS_MarkerStyle.Cross:
                        _Graphics.DrawLine(pen, rect.Left, at.Y, rect.Right, at.Y);
                        _Graphics.DrawLine(pen, at.X, rect.Top, at.X, rect.Bottom);
                        break;
                    case TGIS_MarkerStyle.DiagCross:
                        _Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
                        _Graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Top);
                        break;
                    default:
                        var outline = new System.Drawing.Drawing2D.GraphicsPath();
                        switch (marker.Style)
                        {
                            case TGIS_MarkerStyle.Box: outline.AddRectangle(rect); break;
                            case TGIS_MarkerStyle.TriangleUp: outline.AddPolygon(new[] { new PointF(at.X, rect.Top), new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) }); break;
                            case TGIS_MarkerStyle.TriangleDown: outline.AddPolygon(new[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), new PointF(at.X, rect.Bottom) }); break;
                            case TGIS_MarkerStyle.TriangleLeft: outline.AddPolygon(new[] { new PointF(rect.Left, at.Y), new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom) }); break;
                            case TGIS_MarkerStyle.TriangleRight: outline.AddPolygon(new[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, at.Y), new PointF(rect.Left, rect.Bottom) }); break;
                            default: outline.AddEllipse(rect); break;
                        }
                        if (marker.Pattern != TGIS_BrushStyle.Clear)
                        {
                            using (var brush = TGIS_GDI.MakeBrush(color, marker.Pattern)) _Graphics.FillPath(brush, outline);
                        }
                        if (marker.OutlineStyle != TGIS_PenStyle.Clear)
                        {
                            using (var outlinePen = TGIS_GDI.MakePen(marker.OutlineColor, Pixels(marker.OutlineWidth), marker.OutlineStyle)) _Graphics.DrawPath(outlinePen, outline);
                        }
                        outline.Dispose();
                        break;
                }
            }
        }

        private static readonly TGIS_LabelPositions[] PositionOrder =
        {
            TGIS_LabelPositions.MiddleRight, TGIS_LabelPositions.TopRight, TGIS_LabelPositions.BottomRight, TGIS_LabelPositions.TopCenter,
            TGIS_LabelPositions.BottomCenter, TGIS_LabelPositions.MiddleCenter, TGIS_LabelPositions.MiddleLeft, TGIS_LabelPositions.TopLeft,
            TGIS_LabelPositions.BottomLeft
        };

        /// <summary>Draws the label beside its anchor at the first allowed position; along a line for Flow/Follow, beside the last point for MiddleEnd.</summary>
        private void DrawLabel(TGIS_Shape shape, TGIS_ParamsLabel labels)
        {
            if (!labels.Visible) return;
            string text = !string.IsNullOrEmpty(labels.Value) ? labels.Value
                : !string.IsNullOrEmpty(labels.Field) ? Convert.ToString(shape.GetField(labels.Field), CultureInfo.InvariantCulture) : null;
            if (string.IsNullOrEmpty(text)) return;
            var arc = shape as TGIS_ShapeArc;
            var position = labels.Position;
            TGIS_Point anchor;
            if (arc != null && position.HasFlag(TGIS_LabelPositions.MiddleEnd))
            {
                var last = arc.Parts.LastOrDefault(p => p.Count > 0);
                anchor = last?[last.Count - 1];
                position = TGIS_LabelPositions.MiddleRight;
            }
            else anchor = arc != null ? arc.GetPointOnLine(arc.Length() / 2, 0) : shape.Centroid();
            if (anchor == null) return;
            var at = _ToScreen(anchor);
            using var format = new StringFormat
            {
                Alignment = labels.Alignment == TGIS_LabelAlignment.LeftJustify ? StringAlignment.Near
                    : labels.Alignment == TGIS_LabelAlignment.RightJustify ? StringAlignment.Far : StringAlignment.Center
            };
            if (labels.Alignment == TGIS_LabelAlignment.Single) text = text.Replace("\r", string.Empty).Replace('\n', ' ');
            var size = _Graphics.MeasureString(text, labels.Font, PointF.Empty, format);
            using (var brush = new SolidBrush(labels.FontColor))
            {
                if (arc != null && (position.HasFlag(TGIS_LabelPositions.Flow) || labels.Alignment == TGIS_LabelAlignment.Follow))
                {
                    var ahead = arc.GetPointOnLine(Math.Min(arc.Length(), arc.Length() / 2 + Math.Max(1e-9, arc.Length() / 100)), 0);
                    var to = ahead == null ? at : _ToScreen(ahead);
                    double angle = Math.Atan2(to.Y - at.Y, to.X - at.X) * 180 / Math.PI;
                    if (angle > 90) angle -= 180;
                    else if (angle < -90) angle += 180;
                    var state = _Graphics.Save();
                    _Graphics.TranslateTransform(at.X, at.Y);
                    _Graphics.RotateTransform((float)angle);
                    _Graphics.DrawString(text, labels.Font, brush, new RectangleF(-size.Width / 2, -size.Height - 2, size.Width, size.Height), format);
                    _Graphics.Restore(state);
                    return;
                }
                var chosen = PositionOrder.FirstOrDefault(p => position.HasFlag(p));
                if (chosen == 0) chosen = TGIS_LabelPositions.MiddleRight;
                const float gap = 4;
                float x = (chosen & (TGIS_LabelPositions.TopLeft | TGIS_LabelPositions.MiddleLeft | TGIS_LabelPositions.BottomLeft)) != 0 ? at.X - gap - size.Width
                    : (chosen & (TGIS_LabelPositions.TopRight | TGIS_LabelPositions.MiddleRight | TGIS_LabelPositions.BottomRight)) != 0 ? at.X + gap
                    : at.X - size.Width / 2;
                float y = (chosen & (TGIS_LabelPositions.TopLeft | TGIS_LabelPositions.TopCenter | TGIS_LabelPositions.TopRight)) != 0 ? at.Y - gap - size.Height
                    : (chosen & (TGIS_LabelPositions.BottomLeft | TGIS_LabelPositions.BottomCenter | TGIS_LabelPositions.BottomRight)) != 0 ? at.Y + gap
                    : at.Y - size.Height / 2;
                _Graphics.DrawString(text, labels.Font, brush, new RectangleF(x, y, size.Width, size.Height), format);
            }
        }
    }

    public enum TGIS_ControlLegendMode { Legend }

    [Flags]
    public enum TGIS_ControlLegendOptions
    {
        ShowVisibilityColumn = 1,
        ShowLegendColumn = 2,
        ShowLayerNameColumn = 4,
        ShowValueColumn = 8,
        ShowHintColumn = 16,
        ShowOutlineColumn = 32,
        EnableLayerSelection = 64
    }

    public class TGIS_ControlLegendDialogOptions
    {
        public int VectorWizardUniqueLimit { get; set; }
        public int VectorWizardUniqueSearchLimit { get; set; }
    }

    /// <summary>Lists the viewer's layers (top first) with a colour swatch; a click makes a layer active.</summary>
    public class TGIS_ControlLegend : UserControl
    {
        private const int RowHeight = 20;
        private TGIS_ViewerWnd _Viewer;

        public TGIS_ViewerWnd GIS_Viewer
        {
            get { return _Viewer; }
            set
            {
                if (_Viewer != null) _Viewer.Paint -= ViewerPainted;
                _Viewer = value;
                if (_Viewer != null) _Viewer.Paint += ViewerPainted;
                Invalidate();
            }
        }

        public TGIS_LayerAbstract GIS_Layer { get; set; }
        public object GIS_Group { get; set; }
        public TGIS_ControlLegendMode Mode { get; set; }
        /// <summary>
        /// Only stored: every row always shows a swatch and the layer name, unlike TatukGIS, where
        /// these flags choose which columns the legend shows.
        /// </summary>
        public TGIS_ControlLegendOptions Options { get; set; }
        public TGIS_ControlLegendDialogOptions DialogOptions { get; set; } = new TGIS_ControlLegendDialogOptions();
        public Color ColorSelected { get; set; } = SystemColors.Highlight;
        public Color ColorSelectedFrame { get; set; } = SystemColors.HighlightText;
        public Font FontTitle { get; set; } = new Font("Arial", 9, FontStyle.Bold);
        public Font FontSubtitle { get; set; } = new Font("Arial", 8);
        public Color FontTitleColor { get; set; } = Color.Black;
        public Color FontSubtitleColor { get; set; } = Color.Black;
        public bool FreeThread { get; set; }
        public bool ReverseOrder { get; set; }
        public int Spacing { get; set; } = 2;

        public event TGIS_LayerEvent LayerActiveChange;

        private void ViewerPainted(object sender, PaintEventArgs e) => Invalidate();

        private TGIS_LayerAbstract[] Layers()
        {
            if (_Viewer == null) return new TGIS_LayerAbstract[0];
            var layers = _Viewer.Items.Where(l => !(l is TGIS_LayerVector v && v.HideFromLegend));
            return (ReverseOrder ? layers : layers.Reverse()).ToArray();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var layers = Layers();
            for (int i = 0; i < layers.Length; i++)
            {
                var row = new Rectangle(0, i * (RowHeight + Spacing), Width, RowHeight);
                if (layers[i] == GIS_Layer)
                {
                    using (var brush = new SolidBrush(ColorSelected)) e.Graphics.FillRectangle(brush, row);
                }
                DrawRow(e.Graphics, layers[i], row, FontTitle, FontTitleColor);
            }
        }

        private static void DrawRow(Graphics g, TGIS_LayerAbstract layer, Rectangle row, Font font, Color color)
        {
            var swatch = new Rectangle(row.Left + 4, row.Top + 4, row.Height - 8, row.Height - 8);
            if (layer is TGIS_LayerVector vector)
            {
                var p = vector.ParamsList[0];
                var type = vector.SupportedShapes;
                Color fill = type.HasFlag(TGIS_ShapeType.Polygon) ? p.Area.Color : type.HasFlag(TGIS_ShapeType.Arc) ? p.Line.Color : p.Marker.Color;
                using (var brush = new SolidBrush(fill)) g.FillRectangle(brush, swatch);
                g.DrawRectangle(Pens.Black, swatch);
            }
            using (var brush = new SolidBrush(color))
                g.DrawString(layer.Name ?? string.Empty, font, brush, swatch.Right + 6, row.Top + (row.Height - font.Height) / 2f);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var layers = Layers();
            int index = e.Y / (RowHeight + Spacing);
            if (index < 0 || index >= layers.Length) return;
            GIS_Layer = layers[index];
            Invalidate();
            LayerActiveChange?.Invoke(this, new TGIS_LayerEventArgs());
        }

        /// <summary>Draws the legend rows into a rectangle of a canvas.</summary>
        public void PrintRect(TGIS_GDI canvas, Rectangle rect, double scale)
        {
            var g = canvas.Graphics;
            int rowHeight = Math.Max(RowHeight, (int)(RowHeight * g.DpiY / 96));
            var layers = Layers();
            var state = g.Save();
            g.SetClip(rect);
            for (int i = 0; i < layers.Length; i++)
                DrawRow(g, layers[i], new Rectangle(rect.Left, rect.Top + i * rowHeight, rect.Width, rowHeight), FontSubtitle, FontSubtitleColor);
            g.Restore(state);
        }
    }

    /// <summary>A scale bar of a round length in the chosen units.</summary>
    public class TGIS_ControlScale : UserControl
    {
        private TGIS_ViewerWnd _Viewer;

        public TGIS_ViewerWnd GIS_Viewer
        {
            get { return _Viewer; }
            set
            {
                if (_Viewer != null) _Viewer.VisibleExtentChange -= ViewerChanged;
                _Viewer = value;
                if (_Viewer != null) _Viewer.VisibleExtentChange += ViewerChanged;
                Invalidate();
            }
        }

        public TGIS_CSUnits Units { get; set; } = TGIS_Utils.CSUnitsList.ByEPSG(9001);
        public int UnitsEPSG { set { Units = TGIS_Utils.CSUnitsList.ByEPSG(value) ?? Units; } }
        public Color DividerColor1 { get; set; } = Color.Black;
        public Color DividerColor2 { get; set; } = Color.White;
        public Color TextColor { get; set; } = Color.Black;
        /// <summary>
        /// Only stored: the control background is always painted, unlike TatukGIS, where this
        /// leaves the scale bar's background transparent.
        /// </summary>
        public bool Transparent { get; set; }
        public bool FreeThread { get; set; }

        private void ViewerChanged(object sender, EventArgs e) => Invalidate();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_Viewer != null) DrawBar(e.Graphics, ClientRectangle, _Viewer.Zoom);
        }

        public void PrintRect(TGIS_GDI canvas, Rectangle rect, double scale) => DrawBar(canvas.Graphics, rect, scale);

        /// <summary>Draws a bar of a round length (1, 2 or 5 times a power of ten) at most 3/4 of the width; <paramref name="pixelsPerMapUnit"/> is the drawing zoom, map units taken as meters.</summary>
        private void DrawBar(Graphics g, Rectangle rect, double pixelsPerMapUnit)
        {
            if (pixelsPerMapUnit <= 0 || rect.Width < 10 || Units == null) return;
            double unitPixels = Units.ToBase(1) * pixelsPerMapUnit;
            double maxUnits = rect.Width * 0.75 / unitPixels;
            double power = Math.Pow(10, Math.Floor(Math.Log10(maxUnits)));
            double length = new[] { 5, 2, 1 }.Select(m => m * power).First(v => v <= maxUnits || v == power);
            int barWidth = (int)Math.Round(length * unitPixels);
            int barHeight = Math.Max(4, rect.Height / 4);
            var bar = new Rectangle(rect.Left + (rect.Width - barWidth) / 2, rect.Top + rect.Height / 2, barWidth, barHeight);
            using (var dark = new SolidBrush(DividerColor1))
            using (var light = new SolidBrush(DividerColor2))
            {
                for (int i = 0; i < 4; i++)
                    g.FillRectangle(i % 2 == 0 ? dark : light, bar.Left + i * barWidth / 4, bar.Top, barWidth / 4, barHeight);
            }
            g.DrawRectangle(Pens.Black, bar);
            using (var brush = new SolidBrush(TextColor))
                g.DrawString(length.ToString("0.###", CultureInfo.InvariantCulture) + " " + Units, Font, brush, bar.Left, bar.Top - Font.Height - 2);
        }
    }

    /// <summary>Shows the pages a print document gets from the viewer's printing.</summary>
    public class TGIS_ControlPrintPreview : UserControl
    {
        private readonly PrintPreviewControl _Preview = new PrintPreviewControl { Dock = DockStyle.Fill };
        private PrintDocument _Document;
        private PrintPageEventHandler _Handler;

        public TGIS_ControlPrintPreview() { Controls.Add(_Preview); }

        public TGIS_ViewerWnd GIS_Viewer { get; set; }

        public void Preview(PrintDocument document, int page)
        {
            if (_Document != null && _Handler != null) _Document.PrintPage -= _Handler;
            _Document = document;
            _Handler = GIS_Viewer == null ? null : new PrintPageEventHandler(GIS_Viewer.DrawPage);
            if (_Handler != null) document.PrintPage += _Handler;
            _Preview.Document = document;
            _Preview.StartPage = Math.Max(0, page - 1);
            _Preview.InvalidatePreview();
        }
    }
}
