// Stand-in for the TatukGIS DK.NET library: the drawing canvas, the printer description and print events.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TatukGIS.NDK
{
    public class TGIS_Pen
    {
        public Color Color { get; set; } = Color.Black;
        public TGIS_PenStyle Style { get; set; }
        public int Width { get; set; } = 1;
    }

    public class TGIS_Brush
    {
        public Color Color { get; set; } = Color.White;
        public TGIS_BrushStyle Style { get; set; }
    }

    public class TGIS_Font
    {
        public string Name { get; set; } = "Arial";
        public int Size { get; set; } = 10;
        public FontStyle Style { get; set; }
        public Color Color { get; set; } = Color.Black;

        public void Assign(Font font)
        {
            if (font == null) return;
            Name = font.Name;
            Size = (int)Math.Round(font.SizeInPoints);
            Style = font.Style;
        }

        internal Font ToFont() => new Font(Name, Math.Max(1, Size), Style, GraphicsUnit.Point);
    }

    /// <summary>A GDI+ canvas with the pen, brush and font state of the kernel's drawing calls.</summary>
    public class TGIS_GDI
    {
        private Graphics _Graphics;

        internal TGIS_GDI() { }

        internal TGIS_GDI(Graphics graphics) { _Graphics = graphics; }

        public TGIS_Pen Pen { get; } = new TGIS_Pen();
        public TGIS_Brush Brush { get; } = new TGIS_Brush();
        public TGIS_Font Font { get; } = new TGIS_Font();

        internal Graphics Graphics => _Graphics;

        public bool AssignCanvas(Graphics graphics, Rectangle bounds)
        {
            if (_Graphics != null) return false;
            _Graphics = graphics;
            return true;
        }

        public void ReleaseCanvas(bool assigned)
        {
            if (assigned) _Graphics = null;
        }

        public void DrawRectangleFrame(int x1, int y1, int x2, int y2)
        {
            using (var pen = MakePen(Pen.Color, Pen.Width, Pen.Style))
                _Graphics?.DrawRectangle(pen, Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
        }

        public void FillRect(Rectangle rect)
        {
            if (Brush.Style == TGIS_BrushStyle.Clear) return;
            using (var brush = MakeBrush(Brush.Color, Brush.Style)) _Graphics?.FillRectangle(brush, rect);
        }

        public void FrameRect(Rectangle rect)
        {
            using (var pen = new Pen(Brush.Color)) _Graphics?.DrawRectangle(pen, rect);
        }

        public int TextHeight(string text)
        {
            using (var font = Font.ToFont()) return _Graphics == null ? font.Height : (int)Math.Ceiling(_Graphics.MeasureString(text ?? string.Empty, font).Height);
        }

        public void TextOut(int x, int y, string text)
        {
            using (var font = Font.ToFont())
            using (var brush = new SolidBrush(Font.Color))
                _Graphics?.DrawString(text ?? string.Empty, font, brush, x, y);
        }

        internal static Pen MakePen(Color color, float width, TGIS_PenStyle style)
        {
            var pen = new Pen(color, Math.Max(1f, width));
            switch (style)
            {
                case TGIS_PenStyle.Dash: pen.DashStyle = DashStyle.Dash; break;
                case TGIS_PenStyle.Dot: pen.DashStyle = DashStyle.Dot; break;
                case TGIS_PenStyle.DashDot: pen.DashStyle = DashStyle.DashDot; break;
                case TGIS_PenStyle.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
                case TGIS_PenStyle.InsideFrame: pen.Alignment = PenAlignment.Inset; break;
            }
            return pen;
        }

        internal static Brush MakeBrush(Color color, TGIS_BrushStyle style)
        {
            switch (style)
            {
                case TGIS_BrushStyle.Horizontal: return new HatchBrush(HatchStyle.Horizontal, color, Color.Transparent);
                case TGIS_BrushStyle.Vertical: return new HatchBrush(HatchStyle.Vertical, color, Color.Transparent);
                case TGIS_BrushStyle.ForwardDiagonal: return new HatchBrush(HatchStyle.ForwardDiagonal, color, Color.Transparent);
                case TGIS_BrushStyle.BackwardDiagonal: return new HatchBrush(HatchStyle.BackwardDiagonal, color, Color.Transparent);
                case TGIS_BrushStyle.Cross: return new HatchBrush(HatchStyle.Cross, color, Color.Transparent);
                case TGIS_BrushStyle.DiagCross: return new HatchBrush(HatchStyle.DiagonalCross, color, Color.Transparent);
                default: return new SolidBrush(color);
            }
        }
    }

    public class TGIS_Printer
    {
        internal TGIS_Printer(Rectangle printArea, int dpiX, int pageWidth, int pageHeight)
        {
            PrintArea = printArea; DpiX = dpiX; PageWidth = pageWidth; PageHeight = pageHeight;
        }

        public Rectangle PrintArea { get; }
        public int DpiX { get; }
        public int PageWidth { get; }
        public int PageHeight { get; }

        /// <summary>Twips (1/1440 inch) to printer pixels across.</summary>
        public int TwipsToX(int twips) => (int)Math.Round(twips * DpiX / 1440.0);
    }

    public class TGIS_PrintPageEventArgs : EventArgs
    {
        internal TGIS_PrintPageEventArgs(TGIS_GDI canvas, TGIS_Printer printer) { Canvas = canvas; Printer = printer; }

        public TGIS_GDI Canvas { get; }
        public TGIS_Printer Printer { get; }
        public bool LastPage { get; set; } = true;
    }

    public delegate void TGIS_PrintPageEvent(object _sender, TGIS_PrintPageEventArgs _e);
}
