using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using TatukGIS.NDK;
using VELVATEC.Common.Topology.Measure;
using System.Collections.Generic;
using DALRINOR.Common.PCL;
using System.Text.RegularExpressions;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Common.DB;
using System.Data.SqlClient;
using DALRINOR.Common.Extensions.PCL;
using System.Diagnostics;
using DALRINOR.Common;

namespace VELVATEC.Tatuk
{
    public static class TatukUtils
    {
        #region Member

        private static TGIS_Topology _TatukTopology;
        private static TGIS_CSUnits _UnitsDegrees;
        private static TGIS_CSUnits _UnitsMiles;
        private static TGIS_CSUnits _UnitsUSFeet;
        private static TGIS_CSUnits _UnitsMeters;
        private static TGIS_CSUnits _UnitsKilometers;
        private static TGIS_CSGeographicCoordinateSystem _WGS84CoordinateSystem;

        public readonly static double DEGREES_TO_RADIANS = Math.PI / 180.0;
        public readonly static double RADIANS_TO_DEGREES = 180.0 / Math.PI;

        public const double DEFAULT_OFFSETLINE_OFFSET = 10.0;

        #endregion  Member

        #region Properties

        public static TGIS_Topology TatukTopology
        {
            get
            {
                // The topology engine is created on first read and shared after that.
                if(_TatukTopology == null)
                {
                    _TatukTopology = new TGIS_Topology();
                }
                return _TatukTopology;
            }
        }

        public static TGIS_CSUnits UnitsDegrees
        {
            get
            {
                if (_UnitsDegrees == null)
                {
                    //NOTE: if we need more: http://www.tatukgis.com/Products/Desktop/TatukGIS_NET_DK.aspx
                    _UnitsDegrees = TGIS_Utils.CSUnitsList.ByEPSG(9122);
                }
                return _UnitsDegrees;
            }
        }

        public static TGIS_CSUnits UnitsKilometers
        {
            get
            {
                if (_UnitsKilometers == null)
                {
                    //NOTE: if we need more: http://www.tatukgis.com/Products/Desktop/TatukGIS_NET_DK.aspx
                    _UnitsKilometers = TGIS_Utils.CSUnitsList.ByEPSG(9036);
                }
                return _UnitsKilometers;
            }
        }

        public static TGIS_CSUnits UnitsMeters
        {
            get
            {
                if (_UnitsMeters == null)
                {
                    //NOTE: if we need more: http://www.tatukgis.com/Products/Desktop/TatukGIS_NET_DK.aspx
                    _UnitsMeters = TGIS_Utils.CSUnitsList.ByEPSG(9001);
                }
                return _UnitsMeters;
            }
        }

        public static TGIS_CSUnits UnitsMiles
        {
            get
            {
                if (_UnitsMiles == null)
                {
                    //NOTE: if we need more: http://www.tatukgis.com/Products/Desktop/TatukGIS_NET_DK.aspx
                    _UnitsMiles = TGIS_Utils.CSUnitsList.ByEPSG(9093);
                }
                return _UnitsMiles;
            }
        }

        public static TGIS_CSUnits UnitsUSFeet
        {
            get
            {
                if (_UnitsUSFeet == null)
                {
                    //NOTE: if we need more: http://www.tatukgis.com/Products/Desktop/TatukGIS_NET_DK.aspx
                    _UnitsUSFeet = TGIS_Utils.CSUnitsList.ByEPSG(9003);
                }
                return _UnitsUSFeet;
            }
        }

        /// <summary>
        /// WGS84CoordinateSystem is the LAT/LON coordinate system format used by most
        /// GPS systems. 
        /// <remarks>This is not the NAD83 format normally used by Arc!</remarks>
        /// </summary>
        public static TGIS_CSGeographicCoordinateSystem WGS84CoordinateSystem
        {
            get
            {
                // The coordinate system is looked up on first read and cached. Each units property
                // below follows the same pattern.
                if (_WGS84CoordinateSystem == null)
                {
                    _WGS84CoordinateSystem = TGIS_Utils.CSGeographicCoordinateSystemList.ByEPSG(4326);
                }

                return _WGS84CoordinateSystem;
            }
        }

        #endregion  Properties

        #region Public Methods

        /// <summary>
        /// Checks to see if all UIDs are visible (and optionally partially visible) within the current viewer extent of the specified layer.
        /// </summary>
        /// <param name="mapLayer">The map layer that contains the features with the UIDs.</param>
        /// <param name="uids">The list of uids to check.</param>
        /// <param name="allowPartialVisible">Flag to allow requested features to be partially seen in the current view or not.</param>
        /// <returns>True if ALL specified uid(s) are visible as described above or False if they are not.</returns>
        /// <exception cref="ArgumentNullException">Throw if <param name="mapLayer"/> or <param name="uids"/> are null.</exception>
        /// <exception cref="ArgumentException">Thrown if <param name="mapLayer"/> is not a Vector layer.</exception>
        public static bool AllUidsVisible(MapLayer mapLayer, IEnumerable<int> uids, bool allowPartialVisible)
        {
            if(mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer", "Parameter 'mapLayer' can not be null.");
            }
            if (uids == null)
            {
                throw new ArgumentNullException("uids", "Parameter 'uids' can not be null.");
            }
            //NOTE: not an exception...return false as not visible
            if (!mapLayer.IsOpen || !mapLayer.IsOnViewer)
            {
                return false;
            }
            if (!(mapLayer.TGISLayer is TGIS_LayerVector))
            {
                throw new ArgumentException("Specified maplayer must be a vector layer.");
            }

            Extent viewExtent = mapLayer.TGISLayer.Viewer.VisibleExtent;
            TGIS_LayerVector vector = (TGIS_LayerVector)mapLayer.TGISLayer;

            // Uids with no shape are skipped, so missing features do not make the result false. An
            // empty list returns true.
            foreach (int uid in uids)
            {
                TGIS_Shape shp = vector.GetShape(uid);

                if (shp == null)
                {
                    continue;
                }

                // A shape counts as visible when the view contains it fully. With
                // allowPartialVisible, any overlap with the view is also enough.
                if (!TGIS_Utils.GisIsContainExtent(shp.Extent, viewExtent))
                {
                    // Now, check to see if the shape and view extent intersect at all.
                    if (!(allowPartialVisible && TGIS_Utils.GisIsCommonExtent(viewExtent, shp.Extent)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static Extent BufferedExtent(Extent extent, double bufferSize, TGIS_CSUnits bufferUnits, TGIS_Viewer viewer) 
        {
            Extent retext = new Extent(extent);

            // The buffer is converted only when it is positive and has units. Otherwise the value
            // is added to each side exactly as given, in the viewer's units. A negative value
            // shrinks the extent.
            if (bufferSize > 0 && bufferUnits != null)
            {
                TGIS_CSUnits viewUnits = null;
                TGIS_CSProjectedCoordinateSystem viewCSProjected = viewer.CS as TGIS_CSProjectedCoordinateSystem;

                if (viewCSProjected != null)
                {
                    viewUnits = viewCSProjected.Units;
                }
                else if (viewer.CS is TGIS_CSGeographicCoordinateSystem)
                {
                    viewUnits = ((TGIS_CSGeographicCoordinateSystem)viewer.CS).Units;
                }
                else
                {
                    throw new MapLayerException("Unable to determine viewer's units (is a coordinate system defined?)");
                }

                //if the units don't match, convert the buffer size to fit the viewer's units
                if (bufferUnits.EPSG != viewUnits.EPSG)
                {
                    bufferSize = Convert.Measurement(bufferSize, bufferUnits, viewUnits);
                }
            }

            // Each side moves out by the buffer, so 0..100 with a buffer of 10 becomes -10..110 on
            // both axes.
            retext.XMax = retext.XMax + bufferSize;
            retext.XMin = retext.XMin - bufferSize;
            retext.YMax = retext.YMax + bufferSize;
            retext.YMin = retext.YMin - bufferSize;

            return retext;
        }

        // <summary>
        /// Does what it says!
        /// </summary>
        /// <param name="extent">The extent to buffer</param>
        /// <param name="bufferSizeInMeters">Buffer in specified units.</param>
        /// <param name="viewer">The viewer object</param>
        /// <returns>A buffered extent</returns>
        public static Extent BufferedExtent(Extent extent, double bufferSizeInMeters, TGIS_Viewer viewer)
        {
            // This overload always treats the buffer as metres and converts it to the viewer's
            // units.
            TGIS_CSUnits metersCS = TGIS_Utils.CSUnitsList.ByWKT("Meter");
            return BufferedExtent(extent, bufferSizeInMeters, metersCS, viewer);
        }

        /// <summary>
        /// Buffers the viewer's extent.
        /// </summary>
        /// <param name="viewerExtent">The viewer's extent.</param>
        /// <param name="bufferSize">Size of the buffer to apply to the viewer.</param>
        /// <param name="bufferUnits">The units of the buffer size.</param>
        /// <param name="viewer">The viewer object.</param>
        /// <returns></returns>
        /// <exception cref="VELVATEC.Common.Exception.MapLayerException"></exception>
        public static void BufferExtent(ref Extent extent, double bufferSize, TGIS_CSUnits bufferUnits, TGIS_Viewer viewer)
        {
            Extent t = BufferedExtent(extent, bufferSize, bufferUnits, viewer);

            // The result is copied field by field into the caller's extent object.
            extent.XMax = t.XMax;
            extent.XMin = t.XMin;
            extent.YMax = t.YMax;
            extent.YMin = t.YMin;
        }

        /// <summary>
        /// Buffers the extent by a specified amount in meters units.
        /// </summary>
        /// <param name="extent">The extent to buffer.</param>
        /// <param name="bufferSizeInMeters">Size of the buffer.</param>
        /// <param name="viewer">The viewer.</param>
        public static void BufferExtent(ref Extent extent, double bufferSizeInMeters, TGIS_Viewer viewer)
        {
            TGIS_CSUnits metersCS = TGIS_Utils.CSUnitsList.ByWKT("Meter");
            BufferExtent(ref extent, bufferSizeInMeters, metersCS, viewer);
        }

        /// <summary>
        /// Centers the display on the specified list of features.
        /// </summary>
        /// <param name="mapLayer">The map layer.</param>
        /// <param name="uids">The uids.</param>
        public static void CenterTo(MapLayer mapLayer, IEnumerable<int> uids)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer");
            }
            if (!mapLayer.IsOpen)
            {
                throw new MapLayerException("Layer not open.");
            }
            if (mapLayer.Type != LayerType.Vector)
            {
                throw new InvalidOperationException("Layer is not a vector layer.");
            }
            if (uids == null)
            {
                throw new ArgumentNullException("uids");
            }

            //Get the extent of all items
            Extent extent = TatukUtils.GetExtent(mapLayer, uids);

            // If there is nothing to show, the view is left unchanged.
            if (extent == null)
            {
                return;
            }

            // If the features' extent already covers the whole current view, the view is set to
            // that extent. Otherwise only the centre moves and the zoom stays the same.
            if (TGIS_Utils.GisIsSameExtent(TGIS_Utils.GisMaxExtent(extent, mapLayer.TGISLayer.Viewer.VisibleExtent), extent))
            {
                //we can just use the VisibleExtent
                mapLayer.TGISLayer.Viewer.VisibleExtent = extent;
            }
            else
            {
                mapLayer.TGISLayer.Viewer.Center = new TGIS_Point(extent.Center.X, extent.Center.Y);
            }
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="uids">The uids.</param>
        /// <param name="mapLayer">The map layer.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(IEnumerable<int> uids, MapLayer mapLayer, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            CreateOffsetLines(uids, mapLayer, DEFAULT_OFFSETLINE_OFFSET, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="uids">The uids in the specified layer that make the arc chain to create offset lines for.</param>
        /// <param name="mapLayer">The map layer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(IEnumerable<int> uids, MapLayer mapLayer, double offset, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer", "Parameter 'mapLayer' can not be null.");
            }
            if (mapLayer.Type != LayerType.Vector)
            {
                throw new ArgumentException("mapLayer must be a vector layer type.", "mapLayer");
            }

            CreateOffsetLines(uids, (TGIS_LayerVector) mapLayer.TGISLayer, offset, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="uids">The uids.</param>
        /// <param name="layer">The layer.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(IEnumerable<int> uids, TGIS_LayerVector layer, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            CreateOffsetLines(uids, layer, DEFAULT_OFFSETLINE_OFFSET, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="uids">The uids in the specified layer that make the arc chain to create offset lines for.</param>
        /// <param name="layer">The layer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(IEnumerable<int> uids, TGIS_LayerVector layer, double offset, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            if (uids == null)
            {
                throw new ArgumentNullException("uids", "Parameter 'uids' can not be null.");
            }
            if (uids.IsEmpty())
            {
                throw new ArgumentException("Specified list of uids is empty", "uids");
            }
            if (layer == null)
            {
                throw new ArgumentNullException("layer", "Parameter 'layer' can not be null.");
            }
            IEnumerable<TGIS_Shape> shapes = uids.Select((int uid) => { return layer.GetShape(uid); });

            CreateOffsetLines(shapes.Cast<TGIS_ShapeArc>().ToArray(), offset, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(IEnumerable<TGIS_ShapeArc> shapes, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            CreateOffsetLines(shapes, DEFAULT_OFFSETLINE_OFFSET, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(IEnumerable<TGIS_ShapeArc> shapes, double offset, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            if (shapes == null)
            {
                throw new ArgumentNullException("shapes", "Parameter 'shapes' can not be null.");
            }
            if (shapes.IsEmpty())
            {
                throw new ArgumentException("Specified list of shapes is empty", "shapes");
            }
            CreateOffsetLines(UnionArcs(shapes), offset, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(TGIS_ShapeArc shape, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            CreateOffsetLines(shape, DEFAULT_OFFSETLINE_OFFSET, out arcA, out arcB);
        }

        /// <summary>
        /// Creates the offset lines.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="arcA">The arc1.</param>
        /// <param name="arcB">The arc2.</param>
        public static void CreateOffsetLines(TGIS_ShapeArc shape, double offset, out TGIS_ShapeArc arcA, out TGIS_ShapeArc arcB)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape", "Parameter 'shape' can not be null.");
            }
            if (offset <= 0)
            {
                throw new ArgumentException("offset parameter must be > 0.0", "offset");
            }
            // The full buffer around the whole line has rounded ends, 9 points per quarter circle.
            // Its outline is walked below to split off the two sides.
            TGIS_ShapePolygon shpFinal = (TGIS_ShapePolygon)TatukTopology.MakeBuffer(shape, offset, 9, true);
            // The circles around the line's two end points start just over the offset (for example
            // 10.05 when the offset is 10), so the buffer outline's cap points fall inside them.
            double cntr = 1.005;
            double d = offset * cntr;
            TGIS_ShapePolygon shpStart = null;
            TGIS_ShapePolygon shpEnd = null;

            int k;
            int sidx;
            int eidx;

            sidx = eidx = -1;

            int cnt = shpFinal.GetNumPoints() - 1;
            TGIS_ShapePoint shpFirstPoint = shape.GetFirstPoint().ToTGISShapePoint();
            TGIS_ShapePoint shpLastPoint = shape.GetLastPoint().ToTGISShapePoint();
            
            // The circle radius grows by 2.5% of the offset each pass, from 1.005x to 1.23x (10.05
            // up to 12.3 for an offset of 10), until some outline point falls inside the start
            // circle.
            while (cntr < 1.25)
            {
                shpStart = (TGIS_ShapePolygon)TatukTopology.MakeBuffer(shpFirstPoint, d, 9, true);
                shpEnd = (TGIS_ShapePolygon)TatukTopology.MakeBuffer(shpLastPoint, d, 9, true);

                k = -1;
                // This looks for the first outline point inside the start circle. The walk along
                // one side begins from it.
                while (++k <= cnt)
                {
                    if (TGIS_Utils.GisIsPointInsidePolygon(shpFinal.GetPoint(0, k), shpStart))
                    {
                        sidx = k;
                        break;
                    }
                }

                if (sidx >= 0)
                {
                    break;
                }

                cntr += 0.025;
                d = offset * cntr;
            }

            // If no outline point is inside the start circle even at the largest radius, the sides
            // cannot be separated.
            if (sidx <= -1)
            {
                throw new VELVATECTatukException("Failed to find a buffer-point inside the start-point buffer.");
            }

            //Moving from sidx to [0] then to [cnt]
            List<KeyValuePair<int, TGIS_Point>> leg1 = CreateOffsetLinesUtils.CrawlLeg(shpFinal, shpStart, shpEnd, sidx);

            if(leg1.Count == 0)
            {
                throw new VELVATECTatukException("Failed to find a buffer-point inside the start-point buffer.");
            }

            // The second side starts where the first one stopped, with the two circles swapped, so
            // it runs back along the other half of the outline.
            eidx = leg1[leg1.Count - 1].Key;
            List<KeyValuePair<int, TGIS_Point>> leg2 = CreateOffsetLinesUtils.CrawlLeg(shpFinal, shpEnd, shpStart, eidx);

            if (leg2.Count == 0)
            {
                throw new VELVATECTatukException("Failed to find a buffer-point inside the end-point buffer.");
            }

            TGIS_ShapeArc tmpArcA = new TGIS_ShapeArc();
            tmpArcA.AddPart();
            leg1.ForEach((KeyValuePair<int,TGIS_Point> kvp) =>
            {
                tmpArcA.AddPoint(kvp.Value);
            });

            TGIS_ShapeArc tmpArcB = new TGIS_ShapeArc();
            tmpArcB.AddPart();
            leg2.ForEach((KeyValuePair<int, TGIS_Point> kvp) =>
            {
                tmpArcB.AddPoint(kvp.Value);
            });

            // Methods for drawing parallel lines usually draw them in opposite directions. We want both lines to be in the same direction, 
            // so we have to re-orient one of the lines.
            tmpArcB.ChangeWinding(0);

            var line1Mid = tmpArcA.GetPointOnLine(tmpArcA.Length() / 2.0, 0);
            var line2Mid = tmpArcB.GetPointOnLine(tmpArcB.Length() / 2.0, 0);
            // This midpoint is moved off the line by the offset, to the side the library uses for
            // a positive offset. Whichever side is nearer to it becomes arcA, so arcA is always on
            // that side.
            var shapeMid = shape.GetPointOnLine(shape.Length() / 2.0, offset);

            var dist1 = TGIS_Utils.GisPoint2Point(line1Mid, shapeMid);
            var dist2 = TGIS_Utils.GisPoint2Point(line2Mid, shapeMid);

            if (dist1 < dist2)
            {
                arcA = tmpArcA;
                arcB = tmpArcB;
            }
            else
            {
                arcA = tmpArcB;
                arcB = tmpArcA;
            }
        }

        /// <summary>
        /// Creates the point from milepoint.
        /// </summary>
        /// <param name="fwShape">The shape.</param>
        /// <param name="fwsegBMP">The fwseg BMP.</param>
        /// <param name="fwsegEMP">The fwseg EMP.</param>
        /// <param name="milepoint">The milepoint.</param>
        /// <returns></returns>
        public static TGIS_Point CreatePointFromMilepoint(TGIS_ShapeArc fwShape, double fwsegBMP, double fwsegEMP, double milepoint)
        {
            if (fwShape == null)
            {
                throw new ArgumentNullException("shape", "Parameter 'shape' can not be null.");
            }
            // The milepoint's share of the segment's milepoint range sets how far along the shape
            // it lies. For example, BMP 10, EMP 12, milepoint 10.5 and length 2000 give 0.25 *
            // 2000 = 500 along the line.
            double ptOnLine = ((milepoint - fwsegBMP)/(fwsegEMP - fwsegBMP)) * fwShape.Length();
            return fwShape.GetPointOnLine(ptOnLine, 0);
        }

        /// <summary>
        /// Generates a unique name for use as a TTK layer.
        /// </summary>
        /// <remarks>Layer name must be unique in passed in database.
        /// <para>Layer name will not exceed 64 chars in length, 
        /// so please be aware that the name is changed to 64 chars or less if exceeded.
        /// The 64 char limit is due to TTKLayer.Name field being limited to 64 chars in length. </para></remarks>
        /// <exception cref="ArgumentNullException">Thrown if the connection is null.</exception>
        /// <exception cref="ArgumentException">Thrown if the connection isn't open</exception>
        public static string CreateUniqueTTKLayerName(IDBConnectionProvider connection, string name)
        {
            //replace any whitespace with underscores
            string ttkLayerName = Regex.Replace(name, @"\s+", "_", RegexOptions.IgnoreCase);
            // sql server wont allow table names starting with a number
            if (ttkLayerName[0].IsNumeric<int>())
                ttkLayerName = "TTK_" + ttkLayerName;

            //ensure name not too long. This is TTKLayerTable name limit
            if (ttkLayerName.Length > 64)
            {
                ttkLayerName = ttkLayerName.Substring(0, 64);
            }

            //check to see if sql server table / layer name already exists
            string orig = ttkLayerName;
            int fudge = 1;
            // The suffix is always added to the trimmed base, never to the last try. If base plus
            // suffix would pass 64 characters, the base loses as many trailing characters as the
            // suffix has, so "12" replaces the last two.
            Action<int> tweakTTK = x =>
            {
                string xStr = fudge.ToString();
                int lenx = xStr.Length;
                if ((orig.Length + lenx) > 64)
                {
                    ttkLayerName = orig.Substring(0, orig.Length - lenx) + fudge.ToString();
                }
                else
                {
                    ttkLayerName = orig + fudge.ToString();
                }
            };

            // Numeric suffixes are tried until the name is free: "Roads", then "Roads1", "Roads2"
            // ... After 1024 taken suffixes it gives up.
            while (SqlMapLayer.LayerExists(connection, ttkLayerName))
            {
                tweakTTK(fudge);
                if (++fudge > 1024)
                {
                    throw new VELVATECTatukException("Failed to create a unique layer name in 1024 iterations.");
                }
            }

            return ttkLayerName;
        }

        [Conditional("DEBUG")]
        public static void Debug_OutputViewerLayers(TGIS_Viewer viewer)
        {
            if (viewer == null)
            {
                throw new ArgumentNullException("viewer", "Parameter 'viewer' can not be null.");
            }

            Trace.WriteLine("idx\tZ\tName", nameof(TatukUtils));
            for (int i = 0; i < viewer.Items.Count; i++)
            {
                TGIS_LayerAbstract item = (TGIS_LayerAbstract)viewer.Items[i];
                Trace.WriteLine($"{i}\t{item.ZOrder}\t{item.Name}", nameof(TatukUtils));
            }
        }

        /// <summary>
        /// Determines the unique file paths in the specified list of paths provided.
        /// </summary>
        /// <param name="filePaths">The full path to a file.</param>
        /// <returns>A list of unique file paths.</returns>
        public static IEnumerable<string> DetermineUniqueFiles(params string[] filePaths)
        {
            List<string> returnVal = new List<string>();
            for (int i = 0; i < filePaths.Length; ++i)
            {
                // Duplicates are found ignoring case. The first spelling seen is kept, and input
                // order is kept.
                if (!returnVal.Exists((string value) => { return value.Equals(filePaths[i], StringComparison.OrdinalIgnoreCase); }))
                {
                    returnVal.Add(filePaths[i]);
                }
            }

            return returnVal;
        }
        
        /// <summary>
        /// Gets the center point of an extent accurately.
        /// </summary>
        /// <param name="extent">The extent used to determine the center point.</param>
        /// <returns>The center point of the extent.</returns>
        public static TGIS_Point GetCenterPointOfExtent(TGIS_Extent extent)
        {
            //NOTE: the reason we can't use extent.CenterPoint, is there is only 32bits of data (I think it might be 16bits) in the .Z and .M (overloaded) big ?!

            double centerX = (extent.XMax + extent.XMin) / 2;
            double centerY = (extent.YMax + extent.YMin) / 2;

            return new TGIS_Point(centerX, centerY);
        }

        public static DataTable GetDataTable(MapLayer mapLayer, bool includeUID) 
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer", "Parameter 'mapLayer' can not be null.");
            }

            DataTable t = new DataTable();
            foreach (var field in TatukUtils.GetFieldInfoList(mapLayer))
            {
                TGIS_FieldType ftype = field.FieldType;
                Type dt = null;
                // Boolean, Date, Float and Number map to their .NET types. Every other field type
                // becomes a string column.
                switch (ftype)
                {
                    case TGIS_FieldType.Boolean:
                        dt = typeof(System.Boolean);
                        break;
                    case TGIS_FieldType.Date:
                        dt = typeof(System.DateTime);
                        break;
                    case TGIS_FieldType.Float:
                        dt = typeof(System.Double);
                        break;
                    case TGIS_FieldType.Number:
                        dt = typeof(System.Int64);
                        break;
                    default:
                        dt = typeof(System.String);
                        break;
                }

                t.Columns.Add(field.Name, dt);
            }
            // GetFieldInfoList leaves out the uid field, so it is added here as Int32 when
            // requested, unless a column named uid already exists.
            if (includeUID && !t.Columns.Contains("uid"))
            {
                t.Columns.Add("uid", typeof(System.Int32));
            }
            return t;
        }

        /// <summary>
        /// Gets the extent of the features with the provied UIDs in the layer.
        /// </summary>
        /// <param name="mapLayer">The map layer that holds the features with the specified UIDs.</param>
        /// <param name="uids">The uids.</param>
        /// <returns></returns>
        public static Extent GetExtent(MapLayer mapLayer, IEnumerable<int> uids)
        {
            return GetExtent(mapLayer, uids, 0, false);
        }

        public static Extent GetExtent(MapLayer mapLayer, IEnumerable<int> uids, bool useGetShapes)
        {
            return GetExtent(mapLayer, uids, 0, useGetShapes);
        }

        public static Extent GetExtent(MapLayer mapLayer, IEnumerable<int> uids, int pixelBuffer)
        {
            return GetExtent(mapLayer, uids, pixelBuffer, false);
        }

        public static Extent GetExtent(MapLayer mapLayer, IEnumerable<int> uids, int pixelBuffer, bool useGetShapes)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer");
            }
            if (!mapLayer.IsOpen)
            {
                throw new MapLayerException("Layer not open.");
            }
            if (mapLayer.Type != LayerType.Vector)
            {
                throw new InvalidOperationException("Layer is not a vector layer.");
            }
            if (uids == null)
            {
                throw new ArgumentNullException("uids");
            }

            // An empty uid list gives an empty extent and no layer access.
            if (uids.IsEmpty())
            {
                return Extent.Empty;
            }
            
            var extent = new TGIS_Extent();
            TGIS_LayerVector layer = (TGIS_LayerVector)mapLayer.TGISLayer;

            // If the first uid has no shape, the current view extent is returned instead of a
            // feature extent.
            var firstShape = layer.GetShape(uids.First());
            if (firstShape == null)
            {
                return layer.Viewer.VisibleExtent;
            }
            extent = firstShape.Extent;

            // The first path loads each uid by id. The other scans the whole layer once and checks
            // uids against a hash set, which avoids repeated lookups when the list is long.
            if (useGetShapes)
            {
                foreach (int uid in uids)
                {
                    TGIS_Shape shp = layer.GetShape(uid);
                    if (shp != null && !shp.IsDeleted)
                    {
                        extent = TGIS_Utils.GisMaxExtent(extent, shp.Extent);
                    }
                }
            }
            else
            {
                // A single uid needs no scan; the first shape's extent already covers it.
                if (uids.Count() > 1)
                {
                    HashSet<int> uidHash = new HashSet<int>(uids);
                    foreach (TGIS_Shape shp in layer.Loop())
                    {
                        if (shp != null && !shp.IsDeleted && uidHash.Contains(shp.Uid))
                        {
                            extent = TGIS_Utils.GisMaxExtent(extent, shp.Extent);
                        }
                    }
                }
            }

            Extent returnExtent = extent;

            if (pixelBuffer > 0)
            {
                // The buffer is passed without units, so it is added as a raw map-unit amount.
                TatukUtils.BufferExtent(ref returnExtent, pixelBuffer, null, null);
            }

            return returnExtent;
        }

        /// <summary>Gets the field info list.</summary>
        /// <param name="mapLayer">The map layer.</param>
        /// <returns>A collection of fields in the MapLayer.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <param name="mapLayer"/> is null.</exception>
        public static IEnumerable<TGIS_FieldInfo> GetFieldInfoList(MapLayer mapLayer)
        {
            return GetFieldInfoList(mapLayer, false);
        }

        /// <summary>Gets the field info list.</summary>
        /// <param name="mapLayer">The map layer.</param>
        /// <param name="includeUIDField">Flag to include the UID field as a return value.</param>
        /// <returns>A collection of fields in the MapLayer.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <param name="mapLayer"/> is null.</exception>
        public static IEnumerable<TGIS_FieldInfo> GetFieldInfoList(MapLayer mapLayer, bool includeUIDField)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer", "Parameter 'mapLayer' can not be null.");
            }
            if (!mapLayer.IsOpen)
            {
                throw new ArgumentException("Specified MapLayer isn't open.", "mapLayer");
            }
            // Non-vector layers have no attribute fields, so an empty list is returned rather than
            // an exception.
            if (mapLayer.Type != LayerType.Vector)
            {
                return new TGIS_FieldInfo[0];
            }
            else
            {
                return GetFieldInfoList((TGIS_LayerVector) mapLayer.TGISLayer, includeUIDField);
            }
        }

        /// <summary>Gets the field info list.</summary>
        /// <param name="layer">The layer.</param>
        /// <returns>A collection of fields in the Layer.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <param name="layer"/> is null.</exception>
        public static IEnumerable<TGIS_FieldInfo> GetFieldInfoList(TGIS_LayerVector layer)
        {
            return GetFieldInfoList(layer, false);
        }

        /// <summary>Gets the field info list.</summary>
        /// <param name="layer">The layer.</param>
        /// <param name="includeUIDField">Flag to include the UID field as a return value.</param>
        /// <returns>A collection of fields in the Layer.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <param name="layer"/> is null.</exception>
        public static IEnumerable<TGIS_FieldInfo> GetFieldInfoList(TGIS_LayerVector layer, bool includeUIDField)
        {
            if (layer == null)
            {
                throw new ArgumentNullException("layer", "Parameter 'layer' can not be null.");
            }

            List<TGIS_FieldInfo> returnValues = new List<TGIS_FieldInfo>();
            for (int i = 0; i < layer.Fields.Count; i++)
            {
                // Deleted fields are skipped. The uid field is skipped by name in any letter case
                // unless it is asked for.
                if (!layer.FieldInfo(i).Deleted)
                {
                    if (layer.FieldInfo(i).Name.ToLower() != "uid" || includeUIDField)
                    {
                        returnValues.Add(layer.FieldInfo(i));
                    }
                }
            }
            return returnValues;
        }

        /// <summary>
        /// Gets a Point in the NAD83 coodinates (converted to WGS84 decimal degrees lat/long).
        /// </summary>
        /// <param name="viewerCS">The viewer's coordinate system (for MapPoint).</param>
        /// <param name="pointInMapUnits">The mappoint to convert to a GPS point.</param>
        /// <returns>A GPS point.</returns>
        public static TGIS_Point GetGPSPointFromMapPoint(TGIS_CSCoordinateSystem viewerCS, TGIS_Point pointInMapUnits)
        {
            // ToWGS returns radians, so both values are changed to decimal degrees (X is
            // longitude, Y is latitude).
            TGIS_Point gpsPoint = viewerCS.ToWGS(pointInMapUnits);

            gpsPoint.X *= RADIANS_TO_DEGREES; //Lon is X
            gpsPoint.Y *= RADIANS_TO_DEGREES; // Lat is Y
            return gpsPoint;
        }

        /// <summary>
        /// Gets the intersecting segment shape.
        /// </summary>
        /// <param name="projectionHelper">The projection helper object.</param>
        /// <param name="vLayer">The vector layer containing the route.</param>
        /// <param name="latitude">The latitude value sent to the intersector.</param>
        /// <param name="longitude">The longitude value sent to the intersector.</param>
        /// <param name="snappedPoint">The snapped point.</param>
        /// <param name="roadNameField">The name of the name field containing the road name.</param>
        /// <param name="roadNameToMatch">The road name to match.</param>
        /// <param name="maxSearchRadius">The max search radius in meters.</param>
        /// <returns></returns>
        public static TGIS_Shape GetIntersectingSegmentShape(ProjectionHelper projectionHelper, TGIS_LayerVector vLayer,
            double latitude, double longitude,
            ref TGIS_Point snappedPoint, string roadNameField = "Name", string roadNameToMatch = "", double maxSearchRadius = 30)
        {
            double lon = longitude;
            double lat = latitude;

            projectionHelper.Project(ref lon, ref lat);

            TGIS_Point latLonPoint = new TGIS_Point(lon, lat);

            TGIS_Shape latLonShape = vLayer.CreateShape(TGIS_ShapeType.Point);
            latLonShape.AddPart();
            latLonShape.AddPoint(latLonPoint);

            List<double> snapSearchIncrements = new List<double>();
            double val;

            // Search radii go 5, 10, 15 ... metres up to maxSearchRadius (six radii for 30), each
            // changed into the projection's units.
            for (double x = 5; x <= maxSearchRadius; x += 5)
            {
                val = Convert.Measurement(x, UnitsMeters, projectionHelper.Units);
                snapSearchIncrements.Add(val);
            }

            // A search tries growing circles. The first one that holds a matching road gives the
            // result.
            TGIS_Shape roadLineShape = GetIntersectingSegmentShape(vLayer, latLonShape, latLonPoint, roadNameField, roadNameToMatch, snapSearchIncrements);

            //If unable to find LN with matching roadname.
            if (roadLineShape == null && !roadNameToMatch.IsNullOrEmpty())
            {
                roadLineShape = GetIntersectingSegmentShape(vLayer, latLonShape, latLonPoint, roadNameField, string.Empty, snapSearchIncrements);
            }

            // Calculate the snapped point.
            if (roadLineShape != null)
            {
                // snappedPoint gets the nearest point on the chosen road. If no road is found, it
                // is left as the caller passed it.
                roadLineShape.Distance2Part(latLonPoint, 0, 0, ref snappedPoint);
            }

            // The temporary point shape was created in the road layer, so it is deleted there
            // before returning.
            latLonShape.Delete();

            return roadLineShape;
        }

        /// <summary>
        /// Gets the intersecting segment shape.
        /// </summary>
        /// <param name="vLayer">The vector layer containing the route.</param>
        /// <param name="latLonShape">The lat lon TGIS_Shape created from the mile marking route post.</param>
        /// <param name="latLonPoint">The orgGTT TGIS_Point version of the input shape.</param>
        /// <param name="roadNameField">The name of the name field containing the road name.</param>
        /// <param name="roadNameToMatch">The road name to match.</param>
        /// <param name="snapSearchIncrements">The snap search increments.</param>
        /// <returns></returns>
        private static TGIS_Shape GetIntersectingSegmentShape(TGIS_LayerVector vLayer, TGIS_Shape latLonShape, TGIS_Point latLonPoint, string roadNameField, 
                string roadNameToMatch, List<double> snapSearchIncrements)
        {
            TGIS_Shape returnValue = null;
            
            // The best distance starts just above the largest radius, so any road found inside a
            // circle can win.
            double bestMatchVal = snapSearchIncrements[snapSearchIncrements.Count - 1] + 1;
            int bestMatchUID = -1;
            // The search stops after the first radius that produces a match. Larger circles are
            // not tried once a nearer road is known.
            for (int i = 0; bestMatchUID == -1 && i < snapSearchIncrements.Count; i++)
            {
                TGIS_ShapePolygon buffer = (TGIS_ShapePolygon)TatukTopology.MakeBuffer(latLonShape, snapSearchIncrements[i], 8, true);

                // Only features meeting the circle's interior are returned, as given by the DE-9IM
                // pattern "T********".
                foreach (TGIS_Shape shp in vLayer.Loop(buffer.Extent, string.Empty, buffer, "T********", true))
                {
                    //Expecting only arcs!
                    if (shp.ShapeType == TGIS_ShapeType.Arc)
                    {
                        // The road's name is compared without spaces or hyphens and in lower case.
                        // roadNameToMatch is used as given, so it needs the same form to match.
                        string roadName = shp.GetField(roadNameField).ToSafeString().Replace(" ", string.Empty).Replace("-", string.Empty).ToLower();//NAME
                        double distVal = shp.Distance(latLonPoint, 200);
                        if (distVal < bestMatchVal)
                        {
                            // Either name may contain the other. An empty roadNameToMatch matches
                            // every road, and so does an empty field value.
                            if (roadNameField.IsNullOrEmpty() || roadNameToMatch.Contains(roadName) || roadName.Contains(roadNameToMatch))
                            {
                                // The uid is kept rather than the shape, and the shape is loaded
                                // again after the loop.
                                bestMatchUID = shp.MakeEditable().Uid;
                                bestMatchVal = distVal;
                            }
                        }
                    }
                }

                // Each circle is a temporary shape and is deleted once its search is done.
                buffer.Delete();
            }
            
            // Return the closest matching line segment for the user.
            if (bestMatchUID != -1)
            {
                returnValue = vLayer.GetShape(bestMatchUID);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a specified number of random colors from the KnownColors.
        /// </summary>
        /// <param name="numColors">The number of colors to return.</param>
        /// <returns>A specified number of Colors</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// numColors is <= Zero.
        /// </exception>
        public static Color[] GetRandomColors(short numColors)
        {
            return GetRandomColors(numColors, false);
        }

        /// <summary>
        /// Returns a specified number of random colors from the KnownColors.
        /// </summary>
        /// <param name="numColors">The number of colors to return.</param>
        /// <param name="brightColors">if set to <c>true</c> [bright colors].</param>
        /// <returns>A specified number of Colors</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// numColors is <= Zero.
        /// </exception>
        public static Color[] GetRandomColors(short numColors, bool brightColors)
        {
            if (numColors <= 0)
            {
                throw new ArgumentOutOfRangeException("numColors must be > 0");
            }

            List<Color> colorList = new List<Color>(numColors);
            // New colours are drawn until numColors distinct ones are collected. Repeats are
            // thrown away.
            while (colorList.Count < numColors)
            {
                Color clr = GetRandomColor(brightColors);
                if (!colorList.Contains(clr))
                {
                    colorList.Add(clr);
                }
            }

            return colorList.ToArray();
        }

        /// <summary>
        /// Generates a random color.
        /// </summary>
        /// <returns>A generated random Color</returns>
        public static Color GetRandomColor()
        {
            return GetRandomColor(false);
        }

        /// <summary>
        /// Generates a random color.
        /// </summary>
        /// <param name="brightColor">-bool- A TRUE/FALSE value to determin if we want to generate an Hi-brightness color.</param>
        /// <returns>A generated random Color</returns>
        public static Color GetRandomColor(bool brightColor)
        {
            byte[] b = new byte[3]; //must have 3 bytes to pass to FromArgb

            //Prevent usage of too dark colors.
            int brightNess = brightColor ? 127 : 0;

            // Each channel is 1..127, or 128..254 with brightColor, so normal colours are never
            // brighter than 127 per channel.
            b[0] = (byte)(_RandomNumGenerator.Next(1, 128) + brightNess);
            b[1] = (byte)(_RandomNumGenerator.Next(1, 128) + brightNess);
            b[2] = (byte)(_RandomNumGenerator.Next(1, 128) + brightNess);

            return Color.FromArgb(255, b[0], b[1], b[2]);
        }

        private static Random _RandomNumGenerator = new Random();

        /// <summary>
        /// Gets a random known shell color.
        /// </summary>
        /// <returns>A randomly generated shell color.</returns>
        public static Color GetRandomKnownColor()
        {
            return GetRandomKnownColor(false);
        }

        /// <summary>
        /// Gets a random known shell color.
        /// </summary>
        /// <param name="brightColor">True to get a bright color, false for bad.</param>
        /// <returns>A randomly generated shell color.</returns>
        public static Color GetRandomKnownColor(bool brightColor)
        {
            // The name lists are built on first use and then reused.
            if (_ColorNames == null)
            {
                LoadColorNames();
            }

            if (brightColor)
            {
                int idx = _RandomNumGenerator.Next(1, _LightColorNames.Count);
                return Color.FromName(_LightColorNames[idx]);
            }
            else
            {
                int idx = _RandomNumGenerator.Next(1, _ColorNames.Count);
                return Color.FromName(_ColorNames[idx]);
            }
        }

        private static List<string> _ColorNames;
        private static List<string> _LightColorNames;
        private static List<string> _ExcludedColors;

        /// <summary>
        /// Loads the color names.
        /// </summary>
        private static void LoadColorNames()
        {
            _ExcludedColors = new List<string>();
            _ExcludedColors.Add("AliceBlue");
            _ExcludedColors.Add("AntiqueWhite");
            _ExcludedColors.Add("Azure");
            _ExcludedColors.Add("Beige");
            _ExcludedColors.Add("Bisque");
            _ExcludedColors.Add("BlanchedAlmond");
            _ExcludedColors.Add("Black");
            _ExcludedColors.Add("Cornsilk");
            _ExcludedColors.Add("FloralWhite");
            _ExcludedColors.Add("Gainsboro");
            _ExcludedColors.Add("GhostWhite");
            _ExcludedColors.Add("Honeydew");
            _ExcludedColors.Add("Ivory");
            _ExcludedColors.Add("Lavender");
            _ExcludedColors.Add("LavenderBlush");
            _ExcludedColors.Add("LemonChiffon");
            _ExcludedColors.Add("LightCyan");
            _ExcludedColors.Add("LightGoldenrodYellow");
            _ExcludedColors.Add("LightGray");
            _ExcludedColors.Add("LightYellow");
            _ExcludedColors.Add("Linen");
            _ExcludedColors.Add("MintCream");
            _ExcludedColors.Add("MistyRose");
            _ExcludedColors.Add("Moccasin");
            _ExcludedColors.Add("NavajoWhite");
            _ExcludedColors.Add("OldLace");
            _ExcludedColors.Add("PaleGoldenrod");
            _ExcludedColors.Add("PapayaWhip");
            _ExcludedColors.Add("PeachPuff");
            _ExcludedColors.Add("SeaShell");
            _ExcludedColors.Add("Snow");
            _ExcludedColors.Add("Thistle");
            _ExcludedColors.Add("Wheat");
            _ExcludedColors.Add("White");
            _ExcludedColors.Add("WhiteSmoke");

            _ColorNames = new List<string>();
            _LightColorNames = new List<string>();

            // System colours and the very pale or black names above are left out. Names with
            // brightness over 0.5 also go into the light list.
            foreach (string colorName in Enum.GetNames(typeof(KnownColor)))
            {
                if (!Color.FromName(colorName).IsSystemColor && !_ExcludedColors.Contains(colorName))
                {
                    _ColorNames.Add(colorName);
                    if (Color.FromName(colorName).GetBrightness() > 0.5)
                    {
                        _LightColorNames.Add(colorName);
                    }
                }
            }
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="uids">The Union uids from the vector layer of the specified maplayer.</param>
        /// <param name="mapLayer">The maplayer that contains the specified features.</param>
        /// <returns></returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<int> uids, MapLayer mapLayer)
        {
            return UnionArcs(uids, mapLayer, 0);
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="uids">The Union uids from the vector layer of the specified maplayer.</param>
        /// <param name="mapLayer">The maplayer that contains the specified features.</param>
        /// <param name="firstIndex">The first index.</param>
        /// <returns></returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<int> uids, MapLayer mapLayer, int firstIndex)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer", "Parameter 'mapLayer' can not be null.");
            }
            if (mapLayer.Type != LayerType.Vector)
            {
                throw new ArgumentException("mapLayer must be a vector layer type.", "mapLayer");
            }

            TGIS_LayerVector layer = (TGIS_LayerVector) mapLayer.TGISLayer;
            return UnionArcs(uids, layer, firstIndex);
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="uids">The Union uids from the vector layer of the specified maplayer.</param>
        /// <param name="layer">The vector layer that contains the specified features.</param>
        /// <returns></returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<int> uids, TGIS_LayerVector layer)
        {
            return UnionArcs(uids, layer, 0);
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="uids">The Union uids from the vector layer of the specified maplayer.</param>
        /// <param name="layer">The vector layer that contains the specified features.</param>
        /// <param name="firstIndex">The first index.</param>
        /// <returns></returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<int> uids, TGIS_LayerVector layer, int firstIndex)
        {
            if (uids == null)
            {
                throw new ArgumentNullException("uids", "Parameter 'uids' can not be null.");
            }
            if (uids.IsEmpty())
            {
                throw new ArgumentException("Specified list of uids is empty", "uids");
            }
            if (layer == null)
            {
                throw new ArgumentNullException("layer", "Parameter 'layer' can not be null.");
            }

            // Each uid is loaded and made editable before joining. The order of the uids does not
            // matter, because UnionArcs sorts the pieces by how they connect.
            return UnionArcs(uids.Select((int uid) => { return layer.GetShape(uid).MakeEditable(); }).Cast<TGIS_ShapeArc>().ToList(), firstIndex);
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="shapesList">The shapes to be union'ed as one.</param>
        /// <returns></returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<TGIS_Shape> shapesList)
        {
            return UnionArcs(shapesList, 0);
        }

        /// <summary>
        /// UnionArcs.
        /// </summary>
        /// <param name="shapesList">The TGIS_Shapes to be union'ed as one.</param>
        /// <param name="firstIndex">The index where the union is to start at.</param>
        /// <returns></returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<TGIS_Shape> shapesList, int firstIndex)
        {
            if (shapesList == null)
            {
                throw new ArgumentNullException("shapesList", "Parameter 'shapesList' can not be null.");
            }
            return UnionArcs(shapesList.Cast<TGIS_ShapeArc>(), firstIndex);
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="shapesList">The shapes to be union'ed as one.</param>
        /// <returns>Returns the newly union-ed shape</returns>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<TGIS_ShapeArc> shapesList)
        {
            return UnionArcs(shapesList, 0);
        }

        /// <summary>
        /// Union's the arcs.
        /// </summary>
        /// <param name="shapesList">The shapes list.</param>
        /// <param name="firstArcIndex">Index of the first arc.</param>
        /// <returns>The newly union-ed shape</returns>
        /// <exception cref="System.ArgumentException">
        /// One more more shapes in the list have more than one part, or no parts at all!
        /// </exception>
        public static TGIS_ShapeArc UnionArcs(IEnumerable<TGIS_ShapeArc> shapesList, int firstArcIndex)
        {
            if (shapesList == null)
            {
                throw new ArgumentNullException("shapesList", "Parameter 'shapesList' can not be null.");
            }
            if (shapesList.IsEmpty())
            {
                throw new ArgumentException("No shapes to union.", "shapesList");
            }
            // Only single-part arcs can be chained by their first and last points. Multi-part or
            // empty shapes are rejected before any work is done.
            if (shapesList.Any((shape) => { return shape.GetNumParts() > 1 || shape.GetNumParts() <= 0; }))
            {
                throw new ArgumentException("One more more shapes in the list have more than one part, or no parts at all!", "shapesList");
            }

            int shapesCount = shapesList.Count();

            // The allowed range includes shapesCount itself. That value is then replaced below by
            // an end line index.
            if (firstArcIndex < 0 || firstArcIndex > shapesCount)
            {
                throw new ArgumentOutOfRangeException("firstArcIndex (" + firstArcIndex + ") is invalid (total " + shapesCount + ")");
            }

            //Early exit for easy case.
            if (shapesCount == 1)
            {
                // A copy is returned so the caller never gets the layer's own shape.
                return (TGIS_ShapeArc)shapesList.First().MakeEditable().CreateCopy();
            }

            TGIS_ShapeArc[] shapes = shapesList.ToArray();

            //We want to know which ones need to be reversed and which are ordered correctly...start by determining each line's direction?!
            List<Triple<int, VELVATECLine, bool>> ordered = new List<Triple<int, VELVATECLine, bool>>();

            for (int i = 0; i < shapes.Length; ++i)
            {
                TGIS_ShapeArc shape = shapes[i];

                Triple<int, VELVATECLine, bool> tmp = new Triple<int, VELVATECLine, bool>(i, new VELVATECLine(shape.GetFirstPoint(), shape.GetLastPoint()), false);
                ordered.Add(tmp);
            }

            List<int> ret = new List<int>();

            int[] endLineIdx;
            Exception exToThrow;
            // This check guarantees a simple open chain before it is walked. Only its two end
            // lines can start the walk.
            if (!ValidateTwoEndPoints(ordered.Select((aep) => { return aep.Second; }), out endLineIdx, out exToThrow))
            {
                throw new Exception("Specified segments do not connect in a valid manner.", exToThrow);
            }

            //#AT-1478 -  Changed this so that we will do best effort to assemble the arc, even if the passed in index isn't correct.
            if (!endLineIdx.Contains(firstArcIndex))
            {
                firstArcIndex = (int)endLineIdx[0];
            }

            var tmpRetPair = ordered.First((i) => { return (int)i.First == (int)firstArcIndex; });
            ret.Add(tmpRetPair.First);

            //Start at the end
            VELVATECLine currentLine = tmpRetPair.Second;

            VELVATECLine previousLine = default(VELVATECLine);

            // Each pass adds one piece. With a valid chain the loop ends after shapesCount - 1
            // matches; a gap throws instead.
            while (ret.Count < shapesCount)
            { 
                //Find the atching EndPoint (AEP)
                tmpRetPair = ordered.FirstOrDefault((aep) => { return aep.Second != currentLine && aep.Second != previousLine && currentLine.EndsTouch(aep.Second); });

                //Fail if no match found
                if (tmpRetPair == default(Triple<int, VELVATECLine, bool>))
                {
                    throw new VELVATECTatukException("Could not find a connecting shape Index:" + ret.Count);
                }

                //Need to reverse this shape?
                if (currentLine.GetRelation(tmpRetPair.Second) == VELVATECLine.Relation.Reversed)
                {
                    var tmpIdx = ordered.IndexOf(tmpRetPair);
                    ordered[tmpIdx] = new Triple<int, VELVATECLine, bool>(tmpRetPair.First, tmpRetPair.Second, true);
                    tmpRetPair = ordered[tmpIdx];
                }

                ret.Add(tmpRetPair.First);
                previousLine = currentLine;
                currentLine = tmpRetPair.Second;
            }

            //Go through and lock the result in the order of retIdx
            TGIS_ShapeArc retShape = new TGIS_ShapeArc();
            // The pieces are joined in walk order, so the result runs from the chosen end line to
            // the other end.
            foreach (int idx in ret)
            {
                TGIS_ShapeArc shp = (TGIS_ShapeArc)shapes[idx].MakeEditable();
                if (ordered.First((aep) => { return aep.First == idx; }).Third)
                {
                    shp = (TGIS_ShapeArc)shp.Reverse(true);
                }
                retShape = (TGIS_ShapeArc)retShape.Union(shp, false);
            }

            return retShape;
        }
        
        /// <summary>
        /// Pixels to map units.
        /// </summary>
        /// <param name="viewer">The viewer that has the specified number of pixels.</param>
        /// <param name="pixels">The number of pixels.</param>
        /// <returns>Value in specified viewer's coordinate units.</returns>
        public static double PixelsToMapUnits(TGIS_Viewer viewer, int pixels)
        {
            if (viewer == null)
            {
                throw new ArgumentNullException("viewer");
            }
            pixels = Math.Abs(pixels); //no negative numbers!
            // Zoom is pixels per map unit, so 10 pixels at zoom 2 gives 5 map units. The sign of
            // the pixel count is dropped.
            return ((1.0 / viewer.Zoom) * pixels);
        }

        /// <summary>
        /// Shapes from lat lon using the layer coordinate system from the TGIS_Shape created from to, though it is easier to handle things in TGIS_Shapes.
        /// </summary>
        /// <param name="lat">The lat.</param>
        /// <param name="lon">The lon, in WGS 84 coordinates.</param>
        /// <param name="layerCoordinateSystem">The layer's coordinate system.</param>
        /// <returns>Converted the lat/lon WGS84 coodinate system to match the coordinates and coordinate system of the vector layer it will be added to.</returns>
        public static TGIS_ShapePoint ShapeFromLatLon(double lat, double lon, TGIS_CSCoordinateSystem layerCoordinateSystem)
        {
            // FromWGS takes radians with longitude as X, so degrees are converted and the order is
            // swapped here.
            TGIS_Point latLonPoint = new TGIS_Point(lon * DEGREES_TO_RADIANS, lat * DEGREES_TO_RADIANS);

            TGIS_Point relPoint = layerCoordinateSystem.FromWGS(latLonPoint);

            TGIS_ShapePoint ret = new TGIS_ShapePoint();
            ret.AddPart();
            ret.AddPoint(relPoint);

            return ret;
        }

        /// <summary>
        /// Unprojects the shape using the originalShp's viewer's coordinate system perform a FromWGS to transpose the coordinates back into Lat/Long (in decimal degrees).
        /// </summary>
        /// <param name="originalShp">The original input shape. Will use the viewer's coordinate system as the base if resolving the shape back to Lat/Long in decimal degrees.</param>
        /// <param name="outputShp">The output shp.</param>
        /// <exception cref="ArgumentNullException">
        /// If originalShp is null
        /// if outputShp is null
        /// </exception>
        public static void UnprojectShape(TGIS_Shape originalShp, TGIS_Shape outputShp)
        {
            if (originalShp == null)
            {
                throw new ArgumentNullException("originalShp");
            }
            if (outputShp == null)
            {
                throw new ArgumentNullException("outputShp");
            }

            //We are going to hijack the existing object! :)
            outputShp.Reset();

            // Points are taken as being in the viewer's coordinate system, not the layer's.
            TGIS_CSCoordinateSystem path0CS = originalShp.Layer.Viewer.CS;

            try
            {
                // Extent updates are held back while points are added. The finally block always
                // unlocks, even if a transform throws.
                outputShp.Lock(TGIS_Lock.Extent);

                for (int j = 0; j < originalShp.GetNumParts(); j++)
                {
                    outputShp.AddPart();
                    for (int k = 0; k < originalShp.GetPartSize(j); k++)
                    {
                        TGIS_Point p = originalShp.GetPoint(j, k);
                        // Each vertex goes to WGS84 radians and is then changed to degrees, one
                        // part at a time, so the part layout is kept.
                        TGIS_Point latLon = path0CS.ToWGS(p);

                        latLon.X *= RADIANS_TO_DEGREES;
                        latLon.Y *= RADIANS_TO_DEGREES;

                        outputShp.AddPoint(latLon);
                    }
                }
            }
            finally
            {
                outputShp.Unlock();
            }
        }

        #region Line Arc Validators

        /// <summary>
        /// Determines whether the passed list has exactly two end points.
        /// <remarks>Note: That ONLY line segments are considered. Any shape that isn't a TGIS_ShapeArc will throw an exception!</remarks>
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <returns> <c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<TGIS_Shape> arcs)
        {
            Exception ex;

            return ValidateTwoEndPoints(arcs, out ex);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points and any exceptions.
        /// <remarks>Note: That ONLY line segments are considered. Any shape that isn't a TGIS_ShapeArc will throw an exception!</remarks>
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <param name="exception">The exception, if any that was thrown.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<TGIS_Shape> arcs, out Exception exception)
        {
            int[] trashy;
            return ValidateTwoEndPoints(arcs, out trashy, out exception);
        }
        
        /// <summary>
        /// Determines whether the passed list has exactly two end points.
        /// <remarks>Note: That ONLY line segments are considered. Any shape that isn't a TGIS_ShapeArc will throw an exception!</remarks>
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <param name="endSegmentIndexes">The end segment indexes.</param>
        /// <param name="exception">The exception, if any that was thrown.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<TGIS_Shape> arcs, out int[] endSegmentIndexes, out Exception exception)
        {
            if (arcs == null)
            {
                throw new ArgumentNullException("arcs", "Parameter 'arcs' can not be null.");
            }

            return ValidateTwoEndPoints(arcs.Cast<TGIS_ShapeArc>(), out endSegmentIndexes, out exception);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points.
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<TGIS_ShapeArc> arcs)
        {
            Exception ex;

            return ValidateTwoEndPoints(arcs, out ex);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points and any exceptions.
        /// </summary>
        /// <param name="arcs">The arcs.</param>
        /// <param name="exception">The exception, if any that was thrown.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<TGIS_ShapeArc> arcs, out Exception exception)
        {
            int[] trashy;
            return ValidateTwoEndPoints(arcs, out trashy, out exception);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points.
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <param name="endSegmentIndexes">The index of the used end points.</param>
        /// <param name="exception">The exception, if any that was thrown.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<TGIS_ShapeArc> arcs, out int[] endSegmentIndexes, out Exception exception)
        {
            if (arcs == null)
            {
                throw new ArgumentNullException("arcs", "Parameter 'arcs' can not be null.");
            }

            return ValidateTwoEndPoints(arcs.Select((arc) => { return new VELVATECLine(arc.GetFirstPoint(), arc.GetLastPoint()); }), out endSegmentIndexes, out exception);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points.
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<VELVATECLine> arcs)
        {
            Exception ex;

            return ValidateTwoEndPoints(arcs, out ex);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points and any exceptions.
        /// </summary>
        /// <param name="arcs">The arcs.</param>
        /// <param name="exception">The exception, if any that was thrown.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<VELVATECLine> arcs, out Exception exception)
        {
            int[] trashy;
            return ValidateTwoEndPoints(arcs, out trashy, out exception);
        }

        /// <summary>
        /// Determines whether the passed list has exactly two end points.
        /// </summary>
        /// <param name="arcs">The arcs list of lines to test.</param>
        /// <param name="endSegmentIndexes">The index of the used end points.</param>
        /// <param name="exception">The exception, if any that was thrown.</param>
        /// <returns><c>true</c> if the specified lines have exactly two ends; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">arcs must not be null.</exception>
        public static bool ValidateTwoEndPoints(IEnumerable<VELVATECLine> arcs, out int[] endSegmentIndexes, out Exception exception)
        {
            if (arcs == null)
            {
                throw new ArgumentNullException("arcs", "Parameter 'arcs' can not be null.");
            }

            // The out value is set before any return, so callers always get an array, even when
            // the result is false.
            endSegmentIndexes = new int[0];

            if (arcs.IsEmpty())
            {
                exception = new ArgumentException("Arcs list was empty.");
                return false;
            }

            exception = null;

            VELVATECLine[] shapesArray = arcs.ToArray();
            // A single line is its own start and end, so index 0 is returned without counting
            // points.
            if (shapesArray.Length == 1)
            {
                endSegmentIndexes = new int[] { 0 };

                return true;
            }

            // Every start and end point is counted across all lines, whichever way the line runs.
            Dictionary<VELVATECPoint, int> ptDetail = new Dictionary<VELVATECPoint, int>();
            for (int i = 0; i < shapesArray.Length; ++i)
            {
                VELVATECLine shp = shapesArray[i];

                //Look at the start point
                if (!ptDetail.ContainsKey(shp.A))
                {
                    ptDetail.Add(shp.A, 1);
                }
                else
                {
                    ptDetail[shp.A]++;
                }

                //look at the end point
                if (!ptDetail.ContainsKey(shp.B))
                {
                    ptDetail.Add(shp.B, 1);
                }
                else
                {
                    ptDetail[shp.B]++;
                }
            }

            int endPtCount = ptDetail.Values.Count((ptCount) => { return ptCount == 1; });

            if (endPtCount != 2)
            {
                if (endPtCount < 2)
                {
                    exception = new ArgumentException("Lines do not connect in a valid manner: Fewer than 2 end points.");
                }
                else
                {
                    exception = new ArgumentException("Lines do not connect in a valid manner: More than 2 end points.");
                }
                return false;
            }

            // Three or more lines meeting at one point is rejected even when there are exactly two
            // loose ends.
            if (ptDetail.Values.Any((ptCount) => { return ptCount > 2; }))
            {
                exception = new ArgumentException("Lines do not connect in a valid manner: Loops found.");
                return false;
            }

            VELVATECPoint[] endPoints = (from kvp in ptDetail
                                 where kvp.Value == 1
                                 select kvp.Key).ToArray();

            if (endPoints.Length != 2)
            {
                throw new VELVATECTatukException("Failed to find two end points.");
            }

            // Each loose end picks the first line that touches it. The returned indexes come from
            // IndexOf, so if two lines are equal, the index of the first one is returned.
            VELVATECLine endLine1 = (from arc in arcs
                                    where arc.A == endPoints[0] || arc.B == endPoints[0]
                                    select arc).FirstOrDefault();
            
            VELVATECLine endLine2 = (from arc in arcs
                                    where arc.A == endPoints[1] || arc.B == endPoints[1]
                                    select arc).FirstOrDefault();

            if (endLine1 == default(VELVATECLine))
            {
                throw new VELVATECTatukException("Failed to locate end line #1");
            }
            if (endLine2 == default(VELVATECLine))
            {
                throw new VELVATECTatukException("Failed to locate end line #2");
            }

            var arcsList = arcs.ToList();

            endSegmentIndexes = new int[] { arcsList.IndexOf(endLine1), arcsList.IndexOf(endLine2) };

            return true;
        }

        #endregion Line Arc Validators

        /// <summary>
        /// Zooms to the extent of the specified MapLayer.
        /// </summary>
        /// <param name="mapLayer"></param>
        /// <exception cref="ArgumentNullException">
        /// <para>if <param name="mapLayer"/> is null.</para>
        /// </exception>
        /// <exception cref="MapLayerException">
        /// <para>if <param name="mapLayer"/> is not open.</para>
        /// <para>-or-</para>
        /// <para>if <param name="mapLayer"/> is to on a viewer.</para>
        /// </exception>
        public static void ZoomTo(MapLayer mapLayer)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer");
            }
            if (!mapLayer.IsOpen)
            {
                throw new MapLayerException("Layer not open.");
            }
            if (!mapLayer.IsOnViewer)
            {
                throw new MapLayerException("Layer not open.");
            }

            mapLayer.TGISLayer.Viewer.VisibleExtent = mapLayer.TGISLayer.Extent;
        }

        /// <summary>Zooms to the specified uid(s).</summary>
        /// <param name="mapLayer">The layer the features in <paramref name="uids"/> belong to.</param>
        /// <param name="uids">The feature uids to zoom to.</param>
        /// <param name="pixelBuffer">The number of pixels to add to the zoom (around 2% of the view height recommended)</param>
        /// <exception cref="ArgumentException">
        /// <para>
        /// Thrown if <param name="mapLayer"/> is null, is not open, is not on a viewer, or 
        /// <param name="uids"/> is null.
        /// </para>
        /// <para>
        /// <param name="pixelBuffer"/> cannot be negative.
        /// </para>
        /// </exception>
        public static void ZoomTo(MapLayer mapLayer, IEnumerable<int> uids, int pixelBuffer)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer");
            }
            if (!mapLayer.IsOpen)
            {
                throw new MapLayerException("Layer is not open.");
            }
            if (!mapLayer.IsOnViewer)
            {
                throw new MapLayerException("Layer is not on a viewer.");
            }
            if (mapLayer.Type != LayerType.Vector)
            {
                throw new InvalidOperationException("Layer is not a vector layer.");
            }
            if (uids == null)
            {
                throw new ArgumentNullException("uids");
            }
            if (uids.Count() <= 0)
            {
                return;
            }

            TGIS_Viewer viewer = mapLayer.TGISLayer.Viewer;

            // The viewer is only unlocked in the finally block if it was not already locked on
            // entry, so a caller's own lock stays in place.
            bool isLocked = false;
            try
            {
                isLocked = viewer.IsLocked;
                viewer.Lock();

                Extent extent = TatukUtils.GetExtent(mapLayer, uids);
                if (extent == null) //no features found.
                {
                    return;
                }

                // A zero buffer on a point, or on a perfectly horizontal or vertical line, would
                // zoom to an extent with no width or height, so 20 is used instead.
                if (pixelBuffer == 0)
                {
                    if (extent.XMax == extent.XMin || extent.YMax == extent.YMin) //point or very narrow line
                    {
                        pixelBuffer = 20;
                    }
                }

                // The view is set before buffering, because the buffer is applied to the extent
                // that was just shown.
                viewer.VisibleExtent = extent;

                if (pixelBuffer > 0)
                {
                    // The pixels become map units at the zoom (pixels per map unit) just shown.
                    BufferExtent(ref extent, pixelBuffer / viewer.Zoom, null, viewer);
                    viewer.VisibleExtent = extent;
                }
            }
            finally
            {
                if (!isLocked)
                {
                    viewer.Unlock();
                }
            }
        }

        /// <summary>Zooms to the specified uids ids with a 20 pixel based-buffer.</summary>
        /// <param name="mapLayer">The layer the features in <paramref name="uids"/> belong to.</param>
        /// <param name="uids">The feature uids to zoom to.</param>
        /// <exception cref="ArgumentException">
        /// <para>
        /// Thrown if <param name="mapLayer"/> is null, is not open, is not on a viewer, or 
        /// <param name="uids"/> is null.
        /// </para>
        /// </exception>
        public static void ZoomTo(MapLayer mapLayer, IEnumerable<int> uids)
        {
            ZoomTo(mapLayer, uids, 0);
        }

        #region Util methods copied from VELVATEC.Common.Topology.UtilityFunctions (they didnt work), or are new in 2014 due to no support in Tatuk NDK

        /// <summary>
        /// Creates a rectangular polygon from a line of roadway geometry.
        /// </summary>
        /// <param name="shapeArc">The shape arc to be manipulated into a rectangular polygon.</param>
        /// <param name="distance">The distance from the center line that all points will lie along.</param>
        /// <param name="points">The degree of accuracy of the buffer.  Higher values will allow for more accurate representation along curves. (recommended value = 9)</param>
        /// <param name="fixShape">If True, an attempt will be made to fix the geometry.  See <code Prototype="Tatuk.TGIS_Topology.MakeBuffer" fn="TGIS_Shape, BufferSubsystemSettings, FixPolygon MakeBuffer(TGIS_Shape shape, double distance, TGIS_BufferEndStyle endStyle, double quadrantSegments, bool fixShape)"/>.</param>
        /// <returns>A polygon representing the roadway geometry.</returns>
        public static TGIS_Shape CreateRectangularPolyFromLine(TGIS_ShapeArc shapeArc, double distance, int points, bool fixShape)
        {
            // The full rounded buffer is made first. The two snipping lines then cut off its round
            // end caps.
            TGIS_ShapePolygon shpFinal = (TGIS_ShapePolygon)TatukTopology.MakeBuffer(shapeArc, distance, points, fixShape);

            TGIS_ShapeArc offsetLine1 = null;
            TGIS_ShapeArc offsetLine2 = null;
            CreateOffsetLines(shapeArc, distance, out offsetLine1, out offsetLine2);

            TGIS_ShapeArc perpendicularLine1;
            TGIS_ShapeArc perpendicularLine2;
            // The snipping lines join the offset lines' first points and their last points, so
            // they cross the buffer just inside each cap.
            CreatePerpendicularPlaneSnippingLines(offsetLine1, offsetLine2, distance * 2.0, out perpendicularLine1, out perpendicularLine2);

            Console.WriteLine("CutoffLength:" + Math.Round(perpendicularLine1.Length()));

            // Split the buffered poly into two pieces
            var splitList = TatukTopology.SplitByArc(shpFinal, perpendicularLine1).Cast<TGIS_ShapePolygon>().ToList();

            // Determine which of the split buf polys is the one between offsetLine1 and offsetLine2
            TGIS_ShapePolygon shpPolyFinal = null;
            // After cutting, the piece to keep is the one whose extent reaches both offset lines;
            // the other piece is the cap.
            if (offsetLine1.IsInsideExtent(splitList[0].Extent, TGIS_InsideType.Partial) && offsetLine2.IsInsideExtent(splitList[0].Extent, TGIS_InsideType.Partial))
            {
                shpPolyFinal = splitList[0];
            }
            else
            {
                Debug.Assert(offsetLine1.IsInsideExtent(splitList[1].Extent, TGIS_InsideType.Partial) && offsetLine2.IsInsideExtent(splitList[1].Extent, TGIS_InsideType.Partial), "Failed to identify split poly");
                shpPolyFinal = splitList[1];
            }

            // Do this to prevent problems with the next split fn call below
            splitList = TatukTopology.SplitByArc(shpPolyFinal, perpendicularLine2).Cast<TGIS_ShapePolygon>().ToList();
            // The second cut may not split the polygon. In that case the piece from the first cut
            // is returned as it is.
            if (splitList.Count > 1)
            {
                if (offsetLine1.IsInsideExtent(splitList[1].Extent, TGIS_InsideType.Partial) && offsetLine2.IsInsideExtent(splitList[1].Extent, TGIS_InsideType.Partial))
                {
                    shpPolyFinal = splitList[1];
                }
                else
                {
                    Debug.Assert(offsetLine1.IsInsideExtent(splitList[0].Extent, TGIS_InsideType.Partial) && offsetLine2.IsInsideExtent(splitList[0].Extent, TGIS_InsideType.Partial), "Failed to identify split poly");
                    shpPolyFinal = splitList[0];
                }
            }
            return shpPolyFinal;
        }

        /// <summary>
        /// Creates perpendicular lines that start and end on the specified parameters.
        /// <para>This is a simple method for snipping off the ends of polygons.</para>
        /// </summary>
        /// <param name="shpa">The first input arc that perpendicular lines will start and end upon.</param>
        /// <param name="shpb">The second input arc that perpendicular lines will start and end upon.</param>
        /// <param name="distance">The distance of the input parameter, which in this version is ignored.
        /// <para> You will recieve the same value in the length of the output line perp1 as that of perp2.</para></param>
        /// <param name="perp1">The resulting first output arc, which lies perpendicular to the lines, shpa and shpb (which must also be concentric).</param>
        /// <param name="perp2">The resulting second output arc, which lies perpendicular to the lines, shpa and shpb (which must also be concentric).</param>
        public static void CreatePerpendicularPlaneSnippingLines(TGIS_ShapeArc shpa, TGIS_ShapeArc shpb, double distance, out TGIS_ShapeArc perp1, out TGIS_ShapeArc perp2)
        {
            // The distance parameter is not used. Each line just joins the two arcs' matching
            // ends, which assumes both arcs run the same way.
            TGIS_ShapeArc perpLine1 = new TGIS_ShapeArc();

            perpLine1.AddPart();
            perpLine1.AddPoint(shpa.GetFirstPoint());
            perpLine1.AddPoint(shpb.GetFirstPoint());

            // Copies are returned rather than the working shapes.
            perp1 = (TGIS_ShapeArc)perpLine1.CreateCopy();

            TGIS_ShapeArc perpLine2 = new TGIS_ShapeArc();

            perpLine2.AddPart();
            perpLine2.AddPoint(shpa.GetLastPoint());
            perpLine2.AddPoint(shpb.GetLastPoint());

            perp2 = (TGIS_ShapeArc)perpLine2.CreateCopy();
        }

        #endregion

        #endregion Public Methods

        #region CreateOffsetLines Support Classes

        private static class CreateOffsetLinesUtils
        { 
            /// <summary>
            /// Crawls the specified line poly.
            /// </summary>
            /// <param name="linePoly">The line poly.</param>
            /// <param name="startPoly">The start poly.</param>
            /// <param name="endPoly">The end poly.</param>
            /// <param name="startIdx">Start index.</param>
            /// <returns>The List of Points and their respective indexes to plot a line along.</returns>
            /// <exception cref="ArgumentOutOfRangeException">startIdx</exception>
            internal static List<KeyValuePair<int, TGIS_Point>> CrawlLeg(TGIS_ShapePolygon linePoly, TGIS_ShapePolygon startPoly, TGIS_ShapePolygon endPoly, int startIdx)
            {
                if (linePoly == null)
                {
                    throw new ArgumentNullException("linePoly", "Parameter 'linePoly' can not be null.");
                }
                if (startPoly == null)
                {
                    throw new ArgumentNullException("startPoly", "Parameter 'startPoly' can not be null.");
                }
                if (endPoly == null)
                {
                    throw new ArgumentNullException("endPoly", "Parameter 'endPoly' can not be null.");
                }
                if (startIdx < 0 || startIdx > linePoly.GetNumPoints() - 1)
                {
                    throw new ArgumentOutOfRangeException(string.Format("StartIdx {0} is invalid (max {1})", startIdx, linePoly.GetNumPoints()));
                }
                // The walk must start inside the start circle. Otherwise the first outline point
                // outside it would not mark the start of a side.
                if (!TGIS_Utils.GisIsPointInsidePolygon(linePoly.GetPoint(0, startIdx), startPoly))
                {
                    throw new VELVATECTatukException("Point not located in start buffer.");
                }

                List<KeyValuePair<int, TGIS_Point>> ret = new List<KeyValuePair<int, TGIS_Point>>();

                int idx = startIdx;
                int cnt = linePoly.GetNumPoints() - 1;
                TGIS_ShapePolygon currentPoly = startPoly;

                bool hitEnd = false;
                // This walks the outline from startIdx, wrapping around. The first point outside
                // the start circle begins the side, and the check switches to the end circle.
                // Points outside the end circle are collected. The first point back inside the end
                // circle is kept and ends the walk.
                while (true)
                {
                    TGIS_Point tmpPt = linePoly.GetPoint(0, idx);
                    if (!TGIS_Utils.GisIsPointInsidePolygon(tmpPt, currentPoly))
                    {
                        currentPoly = endPoly;
                        ret.Add(new KeyValuePair<int, TGIS_Point>(idx, tmpPt));
                        hitEnd = true;
                    }
                    else if (hitEnd)
                    {
                        ret.Add(new KeyValuePair<int, TGIS_Point>(idx, tmpPt));
                        break;
                    }

                    // On reaching the last outline point the walk wraps to index 0. If nothing was
                    // collected after a full pass, every point lies inside the circle and an empty
                    // list is returned.
                    if (++idx > cnt)
                    {
                        if (ret.Count == 0)
                        {
                            return ret;
                        }
                        idx = 0;
                    }
                }

                // The point just before the first collected one, wrapping at either end of the
                // outline, is put in front. This way each side starts inside the start circle,
                // just as it ends inside the end circle.
                int newIdx = -1;
                if (ret[0].Key == 0)
                {
                    newIdx = cnt;
                }
                else if (ret[0].Key == cnt)
                {
                    newIdx = 0;
                }
                else
                {
                    newIdx = ret[0].Key - 1;
                }

                TGIS_Point shPt = linePoly.GetPoint(0, newIdx);
                ret.Insert(0, new KeyValuePair<int, TGIS_Point>(newIdx, shPt));

                return ret;
            }
        }

        #endregion CreateOffsetLines support classes
    }
}
