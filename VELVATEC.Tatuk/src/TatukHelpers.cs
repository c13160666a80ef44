using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using DALRINOR.WinForms;
using Microsoft.ExceptionMessageBox;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk {
    /// <summary>
    /// Static helpers that convert lengths between coordinate-system units, TatukGIS shape-type
    /// flags to VectorType flags, and angles between degrees and radians.
    /// </summary>
    public static class Convert {
        /// <summary>
        /// Converts by way of the library's base unit: the length goes to base through the source
        /// unit and then out through the target unit, so any two units that share a base can be
        /// paired.
        /// </summary>
        public static double Measurement(double length, TGIS_CSUnits convertFromUnits, 
                                                         TGIS_CSUnits convertToUnits) {
            if (convertFromUnits == null) { throw new ArgumentNullException("convertFromUnits"); }
            if (convertToUnits == null) { throw new ArgumentNullException("convertToUnits"); }

            // Identical unit objects and a zero length return the input unchanged without calling
            // into the unit objects; the null checks above still run first.
            if (convertFromUnits == convertToUnits) { return length; }
            if (length == 0) { return length; }

            double baseLength = convertFromUnits.ToBase(length);
            return convertToUnits.FromBase(baseLength);
        }

        /// <summary>
        /// Maps each shape flag on its own, so a combined input yields a combined result: Arc plus
        /// Polygon gives Line plus Polygon, and Point or MultiPoint, alone or together, give Point.
        /// </summary>
        public static VectorType ToVectorType(TGIS_ShapeType shapeTypes) {
            VectorType returnType = VectorType.NotSet;

            if ((shapeTypes & TGIS_ShapeType.Arc) == TGIS_ShapeType.Arc) { returnType |= VectorType.Line; }
            if ((shapeTypes & TGIS_ShapeType.MultiPoint) == TGIS_ShapeType.MultiPoint ||
                (shapeTypes & TGIS_ShapeType.Point) == TGIS_ShapeType.Point) { returnType |= VectorType.Point; }
            if ((shapeTypes & TGIS_ShapeType.Polygon) == TGIS_ShapeType.Polygon) { returnType |= VectorType.Polygon; }

            // An input with none of the checked flags set falls back to Unknown rather than
            // NotSet, so callers never receive NotSet from this method.
            if (returnType == VectorType.NotSet) { returnType = VectorType.Unknown; }
            return returnType;
        }

        public static TGIS_ShapeType ToTGISShapeType(VectorType vectorType) {
            // Casts the underlying numeric value straight across; unlike ToVectorType, no per-flag
            // mapping is done here.
            return (TGIS_ShapeType)vectorType;
        }

        public static class Degrees {
            public static decimal ToRadians(decimal degrees) {
                // The double constant is cast to decimal before multiplying, so the decimal result
                // carries only the precision of that double factor.
                return degrees * (decimal)TatukUtils.DEGREES_TO_RADIANS;
            }
            public static double ToRadians(double degrees) {
                return degrees * TatukUtils.DEGREES_TO_RADIANS;
            }
        }

        public static class Radians {
            public static decimal ToDegrees(decimal radians) {
                return radians * (decimal)TatukUtils.RADIANS_TO_DEGREES;
            }
            public static double ToDegrees(double radians) {
                return radians * TatukUtils.RADIANS_TO_DEGREES;
            }
        }
    }

    /// <summary>Represents a two-dimensional coordinate point defining a position in spaces.</summary>
    [TypeConverter(typeof(Coordinate2DConverter))]
    public class Coordinate2D : INotifyPropertyChanged {
        #region Fields

        /// <summary>
        /// A single shared instance at the origin; since X and Y have setters, changing it changes
        /// it for every user.
        /// </summary>
        public static readonly Coordinate2D Empty = new Coordinate2D(0, 0);
        /// <summary>
        /// Backing store for X and Y; Longitude and Latitude read and write through the same two
        /// values.
        /// </summary>
        private VELVATECPoint _VELVATECPoint;

        #endregion

        #region Cast / Operators
        public static implicit operator TGIS_Point(Coordinate2D point) {
            // A null Coordinate2D throws a NullReferenceException here because the conversion
            // calls an instance method.
            return point.ToTGISPoint();
        }

        public static implicit operator Coordinate2D(TGIS_Point tatukPoint) {
            return new Coordinate2D(tatukPoint.X, tatukPoint.Y);
        }

        public static implicit operator Coordinate2D(VELVATECPoint velvatecPoint) {
            return new Coordinate2D(velvatecPoint.X, velvatecPoint.Y);
        }
        #endregion

        #region Static Members
        /// <summary>
        /// Flattens every part of the shape, in part order and then point order, into one array, so
        /// part boundaries are not kept; a shape with no parts gives an empty array.
        /// </summary>
        public static Coordinate2D[] GetPoints(TGIS_Shape shape) {
            if (shape == null) { throw new ArgumentNullException("shape"); }
            List<Coordinate2D> points = new List<Coordinate2D>();
            for (int part = 0; part < shape.GetNumParts(); part++) {
                for (int point = 0; point < shape.GetPartSize(part); point++) {
                    points.Add(new Coordinate2D(shape.GetPoint(part, point)));
                }
            }
            return points.ToArray();
        }
        #endregion

        #region Ctor
        public Coordinate2D(double x, double y) {
            X = x; Y = y;
        }

        public Coordinate2D(TGIS_Point tatukPoint) {
            X = tatukPoint.X;
            Y = tatukPoint.Y;
        }

        public Coordinate2D(VELVATECPoint velvatecPoint) {
            X = velvatecPoint.X;
            Y = velvatecPoint.Y;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the longitude (X)
        /// </summary>
        [Browsable(false)]
        public double Longitude {
            get { return X; }
            set { X = value; }
        }

        /// <summary>
        /// Gets of sets the latitude (Y)
        /// </summary>
        [Browsable(false)]
        public double Latitude {
            get { return Y; }
            set { Y = value; }
        }

        /// <summary>
        /// Gets or sets the X coordinate of this <see cref="Coordinate2D"/>.
        /// </summary>
        public double X {
            get { return _VELVATECPoint.X; }
            set {
                // The event fires only when the value actually changes; because NaN never equals
                // itself, assigning NaN raises the events again on every set.
                if (_VELVATECPoint.X != value) {
                    _VELVATECPoint.X = value;

                    OnPropertyChanged("X");
                    // Longitude is an alias of X, so its listeners are told too; without this,
                    // bindings to Longitude would go stale.
                    OnPropertyChanged("Longitude");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Y coordinate of this <see cref="Coordinate2D"/>.
        /// </summary>
        public double Y {
            get { return _VELVATECPoint.Y; }
            set {
                if (_VELVATECPoint.Y != value) {
                    _VELVATECPoint.Y = value;

                    OnPropertyChanged("Y");
                    // Latitude is an alias of Y and is notified together with it.
                    OnPropertyChanged("Latitude");
                }
            }
        }
        #endregion

        #region Methods
        public TGIS_Point ToTGISPoint() {
            return _VELVATECPoint.ToTGISPoint();
        }
        #endregion

        #region Equality Operators
        public override bool Equals(object obj) { return Equals(obj as Coordinate2D); }
        public bool Equals(Coordinate2D other) {
            // This != goes through the overloaded operator, which settles null with
            // ReferenceEquals before calling Equals, so the two methods do not recurse into each
            // other.
            if (other != null) {
                // double.Equals is exact, and unlike == it treats NaN as equal to NaN.
                if (X.Equals(other.X)) { if (Y.Equals(other.Y)) { return true; } }
                return false;
            }
            return false;
        }
        public bool Equals(Coordinate2D other, double epsilon) {
            // The tolerance is inclusive on each axis: with epsilon 0.1, (1.0, 2.0) and (1.1, 2.0)
            // match when the X difference comes out at or below 0.1.
            return (other != null && Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon);
        }

        [DebuggerStepThrough]
        public static bool operator ==(Coordinate2D lhs, Coordinate2D rhs) {
            if (ReferenceEquals(lhs, null)) { return ReferenceEquals(rhs, null); }
            return lhs.Equals(rhs);
        }

        [DebuggerStepThrough]
        public static bool operator !=(Coordinate2D lhs, Coordinate2D rhs) { return !(lhs == rhs); }

        [DebuggerStepThrough]
        public override int GetHashCode() { return unchecked((X.GetHashCode() * 397) ^ Y.GetHashCode()); }
        #endregion

        #region To String
        [DebuggerStepThrough]
        public override string ToString() {
            // Uses the current culture, fixed to five decimals: (1.5, 2) prints as
            // "1.50000,2.00000" where the decimal separator is a point.
            return X.ToString("0.00000") + "," + Y.ToString("0.00000");
        }
        #endregion

        #region PropertyChanged Event
        /// <summary>
        /// Marks the compiler-generated delegate field so that subscribers are not carried along
        /// when the object is serialized.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            [DebuggerStepThrough]
            add { PropertyChanged += value; }
            [DebuggerStepThrough]
            remove { PropertyChanged -= value; }
        }
        #endregion

        #region Generic PropertyChanged
        protected virtual void OnPropertyChanged(string propertyName) {
            // Copying to a local means a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    /// <summary>Represents a rectangular region defining a minimum bounding area for spatial data.</summary>
    [Serializable()]
    [Guid("921614E8-4C5B-4b0c-8F85-9DB107D0B7C5")]
    [ClassInterface(ClassInterfaceType.None), ComVisible(true), ProgId("VELVATEC.Tatuk.Extent")]
    [TypeConverter(typeof(ExtentConverter))]
    public class Extent : IExtent, IEquatable<Extent>, IEquatable<TGIS_Extent>, ISerializable {
        #region Fields

        /// <summary>
        /// The sentinel for "no extent" is all four bounds at -1, not a zero-size box at the
        /// origin; IsEmptyExtent and the coordinate + operator compare against these exact values.
        /// </summary>
        public static readonly Extent Empty = new Extent(-1, -1, -1, -1);

        [NonSerialized]
        private TGIS_Extent _BoundExtent;

        #endregion

        #region Cast / Operators
        /// <summary>
        /// Returns the union of both boxes and treats Empty like any other box, so Empty +
        /// (0,10,0,10) gives (-1,10,-1,10).
        /// </summary>
        public static Extent operator +(Extent lhs, Extent rhs) {
            return new Extent(
                Math.Min(lhs.XMin, rhs.XMin),
                Math.Max(lhs.XMax, rhs.XMax),
                Math.Min(lhs.YMin, rhs.YMin),
                Math.Max(lhs.YMax, rhs.YMax));
        }

        public static Extent operator +(Extent lhs, Coordinate2D rhs) {
            Extent returnExtent = null;

            // Adding a point to Empty starts a zero-size box at that point; otherwise the box
            // grows to include it, so (0,10,0,10) + (15,-2) gives (0,15,-2,10).
            if (lhs == Extent.Empty) {
                returnExtent = new Extent(rhs.X, rhs.X, rhs.Y, rhs.Y);
            } else {
                returnExtent = new Extent(
                    Math.Min(lhs.XMin, rhs.X),
                    Math.Max(lhs.XMax, rhs.X),
                    Math.Min(lhs.YMin, rhs.Y),
                    Math.Max(lhs.YMax, rhs.Y));
            }
            return returnExtent;
        }
        #endregion

        #region Static Members
        public static Extent Create(TGIS_Extent extent) {
            return new Extent(extent.XMin, extent.XMax, extent.YMin, extent.YMax);
        }

        public static Extent Create(double xmin, double xmax, double ymin, double ymax) {
            return new Extent(xmin, xmax, ymin, ymax);
        }

        public static implicit operator TGIS_Extent(Extent value) { return value._BoundExtent; }
        public static implicit operator Extent(TGIS_Extent value) { return Create(value); }

        public static implicit operator System.Drawing.Rectangle(Extent value) {
            // Top is taken from YMax and bottom from YMin, so for a box with YMax above YMin the
            // rectangle's Height is negative; the int casts truncate each bound toward zero.
            return Rectangle.FromLTRB((int)value.XMin, (int)value.YMax,
                (int)value.XMax, (int)value.YMin);
        }
        public static implicit operator System.Drawing.RectangleF(Extent value) {
            return RectangleF.FromLTRB((float)value.XMin, (float)value.YMax,
                (float)value.XMax, (float)value.YMin);
        }

        #endregion

        #region Ctor
        /// <summary>
        /// Copies the values out of Empty rather than sharing it, so a new default Extent can be
        /// changed without touching the sentinel.
        /// </summary>
        public Extent() { Load(Extent.Empty.XMin,
                               Extent.Empty.XMax,
                               Extent.Empty.YMin,
                               Extent.Empty.YMax); }

        public Extent(TGIS_Extent extent) {
            Load(extent.XMin, extent.XMax, extent.YMin, extent.YMax);
        }

        public Extent(double xmin, double xmax, double ymin, double ymax) {
            Load(xmin, xmax, ymin, ymax);
        }
        #endregion

        #region Properties
        public PointF Center {
            get {
                // The float rectangle's Height is negative for a normal box, so Abs is needed; for
                // X 0..10 and Y 0..4 the center is (0 + 5, 0 + 2) = (5, 2).
                var rectF = (RectangleF)this;
                return new PointF {
                    X = (float)(XMin + Math.Abs(rectF.Width / 2f)),
                    Y = (float)(YMin + Math.Abs(rectF.Height / 2f))
                };
            }
        }

        public double Height { get { return Math.Abs(YMax - YMin); } }

        /// <summary>
        /// This is an exact comparison with the -1 sentinel, unlike IsEmpty, which tests area.
        /// </summary>
        public bool IsEmptyExtent { get { return Equals(Empty); } }

        public double XMin { get { return _BoundExtent.XMin; } set { _BoundExtent.XMin = value; } }
        public double XMax { get { return _BoundExtent.XMax; } set { _BoundExtent.XMax = value; } }
        public double YMin { get { return _BoundExtent.YMin; } set { _BoundExtent.YMin = value; } }
        public double YMax { get { return _BoundExtent.YMax; } set { _BoundExtent.YMax = value; } }

        public double Width { get { return Math.Abs(XMax - XMin); } }
        #endregion

        #region Methods
        public void Buffer(TGIS_Viewer viewer, int pixels) {
            if (viewer == null) { throw new ArgumentNullException("viewer", "Parameter 'viewer' can not be null."); }
            if (pixels < 0) { throw new ArgumentOutOfRangeException("Buffer pixels must be more than 0"); }
            if (pixels == 0) { return; }

            // Half the pixel distance goes on each side, so the total width and height each grow
            // by the full distance: if 10 pixels equal 4 map units, every edge moves out by 2.
            double multiplier = TatukUtils.PixelsToMapUnits(viewer, pixels) / 2;

            XMin -= multiplier;
            XMax += multiplier;

            YMin -= multiplier;
            YMax += multiplier;
        }

        /// <summary>
        /// With zero tolerance any box with no positive area counts as empty, the -1 sentinel
        /// included.
        /// </summary>
        public bool IsEmpty() { return IsEmpty(0); }
        public bool IsEmpty(double epsilon) {
            epsilon = Math.Abs(epsilon);

            double horizontal = XMax - XMin;
            double vertical = YMax - YMin;
            // Uses the signed area against the absolute tolerance: a 2 by 3 box is empty for
            // epsilon 6 but not for 5.9, a box inverted on one axis has negative area and is
            // always empty, and one inverted on both axes is not.
            return ((horizontal * vertical) - epsilon) <= 0;
        }

        private void Load(double xmin, double xmax, double ymin, double ymax) {
            // Each load puts in a fresh TGIS_Extent before the four bounds are set, replacing
            // whatever the field held before.
            _BoundExtent = new TGIS_Extent();

            _BoundExtent.XMax = xmax;
            _BoundExtent.XMin = xmin;
            _BoundExtent.YMax = ymax;
            _BoundExtent.YMin = ymin;
        }

        public TGIS_ShapePolygon ToPolygon(TGIS_LayerVector layer) {
            if (layer == null) { throw new ArgumentNullException("layer"); }
            if ((layer.SupportedShapes & TGIS_ShapeType.Polygon) != TGIS_ShapeType.Polygon) {
                throw new ArgumentException("Specified layer does not accept polygon shapes.", "layer");
            }

            // Builds one ring from the four corners, going from the lower-left up to the
            // upper-left, across to the upper-right and down to the lower-right, and then passes
            // it through FixShape, whose result is cast back to a polygon.
            TGIS_ShapePolygon returnPolygon = (TGIS_ShapePolygon)layer.CreateShape(TGIS_ShapeType.Polygon);
            returnPolygon.AddPart();

            TGIS_Point tpoint = TatukGIS.NDK.TGIS_Utils.GisPoint(XMin, YMin);
            returnPolygon.AddPoint(tpoint);

            tpoint = TatukGIS.NDK.TGIS_Utils.GisPoint(XMin, YMax);
            returnPolygon.AddPoint(tpoint);

            tpoint = TatukGIS.NDK.TGIS_Utils.GisPoint(XMax, YMax);
            returnPolygon.AddPoint(tpoint);

            tpoint = TatukGIS.NDK.TGIS_Utils.GisPoint(XMax, YMin);
            returnPolygon.AddPoint(tpoint);

            return (TGIS_ShapePolygon)TatukUtils.TatukTopology.FixShape(returnPolygon, false);
        }

        public TGIS_ShapePolygon ToPolygon(MapLayer mapLayer) {
            if (mapLayer == null) { throw new ArgumentNullException("mapLayer"); }
            if (!mapLayer.IsOpen) { throw new ArgumentException("Specified MapLayer is not open.", "mapLayer"); }
            if (mapLayer.Type != LayerType.Vector) { throw new ArgumentException("Specified MapLayer is not a vector map layer."); }
            if ((mapLayer.VectorTypes & VectorType.Polygon) != VectorType.Polygon) {
                throw new ArgumentException("Specified MapLayer does not accept polygon shapes.", "mapLayer"); ;
            }

            // A layer that is not a TGIS_LayerVector becomes null through the as cast, so the
            // other overload then throws ArgumentNullException for "layer".
            return ToPolygon(mapLayer.TGISLayer as TGIS_LayerVector);
        }
        #endregion

        #region Equality Operators

        public override bool Equals(object obj) { return Equals(obj as Extent); }
        /// <summary>
        /// Wraps the library extent in a new Extent so that the same exact comparison of the four
        /// bounds applies.
        /// </summary>
        public bool Equals(TGIS_Extent extent) { return Equals(Extent.Create(extent)); }
        public bool Equals(Extent extent) {
            // Each bound must match exactly; there is no tolerance, and NaN bounds match each
            // other through double.Equals.
            return extent != null &&
                   _BoundExtent.XMax.Equals(extent._BoundExtent.XMax) &&
                   _BoundExtent.XMin.Equals(extent._BoundExtent.XMin) &&
                   _BoundExtent.YMax.Equals(extent._BoundExtent.YMax) &&
                   _BoundExtent.YMin.Equals(extent._BoundExtent.YMin);
        }

        public static bool operator ==(Extent lhs, Extent rhs) {
            // Two null references count as equal, and a null on the left is never dereferenced.
            if (ReferenceEquals(lhs, null)) { return ReferenceEquals(rhs, null); }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Extent lhs, Extent rhs) { return !(lhs == rhs); }

        public override string ToString() {
            return string.Format("XMin:{0} XMax:{1} / YMin:{2} YMax:{3}",
                _BoundExtent.XMin, _BoundExtent.XMax,
                _BoundExtent.YMin, _BoundExtent.YMax);
        }

        public override int GetHashCode() { return _BoundExtent.GetHashCode(); }
        #endregion

        #region Serialization
        /// <summary>
        /// Reads the four doubles under the same key names that GetObjectData writes; a missing key
        /// makes GetDouble throw, so the two methods must change together.
        /// </summary>
        protected Extent(SerializationInfo info, StreamingContext context) {
            if (info == null) { throw new ArgumentNullException("info"); }
            double xmax = info.GetDouble("xmax");
            double xmin = info.GetDouble("xmin");
            double ymax = info.GetDouble("ymax");
            double ymin = info.GetDouble("ymin");

            Load(xmin, xmax, ymin, ymax);
        }

        /// <summary>
        /// Only the four bounds are written, because the wrapped TGIS_Extent itself is marked
        /// NonSerialized and is rebuilt by Load on the way back in.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("xmin", XMin);
            info.AddValue("xmax", XMax);

            info.AddValue("ymin", YMin);
            info.AddValue("ymax", YMax);
        }
        #endregion
    }
}
