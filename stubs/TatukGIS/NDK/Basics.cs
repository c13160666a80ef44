// Stand-in for the TatukGIS DK.NET library: points, extents, lines, enums and event types of the kernel.
using System;

namespace TatukGIS.NDK
{
    public class TGIS_Point
    {
        public TGIS_Point() { }

        public TGIS_Point(double x, double y) { X = x; Y = y; }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public class TGIS_Extent
    {
        public TGIS_Extent() { }

        public TGIS_Extent(double xmin, double ymin, double xmax, double ymax)
        {
            XMin = xmin; YMin = ymin; XMax = xmax; YMax = ymax;
        }

        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }

        internal static TGIS_Extent Empty => new TGIS_Extent(double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue);

        internal bool IsEmpty => XMin > XMax || YMin > YMax;

        internal TGIS_Extent Copy() => new TGIS_Extent(XMin, YMin, XMax, YMax);
    }

    public class TGIS_Line
    {
        public TGIS_Point A { get; set; }
        public TGIS_Point B { get; set; }
    }

    [Flags]
    public enum TGIS_ShapeType
    {
        Unknown = 0,
        Point = 4,
        MultiPoint = 8,
        Arc = 16,
        Polygon = 32
    }

    public enum TGIS_FieldType { String, Number, Float, Boolean, Date }

    public enum TGIS_BrushStyle { Solid = 0, Clear = 1, Horizontal = 2, Vertical = 3, ForwardDiagonal = 4, BackwardDiagonal = 5, Cross = 6, DiagCross = 7 }

    public enum TGIS_PenStyle { Solid = 0, Dash = 1, Dot = 2, DashDot = 3, DashDotDot = 4, Clear = 5, InsideFrame = 6 }

    public enum TGIS_MarkerStyle { Box = 0, Circle = 1, Cross = 2, DiagCross = 3, TriangleUp = 4, TriangleDown = 5, TriangleLeft = 6, TriangleRight = 7 }

    /// <summary>Where a label sits around its anchor; Flow runs it along a line, MiddleEnd puts it beside a line's last point.</summary>
    [Flags]
    public enum TGIS_LabelPositions
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 8,
        MiddleCenter = 16,
        MiddleRight = 32,
        BottomLeft = 64,
        BottomCenter = 128,
        BottomRight = 256,
        Flow = 512,
        MiddleEnd = 1024
    }

    public enum TGIS_LabelAlignment { Single = 0, LeftJustify = 1, Center = 2, RightJustify = 3, Follow = 4 }

    public enum TGIS_Lock { Extent }

    public enum TGIS_InsideType { Partial }

    public enum TGIS_ViewerMode { Select, Drag, Zoom, ZoomEx }

    public enum TGIS_Device { Window, GDI, Gdi, WINGDI }

    public enum TGIS_MultiUser { Default, Single, SINGLE, Disabled, None }

    public class TGIS_BaseObjectDisposable : IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, whereas the library's objects release their resources
        /// here.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class TGIS_LayerEventArgs : EventArgs { }

    public delegate void TGIS_LayerEvent(object _sender, TGIS_LayerEventArgs _e);

    public class TGIS_ShapeEventArgs : EventArgs { }

    public delegate void TGIS_ShapeEvent(object _sender, TGIS_ShapeEventArgs _e);

    public class TGIS_ShapeFieldChangeEventArgs : TGIS_ShapeEventArgs { }

    public delegate void TGIS_ShapeFieldChangeEvent(object _sender, TGIS_ShapeFieldChangeEventArgs _e);
}
