// Stand-in for the TatukGIS DK.NET library: coordinate systems and units. ToWGS/FromWGS take and give WGS84 longitude/
// latitude in radians: geographic systems convert their degrees, projected systems project through their WKT with the
// ProjNET package (GPS positions are taken as the system's own datum), unknown systems pass coordinates through.
using System;
using System.Collections.Generic;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace TatukGIS.NDK
{
    public class TGIS_CSUnits
    {
        public TGIS_CSUnits() { }

        internal TGIS_CSUnits(int epsg, string wkt, double factor, params string[] aliases)
        {
            EPSG = epsg; WKT = wkt; Factor = factor; Aliases = aliases;
        }

        public int EPSG { get; }

        public string DescriptionEx { get; set; }

        internal string WKT { get; }

        internal double Factor { get; } = 1;

        internal string[] Aliases { get; } = new string[0];

        public double ToBase(double value) => value * Factor;

        public double FromBase(double value) => value / Factor;

        public override string ToString() => WKT;
    }

    public class TGIS_CSUnitsList
    {
        internal static readonly TGIS_CSUnits Meter = new TGIS_CSUnits(9001, "Meter", 1, "metre", "meters", "m");
        /// <summary>Base values are meters for every unit the program converts lengths with: a degree counts as its length on the
        /// equator (WGS84 radius), so lengths measured on a degree map convert to meters approximately.</summary>
        internal static readonly TGIS_CSUnits Degree = new TGIS_CSUnits(9122, "Degree", 6378137 * Math.PI / 180, "degrees", "deg");

        /// <summary>
        /// Only these seven units are known, so ByEPSG and ByWKT give null for any other unit that
        /// the library would find.
        /// </summary>
        private readonly List<TGIS_CSUnits> _Units = new List<TGIS_CSUnits>
        {
            Meter,
            new TGIS_CSUnits(9003, "US_Survey_Foot", 1200.0 / 3937.0, "Foot_US", "us foot", "us feet", "feet", "foot", "ft"),
            new TGIS_CSUnits(9035, "US_Survey_Mile", 6336000.0 / 3937.0, "Mile_US", "us mile", "us miles"),
            new TGIS_CSUnits(9036, "Kilometer", 1000, "kilometre", "kilometers", "km"),
            new TGIS_CSUnits(9093, "Mile", 1609.344, "miles", "statute mile", "mi"),
            new TGIS_CSUnits(9096, "Yard", 0.9144, "yards", "yd"),
            Degree,
        };

        public TGIS_CSUnits ByEPSG(int epsg) => _Units.FirstOrDefault(u => u.EPSG == epsg);

        public TGIS_CSUnits ByWKT(string wkt)
        {
            string name = (wkt ?? string.Empty).Trim();
            return _Units.FirstOrDefault(u => string.Equals(u.WKT, name, StringComparison.OrdinalIgnoreCase)
                                             || u.Aliases.Any(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase)));
        }
    }

    public class TGIS_CSCoordinateSystem
    {
        public TGIS_CSCoordinateSystem() { }

        internal TGIS_CSCoordinateSystem(int epsg, string wkt) { EPSG = epsg; FullWKT = wkt; }

        public int EPSG { get; protected set; }

        public string FullWKT { get; protected set; } = string.Empty;

        public virtual TGIS_Point ToWGS(TGIS_Point ptg) => new TGIS_Point(ptg.X, ptg.Y);

        public virtual TGIS_Point FromWGS(TGIS_Point ptg) => new TGIS_Point(ptg.X, ptg.Y);
    }

    public class TGIS_CSUnknownCoordinateSystem : TGIS_CSCoordinateSystem
    {
        public string DescriptionEx { get; set; }

        public bool ReversedCoordinates { get; set; }
    }

    /// <summary>A latitude/longitude system; it is reached through the projected list too, so it derives from the projected type with degree units.</summary>
    public class TGIS_CSGeographicCoordinateSystem : TGIS_CSProjectedCoordinateSystem
    {
        internal TGIS_CSGeographicCoordinateSystem(int epsg, string wkt) : base(epsg, wkt, TGIS_CSUnitsList.Degree) { }

        public override TGIS_Point ToWGS(TGIS_Point ptg) => new TGIS_Point(ptg.X * Math.PI / 180, ptg.Y * Math.PI / 180);

        public override TGIS_Point FromWGS(TGIS_Point ptg) => new TGIS_Point(ptg.X * 180 / Math.PI, ptg.Y * 180 / Math.PI);
    }

    public class TGIS_CSProjectedCoordinateSystem : TGIS_CSCoordinateSystem
    {
        private MathTransform _FromGeographic, _ToGeographic;

        internal TGIS_CSProjectedCoordinateSystem(int epsg, string wkt, TGIS_CSUnits units) : base(epsg, wkt) { Units = units; }

        public TGIS_CSUnits Units { get; }

        /// <summary>The projection from the system's own longitude/latitude in degrees, or back to them.</summary>
        private MathTransform Projection(bool inverse)
        {
            if (_FromGeographic == null)
            {
                var projected = (ProjectedCoordinateSystem)new CoordinateSystemFactory().CreateFromWkt(FullWKT);
                _FromGeographic = new CoordinateTransformationFactory().CreateFromCoordinateSystems(projected.GeographicCoordinateSystem, projected).MathTransform;
                _ToGeographic = _FromGeographic.Inverse();
            }
            return inverse ? _ToGeographic : _FromGeographic;
        }

        public override TGIS_Point ToWGS(TGIS_Point ptg)
        {
            double[] lonLat = Projection(true).Transform(new[] { ptg.X, ptg.Y });
            return new TGIS_Point(lonLat[0] * Math.PI / 180, lonLat[1] * Math.PI / 180);
        }

        public override TGIS_Point FromWGS(TGIS_Point ptg)
        {
            double[] xy = Projection(false).Transform(new[] { ptg.X * 180 / Math.PI, ptg.Y * 180 / Math.PI });
            return new TGIS_Point(xy[0], xy[1]);
        }
    }

    public class TGIS_CSGeographicCoordinateSystemList
    {
        /// <summary>
        /// Only WGS84 and NAD83 are listed, so any other geographic code or WKT gives null here,
        /// unlike the library's full EPSG list.
        /// </summary>
        private readonly List<TGIS_CSGeographicCoordinateSystem> _Items = new List<TGIS_CSGeographicCoordinateSystem>
        {
            new TGIS_CSGeographicCoordinateSystem(4326, "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433],AUTHORITY[\"EPSG\",4326]]"),
            new TGIS_CSGeographicCoordinateSystem(4269, "GEOGCS[\"GCS_North_American_1983\",DATUM[\"D_North_American_1983\",SPHEROID[\"GRS_1980\",6378137,298.257222101]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433],AUTHORITY[\"EPSG\",4269]]"),
        };

        public TGIS_CSGeographicCoordinateSystem ByEPSG(int epsg) => _Items.FirstOrDefault(c => c.EPSG == epsg);

        public TGIS_CSGeographicCoordinateSystem ByWKT(string wkt) => _Items.FirstOrDefault(c => CSMatch.Same(c, wkt));
    }

    /// <summary>EPSG 3078 (Michigan GeoRef) is Hotine oblique Mercator variant A, measured from the natural origin, which is ProjNET's "Oblique_Mercator".</summary>
    public class TGIS_CSProjectedCoordinateSystemList
    {
        /// <summary>
        /// Only these two projected systems are listed, so a code or WKT that matches neither these
        /// nor the geographic list gives null, where the library would find it.
        /// </summary>
        private readonly List<TGIS_CSProjectedCoordinateSystem> _Items = new List<TGIS_CSProjectedCoordinateSystem>
        {
            new TGIS_CSProjectedCoordinateSystem(3078, "PROJCS[\"NAD83_Michigan_Oblique_Mercator\",GEOGCS[\"GCS_North_American_1983\",DATUM[\"D_North_American_1983\",SPHEROID[\"GRS_1980\",6378137,298.257222101]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Oblique_Mercator\"],PARAMETER[\"latitude_of_center\",45.3091666666667],PARAMETER[\"longitude_of_center\",-86],PARAMETER[\"azimuth\",337.25556],PARAMETER[\"rectified_grid_angle\",337.25556],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",2546731.496],PARAMETER[\"false_northing\",-4354009.816],UNIT[\"Meter\",1],AUTHORITY[\"EPSG\",3078]]", TGIS_CSUnitsList.Meter),
            new TGIS_CSProjectedCoordinateSystem(3857, "PROJCS[\"WGS_1984_Web_Mercator_Auxiliary_Sphere\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Pseudo-Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",0],PARAMETER[\"scale_factor\",1],PARAMETER[\"false_easting\",0],PARAMETER[\"false_northing\",0],UNIT[\"Meter\",1],AUTHORITY[\"EPSG\",3857]]", TGIS_CSUnitsList.Meter),
        };

        public TGIS_CSProjectedCoordinateSystem ByEPSG(int epsg) =>
            _Items.FirstOrDefault(c => c.EPSG == epsg) ?? TGIS_Utils.CSGeographicCoordinateSystemList.ByEPSG(epsg);

        public TGIS_CSProjectedCoordinateSystem ByWKT(string wkt) =>
            _Items.FirstOrDefault(c => CSMatch.Same(c, wkt)) ?? TGIS_Utils.CSGeographicCoordinateSystemList.ByWKT(wkt);
    }

    internal static class CSMatch
    {
        /// <summary>A WKT matches by full text, by its name, or by its EPSG authority code.</summary>
        internal static bool Same(TGIS_CSCoordinateSystem cs, string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt)) return false;
            string text = wkt.Trim();
            if (string.Equals(cs.FullWKT, text, StringComparison.OrdinalIgnoreCase)) return true;
            if (int.TryParse(text, out int code)) return code == cs.EPSG;
            string name = NameOf(cs.FullWKT);
            return string.Equals(name, text, StringComparison.OrdinalIgnoreCase) || string.Equals(name, NameOf(text), StringComparison.OrdinalIgnoreCase);
        }

        internal static string NameOf(string wkt)
        {
            int open = wkt.IndexOf("[\"", StringComparison.Ordinal);
            if (open < 0) return wkt;
            int close = wkt.IndexOf('"', open + 2);
            return close < 0 ? wkt : wkt.Substring(open + 2, close - open - 2);
        }
    }
}
