// Stand-in for the TatukGIS DK.NET library: shapes (point, multipoint, arc, polygon) with parts, points,
// attribute fields and the geometry the program computes on; the geometry work is done by NetTopologySuite.
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;

namespace TatukGIS.NDK
{
    public abstract class TGIS_Shape
    {
        internal readonly List<List<TGIS_Point>> Parts = new List<List<TGIS_Point>>();
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private TGIS_ParamsSectionVector _Params;
        private bool _IsSelected;
        private int _LockLevel;

        protected TGIS_Shape() { Uid = -1; }

        public int Uid { get; internal set; }

        public TGIS_LayerVector Layer { get; internal set; }

        public abstract TGIS_ShapeType ShapeType { get; }

        public bool IsDeleted { get; internal set; }

        public bool IsNewShape { get; internal set; }

        internal bool IsModified { get; set; }

        internal bool GeometryDirty { get; set; }

        internal readonly HashSet<string> DirtyFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal bool HasOwnParams => _Params != null;

        public bool IsHidden { get; set; }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected == value) return;
                _IsSelected = value;
                Layer?.Viewer?.InvalidateExtent(Extent, false);
            }
        }

        public TGIS_ParamsSectionVector Params
        {
            get
            {
                if (_Params == null)
                {
                    _Params = Layer != null ? Layer.ParamsFor(this).Clone() : new TGIS_ParamsSectionVector();
                }
                return _Params;
            }
        }

        public TGIS_Extent Extent
        {
            get
            {
                var all = Parts.SelectMany(p => p).ToList();
                if (all.Count == 0) return new TGIS_Extent();
                return new TGIS_Extent(all.Min(p => p.X), all.Min(p => p.Y), all.Max(p => p.X), all.Max(p => p.Y));
            }
        }

        #region Parts and points

        public void AddPart()
        {
            Layer?.BeforeChange(this);
            Parts.Add(new List<TGIS_Point>());
            GeometryChanged();
        }

        public void AddPoint(TGIS_Point ptg)
        {
            Layer?.BeforeChange(this);
            if (Parts.Count == 0) Parts.Add(new List<TGIS_Point>());
            Parts[Parts.Count - 1].Add(new TGIS_Point(ptg.X, ptg.Y));
            GeometryChanged();
        }

        public int GetNumParts() => Parts.Count;

        public int GetPartSize(int part) => part >= 0 && part < Parts.Count ? Parts[part].Count : 0;

        public int GetNumPoints() => Parts.Sum(p => p.Count);

        public TGIS_Point GetPoint(int part, int index)
        {
            var p = Parts[part][index];
            return new TGIS_Point(p.X, p.Y);
        }

        public TGIS_Point GetFirstPoint()
        {
            var part = Parts.FirstOrDefault(p => p.Count > 0);
            return part == null ? null : new TGIS_Point(part[0].X, part[0].Y);
        }

        public TGIS_Point GetLastPoint()
        {
            var part = Parts.LastOrDefault(p => p.Count > 0);
            return part == null ? null : new TGIS_Point(part[part.Count - 1].X, part[part.Count - 1].Y);
        }

        public void Reset()
        {
            Layer?.BeforeChange(this);
            Parts.Clear();
            GeometryChanged();
        }

        /// <summary>Moves the shape so that a point lands on <paramref name="ptg"/> (its centre for lines and areas).</summary>
        public void SetPosition(TGIS_Point ptg, TGIS_Shape snap, double prec)
        {
            // The snap shape and the precision are ignored here; TatukGIS can snap the new
            // position to the given shape.
            Layer?.BeforeChange(this);
            if (this is TGIS_ShapePoint)
            {
                Parts.Clear();
                Parts.Add(new List<TGIS_Point> { new TGIS_Point(ptg.X, ptg.Y) });
            }
            else
            {
                var c = Centroid();
                if (c == null) return;
                double dx = ptg.X - c.X, dy = ptg.Y - c.Y;
                foreach (var p in Parts.SelectMany(part => part)) { p.X += dx; p.Y += dy; }
            }
            GeometryChanged();
        }

        #endregion

        #region Fields

        public object GetField(string name)
        {
            if (Values.TryGetValue(name, out var value)) return value;
            if (string.Equals(name, "GIS_UID", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "UID", StringComparison.OrdinalIgnoreCase))
                return Uid;
            return null;
        }

        public object GetFieldEx(string name) => GetField(name);

        public void SetField(string name, object value)
        {
            Layer?.BeforeChange(this);
            var info = Layer?.FieldByName(name);
            string key = info?.Name ?? name;
            Values[key] = TGIS_FieldInfo.Coerce(info, value);
            DirtyFields.Add(key);
            IsModified = true;
            Layer?.RaiseFieldChange();
        }

        public void CopyFields(TGIS_Shape source)
        {
            foreach (var pair in source.Values)
            {
                if (Layer == null || Layer.FieldByName(pair.Key) != null) SetField(pair.Key, pair.Value);
            }
        }

        #endregion

        #region Editing state

        /// <summary>
        /// The level is ignored here, so locks only nest and geometry-change events wait until the
        /// last Unlock. TatukGIS also acts on the level.
        /// </summary>
        public void Lock(TGIS_Lock level) { _LockLevel++; }

        public void Unlock()
        {
            if (_LockLevel > 0) _LockLevel--;
            if (_LockLevel == 0) GeometryChanged();
        }

        /// <summary>
        /// Gives the shape itself in this stub. In TatukGIS the result can be a different, editable
        /// copy, so callers must go on with the returned shape.
        /// </summary>
        public TGIS_Shape MakeEditable() => this;

        public void Delete()
        {
            if (Layer != null) Layer.Delete(Uid);
            else IsDeleted = true;
        }

        public TGIS_Shape CreateCopy()
        {
            var copy = CreateEmpty(ShapeType);
            copy.CopyFrom(this, true);
            if (HasOwnParams) copy._Params = _Params.Clone();
            return copy;
        }

        /// <summary>The shape as a line: an arc is itself; a polygon gives a new arc along its closed rings, with its fields; points give null.</summary>
        public TGIS_Shape AsArc()
        {
            if (this is TGIS_ShapeArc) return this;
            if (!(this is TGIS_ShapePolygon)) return null;
            var arc = new TGIS_ShapeArc();
            arc.CopyFrom(this, true);
            foreach (var ring in arc.Parts.Where(r => r.Count > 1 && (r[0].X != r[r.Count - 1].X || r[0].Y != r[r.Count - 1].Y)))
                ring.Add(new TGIS_Point(ring[0].X, ring[0].Y));
            return arc;
        }

        internal void CopyFrom(TGIS_Shape source, bool withFields)
        {
            Parts.Clear();
            foreach (var part in source.Parts) Parts.Add(part.Select(p => new TGIS_Point(p.X, p.Y)).ToList());
            if (withFields)
            {
                foreach (var pair in source.Values) Values[pair.Key] = pair.Value;
            }
        }

        internal void GeometryChanged()
        {
            IsModified = true;
            GeometryDirty = true;
            if (_LockLevel == 0) Layer?.RaiseGeometryChange(this);
        }

        internal static TGIS_Shape CreateEmpty(TGIS_ShapeType type)
        {
            if (type.HasFlag(TGIS_ShapeType.Polygon)) return new TGIS_ShapePolygon();
            if (type.HasFlag(TGIS_ShapeType.Arc)) return new TGIS_ShapeArc();
            if (type.HasFlag(TGIS_ShapeType.MultiPoint)) return new TGIS_ShapeMultiPoint();
            if (type.HasFlag(TGIS_ShapeType.Point)) return new TGIS_ShapePoint();
            throw new ArgumentException("Unsupported shape type " + type + ".");
        }

        #endregion

        #region Geometry

        public double Length() => Geometry.Length;

        public double Area() => ShapeType == TGIS_ShapeType.Polygon ? Geometry.Area : 0;

        public TGIS_Point Centroid()
        {
            if (GetNumPoints() == 0) return null;
            var c = Geometry.Centroid;
            return c.IsEmpty ? GetFirstPoint() : new TGIS_Point(c.X, c.Y);
        }

        /// <summary>Distance from the point to the shape; a point inside a polygon is at distance 0.</summary>
        public double Distance(TGIS_Point ptg, double prec) => Geometry.Distance(Geo.Point(ptg));

        /// <summary>Distance from the point to one part, with the nearest point of that part in <paramref name="proj"/>.</summary>
        public double Distance2Part(TGIS_Point ptg, double prec, int part, ref TGIS_Point proj)
        {
            if (part < 0 || part >= Parts.Count || Parts[part].Count == 0) return double.NaN;
            var single = CreateEmpty(ShapeType);
            single.Parts.Add(Parts[part]);
            var nearest = NetTopologySuite.Operation.Distance.DistanceOp.NearestPoints(single.OutlineGeometry, Geo.Point(ptg));
            proj = new TGIS_Point(nearest[0].X, nearest[0].Y);
            return single.Geometry.Distance(Geo.Point(ptg));
        }

        public bool Intersect(TGIS_Shape shape) => Geometry.Intersects(shape.Geometry);

        public TGIS_ShapePolygon AsPolygon()
        {
            var polygon = new TGIS_ShapePolygon();
            polygon.CopyFrom(this, true);
            return polygon;
        }

        /// <summary>A copy with points dropped that lie within <paramref name="tolerance"/> of the simplified line (Douglas-Peucker).</summary>
        public TGIS_Shape Simplify(double tolerance, bool preserveTopology)
        {
            var copy = CreateCopy();
            if (GetNumPoints() == 0) return copy;
            var simplified = preserveTopology
                ? NetTopologySuite.Simplify.TopologyPreservingSimplifier.Simplify(Geometry, tolerance)
                : NetTopologySuite.Simplify.DouglasPeuckerSimplifier.Simplify(Geometry, tolerance);
            Geo.FromGeometry(simplified, copy);
            return copy;
        }

        internal Geometry Geometry => Geo.ToGeometry(this);

        /// <summary>Lines of the shape: a polygon's rings, a line's parts.</summary>
        internal Geometry OutlineGeometry => ShapeType == TGIS_ShapeType.Polygon ? Geometry.Boundary : Geometry;

        #endregion
    }

    public class TGIS_ShapePoint : TGIS_Shape
    {
        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.Point;
    }

    public class TGIS_ShapeMultiPoint : TGIS_Shape
    {
        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.MultiPoint;
    }

    public class TGIS_ShapePolygon : TGIS_Shape
    {
        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.Polygon;
    }

    public class TGIS_ShapeArc : TGIS_Shape
    {
        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.Arc;

        /// <summary>All points of all parts, in order, with the running distance from the start.</summary>
        private List<(TGIS_Point Point, double Measure, int Part, int Index)> Walk()
        {
            var list = new List<(TGIS_Point, double, int, int)>();
            double m = 0;
            for (int part = 0; part < Parts.Count; part++)
            {
                for (int i = 0; i < Parts[part].Count; i++)
                {
                    var p = Parts[part][i];
                    if (i > 0)
                    {
                        var q = Parts[part][i - 1];
                        m += Geo.Dist(p, q);
                    }
                    list.Add((p, m, part, i));
                }
            }
            return list;
        }

        /// <summary>The point at <paramref name="distance"/> along the line, moved <paramref name="offset"/> to its left (negative: right).</summary>
        public TGIS_Point GetPointOnLine(double distance, double offset)
        {
            var walk = Walk();
            if (walk.Count == 0) return null;
            if (walk.Count == 1) return new TGIS_Point(walk[0].Point.X, walk[0].Point.Y);
            distance = Math.Max(0, Math.Min(distance, walk[walk.Count - 1].Measure));
            for (int i = 1; i < walk.Count; i++)
            {
                if (walk[i].Part != walk[i - 1].Part) continue;
                if (distance <= walk[i].Measure || i == walk.Count - 1)
                {
                    var a = walk[i - 1].Point;
                    var b = walk[i].Point;
                    double len = walk[i].Measure - walk[i - 1].Measure;
                    double t = len > 0 ? (distance - walk[i - 1].Measure) / len : 0;
                    double x = a.X + (b.X - a.X) * t, y = a.Y + (b.Y - a.Y) * t;
                    if (offset != 0 && len > 0)
                    {
                        x += -(b.Y - a.Y) / len * offset;
                        y += (b.X - a.X) / len * offset;
                    }
                    return new TGIS_Point(x, y);
                }
            }
            return new TGIS_Point(walk[walk.Count - 1].Point.X, walk[walk.Count - 1].Point.Y);
        }

        /// <summary>The piece of the line between two distances from its start (clamped to the line).</summary>
        public TGIS_ShapeArc GetSegment(double from, double to)
        {
            if (from > to) { double t = from; from = to; to = t; }
            var result = new TGIS_ShapeArc();
            var walk = Walk();
            if (walk.Count == 0) return result;
            from = Math.Max(0, from);
            to = Math.Min(to, walk[walk.Count - 1].Measure);
            List<TGIS_Point> current = null;
            for (int i = 1; i < walk.Count; i++)
            {
                if (walk[i].Part != walk[i - 1].Part) { current = null; continue; }
                double m0 = walk[i - 1].Measure, m1 = walk[i].Measure;
                if (m1 < from || m0 > to) continue;
                var a = walk[i - 1].Point;
                var b = walk[i].Point;
                Func<double, TGIS_Point> at = m => m1 > m0 ? new TGIS_Point(a.X + (b.X - a.X) * (m - m0) / (m1 - m0), a.Y + (b.Y - a.Y) * (m - m0) / (m1 - m0)) : new TGIS_Point(a.X, a.Y);
                if (current == null)
                {
                    current = new List<TGIS_Point> { at(Math.Max(from, m0)) };
                    result.Parts.Add(current);
                }
                current.Add(at(Math.Min(to, m1)));
            }
            if (result.Parts.Count == 0)
            {
                var p = GetPointOnLine(from, 0);
                result.Parts.Add(new List<TGIS_Point> { p, new TGIS_Point(p.X, p.Y) });
            }
            foreach (var pair in Values) result.Values[pair.Key] = pair.Value;
            return result;
        }

        /// <summary>Distance along the line to the point's projection on it; returns the part, the segment index and the offset from the line.</summary>
        public double GetDistanceOnLine(TGIS_Point ptg, ref int part, ref int index, ref double offset)
        {
            var walk = Walk();
            double best = double.MaxValue, result = 0;
            for (int i = 1; i < walk.Count; i++)
            {
                if (walk[i].Part != walk[i - 1].Part) continue;
                var seg = new LineSegment(Geo.Coord(walk[i - 1].Point), Geo.Coord(walk[i].Point));
                var proj = seg.ClosestPoint(Geo.Coord(ptg));
                double d = proj.Distance(Geo.Coord(ptg));
                if (d < best)
                {
                    best = d;
                    result = walk[i - 1].Measure + proj.Distance(seg.P0);
                    part = walk[i].Part;
                    index = walk[i - 1].Index;
                    offset = d;
                }
            }
            return result;
        }

        /// <summary>
        /// The inside type is ignored here, so any touch or overlap with the extent counts.
        /// TatukGIS tests by the type given, such as full containment.
        /// </summary>
        public bool IsInsideExtent(TGIS_Extent extent, TGIS_InsideType insideType) =>
            GetNumPoints() > 0 && Geometry.Intersects(Geo.Rectangle(extent));

        /// <summary>Reverses the point order of one part (or of all parts when <paramref name="part"/> is out of range).</summary>
        public void ChangeWinding(int part)
        {
            Layer?.BeforeChange(this);
            if (part >= 0 && part < Parts.Count) Parts[part].Reverse();
            else foreach (var p in Parts) p.Reverse();
            GeometryChanged();
        }

        /// <summary>A copy with the points in reverse order.</summary>
        public TGIS_Shape Reverse(bool wholeShape)
        {
            var copy = (TGIS_ShapeArc)CreateCopy();
            copy.Parts.Reverse();
            foreach (var p in copy.Parts) p.Reverse();
            return copy;
        }

        /// <summary>This line and <paramref name="other"/> joined end to end where they touch.</summary>
        public TGIS_ShapeArc Join(TGIS_ShapeArc other) => Merge(other);

        public TGIS_Shape Union(TGIS_ShapeArc other, bool strict) => Merge(other);

        private TGIS_ShapeArc Merge(TGIS_ShapeArc other)
        {
            var merger = new LineMerger();
            merger.Add(Geometry);
            merger.Add(other.Geometry);
            var result = new TGIS_ShapeArc();
            foreach (LineString line in merger.GetMergedLineStrings())
            {
                result.Parts.Add(line.Coordinates.Select(c => new TGIS_Point(c.X, c.Y)).ToList());
            }
            foreach (var pair in Values) result.Values[pair.Key] = pair.Value;
            return result;
        }

    }

    /// <summary>Conversions between shapes and NetTopologySuite geometries.</summary>
    internal static class Geo
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory();

        internal static Coordinate Coord(TGIS_Point p) => new Coordinate(p.X, p.Y);

        internal static Point Point(TGIS_Point p) => Factory.CreatePoint(Coord(p));

        internal static double Dist(TGIS_Point a, TGIS_Point b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

        internal static Geometry Rectangle(TGIS_Extent e) =>
            Factory.ToGeometry(new Envelope(e.XMin, e.XMax, e.YMin, e.YMax));

        internal static Geometry ToGeometry(TGIS_Shape shape)
        {
            var parts = shape.Parts.Where(p => p.Count > 0).Select(p => p.Select(Coord).ToArray()).ToList();
            switch (shape.ShapeType)
            {
                case TGIS_ShapeType.Point:
                    return parts.Count == 0 ? (Geometry)Factory.CreatePoint() : Factory.CreatePoint(parts[0][0]);
                case TGIS_ShapeType.MultiPoint:
                    return Factory.CreateMultiPointFromCoords(parts.SelectMany(p => p).ToArray());
                case TGIS_ShapeType.Arc:
                    var lines = parts.Select(p => Factory.CreateLineString(p.Length == 1 ? new[] { p[0], p[0] } : p)).ToArray();
                    return lines.Length == 1 ? (Geometry)lines[0] : Factory.CreateMultiLineString(lines);
                default:
                    return ToPolygonal(parts);
            }
        }

        /// <summary>Rings become polygons; a ring inside an earlier polygon's shell is a hole of it.</summary>
        private static Geometry ToPolygonal(List<Coordinate[]> parts)
        {
            var shells = new List<(LinearRing Shell, List<LinearRing> Holes)>();
            foreach (var part in parts)
            {
                var coords = part.ToList();
                if (!coords[0].Equals2D(coords[coords.Count - 1])) coords.Add(coords[0].Copy());
                while (coords.Count < 4) coords.Add(coords[0].Copy());
                var ring = Factory.CreateLinearRing(coords.ToArray());
                var owner = shells.FirstOrDefault(s => NetTopologySuite.Algorithm.PointLocation.IsInRing(coords[0], s.Shell.Coordinates));
                if (owner.Shell != null) owner.Holes.Add(ring);
                else shells.Add((ring, new List<LinearRing>()));
            }
            var polygons = shells.Select(s => Factory.CreatePolygon(s.Shell, s.Holes.ToArray())).ToArray();
            return polygons.Length == 1 ? (Geometry)polygons[0] : Factory.CreateMultiPolygon(polygons);
        }

        /// <summary>Fills a shape's parts from a geometry (polygon rings, line parts or points).</summary>
        internal static void FromGeometry(Geometry geometry, TGIS_Shape shape)
        {
            shape.Parts.Clear();
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                var g = geometry.GetGeometryN(i);
                if (g is Polygon polygon)
                {
                    shape.Parts.Add(ToPoints(polygon.ExteriorRing.Coordinates));
                    foreach (var hole in polygon.InteriorRings) shape.Parts.Add(ToPoints(hole.Coordinates));
                }
                else if (!g.IsEmpty)
                {
                    shape.Parts.Add(ToPoints(g.Coordinates));
                }
            }
        }

        private static List<TGIS_Point> ToPoints(Coordinate[] coords) => coords.Select(c => new TGIS_Point(c.X, c.Y)).ToList();
    }
}
