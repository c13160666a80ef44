// Stand-in for the TatukGIS DK.NET library: the viewer interface, its layer list and editor, and the utility functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace TatukGIS.NDK
{
    /// <summary>What layers and tools see of a map viewer.</summary>
    public interface TGIS_Viewer
    {
        TGIS_LayerList Items { get; }
        TGIS_CSCoordinateSystem CS { get; }
        TGIS_Extent Extent { get; }
        TGIS_Extent VisibleExtent { get; set; }
        TGIS_Point Center { get; set; }
        double Zoom { get; }
        double ScaleAsFloat { get; set; }
        string ScaleAsText { get; }
        bool IsLocked { get; }
        bool IsDisposed { get; }
        TGIS_Editor Editor { get; }
        event EventHandler ExtentChange;
        event EventHandler ZoomChange;
        event TGIS_LayerEvent LayerDelete;
        TGIS_LayerAbstract Get(string name);
        void Delete(string name);
        TGIS_Point ScreenToMap(System.Drawing.Point pt);
        void InvalidateExtent(TGIS_Extent extent, bool deep = false);
        void Update();
        void Lock();
        void Unlock();
        void RecalcExtent();
        double FullExtentScale();
    }

    /// <summary>The layers of a viewer, bottom first.</summary>
    public class TGIS_LayerList : IEnumerable<TGIS_LayerAbstract>
    {
        private readonly List<TGIS_LayerAbstract> _Layers = new List<TGIS_LayerAbstract>();
        private readonly Action _Changed;

        internal TGIS_LayerList(Action changed) { _Changed = changed; }

        public int Count => _Layers.Count;

        public TGIS_LayerAbstract this[int index] => _Layers[index];

        public int IndexOf(TGIS_LayerAbstract layer) => _Layers.IndexOf(layer);

        internal void Add(TGIS_LayerAbstract layer) { _Layers.Add(layer); _Changed(); }

        internal void Remove(TGIS_LayerAbstract layer) { _Layers.Remove(layer); _Changed(); }

        internal void MoveLayer(TGIS_LayerAbstract layer, int delta)
        {
            int index = _Layers.IndexOf(layer);
            if (index < 0) return;
            int target = Math.Max(0, Math.Min(_Layers.Count - 1, index + delta));
            _Layers.RemoveAt(index);
            _Layers.Insert(target, layer);
            _Changed();
        }

        public IEnumerator<TGIS_LayerAbstract> GetEnumerator() => _Layers.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Tracks the shape being edited in a viewer.</summary>
    public class TGIS_Editor
    {
        private TGIS_Shape _Shape;

        public bool InEdit => _Shape != null;

        public void EditShape(TGIS_Shape shape, int part) { _Shape = shape; }

        public void EndEdit() { _Shape = null; }

        public void RevertShape()
        {
            if (_Shape?.Layer != null) _Shape.Layer.Revert(_Shape.Uid);
            _Shape = null;
        }
    }

    public static class TGIS_Utils
    {
        public static TGIS_CSUnitsList CSUnitsList { get; } = new TGIS_CSUnitsList();

        public static TGIS_CSProjectedCoordinateSystemList CSProjectedCoordinateSystemList { get; } = new TGIS_CSProjectedCoordinateSystemList();

        public static TGIS_CSGeographicCoordinateSystemList CSGeographicCoordinateSystemList { get; } = new TGIS_CSGeographicCoordinateSystemList();

        public static TGIS_CSUnknownCoordinateSystem CSUnknownCoordinateSystem => new TGIS_CSUnknownCoordinateSystem();

        internal static TGIS_CSCoordinateSystem CSByEPSG(int epsg) =>
            (TGIS_CSCoordinateSystem)CSProjectedCoordinateSystemList.ByEPSG(epsg) ?? new TGIS_CSUnknownCoordinateSystem();

        internal static TGIS_CSCoordinateSystem CSByWKT(string wkt) =>
            (TGIS_CSCoordinateSystem)CSProjectedCoordinateSystemList.ByWKT(wkt) ?? new TGIS_CSUnknownCoordinateSystem();

        public static TGIS_Point GisPoint(double x, double y) => new TGIS_Point(x, y);

        public static System.Drawing.Point Point(int x, int y) => new System.Drawing.Point(x, y);

        public static TGIS_Extent GisExtent(double xmin, double ymin, double xmax, double ymax) =>
            new TGIS_Extent(Math.Min(xmin, xmax), Math.Min(ymin, ymax), Math.Max(xmin, xmax), Math.Max(ymin, ymax));

        public static double GisPoint2Point(TGIS_Point a, TGIS_Point b) => Geo.Dist(a, b);

        public static double GisLineLength(TGIS_Point a, TGIS_Point b) => Geo.Dist(a, b);

        public static TGIS_Extent GisMaxExtent(TGIS_Extent a, TGIS_Extent b) =>
            new TGIS_Extent(Math.Min(a.XMin, b.XMin), Math.Min(a.YMin, b.YMin), Math.Max(a.XMax, b.XMax), Math.Max(a.YMax, b.YMax));

        public static bool GisIsSameExtent(TGIS_Extent a, TGIS_Extent b) =>
            a.XMin == b.XMin && a.YMin == b.YMin && a.XMax == b.XMax && a.YMax == b.YMax;

        public static bool GisIsCommonExtent(TGIS_Extent a, TGIS_Extent b) =>
            a.XMin <= b.XMax && b.XMin <= a.XMax && a.YMin <= b.YMax && b.YMin <= a.YMax;

        /// <summary>Whether <paramref name="inner"/> lies wholly inside <paramref name="outer"/>.</summary>
        public static bool GisIsContainExtent(TGIS_Extent inner, TGIS_Extent outer) =>
            inner.XMin >= outer.XMin && inner.XMax <= outer.XMax && inner.YMin >= outer.YMin && inner.YMax <= outer.YMax;

        public static bool GisIsPointInsideExtent(TGIS_Point ptg, TGIS_Extent extent) =>
            ptg.X >= extent.XMin && ptg.X <= extent.XMax && ptg.Y >= extent.YMin && ptg.Y <= extent.YMax;

        public static bool GisIsPointInsidePolygon(TGIS_Point ptg, TGIS_ShapePolygon polygon) =>
            polygon.GetNumPoints() > 0 && polygon.Geometry.Covers(Geo.Point(ptg));

        /// <summary>Crossing point of two segments; false when they do not cross.</summary>
        public static bool GisGetLinesCrossing(TGIS_Line line1, TGIS_Line line2, ref TGIS_Point ptg)
        {
            var intersector = new NetTopologySuite.Algorithm.RobustLineIntersector();
            intersector.ComputeIntersection(Geo.Coord(line1.A), Geo.Coord(line1.B), Geo.Coord(line2.A), Geo.Coord(line2.B));
            if (!intersector.HasIntersection) return false;
            var c = intersector.GetIntersection(0);
            ptg = new TGIS_Point(c.X, c.Y);
            return true;
        }

        /// <summary>Whether two segments share an end point.</summary>
        public static bool GisIsLinesCommonPoint(TGIS_Line line1, TGIS_Line line2)
        {
            Func<TGIS_Point, TGIS_Point, bool> same = (a, b) => a.X == b.X && a.Y == b.Y;
            return same(line1.A, line2.A) || same(line1.A, line2.B) || same(line1.B, line2.A) || same(line1.B, line2.B);
        }

        /// <summary>The latitude in radians, as the kernel gives it.</summary>
        public static double GisStrToLatitude(string text) => ParseAngle(text, 'S') * Math.PI / 180;

        /// <summary>The longitude in radians, as the kernel gives it.</summary>
        public static double GisStrToLongitude(string text) => ParseAngle(text, 'W') * Math.PI / 180;

        /// <summary>Decimal degrees from "42.5", "42 30 00 N", "42°30'00\"N" or "-83:15:30"; the negative hemisphere letter negates.</summary>
        private static double ParseAngle(string text, char negative)
        {
            if (string.IsNullOrWhiteSpace(text)) throw new FormatException("Empty angle.");
            string s = text.Trim().ToUpperInvariant();
            bool neg = s.StartsWith("-") || s.IndexOf(negative) >= 0;
            var numbers = Regex.Matches(s, @"\d+(\.\d+)?").Cast<Match>().Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToList();
            if (numbers.Count == 0) throw new FormatException("Invalid angle '" + text + "'.");
            double value = numbers[0] + (numbers.Count > 1 ? numbers[1] / 60 : 0) + (numbers.Count > 2 ? numbers[2] / 3600 : 0);
            return neg ? -value : value;
        }

        /// <summary>A layer for a file, by its extension.</summary>
        public static TGIS_LayerAbstract GisCreateLayer(string name, string path)
        {
            TGIS_LayerAbstract layer;
            switch (System.IO.Path.GetExtension(path ?? string.Empty).ToLowerInvariant())
            {
                case ".shp": layer = new TGIS_LayerSHP(); break;
                case ".dxf": layer = new TGIS_LayerDXF(); break;
                case ".mif": layer = new TGIS_LayerMIF(); break;
                case ".tab": layer = new TGIS_LayerTAB(); break;
                case ".kml": layer = new TGIS_LayerKML(); break;
                case ".gml": layer = new TGIS_LayerGML(); break;
                case ".gpx": layer = new TGIS_LayerGPX(); break;
                case ".csv": layer = new TGIS_LayerCSV(); break;
                case ".dgn": layer = new TGIS_LayerDGN(); break;
                case ".e00": layer = new TGIS_LayerE00(); break;
                case ".bmp": layer = new TGIS_LayerBMP(); break;
                case ".jpg": case ".jpeg": layer = new TGIS_LayerJPG(); break;
                case ".png": layer = new TGIS_LayerPNG(); break;
                case ".gif": layer = new TGIS_LayerGIF(); break;
                case ".tif": case ".tiff": layer = new TGIS_LayerTIFF(); break;
                case ".ecw": layer = new TGIS_LayerECW(); break;
                case ".sid": layer = new TGIS_LayerMrSID(); break;
                case ".grd": layer = new TGIS_LayerGRD(); break;
                case ".dem": layer = new TGIS_LayerDEM(); break;
                case ".img": layer = new TGIS_LayerIMG(); break;
                default: return null;
            }
            layer.Name = name;
            layer.Path = path;
            return layer;
        }
    }
}
