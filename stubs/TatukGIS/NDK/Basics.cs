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
        Point = 1,
        MultiPoint = 2,
        Arc = 4,
        Polygon = 8
    }

    public enum TGIS_FieldType { String, Number, Float, Boolean, Date }

    public enum TGIS_BrushStyle { Solid, Clear, DiagCross }

    public enum TGIS_PenStyle { Solid, Dot, DashDot, Clear }

    public enum TGIS_MarkerStyle { Circle, Cross, DiagCross }

    public enum TGIS_LabelPositions { Flow, MiddleLeft, MiddleEnd, MiddleRight, BottomCenter }

    public enum TGIS_LabelAlignment { Follow, Center, LeftJustify }

    public enum TGIS_Lock { Extent }

    public enum TGIS_InsideType { Partial }

    public enum TGIS_ViewerMode { Select, Drag, Zoom, ZoomEx }

    public enum TGIS_Device { Window, GDI, Gdi, WINGDI }

    public enum TGIS_MultiUser { Default, Single, SINGLE, Disabled, None }

    public class TGIS_BaseObjectDisposable : IDisposable
    {
        public virtual void Dispose() { }
    }

    public class TGIS_LayerEventArgs : EventArgs { }

    public delegate void TGIS_LayerEvent(object _sender, TGIS_LayerEventArgs _e);

    public class TGIS_ShapeEventArgs : EventArgs { }

    public delegate void TGIS_ShapeEvent(object _sender, TGIS_ShapeEventArgs _e);

    public class TGIS_ShapeFieldChangeEventArgs : TGIS_ShapeEventArgs { }

    public delegate void TGIS_ShapeFieldChangeEvent(object _sender, TGIS_ShapeFieldChangeEventArgs _e);
}
