using System;
using System.ComponentModel;
using System.Threading;

using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// The drawing parameters (points, lines, polygons, labels) of a vector map layer. Unbound, they live in a detached
	/// section; bound, they read and write the layer's default section (ParamsList[0]).
	/// </summary>
	[Serializable]
	public class VectorLayerParameters : IVectorLayerParameters, INotifyPropertyChanged, IDisposable, IEquatable<VectorLayerParameters>
	{
		[NonSerialized] MapLayer _MapLayer;
		[NonSerialized] TGIS_LayerVector _TGISLayer;
		[NonSerialized] protected TGIS_ParamsSectionVector _UnboundParamsSection;
		/// <summary>
		/// Neither the constructor nor deserialization sets this lock; Dispose creates it on first
		/// use.
		/// </summary>
		[NonSerialized] protected object _DisposeLock;
		bool _IsBound;
		bool _Disposed;
		bool _IsDisposing;
		bool _OnDisposingRaised;
		readonly PointParameters _Point;
		readonly LineParameters _Line;
		readonly PolygonParameters _Polygon;
		readonly LabelParameters _Labels;

		/// <summary>Creates the parameters; with an open <paramref name="mapLayer"/> they are bound to its default section as it is.</summary>
		public VectorLayerParameters(MapLayer mapLayer)
		{
			_UnboundParamsSection = new TGIS_ParamsSectionVector();
			_Point = new PointParameters(this);
			_Line = new LineParameters(this);
			_Polygon = new PolygonParameters(this);
			_Labels = new LabelParameters(this);

			// A null layer leaves the parameters unbound on their detached section.
			if (mapLayer != null)
			{
				_MapLayer = mapLayer;
				// pushParameters is false, so an open layer keeps its own values and the detached
				// defaults are dropped.
				BindToMapLayerCore(mapLayer.TGISLayer as TGIS_LayerVector, false);
			}
		}

		#region Properties

		public PointParameters Point { get { return _Point; } }

		public LineParameters Line { get { return _Line; } }

		public PolygonParameters Polygon { get { return _Polygon; } }

		public LabelParameters Labels { get { return _Labels; } }

		[Browsable(false)]
		public MapLayer MapLayer { get { return _MapLayer; } }

		[Browsable(false)]
		public bool IsBound
		{
			get { return _IsBound; }
			protected set { _IsBound = value; }
		}

		[Browsable(false)]
		protected TGIS_LayerVector TGISLayer
		{
			get { return _TGISLayer; }
			set { _TGISLayer = value; }
		}

		/// <summary>The section the feature parameters read and write.</summary>
		protected internal virtual TGIS_ParamsSectionVector ParamsSection
		{
			get
			{
				// Reading this once bound also drops the detached section.
				if (_TGISLayer == null)
					return _UnboundParamsSection;
				_UnboundParamsSection = null;
				return _TGISLayer.ParamsList[0];
			}
		}

		#endregion

		#region Binding

		/// <summary>Binds to <paramref name="mapLayer"/> (unbinding from any other layer first); values set while unbound are pushed to the layer.</summary>
		public void BindToMapLayer(MapLayer mapLayer)
		{
			if (mapLayer == null)
				throw new ArgumentNullException("mapLayer");
			if (_TGISLayer != null)
			{
				// Binding again to the same layer does nothing. If the layer's TGISLayer has
				// changed, it is rebound, and the values carry over through the detached copy that
				// unbinding makes.
				if (ReferenceEquals(_MapLayer, mapLayer) && ReferenceEquals(_TGISLayer, mapLayer.TGISLayer))
					return;
				UnbindFromMapLayer();
			}
			_MapLayer = mapLayer;
			BindToMapLayerCore(mapLayer.TGISLayer as TGIS_LayerVector, true);
		}

		protected virtual void BindToMapLayerCore(TGIS_LayerVector tgisLayer, bool pushParameters)
		{
			// For a missing or non-vector layer nothing is bound and IsBound is left unchanged,
			// even though callers have already set _MapLayer.
			if (tgisLayer == null)
				return;

			// Capture the detached section before assigning _TGISLayer, because after that
			// ParamsSection returns the layer's section and clears the field.
			TGIS_ParamsSectionVector unbound = _UnboundParamsSection;
			_TGISLayer = tgisLayer;
			if (pushParameters && unbound != null)
			{
				TGIS_ParamsSectionVector bound = ParamsSection;
				FeatureParameters.CopyValues(unbound.Marker, bound.Marker);
				FeatureParameters.CopyValues(unbound.Line, bound.Line);
				FeatureParameters.CopyValues(unbound.Area, bound.Area);
				FeatureParameters.CopyValues(unbound.Labels, bound.Labels);
			}
			_UnboundParamsSection = null;
			IsBound = true;
		}

		/// <summary>Detaches from the layer, keeping the current values in a detached section.</summary>
		internal virtual void UnbindFromMapLayer()
		{
			// Read the layer's section before _TGISLayer is cleared below.
			TGIS_ParamsSectionVector current = _TGISLayer == null ? null : ParamsSection;
			var detached = new TGIS_ParamsSectionVector();
			if (current != null)
			{
				FeatureParameters.CopyValues(current.Marker, detached.Marker);
				FeatureParameters.CopyValues(current.Line, detached.Line);
				FeatureParameters.CopyValues(current.Area, detached.Area);
				FeatureParameters.CopyValues(current.Labels, detached.Labels);
			}
			_TGISLayer = null;
			_MapLayer = null;
			_UnboundParamsSection = detached;
			IsBound = false;
		}

		internal void CopyFrom(VectorLayerParameters other)
		{
			FeatureParameters.CopyValues(other.Point, _Point);
			FeatureParameters.CopyValues(other.Line, _Line);
			FeatureParameters.CopyValues(other.Polygon, _Polygon);
			FeatureParameters.CopyValues(other.Labels, _Labels);
		}

		#endregion

		#region Equality

		public override bool Equals(object obj)
		{
			return Equals(obj as VectorLayerParameters);
		}

		/// <summary>Equal when the point, line, polygon and label settings are equal.</summary>
		public bool Equals(VectorLayerParameters other)
		{
			return !ReferenceEquals(other, null)
				&& _Point.Equals(other._Point)
				&& _Line.Equals(other._Line)
				&& _Polygon.Equals(other._Polygon)
				&& _Labels.Equals(other._Labels);
		}

		public override int GetHashCode()
		{
			// The same hash for every instance, so equal instances hash alike however their
			// settings change.
			return typeof(VectorLayerParameters).GetHashCode();
		}

		public override string ToString()
		{
			return _MapLayer == null ? "VectorLayerParameters (unbound)" : "VectorLayerParameters of " + _MapLayer.DisplayName;
		}

		#endregion

		#region INotifyPropertyChanged

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region IDisposable

		[field: NonSerialized]
		public event EventHandler Disposed;

		[field: NonSerialized]
		public event EventHandler Disposing;

		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}

		[Browsable(false)]
		public bool IsDisposing
		{
			get { return _IsDisposing; }
			protected set { _IsDisposing = value; }
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Dispose(false) and a second Dispose both return here.
			if (!disposing || _Disposed)
				return;
			// CompareExchange makes concurrent callers share the single lock object created first.
			Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
			lock (_DisposeLock)
			{
				_IsDisposing = true;
				// Raises Disposing at most once, however often this is reached.
				OnDisposing();
				_Point.Dispose();
				_Line.Dispose();
				_Polygon.Dispose();
				_Labels.Dispose();
				_TGISLayer = null;
				_MapLayer = null;
				_Disposed = true;
				_IsDisposing = false;
			}
			// Disposed is raised after the lock is released.
			Disposed?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void OnDisposing()
		{
			if (_OnDisposingRaised)
				return;
			_OnDisposingRaised = true;
			Disposing?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
