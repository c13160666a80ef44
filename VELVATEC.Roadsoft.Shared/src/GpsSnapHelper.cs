namespace VELVATEC.Roadsoft.Shared {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
	using System.Threading;
	using DALRINOR.Common.Extensions.PCL;
	using DALRINOR.GPS;
	using TatukGIS.NDK;
	using VELVATEC.Roadsoft.Shared.Linq;
	using VELVATEC.Roadsoft.Shared.OM;
	using VELVATEC.Tatuk;

	public class GpsSnapHelper : GPS, System.ComponentModel.INotifyPropertyChanged {
		#region Fields

		private MapLayer _ScratchLayer;
		private MapLayer _SnapLayer;
		private TGIS_LayerVector _SnapTgisLayer;
		private TGIS_SymbolList _SymbolList;
		private TGIS_SymbolFont _CarSymbol;
		private TGIS_SymbolFont _GpsSymbol;
		private TGIS_ShapePoint _CarShape;
		private TGIS_ShapePoint _GpsShape;

		private ProjectionHelper _ProjectionHelper;
		private DirectionOfTravel _CurrentDirectionOfTravel;
		private ReferencedPoint _CurrentReferencedPoint;
		private ReferencedPoint _PreviousReferencedPoint;
		private ReadOnlyCollection<double> _SnapSearchIncrements;
		private double _LastSnapSearchDistance;
		private double _MaxAddAssetDistance;
		private const double _MaxDistanceToAddAssetInMeters = 40;

		private double _CurrentCourse;
		private double _PreviousCourse;

		#endregion

		#region Methods:Public

		#region Static

		/// <summary>
		/// Converts a snap point into a referenced point by linear interpolation along the arc. For
		/// example, with bmp 1.000, emp 2.000 and the point 250 units along a 1000-unit line, the
		/// percent is 0.25 and the milepoint is 1.250. The shape must be a TGIS_ShapeArc, or the
		/// cast throws InvalidCastException.
		/// </summary>
		public static ReferencedPoint GenerateReferenceInformation( TGIS_Shape shape, Coordinate snapCoordinate, int uid, int segmentid, int fwsegid, int prno, decimal bmp, decimal emp ) {
			if ( shape == null ) {
				throw new ArgumentNullException( "shape", "Parameter 'shape' can not be null." );
			}

			if ( snapCoordinate == null ) {
				throw new ArgumentNullException( "snapCoordinate", "Parameter 'snapCoordinate' can not be null." );
			}

			//Determine the overall distance
			decimal distance = emp - bmp;

			//Determine the assets distance from the beginning bmp
			TGIS_ShapeArc line = (TGIS_ShapeArc)shape;

			// These ref arguments are required by GetDistanceOnLine, and their returned values are
			// not used.
			double unused = 0.0;
			int nodeIndex = 0, partIndex = 0;

			TGIS_Point point = snapCoordinate.ToTGISPoint();
			// With a zero-length line the percent becomes NaN or infinite, and the decimal cast
			// below then throws OverflowException.
			double measure = line.GetDistanceOnLine( point, ref nodeIndex, ref partIndex, ref unused );

			//Divide the distance by the lines length
			double percent = measure / line.Length();

			//Get the %
			decimal assetLoc = bmp + (decimal)percent * distance;

			//Generate the referenced point
			ReferencedPoint referencedPoint = new ReferencedPoint(
				  uid,
				  prno,
				  ReferencedPoint.NULL_PTID,
				  0,
				  assetLoc,
				  fwsegid,
				  segmentid,
				  bmp,
				  emp
				);

			return referencedPoint;
		}

		#endregion

		#region Instance

		protected override void OnPositionChanged( Coordinate position ) {
			//We must push the processing of position changed onto the event execution context so that when
			//the user starts dragging pushpins and we process anything, the pushpins don't get moved.
			SendOrPostCallback callback = state => {
				ProcessPositionChanged();
			};

			// The callback reads Position when it runs, not the position argument, so it works
			// with the latest fix.
			EventExecutionContext.Post( callback, null );

			//Don't propagate empty positions.
			if ( Position == Coordinate.Empty ) {
				// The posted processing is queued even for an empty position, so
				// ProcessPositionChanged repeats this check.
				return;
			}

			base.OnPositionChanged( position );
		}

		protected override void OnCourseChanged( double course ) {
			//We must push the processing of course changed onto the event execution context so that when
			//the user starts dragging pushpins and we process anything, the pushpins don't get moved.
			SendOrPostCallback callback = state => {
				// This reads Course when it runs, not the course argument.
				ProcessCourseChanged();
			};

			EventExecutionContext.Post( callback, null );

			base.OnCourseChanged( course );
		}

		#endregion

		#region Constructors

		public GpsSnapHelper( MapLayer scratchLayer, MapLayer snapLayer ) {
			this.SecretConstructor( scratchLayer, snapLayer );
		}

		public GpsSnapHelper( MapLayer scratchLayer, MapLayer snapLayer, SynchronizationContext context )
				: base( context ) {
			this.SecretConstructor( scratchLayer, snapLayer );
		}

		/// <summary>
		/// Shared by both constructors. It throws ArgumentNullException for a missing layer and
		/// ArgumentException for layers not on a viewer or with mismatched projections.
		/// </summary>
		private void SecretConstructor( MapLayer scratchLayer, MapLayer snapLayer ) {
			if ( scratchLayer == null ) {
				throw new ArgumentNullException( "scratchLayer", "Parameter 'scratchLayer' can not be null." );
			}

			if ( snapLayer == null ) {
				throw new ArgumentNullException( "snapLayer", "Parameter 'snapLayer' can not be null." );
			}

			// The symbols must be prepared before ScratchLayer is assigned, because
			// PrepareScratchLayer puts them on the markers.
			_SymbolList = new TGIS_SymbolList();

			_CarSymbol = (TGIS_SymbolFont)_SymbolList.Prepare( "ESRI Cartography:182" );
			_GpsSymbol = (TGIS_SymbolFont)_SymbolList.Prepare( "ESRI Cartography:75" );


			this.ScratchLayer = scratchLayer; //Assigned to property so datamodel configuration runs
			this.SnapLayer = snapLayer; //Assigned to property so datamodel configuration runs

			//Make certain the scratch layer and the snap layer are of the same projection.
			if ( this.ScratchLayer.TGISLayer.CS.EPSG != this.SnapLayer.TGISLayer.CS.EPSG
					&& this.ScratchLayer.TGISLayer.CS.EPSG != TGIS_Utils.CSUnknownCoordinateSystem.EPSG ) {
				// A scratch layer with an unknown coordinate system is accepted whatever the snap
				// layer uses.
				throw new ArgumentException( "The scratch layer and the snap layer are not of the same projection." );
			}

			//Initialize our state
			_CurrentReferencedPoint = ReferencedPoint.Empty;
			_PreviousReferencedPoint = ReferencedPoint.Empty;

			_CurrentDirectionOfTravel = DirectionOfTravel.Unknown;

			// This must run after SnapLayer is assigned, because the 40 metres are converted into
			// that layer's units.
			_MaxAddAssetDistance = VELVATEC.Tatuk.Convert.Measurement( _MaxDistanceToAddAssetInMeters, TatukUtils.UnitsMeters, SnapLayer.GetUnits() );
		}

		#endregion

		#endregion

		#region Properties

		public TGIS_ShapePoint CarShape {
			[DebuggerStepThrough]
			get { return _CarShape; }
			set {
				_CarShape = value;
			}
		}

		public double CurrentCourse {
			[DebuggerStepThrough]
			get { return _CurrentCourse; }
		}

		public DirectionOfTravel CurrentDirectionOfTravel {
			[DebuggerStepThrough]
			get { return _CurrentDirectionOfTravel; }
			set {
				if ( _CurrentDirectionOfTravel != value ) {
					_CurrentDirectionOfTravel = value;
				}
			}
		}

		public ReferencedPoint CurrentReferencedPoint {
			[DebuggerStepThrough]
			get {
				// This getter has a side effect. When the port is closed it clears the point and
				// calls OnComTimeout without raising PropertyChanged.
				if ( !this.IsComPortOpen
					  && _CurrentReferencedPoint != ReferencedPoint.Empty ) {
					_CurrentReferencedPoint = ReferencedPoint.Empty;
					OnComTimeout();
				}
				return _CurrentReferencedPoint;
			}
			set {
				if ( _CurrentReferencedPoint != value ) {
					_CurrentReferencedPoint = value;
					OnPropertyChanged( "CurrentReferencedPoint" );
				}

			}
		}

		public TGIS_ShapePoint GpsShape {
			[DebuggerStepThrough]
			get { return _GpsShape; }
			set {
				if ( _GpsShape != value ) {
					_GpsShape = value;
				}
			}
		}

		public double LastSnapSearchDistance {
			[DebuggerStepThrough]
			get { return _LastSnapSearchDistance; }
			protected set { _LastSnapSearchDistance = value; }
		}

		public double MaxAddAssetDistance {
			[DebuggerStepThrough]
			get { return _MaxAddAssetDistance; }
		}

		public double PreviousCourse {
			[DebuggerStepThrough]
			get { return _PreviousCourse; }
		}

		public ReferencedPoint PreviousReferencedPoint {
			[DebuggerStepThrough]
			get { return _PreviousReferencedPoint; }
			set {
				if ( _PreviousReferencedPoint != value ) {
					_PreviousReferencedPoint = value;
					OnPropertyChanged( "PreviousReferencedPoint" );
				}

			}
		}

		protected ReadOnlyCollection<double> SnapSearchIncrements {
			[DebuggerStepThrough]
			get { return _SnapSearchIncrements; }
			set { _SnapSearchIncrements = value; }
		}

		public MapLayer SnapLayer {
			[DebuggerStepThrough]
			get { return _SnapLayer; }
			set {
				if ( _SnapLayer != value ) {
					//Unbind the old snap layer
					if ( _SnapLayer != null ) {
						UnbindSnapLayer();
					}

					_SnapLayer = value;

					//Bind the new snap layer
					if ( _SnapLayer != null ) {
						if ( !_SnapLayer.IsOnViewer ) {
							throw new ArgumentException( "Layer '" + _SnapLayer.Name + "' must be on a viewer." );
						}

						PrepareSnapLayer();
					}
				}
			}
		}

		protected TGIS_LayerVector SnapTgisLayer {
			[DebuggerStepThrough]
			get { return _SnapTgisLayer; }
			set { _SnapTgisLayer = value; }
		}

		public MapLayer ScratchLayer {
			[DebuggerStepThrough]
			get { return _ScratchLayer; }
			protected set {
				if ( _ScratchLayer != value ) {
					//Unbind the old scratch layer
					if ( _ScratchLayer != null ) {
						// This runs before the field is replaced, because unbinding deletes shapes
						// and updates the old layer.
						UnbindScratchLayer();
					}

					_ScratchLayer = value;

					//Bind the new scratch layer
					if ( _ScratchLayer != null ) {
						if ( !_ScratchLayer.IsOnViewer ) {
							throw new ArgumentException( "Layer '" + _ScratchLayer.Name + "' must be on a viewer." );
						}

						PrepareScratchLayer();
					}
				}
			}
		}

		#endregion

		#region Methods:Protected

		protected virtual void PrepareScratchLayer() {
			//We use an actual scratch layer as our drawing canvas for the GPS shapes,
			//so we throw an exception if it is not on a viewer.
			if ( !this.ScratchLayer.IsOnViewer ) {
				throw new ArgumentException( "Scratch layer must be on a viewer in order to draw GPS shapes.", "scratchLayer" );
			}

			TGIS_LayerVector layer = (TGIS_LayerVector)this.ScratchLayer.TGISLayer;

			// Until the first fix, the GPS marker sits at the lower-left corner of the extent and
			// the car at the lower-right.
			TGIS_Point gisPoint = TGIS_Utils.GisPoint( layer.Extent.XMin, layer.Extent.YMin );

			this.GpsShape = (TGIS_ShapePoint)layer.CreateShape( TGIS_ShapeType.Point );//GPS
			this.GpsShape.AddPart();
			this.GpsShape.AddPoint( gisPoint );
			this.GpsShape.Params.Marker.Symbol = _GpsSymbol;
			this.GpsShape.Params.Marker.Size = -30;
			this.GpsShape.Params.Marker.Color = System.Drawing.Color.Black;

			this.CarShape = (TGIS_ShapePoint)layer.CreateShape( TGIS_ShapeType.Point );//Car 
			this.CarShape.AddPart();
			//Position the car on the opposite side of the gps point
			this.CarShape.AddPoint( TGIS_Utils.GisPoint( layer.Extent.XMax, layer.Extent.YMin ) );
			this.CarShape.Params.Marker.Symbol = _CarSymbol;
			this.CarShape.Params.Marker.Size = -30;
			this.CarShape.Params.Marker.Color = System.Drawing.Color.Black;
			this.CarShape.Params.Marker.OutlineColor = System.Drawing.Color.Red;
			this.CarShape.Params.Marker.OutlineWidth = -1;

			this.ScratchLayer.Update();
		}

		protected virtual void PrepareSnapLayer() {
			this.SnapTgisLayer = (TGIS_LayerVector)this.SnapLayer.TGISLayer;
			this._ProjectionHelper = new ProjectionHelper( this.SnapTgisLayer.CS );
			TGIS_CSUnits snapLayerUnits = this.SnapLayer.GetUnits();

			List<double> snapSearchIncrements = new List<double>();

			// Builds 20 radii from 5 to 100 metres in steps of 5, converted into the snap layer's
			// units. Multiples of 5 are exact in double, so 100 is included.
			for ( double i = 5; i <= 100; i += 5 ) {
				snapSearchIncrements.Add( VELVATEC.Tatuk.Convert.Measurement( i, TatukUtils.UnitsMeters, snapLayerUnits ) );
			}

			this.SnapSearchIncrements = new ReadOnlyCollection<double>( snapSearchIncrements );
		}

		protected virtual void UnbindScratchLayer() {
			if ( this.CarShape != null ) {
				this.CarShape.Delete();
				this.CarShape = null;
			}
			if ( this.GpsShape != null ) {
				this.GpsShape.Delete();
				this.GpsShape = null;
			}

			this.ScratchLayer.Update();
		}

		protected virtual void UnbindSnapLayer() {
			_SnapTgisLayer = null;
			// With no projection helper, ProcessPositionChanged ignores every fix.
			this._ProjectionHelper = null;
		}

		#endregion

		#region Helpers

		private void ProcessCourseChanged() {
			// The old course must be saved before it is overwritten so that PreviousCourse lags by
			// one change.
			this._PreviousCourse = this._CurrentCourse;
			this._CurrentCourse = Course;

			if ( CarShape != null ) {
				//Rotate from a north perspective
				var radians = VELVATEC.Tatuk.Convert.Degrees.ToRadians( Course );
				CarShape.Params.Marker.SymbolRotate = radians;
			}
		}

		private void ProcessPositionChanged() {
			//Ignore empty coordinates
			if ( Position == Coordinate.Empty ) {
				return;
			}

			//Ignore no projection available
			if ( _ProjectionHelper == null ) {
				return;
			}

			//The coordinate we receive from our GPS library is in WGS84, so we must
			//project it prior to snapping it to our linework.
			Coordinate projectedCoordinate = ProjectCoordinate( Position );

			//Create the point to represent our GPS location
			TGIS_Point gpsPoint = TGIS_Utils.GisPoint( projectedCoordinate.Longitude, projectedCoordinate.Latitude );
			this.GpsShape.SetPosition( gpsPoint, null, 0 );

			//Snap our GPS coordinate to our availble linework
			ReferencedPoint snappedReferencedPoint;
			TGIS_Shape snapShape;
			// The base SnapGpsCoordinate always returns an Empty referenced point, so direction
			// and referenced points come only from overrides that supply one.
			Coordinate snappedCoordinate = SnapGpsCoordinate( projectedCoordinate, out snappedReferencedPoint, out snapShape );
			if ( snappedCoordinate == Coordinate.Empty ) {
				//If we didn't snap, reposition the CarShape to be in the same place the GpsShape is
				TGIS_Point pointSnap = gpsPoint;
				this.CarShape.SetPosition( pointSnap, null, 0 );
			}
			else {
				//Position the car shape to the grid location on the layer
				TGIS_Point pointSnap = TGIS_Utils.GisPoint( snappedCoordinate.Longitude, snappedCoordinate.Latitude );
				this.CarShape.SetPosition( pointSnap, null, 0 );
			}

			// The old value must be read before it is overwritten. Reading it runs the getter, so
			// if the COM port is closed it comes back Empty.
			ReferencedPoint previousReferencedPoint = this.CurrentReferencedPoint;
			this.CurrentReferencedPoint = snappedReferencedPoint;
			// Direction is only judged within one PR number. Equal milepoints leave the previous
			// direction unchanged.
			if ( previousReferencedPoint.PR.PRNo == snappedReferencedPoint.PR.PRNo ) {
				if ( snappedReferencedPoint.Milepoint > previousReferencedPoint.Milepoint ) {
					this.CurrentDirectionOfTravel = DirectionOfTravel.Ascending;
				}
				else if ( snappedReferencedPoint.Milepoint < previousReferencedPoint.Milepoint ) {
					this.CurrentDirectionOfTravel = DirectionOfTravel.Descending;
				}
			}
			else {
				this.CurrentDirectionOfTravel = DirectionOfTravel.Unknown;
			}
			// A missed snap still sets CurrentReferencedPoint to Empty, but
			// PreviousReferencedPoint keeps the last real location.
			if ( snappedReferencedPoint != ReferencedPoint.Empty
					&& previousReferencedPoint != ReferencedPoint.Empty ) {
				this.PreviousReferencedPoint = previousReferencedPoint;
			}
		}

		#region Projection Support

		/// <summary>
		/// Longitude is used as X and latitude as Y. The returned Coordinate holds map X in
		/// Longitude and map Y in Latitude.
		/// </summary>
		private Coordinate ProjectCoordinate( Coordinate wgsPoint ) {
			double pX = wgsPoint.Longitude;
			double pY = wgsPoint.Latitude;

			_ProjectionHelper.Project( ref pX, ref pY );
			return new Coordinate( pX, pY );
		}

		#endregion

		#region Snap Support

		protected virtual Coordinate SnapGpsCoordinate( Coordinate coordinate, out ReferencedPoint snappedReferencedPoint, out TGIS_Shape snapShape ) {
			//Start out our return to be empty
			snappedReferencedPoint = ReferencedPoint.Empty;
			snapShape = null;

			TGIS_Point point = coordinate.ToTGISPoint();

			TGIS_Point result = new TGIS_Point( double.NaN, double.NaN );
			//Search with increasing distances until we snap to a shape in our layer
			foreach ( double searchDistance in _SnapSearchIncrements ) {
				// This ends as the distance that snapped, or as the largest increment if none did.
				LastSnapSearchDistance = searchDistance;
				double searchedForDist = searchDistance;
				int searchedForType = 0;

				snapShape = this.SnapTgisLayer.LocateEx( point, searchDistance, -1, ref searchedForDist, ref searchedForType, ref result );

				if ( snapShape != null )
					break;
			}

			if ( snapShape == null ) {
				return Coordinate.Empty;
			}

			// Both values still NaN means LocateEx found a shape but reported no point.
			if ( double.IsNaN( result.X ) && double.IsNaN( result.Y ) ) {
				return Coordinate.Empty;
			}

			return result.ToCoordinate();
		}

		#endregion

		#endregion

		#region INotifyPropertyChanged Members

		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied so that an unsubscribe between the check and the call cannot turn
		/// it null.
		/// </summary>
		protected virtual void OnPropertyChanged( string propertyName ) {
			//Copy the handler for thread-safety
			System.ComponentModel.PropertyChangedEventHandler copy = PropertyChanged;
			if ( copy != null ) {
				copy( this, new System.ComponentModel.PropertyChangedEventArgs( propertyName ) );
			}
		}

		event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
			[DebuggerStepThrough]
			add { PropertyChanged += value; }
			[DebuggerStepThrough]
			remove { PropertyChanged -= value; }
		}

		#endregion

		#region IDisposable Members

		//When we dispose, we must dispose of our unmanaged components.
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				//Do not re-dispose of already disposed objects
				//or objects presently being disposed.
				if ( Equals( IsDisposed, true ) || Equals( IsDisposing, true ) ) {
					return;
				}

				//We'll go ahead and set the dispose lock, then fire all of our calls to dispose
				Interlocked.CompareExchange( ref _DisposeLock, new object(), null );
				lock ( _DisposeLock ) {
					//Let others know we're disposing
					IsDisposing = true;
					OnDisposing();

					if ( this.ScratchLayer != null ) {
						// Setting the layers to null runs their unbind logic. Failures are logged
						// and swallowed so the remaining resources are still released.
						try {
							//Releasing our mapping layers
							this.ScratchLayer = null;
						} catch ( Exception ex ) {
							System.Diagnostics.Trace.WriteLine( "Swallowed exception (" + ex.GetType().Name + ") trying to release the ScratchLayer: " + ex.ToHumanReadableString(), typeof( GpsSnapHelper ).Name );
						}
					}

					if ( this.SnapLayer != null ) {
						try {
							//Releasing our mapping layers
							this.SnapLayer = null;
						} catch ( Exception ex ) {
							System.Diagnostics.Trace.WriteLine( "Swallowed exception (" + ex.GetType().Name + ") trying to release the SnapLayer: " + ex.ToHumanReadableString(), typeof( GpsSnapHelper ).Name );
						}
					}

					if ( this._CarSymbol != null ) {
						try {
							//Releasing our unmanaged handles.
							( (IDisposable)this._CarSymbol )?.Dispose();
							this._CarSymbol = null;
						} catch ( Exception ex ) {
							System.Diagnostics.Trace.WriteLine( "Swallowed exception (" + ex.GetType().Name + ") trying to release the TGIS CarSymbol: " + ex.ToHumanReadableString(), typeof( GpsSnapHelper ).Name );
						}
					}

					if ( this._GpsSymbol != null ) {
						try {
							//Releasing our unmanaged handles.
							( (IDisposable)this._GpsSymbol )?.Dispose();
							this._GpsSymbol = null;
						} catch ( Exception ex ) {
							System.Diagnostics.Trace.WriteLine( "Swallowed exception (" + ex.GetType().Name + ") trying to release the TGIS GpsSymbol: " + ex.ToHumanReadableString(), typeof( GpsSnapHelper ).Name );
						}
					}
					//Don't let threads delude themselves that we are still disposing
					IsDisposing = false;
				}
			}

			base.Dispose( disposing );
		}

		#endregion
	}
}
