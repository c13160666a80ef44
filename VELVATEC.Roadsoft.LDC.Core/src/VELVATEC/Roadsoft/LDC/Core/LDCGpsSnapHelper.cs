using System;
using System.Drawing;
using System.Threading;
using DALRINOR.GPS;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Linq;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;
using static VELVATEC.Tatuk.TatukUtils;
using Convert = System.Convert;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class LDCGpsSnapHelper : GpsSnapHelper
    {
        /// <summary>
        /// Throws when either argument is null; the route reference is built only from the shape's
        /// field values.
        /// </summary>
        public static ReferencedPoint LDCGenerateReferenceInformation(TGIS_Shape shape, Coordinate snapCoordinate)
        {
            if (shape == null)
            {
                throw new ArgumentNullException("shape", "Parameter 'shape' can not be null.");
            }
            if (snapCoordinate == null)
            {
                throw new ArgumentNullException("snapCoordinate", "Parameter 'snapCoordinate' can not be null.");
            }

            int segmentId = Convert.ToInt32(shape.GetField("FWSegID"));
            int prNo = Convert.ToInt32(shape.GetField("PRNo"));
            decimal bmp = Convert.ToDecimal(shape.GetField("BMP"));
            decimal emp = Convert.ToDecimal(shape.GetField("EMP"));
            int calSegId = Convert.ToInt32(shape.GetField("SegmentID"));

            return GenerateReferenceInformation(shape, snapCoordinate, shape.Uid, calSegId, segmentId, prNo, bmp, emp);
        }


        public LDCGpsSnapHelper(MapLayer scratchLayer, MapLayer snapLayer) : base(scratchLayer, snapLayer)
        {
        }

        public LDCGpsSnapHelper(MapLayer scratchLayer, MapLayer snapLayer, SynchronizationContext context)
            : base(scratchLayer, snapLayer, context) { }

        /// <summary>
        /// The base Gps Helper does not implement this type of snapping.
        /// 
        /// A replacement for base method.
        /// </summary>
        protected override Coordinate SnapGpsCoordinate(Coordinate coordinate, out ReferencedPoint snappedReferencedPoint, out TGIS_Shape snapShape)
        {
            // Empty serves as the "not snapped yet" marker tested below.
            Coordinate snappedCoordinate = Coordinate.Empty;
            snappedReferencedPoint = ReferencedPoint.Empty;
            snapShape = null;

            // For sanity's sake, I will compare valid previous and current reference points first.
            // If they are the same then we have some segment course information.
            // This test is a little different than what is done in the
            // user interface visual cues for gps snapping to segments.
            // In addition just having the same PR does not make the segments adjacent to each other.
            // However we will not define adjacency here and test for same PR only.
            // This will improve performance.
            bool usePreviousCourseInSnapping =
                PreviousReferencedPoint.PR.Equals(CurrentReferencedPoint.PR) &&
                PreviousReferencedPoint.PR.PRNo != PR.NULL_PRNo &&
                CurrentReferencedPoint.PR.PRNo != PR.NULL_PRNo &&
                Math.Abs(CurrentCourse - PreviousCourse) <= 5;

            if(usePreviousCourseInSnapping)
            {
                // Red marks a course-based snap attempt; it is changed to yellow below if that
                // attempt finds no segment.
                CarShape.Params.Marker.OutlineColor = Color.Red;

                var coordPoint = coordinate.ToTGISPoint();

                var gpsBuffer = (TGIS_ShapePolygon)TatukTopology.MakeBuffer(GpsShape, LastSnapSearchDistance, 8, true);

                var prNoQuery = "PRNo=" + CurrentReferencedPoint.PR.PRNo;

                var uid = -1;
                // Start one unit beyond the largest search increment so any candidate found inside
                // the buffer wins; if none is found, uid stays -1 and the base snapping runs
                // instead.
                var snapDistance = SnapSearchIncrements[SnapSearchIncrements.Count - 1] + 1;
                // Do a query and find the closest shape
                foreach (TGIS_Shape candidateshape in SnapTgisLayer.Loop(gpsBuffer.Extent, prNoQuery, gpsBuffer, "T********", true))
                {
                    var tmpSnapDistance = candidateshape.Distance(coordPoint, 200);
                    if (tmpSnapDistance < snapDistance)
                    {
                        uid = candidateshape.Uid;
                        snapDistance = tmpSnapDistance;
                    }
                }

                // The buffer is only a temporary search shape, so it is deleted after the loop has
                // finished using it.
                gpsBuffer.Delete();

                // The next search radius is 10% beyond this match, e.g. a nearest distance of 20
                // gives 22. With no candidate it becomes (largest increment + 1) * 1.10.
                LastSnapSearchDistance = snapDistance * 1.10;

                // Obtain shape to snap from
                if (uid != -1)
                {
                    snapShape = SnapTgisLayer.GetShape(uid);

                    TGIS_Point nearestPoint = new TGIS_Point();
                    snapShape.Distance2Part(coordPoint, 0, 0, ref nearestPoint);

                    // Set snap point
                    snappedCoordinate = nearestPoint.ToCoordinate();

                }
            }                      

            // Empty means either the course test failed or no same-PR segment lay inside the
            // buffer; both fall back to the base snapping.
            if (snappedCoordinate == Coordinate.Empty)
            {
                if (usePreviousCourseInSnapping)
                    {
                        CarShape.Params.Marker.OutlineColor = Color.Yellow;
                    }
                    else
                    {
                        CarShape.Params.Marker.OutlineColor = Color.Green;
                    }

                snappedCoordinate = base.SnapGpsCoordinate(coordinate, out snappedReferencedPoint, out snapShape);
            }

            // This replaces any referenced point the base snapping produced, so reference fields
            // always come from the snapped shape's own attributes.
            if (snappedCoordinate != Coordinate.Empty)
            {
                // We need to get final BMP (and thus LM)of snapped latitude
                // where snap shape must belong to snapTgisLayer
                // circular references created if call below is made to GenerateReferenceInformation
                // so instead call a routine set up to make a call to GenerateReferenceInformation
                // with TGIS field values (as opposed to getting fields from additional Db Calibration lookups)
                snappedReferencedPoint = LDCGenerateReferenceInformation(snapShape, snappedCoordinate);
            }

            return snappedCoordinate;
        }  

        
        
    }
}
