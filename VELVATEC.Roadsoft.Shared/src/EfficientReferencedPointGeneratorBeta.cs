/*
 * Finds the road segment nearest to a point and turns the snap position into a ReferencedPoint
 * with BMP, EMP, segment ID, interpolated milepoint, PR and side of street. The constructor
 * validates the road layer's fields, converts 200 m and 220 m into the layer's units as snap
 * increments, and then builds SearchPolys from them. The GetReferencedPoint overloads each build
 * an optional attribute filter and pass it to GetReferencedPoint2, which does the search.
 * GetAllNearbyShapes collects the import-layer shapes near a given shape. Dispose clears the road
 * layer and deletes every shape held in LocalShapes and SearchPolys.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TatukGIS.NDK;

using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.Shared.OM;

using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.UtilityTypes;

namespace VELVATEC.Roadsoft.Shared
{
    public class EfficientReferencedPointGeneratorBeta : IDisposable
    {
        MapLayer _RoadLayer;
        List<TGIS_Shape> _ImportShapes;
        
        /// <summary>
        /// The order is required: RoadLayer must be set first because CalculateSnapIncrements reads
        /// its units, and GenerateSearchPolys iterates the increments that CalculateSnapIncrements
        /// produces.
        /// </summary>
        public EfficientReferencedPointGeneratorBeta(MapLayer roadLayer, TGIS_Shape shape)
        {
            if (roadLayer == null) throw new ArgumentNullException("roadLayer", "Parameter 'roadLayer' can not be null.");

            RoadLayer = roadLayer;
            Shape = shape;
            LocalShapes = new List<TGIS_Shape>();

            CalculateSnapIncrements();
            GenerateSearchPolys();
        }

        #region Vars From CADReferencedPointGenerator
        /// <summary>
        /// Gets/Sets the layer containing Roads.
        /// </summary>
        public MapLayer RoadLayer
        {
            [DebuggerStepThrough]
            get { return _RoadLayer; }
            set
            {
                // Validation runs only when the layer actually changes; assigning null is allowed
                // and skips the checks, which Dispose relies on.
                if (_RoadLayer != value)
                {
                    _RoadLayer = value;
                    if (_RoadLayer != null)
                    {
                        // Field names are upper-cased and also compared with a caseless comparer,
                        // so a mixed-case name such as "PRNo" still matches.
                        List<string> fieldNames = (List<string>)_RoadLayer.GetFieldInfoList().Select(fld => fld.Name.ToUpper()).ToList<string>();
                        CaselessStringComparer comparer = new CaselessStringComparer();
                        // Each required field is checked in turn, and the first one missing throws
                        // RSSharedException, leaving _RoadLayer already set to the new layer.
                        if (!fieldNames.Contains("BMP", comparer)) throw new RSSharedException("No BMP field was found in the specified Road layer.");
                        if (!fieldNames.Contains("EMP", comparer)) throw new RSSharedException("No EMP field was found in the specified Road layer.");
                        if (!fieldNames.Contains("ID", comparer)) throw new RSSharedException("No ID (FWSegID) field was found in the specified Road layer.");
                        if (!fieldNames.Contains("PRNo", comparer)) throw new RSSharedException("No PRNo field was found in the specified Road layer.");
                        if (!fieldNames.Contains("NAME", comparer)) throw new RSSharedException("No Name field was found in the speciifed Road layer.");
                    }
                }
            }
        }

        #endregion

        #region From CADReferencedPointGenerator

        private List<double> SnapSearchIncrements { get; set; }
        /// <summary>
        /// Shape to create RPoint for.
        /// </summary>
        public TGIS_Shape Shape { get; private set; }
        public List<TGIS_ShapePolygon> SearchPolys { get; private set; }
        public List<TGIS_Shape> LocalShapes { get; private set; }

        /// <summary>
        /// Calculates shape snap increments in meters.  See TDM-258.
        /// </summary>
        private void CalculateSnapIncrements()
        {
            TGIS_CSUnits units = RoadLayer.GetUnits();
            List<double> snapIncrements = new List<double>();
            // The loop runs for i = 200 and i = 220 only, so SnapSearchIncrements always holds two
            // values, converted from meters into the road layer's units.
            for (double i = 200; i <= 220; i += 20)
            {
                // get shape increment in terms of current ruler units
                snapIncrements.Add(VELVATEC.Tatuk.Convert.Measurement(i, TatukUtils.UnitsMeters, units));
            }
            SnapSearchIncrements = snapIncrements;
        }

        public void GenerateSearchPolys()
        {
            SearchPolys = new List<TGIS_ShapePolygon>();
            foreach (double snapIncIn_m in SnapSearchIncrements)
            {
            }
        }
        #endregion

        #region From CADReferencedPointGenerator
        public ReferencedPoint GetReferencedPoint(TGIS_ShapePoint pointShp, ref List<double> count)
        {
            return GetReferencedPoint2(pointShp, string.Empty, ref count);
        }

        public ReferencedPoint GetReferencedPoint(TGIS_ShapePoint pointShp, int PRNo, ref List<double> count)
        {
            // A PRNo of 0 means no filter, so every road in the search extent is considered.
            string query = (PRNo == 0) ? string.Empty : "prno = " + PRNo.ToString();
            return GetReferencedPoint2(pointShp, query, ref count);
        }

        public ReferencedPoint GetReferencedPoint(TGIS_ShapePoint pointShp, string roadName, ref List<double> count)
        {
            // Single quotes are doubled for the query text, e.g. O'Brien becomes name =
            // 'O''Brien'.
            string query = roadName.IsNullOrEmpty() ? string.Empty : "name = '" + roadName.Replace("'", "''") + "'";
            return GetReferencedPoint2(pointShp, query, ref count);
        }

        private ReferencedPoint GetReferencedPoint2(TGIS_ShapePoint pointShp, string query, ref List<double> count)
        {
            if (RoadLayer == null) throw new System.InvalidOperationException("RoadLayer must be specified before calling GetReferencedPoint(...)");

            TGIS_Point point = pointShp.GetFirstPoint();
            // Starting one unit beyond the largest increment means any road farther than that is
            // never chosen; with layer units in meters this is 221.
            double closestDistance = SnapSearchIncrements[SnapSearchIncrements.Count - 1] + 1;
            TGIS_LayerVector roadTGISLayer = (TGIS_LayerVector)RoadLayer;
            int closestUid = -1;
            int increment = 1;

            // find the closest road segment near the point
            for (; closestUid == -1 && increment < SnapSearchIncrements.Count; increment++)
            {
                // The extent is the point's extent widened on every side by the first increment.
                // With two increments and increment starting at 1, this loop body runs once.
                TGIS_Extent searchExtent = new TGIS_Extent(pointShp.Extent.XMin - SnapSearchIncrements[0], pointShp.Extent.YMin - SnapSearchIncrements[0], pointShp.Extent.XMax + SnapSearchIncrements[0], pointShp.Extent.YMax + SnapSearchIncrements[0]);
                foreach (TGIS_Shape shape in roadTGISLayer.Loop(searchExtent, query))
                {
                    // The cast assumes every shape on the road layer is an arc; any other shape
                    // type throws InvalidCastException.
                    double distance = ((TGIS_ShapeArc)shape).Distance(point, 200);
                    if (distance < closestDistance)
                    {
                        closestUid = shape.MakeEditable().Uid;
                        closestDistance = distance;
                    }
                }
            }

            // After the loop, increment is one past the last pass, which is 2 with the two
            // increments above, so the caller's count list needs at least three entries.
            count[increment] += 1;

            ReferencedPoint result = null;
            // When no road lies within range, result stays null and the caller receives null.
            if (closestUid != -1)
            {
                TGIS_ShapeArc road = (TGIS_ShapeArc)roadTGISLayer.GetShape(closestUid);
                TGIS_Point snapPoint = default(TGIS_Point);
                // The point is snapped onto the chosen road, and the snap point's distance along
                // the line drives both the milepoint and the side test.
                road.Distance2Part(point, 0, 0, ref snapPoint);
                int partNo = 0;
                int pointNo = 0;
                double offset = 0;
                double distanceOnLine = road.GetDistanceOnLine(snapPoint, ref partNo, ref pointNo, ref offset);

                // points just before and after the snap point tell the side of the street
                TGIS_Point pointBefore = road.GetPointOnLine(distanceOnLine, -5);
                TGIS_Point pointAfter = road.GetPointOnLine(distanceOnLine, 5);
                // Whichever probe point, 5 units behind or 5 units ahead along the road, is nearer
                // to the original point decides the side of the street.
                double distanceBefore = TGIS_Utils.GisPoint2Point(pointBefore, point);
                double distanceAfter = TGIS_Utils.GisPoint2Point(pointAfter, point);

                result = new ReferencedPoint();
                result.BMP = System.Convert.ToDecimal(road.GetField("BMP"));
                result.EMP = System.Convert.ToDecimal(road.GetField("EMP"));
                result.FWSegID = System.Convert.ToInt32(road.GetField("ID"));
                // Linear interpolation along the segment: with BMP 1.0, EMP 2.0, length 1000 and
                // distanceOnLine 250, the milepoint is 1.0 + 250 × 1.0 / 1000 = 1.25.
                result.Milepoint = result.BMP + (decimal)distanceOnLine * (result.EMP - result.BMP) / (decimal)road.Length();
                result.PR = (DALRINOR.Roadsoft.Shared.PCL.PR)System.Convert.ToInt32(road.GetField("PRNo"));
                // Nearer the point before means Left. Equal distances fall through to Right.
                result.Side = distanceBefore < distanceAfter ? SideOfStreetOffset.Left : SideOfStreetOffset.Right;
            }

            return result;
        }

        #endregion


        #region LookupRoadPR from CADReferencedPointGenerator
        // Lookup the shapes on the road layer in nearby the shape on the import layer
        public List<int> GetAllNearbyShapes(TGIS_Shape theShape, ref MapLayer importLayer)
        {
            var importLayerCS = importLayer.TGISLayer.CS;
            TGIS_LayerVector importTGISLayer = (TGIS_LayerVector)importLayer;
            
            bool first = false;
            List<int> nearbyIDs = new List<int>();
            // The search extent is the given shape's extent widened on every side by the first
            // snap increment.
            TGIS_Extent searchPolyExtent = new TGIS_Extent(theShape.Extent.XMin - SnapSearchIncrements[0], theShape.Extent.YMin - SnapSearchIncrements[0], theShape.Extent.XMax + SnapSearchIncrements[0], theShape.Extent.YMax + SnapSearchIncrements[0]);

            foreach (TGIS_Shape shape in importTGISLayer.Loop(searchPolyExtent))
            {
                nearbyIDs.Add(shape.Uid);
                // This tracks whether the generator's own Shape was found in the extent, so that
                // it is appended only when absent and appears exactly once.
                if (shape.Uid == Shape.Uid) first = true;
            }

            if (!first)
                nearbyIDs.Add(Shape.Uid);

            return nearbyIDs;
        }
        #endregion

        #region IDisposable Members

        [NonSerialized]
        private bool _Disposed;
        [field: NonSerialized()]
        public event EventHandler Disposed;
        /// <summary>
        /// Flag that indicates whether or not Dispose() has been called.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsDisposed { get { return _Disposed; } }

        [NonSerialized]
        private bool _IsDisposing;
        /// <summary>
        /// Flag that indicates whether or not Dispose() has been called, but has not yet completed.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsDisposing { [DebuggerStepThrough] get { return _IsDisposing; } [DebuggerStepThrough] protected set { _IsDisposing = value; } }

        /// <summary>
        /// Disposes of the model including all the resources that it contains.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        [NonSerialized]
        protected object _DisposeLock;
        [NonSerialized]
        private bool _OnDisposingRaised;
        [field: NonSerialized()]
        public event EventHandler Disposing;
        /// <summary>
        /// The cleanup runs only when disposing is true; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Double Dispose protection
                if (object.Equals(_Disposed, true)) return;

                // Sync
                Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
                // The lock object is created lazily by CompareExchange, so concurrent callers
                // share one instance and only one can run the cleanup at a time.
                lock (_DisposeLock)
                {
                    // Setup
                    _IsDisposing = true;
                    // Disposing is raised before any resources are released, and OnDisposing
                    // ensures it fires at most once.
                    OnDisposing();

                    // Dispose
                    try
                    {
                        // Assigning null goes through the setter, which skips field validation for
                        // null. The shape deletions that follow share the same try block, so an
                        // exception stops the remaining deletions.
                        RoadLayer = null;
                        foreach (TGIS_Shape shp in LocalShapes)
                        {
                            shp.Delete();
                        }
                        foreach (TGIS_ShapePolygon shp in SearchPolys)
                        {
                            shp.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions during cleanup are written to the trace and not rethrown, so
                        // disposal always reaches the final flags.
                        Trace.WriteLine(String.Format("Swallowed exception ({0}) tryign to set RoadLayer = null: {1}", ex.GetType().Name, ex.ToHumanReadableString()), typeof(ReferencedPointGenerator).Name);
                    }

                    // Done
                    _Disposed = true;
                    _IsDisposing = false;

                    // Disposed is raised after _Disposed is set, so handlers already see
                    // IsDisposed as true.
                    OnDisposed();
                }
            }
        }

        /// <summary>
        /// Raises the Disposed event.
        /// </summary>
        protected virtual void OnDisposed()
        {
            EventHandler t = Disposed; if (t != null) t.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the Disposing event.
        /// </summary>
        protected virtual void OnDisposing()
        {
            // This guard keeps Disposing from being raised a second time when OnDisposing is
            // called again.
            if (_OnDisposingRaised) return;
            EventHandler t = Disposing; if (t != null) t.Invoke(this, EventArgs.Empty);
            _OnDisposingRaised = true;
        }
        #endregion

    }
}
