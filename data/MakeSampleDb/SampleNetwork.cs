using System;
using System.Collections.Generic;
using System.Linq;

namespace VELVATEC.Roadsoft.LDC.SampleData
{
    /// <summary>An intersection or road end: its framework point ID and its place in miles east and north of the origin.</summary>
    internal sealed class Node
    {
        public Node(string ptID, double x, double y)
        {
            PtID = ptID;
            X = x;
            Y = y;
        }

        public string PtID { get; }
        public double X { get; }
        public double Y { get; }
    }

    /// <summary>A framework segment: one physical road between two consecutive nodes, mile points measured along the road.</summary>
    internal sealed class FrameworkSegment
    {
        public int FWSegID { get; set; }
        public Road Road { get; set; }
        public Node From { get; set; }
        public Node To { get; set; }
        public double BMP { get; set; }
        public double EMP { get; set; }
    }

    /// <summary>A physical road (PR) through its nodes; each pair of consecutive nodes is one framework segment.</summary>
    internal sealed class Road
    {
        public Road(int prNo, string name, int nfc, bool paved, params Node[] nodes)
        {
            PRNo = prNo;
            Name = name;
            NFC = nfc;
            Paved = paved;
            Nodes = nodes;
        }

        public int PRNo { get; }
        public string Name { get; }
        public int NFC { get; }
        public bool Paved { get; }
        public Node[] Nodes { get; }
        public List<FrameworkSegment> Segments { get; } = new List<FrameworkSegment>();
    }

    /// <summary>
    /// A small grid of rural roads south of Lansing, Michigan: two east-west roads two miles long, three north-south
    /// roads one mile long joining them, and a gravel lane north of the middle crossing. Positions are kept in miles
    /// and turned into WGS84 longitude/latitude near the origin (the map layers project them, see SampleLayer).
    /// </summary>
    internal sealed class SampleNetwork
    {
        private const double OriginLongitude = -84.5600;
        private const double OriginLatitude = 42.6400;
        private const double MilesPerDegreeLatitude = 69.05;

        private static readonly double MilesPerDegreeLongitude = 69.17 * Math.Cos(OriginLatitude * Math.PI / 180);

        public SampleNetwork()
        {
            var a = new Node("1000101", 0, 0);
            var b = new Node("1000102", 1, 0);
            var c = new Node("1000103", 2, 0);
            var d = new Node("1000201", 0, 1);
            var e = new Node("1000202", 1, 1);
            var f = new Node("1000203", 2, 1);
            var g = new Node("1000302", 1, 1.6);
            Roads = new List<Road>
            {
                new Road(1001, "Maple Rd", 5, true, a, b, c),
                new Road(1002, "Oak St", 5, true, d, e, f),
                new Road(1003, "Center Rd", 7, true, a, d),
                new Road(1004, "River Rd", 7, true, b, e),
                new Road(1005, "Lake Dr", 7, true, c, f),
                new Road(1006, "Pine Ln", 7, false, e, g)
            };
            int id = 1;
            foreach (var road in Roads)
            {
                double mp = 0;
                for (int i = 0; i + 1 < road.Nodes.Length; i++)
                {
                    double length = Distance(road.Nodes[i], road.Nodes[i + 1]);
                    road.Segments.Add(new FrameworkSegment { FWSegID = id++, Road = road, From = road.Nodes[i], To = road.Nodes[i + 1], BMP = mp, EMP = Math.Round(mp + length, 3) });
                    mp = Math.Round(mp + length, 3);
                }
            }
        }

        public List<Road> Roads { get; }

        public IEnumerable<FrameworkSegment> Segments => Roads.SelectMany(r => r.Segments);

        public Road Road(int prNo) => Roads.Single(r => r.PRNo == prNo);

        /// <summary>The roads other than <paramref name="road"/> that pass through <paramref name="node"/>.</summary>
        public IEnumerable<Road> CrossRoads(Node node, Road road) => Roads.Where(r => r != road && r.Nodes.Contains(node));

        /// <summary>The name of the place a framework point marks on a road: the crossing roads, or the road's end.</summary>
        public string PlaceName(Node node, Road road)
        {
            var names = CrossRoads(node, road).Select(r => r.Name).ToList();
            return names.Count > 0 ? string.Join(" / ", names) : "End of " + road.Name;
        }

        public FrameworkSegment SegmentAt(Road road, double mp) => road.Segments.First(s => mp <= s.EMP || s == road.Segments.Last());

        /// <summary>The reference point of <paramref name="mp"/>: the last node at or before it on the road, with its mile point.</summary>
        public void ReferencePoint(Road road, double mp, out Node node, out double nodeMP)
        {
            var segment = SegmentAt(road, mp);
            node = segment.From;
            nodeMP = segment.BMP;
        }

        /// <summary>
        /// Longitude/latitude of mile point <paramref name="mp"/> of the road, moved <paramref name="offsetFeet"/> to the
        /// right of the direction of travel (negative: to the left).
        /// </summary>
        public Coordinate At(Road road, double mp, double offsetFeet = 0)
        {
            var segment = SegmentAt(road, mp);
            double length = segment.EMP - segment.BMP;
            double t = length <= 0 ? 0 : Math.Max(0, Math.Min(1, (mp - segment.BMP) / length));
            double dx = segment.To.X - segment.From.X, dy = segment.To.Y - segment.From.Y;
            double norm = Math.Sqrt(dx * dx + dy * dy);
            double offset = offsetFeet / 5280;
            double x = segment.From.X + t * dx + offset * dy / norm;
            double y = segment.From.Y + t * dy - offset * dx / norm;
            return ToCoordinate(x, y);
        }

        /// <summary>The points of the road between two mile points (node corners included), offset as in <see cref="At"/>.</summary>
        public List<Coordinate> Between(Road road, double fromMP, double toMP, double offsetFeet = 0)
        {
            var points = new List<Coordinate> { At(road, fromMP, offsetFeet) };
            foreach (var segment in road.Segments.Where(s => s.EMP > fromMP && s.EMP < toMP))
                points.Add(At(road, segment.EMP, offsetFeet));
            points.Add(At(road, toMP, offsetFeet));
            return points;
        }

        public static Coordinate ToCoordinate(Node node) => ToCoordinate(node.X, node.Y);

        private static Coordinate ToCoordinate(double xMiles, double yMiles) =>
            new Coordinate(Math.Round(OriginLongitude + xMiles / MilesPerDegreeLongitude, 7), Math.Round(OriginLatitude + yMiles / MilesPerDegreeLatitude, 7));

        private static double Distance(Node from, Node to) => Math.Sqrt((to.X - from.X) * (to.X - from.X) + (to.Y - from.Y) * (to.Y - from.Y));
    }

    internal struct Coordinate
    {
        public Coordinate(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }

        public double Longitude { get; }
        public double Latitude { get; }
    }
}
