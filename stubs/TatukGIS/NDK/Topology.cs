// Stand-in for the TatukGIS DK.NET library: buffers and splitting (NetTopologySuite), and shortest paths over a line layer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Buffer;
using NetTopologySuite.Operation.Polygonize;

namespace TatukGIS.NDK
{
    public class TGIS_Topology
    {
        public TGIS_Shape MakeBuffer(TGIS_Shape shape, double distance) => MakeBuffer(shape, distance, 8, true);

        /// <summary>
        /// A polygon around the shape at <paramref name="distance"/>, with <paramref name="points"/> segments per quarter circle.
        /// The outline of a line's buffer starts at the far point of the cap round the line's first point (callers that split
        /// it into the two sides of the line walk it from there).
        /// </summary>
        public TGIS_Shape MakeBuffer(TGIS_Shape shape, double distance, int points, bool fixShape)
        {
            var geometry = shape.Geometry.Buffer(distance, new BufferParameters(Math.Max(1, points)));
            var polygon = new TGIS_ShapePolygon();
            Geo.FromGeometry(geometry, polygon);
            if (shape is TGIS_ShapeArc && polygon.Parts.Count == 1)
                StartBehind(shape.Parts[0], polygon.Parts[0], distance);
            return polygon;
        }

        private static void StartBehind(List<TGIS_Point> line, List<TGIS_Point> ring, double distance)
        {
            TGIS_Point first = line[0], next = line.FirstOrDefault(p => Geo.Dist(p, first) > 0);
            if (next == null || ring.Count < 3)
                return;
            double length = Geo.Dist(first, next);
            var behind = new TGIS_Point(first.X - (next.X - first.X) / length * distance, first.Y - (next.Y - first.Y) / length * distance);
            ring.RemoveAt(ring.Count - 1);
            int start = Enumerable.Range(0, ring.Count).OrderBy(i => Geo.Dist(ring[i], behind)).First();
            var rotated = ring.Skip(start).Concat(ring.Take(start)).ToList();
            ring.Clear();
            ring.AddRange(rotated);
            ring.Add(new TGIS_Point(ring[0].X, ring[0].Y));
        }

        /// <summary>A valid copy of the shape (self-intersections and ring errors repaired).</summary>
        public TGIS_Shape FixShape(TGIS_Shape shape, bool extended)
        {
            var copy = shape.CreateCopy();
            if (shape.GetNumPoints() > 0) Geo.FromGeometry(NetTopologySuite.Geometries.Utilities.GeometryFixer.Fix(shape.Geometry), copy);
            return copy;
        }

        /// <summary>The pieces of a polygon cut by a line.</summary>
        public List<TGIS_Shape> SplitByArc(TGIS_Shape polygon, TGIS_ShapeArc arc)
        {
            var area = polygon.Geometry;
            var polygonizer = new Polygonizer();
            polygonizer.Add(area.Boundary.Union(arc.Geometry));
            var result = new List<TGIS_Shape>();
            foreach (var piece in polygonizer.GetPolygons())
            {
                if (!area.Contains(piece.InteriorPoint)) continue;
                var shape = new TGIS_ShapePolygon();
                Geo.FromGeometry(piece, shape);
                result.Add(shape);
            }
            return result;
        }
    }

    public class TGIS_ShortestPathItem
    {
        internal TGIS_ShortestPathItem(string name) { Name = name; }

        /// <summary>The value of the RoadName field of the line the path runs along.</summary>
        public string Name { get; }
    }

    /// <summary>Shortest route over the lines of a layer, whose end points (equal coordinates) form the network nodes.</summary>
    public class TGIS_ShortestPath
    {
        private readonly List<TGIS_ShortestPathItem> _Items = new List<TGIS_ShortestPathItem>();
        private List<TGIS_ShapeArc> _Arcs = new List<TGIS_ShapeArc>();
        private TGIS_LayerVector _Layer;
        private TGIS_Point _Start;

        public TGIS_ShortestPath(TGIS_Viewer viewer) { }

        public string StoragePath { get; set; }

        public string RoadName { get; set; }

        public int ItemsCount => _Items.Count;

        public TGIS_ShortestPathItem this[int index] => _Items[index];

        public TGIS_ShortestPathItem get_Items(int index) => _Items[index];

        public void Regenerate(TGIS_LayerVector layer) => LoadTheData(layer);

        public void LoadTheData(TGIS_LayerVector layer)
        {
            _Layer = layer;
            UpdateTheData();
        }

        public void UpdateTheData()
        {
            _Arcs = _Layer == null ? new List<TGIS_ShapeArc>() : _Layer.LiveShapes.OfType<TGIS_ShapeArc>().Where(a => a.GetNumPoints() > 1).ToList();
        }

        public void StartPos(TGIS_Point ptg, int prec) { _Start = ptg; }

        public void StopPos(TGIS_Point ptg, int prec)
        {
            if (_Start != null) Find(_Start, ptg);
        }

        /// <summary>Finds the route between the lines nearest to the two points; false when no route connects them.</summary>
        public bool Find(TGIS_Point from, TGIS_Point to)
        {
            _Items.Clear();
            var startArc = Nearest(from);
            var stopArc = Nearest(to);
            if (startArc == null || stopArc == null) return false;
            if (startArc == stopArc)
            {
                _Items.Add(ItemOf(startArc));
                return true;
            }
            var nodes = new Dictionary<string, List<(TGIS_ShapeArc Arc, string Other)>>();
            Action<string, TGIS_ShapeArc, string> link = (a, arc, b) =>
            {
                if (!nodes.TryGetValue(a, out var list)) nodes[a] = list = new List<(TGIS_ShapeArc, string)>();
                list.Add((arc, b));
            };
            foreach (var arc in _Arcs)
            {
                string a = Key(arc.GetFirstPoint()), b = Key(arc.GetLastPoint());
                link(a, arc, b);
                link(b, arc, a);
            }
            var distance = new Dictionary<string, double>();
            var previous = new Dictionary<string, (string Node, TGIS_ShapeArc Arc)>();
            var queue = new SortedSet<(double Cost, string Node)>();
            double half = startArc.Length() / 2;
            foreach (var end in new[] { Key(startArc.GetFirstPoint()), Key(startArc.GetLastPoint()) })
            {
                if (distance.ContainsKey(end)) continue;
                distance[end] = half;
                queue.Add((half, end));
            }
            var targets = new HashSet<string> { Key(stopArc.GetFirstPoint()), Key(stopArc.GetLastPoint()) };
            string reached = null;
            while (queue.Count > 0)
            {
                var (cost, node) = queue.Min;
                queue.Remove(queue.Min);
                if (cost > distance[node]) continue;
                if (targets.Contains(node)) { reached = node; break; }
                foreach (var (arc, other) in nodes[node])
                {
                    if (arc == startArc || arc == stopArc) continue;
                    double next = cost + arc.Length();
                    if (distance.TryGetValue(other, out var known) && known <= next) continue;
                    if (distance.ContainsKey(other)) queue.Remove((known, other));
                    distance[other] = next;
                    previous[other] = (node, arc);
                    queue.Add((next, other));
                }
            }
            if (reached == null) return false;
            var path = new List<TGIS_ShapeArc> { stopArc };
            for (string node = reached; previous.TryGetValue(node, out var step); node = step.Node) path.Add(step.Arc);
            path.Add(startArc);
            path.Reverse();
            _Items.AddRange(path.Select(ItemOf));
            return true;
        }

        private TGIS_ShortestPathItem ItemOf(TGIS_ShapeArc arc) =>
            new TGIS_ShortestPathItem(string.IsNullOrEmpty(RoadName) ? arc.Uid.ToString(CultureInfo.InvariantCulture) : Convert.ToString(arc.GetField(RoadName), CultureInfo.InvariantCulture));

        private TGIS_ShapeArc Nearest(TGIS_Point ptg)
        {
            var point = Geo.Point(ptg);
            return _Arcs.OrderBy(a => a.Geometry.Distance(point)).FirstOrDefault();
        }

        private static string Key(TGIS_Point p) =>
            Math.Round(p.X, 6).ToString("R", CultureInfo.InvariantCulture) + ";" + Math.Round(p.Y, 6).ToString("R", CultureInfo.InvariantCulture);
    }
}
