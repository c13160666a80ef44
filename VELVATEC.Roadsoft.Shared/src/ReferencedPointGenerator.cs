using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.UtilityTypes;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;
using Convert = System.Convert;
using TatukUtils = VELVATEC.Tatuk.TatukUtils;
using ReferencedPoint = VELVATEC.Roadsoft.Shared.OM.ReferencedPoint;

namespace VELVATEC.Roadsoft.Shared
{
	/// <summary>
	/// Snaps a point to the nearest arc in a road layer. It reports the milepoint, route number,
	/// segment ID and side of street.
	/// </summary>
	public class ReferencedPointGenerator : IDisposable
	{
		#region Constructor

		public ReferencedPointGenerator(VELVATEC.Tatuk.MapLayer roadLayer)
		{
			if (roadLayer == null)
				throw new ArgumentNullException("roadLayer", "Parameter 'roadLayer' can not be null.");

			this.RoadLayer = roadLayer;
		}

		#endregion Constructor

		#region RoadLayer

		private MapLayer _RoadLayer;

		public MapLayer RoadLayer
		{
			[DebuggerStepThrough]
			get {return this._RoadLayer;}
			// Assigning the same layer does nothing. A non-null layer must have the BMP, EMP, ID,
			// PRNo and NAME fields (matched without case) or an RSSharedException is thrown. Null
			// skips the checks and leaves the old increments.
			set
			{
				if (this._RoadLayer != value)
				{
					this._RoadLayer = value;

					if (this._RoadLayer != null)
					{
						List<string> fldNames = (from fld in this._RoadLayer.GetFieldInfoList() select fld.Name.ToUpper()).ToList();
						CaselessStringComparer csc = new CaselessStringComparer();

						if (!fldNames.Contains("BMP", csc))
							throw new RSSharedException("No BMP field was found in the specified Road layer.");

						if (!fldNames.Contains("EMP", csc))
							throw new RSSharedException("No EMP field was found in the specified Road layer.");

						if (!fldNames.Contains("ID", csc))
							throw new RSSharedException("No ID (FWSegID) field was found in the specified Road layer.");

						if (!fldNames.Contains("PRNo", csc))
							throw new RSSharedException("No PRNo field was found in the specified Road layer.");

						if (!fldNames.Contains("NAME", csc))
							throw new RSSharedException("No Name field was found in the speciifed Road layer.");

						this.CalculateSnapIncrements();
					}
				}
			}
		}

		#endregion RoadLayer

		#region SnapSearchIncrements

		private List<double> SnapSearchIncrements {get; set;}

		/// <summary>
		/// Search radii are 40, 60, ..., 200 meters, nine in all, converted into the layer's own
		/// units.
		/// </summary>
		private void CalculateSnapIncrements()
		{
			TGIS_CSUnits units = this.RoadLayer.GetUnits();

			List<double> incs = new List<double>();

			for (double i = 40; i <= 200; i+=20)
			{
				incs.Add(VELVATEC.Tatuk.Convert.Measurement(i, TatukUtils.UnitsMeters, units));
			}

			this.SnapSearchIncrements = incs;
		}

		#endregion SnapSearchIncrements

		#region GetReferencedPoint(...)

		/// <summary>
		/// count is a tally indexed by how many radii were tried. It needs at least 10 entries,
		/// because index 9 is hit both by a match at the last radius and by no match. Index 0 is
		/// never incremented.
		/// </summary>
		public ReferencedPoint GetReferencedPoint(TGIS_ShapePoint pointShp, ref List<double> count)
		{
			return this.GetReferencedPoint2(pointShp, string.Empty, ref count);
		}

		public ReferencedPoint GetReferencedPoint(TGIS_ShapePoint pointShp, int PRNo, ref List<double> count)
		{
			// PRNo 0 means no route filter.
			string queryString = PRNo == 0 ? string.Empty : "prno = " + PRNo.ToString();
			return this.GetReferencedPoint2(pointShp, queryString, ref count);
		}

		public ReferencedPoint GetReferencedPoint(TGIS_ShapePoint pointShp, string roadName, ref List<double> count)
		{
			// Single quotes are doubled for the filter expression; the name matches as a
			// substring.
			string queryString = roadName.IsNullOrEmpty() ? string.Empty : "name like '%" + roadName.Replace("'", "''") + "%'";
			return this.GetReferencedPoint2(pointShp, queryString, ref count);
		}

		private ReferencedPoint GetReferencedPoint2(TGIS_ShapePoint pointShp, string query, ref List<double> count)
		{
			if (this.RoadLayer == null)
				throw new InvalidOperationException("RoadLayer must be specified before calling GetReferencedPoint(...)");

			TGIS_Point pt = pointShp.GetFirstPoint();
			// Starts just above the largest radius so that any arc found inside a buffer beats it.
			double nearestDist = this.SnapSearchIncrements[this.SnapSearchIncrements.Count - 1] + 1;
			TGIS_LayerVector layer = (TGIS_LayerVector) this.RoadLayer;

			int nearestSegUID = -1;
			int incIdx = 0;

			// Stops at the first radius whose buffer yields any arc.
			while (nearestSegUID == -1 && incIdx < this.SnapSearchIncrements.Count)
			{
				TGIS_ShapePolygon buff = (TGIS_ShapePolygon) TatukUtils.TatukTopology.MakeBuffer(pointShp, this.SnapSearchIncrements[incIdx], 8, true);
				// "T********" is the DE-9IM pattern for "interiors intersect".
				using (TGIS_LayerVectorEnumerator enm = layer.Loop(buff.Extent, query, buff, "T********").GetEnumerator())
				{
					while (enm.MoveNext())
					{
						var shp = enm.Current;
						double dist = ((TGIS_ShapeArc) shp).Distance(pt, 200);
						if (dist < nearestDist)
						{
							nearestSegUID = shp.MakeEditable().Uid;
							nearestDist = dist;
						}
					}
				}
				// The buffer is deleted on every pass, including passes that found nothing.
				buff.Delete();
				incIdx++;
			}

			count[incIdx]++;

			ReferencedPoint result = null;

			// The result stays null when no arc lies within the largest radius.
			if (nearestSegUID != -1)
			{
				TGIS_ShapeArc nearestSeg = (TGIS_ShapeArc) layer.GetShape(nearestSegUID);

				// get the snap point on the nearest segment to the point
				TGIS_Point snapPt = new TGIS_Point();
				nearestSeg.Distance2Part(pt, 0, 0, ref snapPt);

				int prtIdx, segIdx;
				prtIdx = segIdx = 0;
				double fromStart = 0, fromEnd = 0;

				// get the distance, along the line, of the snap point from start of the line
				double distOnLine = nearestSeg.GetDistanceOnLine(snapPt, ref segIdx, ref prtIdx, ref fromStart);

				// get points 5 meters away on either side of distOnLine - we'll need these to figure out whether the point
				//  is left or right-handed
				TGIS_Point prevPt = nearestSeg.GetPointOnLine(distOnLine, -5);
				TGIS_Point nextPt = nearestSeg.GetPointOnLine(distOnLine, 5);

				// the distance source pt to prev point
				double p2prev = TGIS_Utils.GisPoint2Point(prevPt, pt);
				// the distance source pt to next point
				double p2next = TGIS_Utils.GisPoint2Point(nextPt, pt);

				result = new ReferencedPoint()
				{
					BMP = Convert.ToDecimal(nearestSeg.GetField("BMP")),
					EMP = Convert.ToDecimal(nearestSeg.GetField("EMP")),
					FWSegID = Convert.ToInt32(nearestSeg.GetField("ID")),
				};
				// Linear interpolation along the arc. For example, BMP 1.0, EMP 2.0, arc length
				// 500 and distOnLine 125 give 1.25.
				result.Milepoint = result.BMP + ((decimal) distOnLine * (result.EMP - result.BMP)) / (decimal) nearestSeg.Length();
				result.PR = (DALRINOR.Roadsoft.Shared.PCL.PR) Convert.ToInt32(nearestSeg.GetField("PRNo"));
				// If the point is closer to the point behind the snap location than to the one
				// ahead, it is Left.
				result.Side = p2prev < p2next ? SideOfStreetOffset.Left : SideOfStreetOffset.Right;
			}

			return result;

		}

		#endregion GetReferencedPoint(...)

		#region IDisposable Members/Implementation

		/// <summary>
		/// Returns a value indicating whether this object has been disposed.
		/// </summary>
		/// <value>A value indicating whether this object has been disposed.</value>
		[System.NonSerialized]
		private bool _Disposed;

		/// <summary>
		/// If this object is in the process of disposing (i.e. Dispose(bool disposing) has been called, but not finished)
		/// </summary>
		[System.NonSerialized]
		private bool _IsDisposing; 

		/// <summary>
		/// This object is used as a sync root in dispose to ensure only one thread disposes at a time.
		/// </summary>
		[System.NonSerialized]
		protected object _DisposeLock;

		/// <summary>
		/// Gets a value indicating whether this instance has been disposed.
		/// </summary>
		/// <value>Indicates whether this instance has been disposed.</value>
		[System.ComponentModel.Browsable(false)]
		public bool IsDisposed {get {return this._Disposed;}}

		[System.ComponentModel.Browsable(false)]
		public bool IsDisposing 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get {return _IsDisposing;}
			[System.Diagnostics.DebuggerStepThrough]
			protected set {_IsDisposing = value;}
		}


		/// <summary>
		/// Performs the disposal of the object
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}
        
		/// <summary>
		/// Invokes Dispose() or Finalize() on child objects if needed. Unsubscribes from event handlers, etc.
		/// </summary>
		/// <param name="disposing">A value indicating whether the object is disposing or being finalized</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// A second Dispose call returns at once.
				if (Object.Equals(_Disposed, true))
					return;

				// Creates the lock exactly once, even when threads race.
				System.Threading.Interlocked.CompareExchange(ref _DisposeLock, new object(), null);

				lock (_DisposeLock)
				{
					_IsDisposing = true;
					this.OnDisposing();
					// Setting null skips field validation, so failures here come only from the
					// layer itself.
					try {this.RoadLayer = null;}
					catch (Exception ex)
					{Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") tryign to set RoadLayer = null: " + ex.ToHumanReadableString(), typeof(ReferencedPointGenerator).Name);}
					_Disposed = true;
					_IsDisposing = false;
					this.OnDisposed();

				}
			}
		}

		/// <summary>
		/// Performs tasks associated with indicating that the object has been disposed.
		/// </summary>
		protected virtual void OnDisposed()
		{
			EventHandler eh = this.Disposed;
			if (eh != null) eh(this, EventArgs.Empty);
		}

		[System.NonSerialized]
		bool _OnDisposingRaised;
		/// <summary>
		/// Performs tasks associated with indicating that the object is being disposed.
		/// </summary>
		protected virtual void OnDisposing()
		{
			// Disposing is raised at most once per instance.
			if (_OnDisposingRaised)
				return;

			EventHandler eh = this.Disposing;
			if (eh != null) eh(this, EventArgs.Empty);
			_OnDisposingRaised = true;
		}

		[field: NonSerialized] public event EventHandler Disposed;
		[field: NonSerialized] public event EventHandler Disposing;
		#endregion
	}
}
