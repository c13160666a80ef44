using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace VELVATEC.Tatuk
{
    using TatukGIS.NDK;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;
    using VisualHint.SmartPropertyGrid;

    /// <summary>
    ///     GIS feature parameters wrapper.
    /// </summary>
    /// <seealso cref="System.IDisposable"/>
    /// <seealso cref="TatukGIS.NDK.TGIS_ParamsFeature"/>
    /// <remarks>
    ///     <para>
    ///         Implements <see cref="INotifyPropertyChanged"/> and provides <see cref="Equals(FeatureParameters)"/>
    ///         even in the case of one ore both objects being disposed.
    ///     </para>
    /// </remarks>
    [Serializable]
    public abstract class FeatureParameters : INotifyPropertyChanged, IDisposable, ISerializable, IEquatable<FeatureParameters>, IEquatable<TGIS_ParamsFeature>
    {
        /// <summary>
        ///     The parent <see cref="VectorLayerParameters"/> instance.
        /// </summary>
        /// <seealso cref="Parent"/>
        private VectorLayerParameters _Parent;


        #region De-/Serialization

        /// <summary>
        /// These key names share the SerializationInfo with property names. They must never equal a
        /// public property name, or AddValue fails on the duplicate.
        /// </summary>
        private const string TYPEKEY = "TGISTypeKey";
        private const string PARENT_VECTORLAYERPARAMETERS_KEY = "SHAZAAAM_MaBucket_Parent";

        #endregion



        #region Disposal

        /// <summary>
        ///     Whether or not this instance has been disposed.
        /// </summary>
        [NonSerialized]
        private bool _Disposed = false;
        /// <summary>
        ///     Whether or not this instance is currently being disposed.
        /// </summary>
        [NonSerialized]
        private bool _IsDisposing = false;
        /// <summary>
        ///     A helper object that is used as a lock while this instance is being disposed.
        /// </summary>
        [NonSerialized]
        private object _DisposeLock;

        #endregion



        #region Types and Properties Info Cache

        /// <summary>
        ///     A cache of public instance <see cref="PropertyInfo"/>s for different types derived from <see cref="FeatureParameters"/>.
        /// </summary>
        private static Dictionary<Type, PropertyInfo[]> _TypePropertiesCache;

        /// <summary>
        ///     Gets a cached array of public instance <see cref="PropertyInfo"/>s for the given type (usually a type derived from <see cref="FeatureParameters"/>).
        /// </summary>
        /// <param name="type">The <see cref="Type"/> to get the public instance <see cref="PropertyInfo"/>s for.</param>
        /// <returns>The <paramref name="type"/>'s public instance <see cref="PropertyInfo"/>s.</returns>
        private static PropertyInfo[] GetCachedPublicInstanceProperties(Type type)
        {
            // A null type cannot be used as a dictionary key, so it is rejected before the cache
            // is touched.
            if (type == null)
            {
                throw new ArgumentNullException("type");
            } // if
            // ----------
            if (_TypePropertiesCache == null)
            {
                _TypePropertiesCache = new Dictionary<Type, PropertyInfo[]>();
            } // if
            // ----------
            PropertyInfo[] retVal = null;
            // The cache is keyed by exact runtime type. Each derived type is reflected once, on
            // its first request, and its array is reused after that.
            if (_TypePropertiesCache.ContainsKey(type))
            {
                retVal = _TypePropertiesCache[type];
            }
            else
            {
                // Only public instance properties are collected, inherited ones included. Static
                // and non-public members never take part in copying, comparison or serialization.
                retVal = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                _TypePropertiesCache.Add(type, retVal);
            } // else
            // ----------
            return retVal;
        } // func GetCachedPublicInstanceProperties

        #endregion


        /// <summary>
        /// These wrapped properties are never copied by CopyValues and never compared by Equals.
        /// </summary>
        private static List<string> IGNORED_TGIS_PROPERTIES = new List<string>(new string[] { "Serial", "Parent", "CodePage", "IsAssigned", "OutCodePage" });


        /// <summary>
        ///     Copies the values from one instance of a type derived from <see cref="FeatureParameters"/> to another, as long as both types are the same.
        /// </summary>
        /// <param name="from">The <see cref="FeatureParameters"/> instance to read the values from.</param>
        /// <param name="to">The <see cref="FeatureParameters"/> instance to write the values to.</param>
        /// <exception cref="ArgumentNullException">Throws <see cref="ArgumentNullException"/> if either of the input arguments is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Throws <see cref="ArgumentException"/> if the <paramref name="from"/> and <paramref name="to"/> are not equal,
        ///                                     i. e. they are not of the same type at runtime.</exception>
        public static void CopyValues(FeatureParameters from, FeatureParameters to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            } // if
            // ----------
            if (to == null)
            {
                throw new ArgumentNullException("to");
            } // if
            // ----------
            if (!from.GetType().Equals(to.GetType()))
            {
                throw new ArgumentException("The 'from' and 'to' parameters are not of the same type. 'from' = " + from.GetType().Name + " and 'to' = " + to.GetType().Name);
            } // if
            // ----------
            CopyValues(from.Params, to.Params);
            // Every writable public property of the target is announced, whether or not its value
            // actually changed. The TGISParamsFeature property is excluded by a case-insensitive
            // name match.
            foreach (var property in GetCachedPublicInstanceProperties(from.GetType()))
            {
                if (!property.Name.Equals("TGISParamsFeature", StringComparison.OrdinalIgnoreCase) && property.CanWrite)
                {
                    to.OnPropertyChanged(property.Name);
                } // if
            } // foreach
        } // func CopyValues [FeatureParameters <-> FeatureParameter]
        /// <summary>
        ///     Copies the values from a <see cref="TGIS_ParamsFeature"/> instance to an instance of a type derived from <see cref="FeatureParameters"/>,
        ///     as long as both types are the same.
        /// </summary>
        /// <param name="from">The <see cref="TGIS_ParamsFeature"/> instance to read the values from.</param>
        /// <param name="to">The <see cref="FeatureParameters"/> instance to write the values to.</param>
        public static void CopyValues(TGIS_ParamsFeature from, FeatureParameters to)
        {
            // A null target throws NullReferenceException when its Params is read, before the null
            // checks of the inner overload are reached. A null source is still rejected by that
            // overload.
            CopyValues(from, to.Params);
        } // func CopyValues [FeatureParameter <-> FeatureParameters]
        /// <summary>
        ///     Copies the values from an instance of a type derived from <see cref="FeatureParameters"/> to a <see cref="TGIS_ParamsFeature"/> instance,
        ///     as long as both types are the same.
        /// </summary>
        /// <param name="from">The <see cref="FeatureParameters"/> instance to read the values from.</param>
        /// <param name="to">The <see cref="TGIS_ParamsFeature"/> instance to write the values to.</param>
        public static void CopyValues(FeatureParameters from, TGIS_ParamsFeature to)
        {
            // A null source throws NullReferenceException when its Params is read. The inner
            // overload checks only what it receives.
            CopyValues(from.Params, to);
        } // func CopyValues [FeatureParameters -> FeatureParameter]
        /// <summary>
        ///     Copies the values from a <see cref="TGIS_ParamsFeature"/> instance to another, as long as both types are the same.
        /// </summary>
        /// <param name="from">The <see cref="TGIS_ParamsFeature"/> instance to read the values from.</param>
        /// <param name="to">The <see cref="TGIS_ParamsFeature"/> instance to write the values to.</param>
        /// <exception cref="ArgumentNullException">Throws <see cref="ArgumentNullException"/> if either of the input arguments is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Throws <see cref="ArgumentException"/> if the <paramref name="from"/> and <paramref name="to"/> are not equal,
        ///                                     i. e. they are not of the same type at runtime.</exception>
        public static void CopyValues(TGIS_ParamsFeature from, TGIS_ParamsFeature to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            } // if
            // ----------
            if (to == null)
            {
                throw new ArgumentNullException("to");
            } // if
            // ----------
            if (!from.GetType().Equals(to.GetType()))
            {
                throw new ArgumentException("The 'from' and 'to' parameters are not of the same type. 'from' = " + from.GetType().Name + " and 'to' = " + to.GetType().Name);
            } // if
            // ----------
            foreach (var property in GetCachedPublicInstanceProperties(from.GetType()))
            {
                // Only writable properties not named in IGNORED_TGIS_PROPERTIES are transferred.
                // Read-only ones are left as they are on the target.
                if (!IGNORED_TGIS_PROPERTIES.Contains(property.Name) && property.CanWrite)
                {
                    property.SetValue(to, property.GetValue(from, null), null);
                } // if
            } // foreach
        } // func CopyValues [FeatureParameter <-> FeatureParameter]



        #region Casting Operators

        /// <summary>
        ///     Implicit cast from <see cref="FeatureParameters"/> to <see cref="TGIS_ParamsFeature"/>.
        /// </summary>
        /// <param name="value">The <see cref="FeatureParameters"/> to cast to <see cref="TGIS_ParamsFeature"/>.</param>
        /// <returns>The wrapped <see cref="TGIS_ParamsFeature"/> instance.</returns>
		public static implicit operator TGIS_ParamsFeature(FeatureParameters value)
        {
            // A null wrapper throws NullReferenceException here, because Params is read from the
            // instance.
            return value.Params;
        } // operator TGIS_ParamsFeature

        #endregion



        #region Constructors

        /// <summary>
        ///     Initializes a new instance of <see cref="FeatureParameters"/>.
        /// </summary>
        /// <remarks>
        ///     Protected access modifier to prevent this type from being instantiated.
        /// </remarks>
        protected FeatureParameters()
            : base()
        { } // ctor



        /// <summary>
        ///     Initializes a new instance of <see cref="FeatureParameters"/>.
        /// </summary>
        /// <param name="parent"></param>
        protected FeatureParameters(VectorLayerParameters parent)
            : base()
        {
            // The parent may be null. It is kept until Dispose clears it.
            _Parent = parent;
        } // ctor

        #endregion



        #region Properties

        /// <summary>
        ///     Gets the wrapped <see cref="TGIS_ParamsFeature"/> instance.
        /// </summary>
        /// <value>
        ///     The wrapped feature parameters.
        /// </value>
        protected abstract TGIS_ParamsFeature Params
        {
            get;
        } // prop Params



        /// <summary>
        ///     Gets or sets the fill pattern bitmap.
        /// </summary>
        /// <value>
        ///     The fill pattern bitmap.
        /// </value>
        /// <example>
        ///     <code>//
        /// // create a new line area bitmap
        /// line.AreaBitmap = TGIS_Utils.GisCreateSolidBitmap( Color.Red, // fill with
        ///                                                    Color.Green,  // line around
        ///                                                    32, 32       // image size in pixels
        ///                                                    );
        ///     </code>
        /// </example>
        [Browsable(false)]
        public System.Drawing.Bitmap Bitmap
        {
            get
            {
                return Params.Bitmap;
            }
            set
            {
                // Bitmaps are compared by reference. Assigning a different Bitmap object with
                // identical pixels still raises the change notification.
                if ( !object.ReferenceEquals(Params.Bitmap, value) )
                {
                    Params.Bitmap = value;
                    OnPropertyChanged("Bitmap");
                } // if
            } // set
        } // prop Bitmap



        /// <summary>
        ///     Gets or sets the color ARGB.
        /// </summary>
        /// <value>
        ///     The color.
        /// </value>
		[Category("Feature")]
		[PropertyLook(typeof(PropertyAlphaColorLook))]
		public Color Color
        {
            get
            {
                return Params.Color;
            }
            set
            {
                // Colours are compared as Color values, so the same ARGB with a different name,
                // such as a known colour against its FromArgb twin, still counts as a change.
                if ( Params.Color != value )
                {
                    Params.Color = value;
                    OnPropertyChanged("Color");
                } // if
            } // set
        } // prop Color



        /// <summary>
        ///     Gets or sets the color ARGB equivalent to OLE color.
        /// </summary>
        /// <value>
        ///     The color OLE.
        /// </value>
		[Browsable(false)]
		public int ColorOle
        {
            get
            {
                return ColorTranslator.ToOle(Params.Color);
            }
            set
            {
                // The comparison is on the OLE value. Two colours that differ only in alpha count
                // as equal here, and nothing is raised.
                if ( ColorOle != value )
                {
                    // This assignment goes through the Color setter, so one change raises both
                    // "Color" and "ColorOle". ToOle drops the alpha channel, so a colour set
                    // through ColorOle always has its transparency replaced.
                    Color = ColorTranslator.FromOle(value);
                    OnPropertyChanged("ColorOle");
                } // if
            } // set
        } // prop ColorOle



        /// <summary>
        ///     Gets or sets the outline bitmap for lines.
        /// </summary>
        /// <value>
        ///     The outline bitmap.
        /// </value>
        /// <example>
        ///     <code>//
        /// // create a new line outline bitmap
        /// line.OutlineBitmap = TGIS_Utils.GisCreateSolidBitmap( Color.Red, // fill with
        ///                                                       Color.Green,  // line around
        ///                                                       32, 32       // image size in pixels
        ///                                                       );
        ///     </code>
        /// </example>
        [Browsable(false)]
		public System.Drawing.Bitmap OutlineBitmap
        {
            get
            {
                return Params.OutlineBitmap;
            }
            set
            {
                // Bitmaps are compared by reference, so a new object with the same image still
                // counts as a change.
                if ( !object.ReferenceEquals(Params.OutlineBitmap, value) )
                {
                    Params.OutlineBitmap = value;
                    OnPropertyChanged("OutlineBitmap");
                } // if
            } // set
        } // prop OutlineBitmap



        /// <summary>
        ///     Gets or sets the outline (line) color ARGB.
        /// </summary>
        /// <value>
        ///     The outline color.
        /// </value>
        /// <example>
        ///     <code>//
        /// // create a new hollow line with red outline
        /// line.OutlineColor = Color.Red ; // outline with
        /// line.OutlineStyle = LineStyle.Solid ;
        /// line.OutlineWidth = 1 ;
        /// line.Color        = Color.Transparent ; // hollow
        ///     </code>
        /// </example>
        [DisplayName("Outline Color")]
		[Category("Outline")]
		[PropertyLook(typeof(PropertyAlphaColorLook))]
		public Color OutlineColor
        {
            get
            {
                return Params.OutlineColor;
            }
            set
            {
                if ( Params.OutlineColor != value )
                {
                    Params.OutlineColor = value;
                    OnPropertyChanged("OutlineColor");
                } // if
            } // set
        } // prop OutlineColor



        /// <summary>
        ///     Gets or sets the color OLE equivalent to outline (line) color ARGB.
        /// </summary>
        /// <value>
        ///     The color OLE equivalent to OutlineColor.
        /// </value>
		[Browsable(false)]
		public int OutlineColorOle
        {
            get
            {
                return ColorTranslator.ToOle(Params.OutlineColor);
            }
            set
            {
                if ( OutlineColorOle != value )
                {
                    // This assignment goes through OutlineColor, so one change raises both
                    // "OutlineColor" and "OutlineColorOle". The alpha channel is lost in the OLE
                    // round trip.
                    OutlineColor = ColorTranslator.FromOle(value);
                    OnPropertyChanged("OutlineColorOle");
                } // if
            } // set
        } // prop OutlineColorOle



        /// <summary>
        ///     Gets or set the outline pattern for filling.
        /// </summary>
        /// <value>
        ///     The outline pattern.
        /// </value>
        /// <example>
        ///     <code>//
        /// // create hollow brick pattern
        /// polygon.OutlineColor   = Color.Red ;
        /// polygon.OutlinePattern = Pattern.BrickVertical ;
        /// polygon.Color          = Color.Transparent ; // hollow
        ///     </code>
        /// </example>
        [DisplayName("Outline Pattern")]
		[Category("Outline")]
		public Pattern OutlinePattern
        {
            get
            {
                return (Pattern)Params.OutlinePattern;
            }
            set
            {
                if ( Params.OutlinePattern != (TGIS_BrushStyle)value )
                {
                    Params.OutlinePattern = (TGIS_BrushStyle)value;
                    OnPropertyChanged("OutlinePattern");
                } // if
            } // set
        } // prop OutlinePattern



        /// <summary>
        ///     Gets or sets the line style of a shape outline.
        /// </summary>
        /// <value>
        ///     The style of the outline.
        /// </value>
        /// <example>
        ///     <code>//
        /// // draw dash line
        /// line.OutlineStyle = Dash ;
        ///     </code>
        /// </example>
        [Category("Outline")]
		public LineStyle OutlineStyle
        {
            get
            {
                return (LineStyle)Params.OutlineStyle;
            }
            set
            {
                if ( Params.OutlineStyle != (TGIS_PenStyle)value )
                {
                    Params.OutlineStyle = (TGIS_PenStyle)value;
                    OnPropertyChanged("OutlineStyle");
                } // if
            } // set
        } // prop OutlineStyle



        /// <summary>
        ///     Gets or sets the width of the outline followed by unit definition.
        /// </summary>
        /// <value>
        ///     The width of the outline.
        /// </value>
        /// <example>
        ///     <code>//
        /// // set width 10 pt
        /// line.OutlineWidth = TGIS_Utils.GisPoints2Pixels(10) ;
        ///     </code>
        /// </example>
        [Category("Outline")]
		[PropertyFeel("updown")]
		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0, 25 })]
		public int OutlineWidth
        {
            get
            {
                // The stored width is zero or negative, so the absolute value turns it back into
                // the positive figure shown in the grid.
                return Math.Abs(Params.OutlineWidth);
            }
            set
            {
                // The wrapped object always stores the width as zero or negative, and the sign of
                // the input is ignored. Setting 3 or -3 both store -3, and the getter reports 3.
                // Math.Abs(int.MinValue) throws OverflowException. The 0 to 25 validator applies
                // only to edits made in the property grid, not to calls made in code.
                if ( Params.OutlineWidth != ( Math.Abs(value) * -1 ) )
                {
                    Params.OutlineWidth = Math.Abs(value) * -1;
                    OnPropertyChanged("OutlineWidth");
                } // if
            } // set
        } // prop OutlineWidth



        /// <summary>
        ///     Gets the parent layer parameters object.
        /// </summary>
        /// <value>
        ///     The parent layer parameters object.
        /// </value>
        protected VectorLayerParameters Parent
        {
            [System.Diagnostics.DebuggerStepThrough]
			get
            {
                return _Parent;
            }
        } // prop Parent



        /// <summary>
        ///     Gets or sets the fill pattern for solid area.
        /// </summary>
        /// <value>
        ///     The pattern.
        /// </value>
        /// <remarks>
        ///     The fill pattern can be colorized by Color property.
        /// </remarks>
        /// <example>
        ///     <code>//
        /// // create a brick area
        /// line.Pattern = Pattern.BrickHorizontal ;
        /// line.Color   = Color.Green ;
        ///     </code>
        /// </example>
		[Category("Feature")]
		public Pattern Pattern
        {
            get
            {
                return (Pattern)Params.Pattern;
            }
            set
            {
                if ( Params.Pattern != (TGIS_BrushStyle)value )
                {
                    Params.Pattern = (TGIS_BrushStyle)value;
                    OnPropertyChanged("Pattern");
                } // if
            } // set
        } // prop Pattern



        /// <summary>
        ///     Gets or sets a value indicating whether layer should be visible in Legend Viewer Component or not.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [show legend]; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        ///     If set to <c>false</c> such layer will not be visible even if
        ///     <see cref="TatukGIS.NDK.TGIS_LayerAbstract.Active"/> will be set to <c>true</c>.
        /// </remarks>
        [Browsable(false)]
		public bool ShowLegend
        {
            get
            {
                return Params.ShowLegend;
            }
            set
            {
                if ( Params.ShowLegend != value )
                {
                    Params.ShowLegend = value;
                    OnPropertyChanged("ShowLegend");
                } // if
            } // set
        } // prop ShowLegend



        /// <summary>
        ///     Gets or sets the maximum size of a geometric shape.
        /// </summary>
        /// <value>
        ///     The size of the SMART.
        /// </value>
        /// <remarks>
        ///     Only unprojected layers.
        /// </remarks>
        /// <example>
        ///     <code>//
        /// if ( shp.Params.Area.SmartSize == 0 ) then
        ///     // convert 10mm to points
        ///     shp.Params.Area.SmartSize := TGIS_Utils.GisPoints2Pixels(GisPaperSize2Points(10)) ;
        /// else if ( shp.Params.Area.SmartSize &lt; 0 ) then
        ///     // convert 10m to points
        ///     shp.Params.Area.SmartSize := TGIS_Utils.GisPoints2Pixels(10) ;
        ///     </code>
        /// </example>
        [Browsable(false)]
		public int SmartSize
        {
            get
            {
                return Params.SmartSize;
            }
            set
            {
                if ( Params.SmartSize != value )
                {
                    Params.SmartSize = value;
                    OnPropertyChanged("SmartSize");
                } // if
            } // set
        } // prop SmartSize



        /// <summary>
        ///     Gets or sets the name of the field that holds the smart size.
        /// </summary>
        /// <value>
        ///     The name of the smart size field.
        /// </value>
        [Browsable(false)]
		public string SmartSizeField
        {
            get
            {
                return Params.SmartSizeField;
            }
            set
            {
                // The string comparison is by value, so assigning an equal string raises nothing.
                if ( Params.SmartSizeField != value )
                {
                    Params.SmartSizeField = value;
                    OnPropertyChanged("SmartSizeField");
                } // if
            } // set
        } // prop SmartSizeField

        #endregion



        /// <summary>
        ///     Indicates whether the current object is equal to another <see cref="Object"/>.
        /// </summary>
        /// <param name="obj">An <see cref="Object"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the current object is equal to <paramref name="obj"/>, otherwise <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a FeatureParameters arrives as null and therefore compares
            // unequal.
            return Equals(obj as FeatureParameters);
        } // func Equals



        #region IEquatable

        /// <summary>
        ///     Indicates whether the current TGIS_ParamsFeature is equal to another type reference.
        /// </summary>
        /// <param name="tgisParameters">A TGIS_ParamsFeature reference to compare with this instance.</param>
        /// <returns><c>true</c> if the current object is equal to <paramref name="tgisParameters"/>, otherwise <c>false</c>.</returns>
        public bool Equals(TGIS_ParamsFeature tgisParameters)
        {
            // A null argument counts as equal only when this wrapper holds no wrapped object
            // either.
            if ( tgisParameters == null ) // instance not equal to null
            {
                return Params == null; // params equal to null?
            } // if
            // ----------
            // Wrapped objects of different concrete types are never equal.
            if ( !Params.GetType().Equals(tgisParameters.GetType()) )
            {
                return false;
            } // if
            PropertyInfo[] featureParametersProperties = GetCachedPublicInstanceProperties(Params.GetType());
            TGIS_ParamsFeature thisParams = Params;
            bool equal = true;
            foreach (PropertyInfo propertyInfo in featureParametersProperties)
            {
                if ( !IGNORED_TGIS_PROPERTIES.Contains(propertyInfo.Name) )
                {
                    var thisValue = propertyInfo.GetValue(thisParams, null);
                    var tgisValue = propertyInfo.GetValue(tgisParameters, null);
                    // Two nulls count as equal, while a single null makes the pair unequal.
                    if ( thisValue == null || tgisValue == null )
                    {
                        equal &= thisValue == null && tgisValue == null;
                    }
                    else
                    {
                        // Values are compared with their own Equals. Bitmaps therefore match only
                        // when they are the same object, since Image does not override Equals.
                        equal &= thisValue.Equals(tgisValue);
                    } // else
                    // The loop stops at the first mismatch, because further properties cannot make
                    // the result true again.
                    if (!equal) break;
                } // if
            } // foreach
            return equal;
        } // func Equals [TGIS_ParamsFeature]



        /// <summary>
        ///     Indicates whether the current object is equal to another FeatureParameters reference.
        /// </summary>
        /// <param name="featureParameters">An FeatureParameters reference to compare with this instance.</param>
        /// <returns><c>true</c> if the current object is equal to <paramref name="featureParameters"/>, otherwise <c>false</c>.</returns>
        /// <remarks>
        ///     If the current instance was disposed only a reference-equality comparison is performed.
        /// </remarks>
        public bool Equals(FeatureParameters featureParameters)
        {
            if ( ReferenceEquals(featureParameters, null) ) // instance not equal to null
            {
                return false;
            } // if
            // Once either side is disposed, settings are never compared. A disposed instance is
            // unequal to any live one, and two disposed instances are equal only if they are the
            // same reference.
            if ( IsDisposed || featureParameters.IsDisposed ) // either instance disposed
            {
                if ( IsDisposed != featureParameters.IsDisposed ) // xor dispose state
                {
                    return false;
                } // if
                return ReferenceEquals(this, featureParameters); // reference comparison for disposed instances
            } // if
            // A live instance compares its own wrapped settings with the other's wrapped settings,
            // property by property.
            return Equals(featureParameters.Params);
        } // func Equals [FeatureParameters]

        #endregion



        /// <summary>
        ///     Indicates whether the two <see cref="FeatureParameters"/> references are equal.
        /// </summary>
        public static bool operator ==(FeatureParameters lhs, FeatureParameters rhs)
        {
            if ( ReferenceEquals(lhs, null) )
            {
                // Two null references are equal, and a null compared with a non-null reference is
                // not.
                return ReferenceEquals(rhs, null);
            } // if
            // The right side may be null here. Equals then returns false.
            return lhs.Equals(rhs);
        } // operator ==

        /// <summary>
        ///     Indicates whether the two <see cref="FeatureParameters"/> references are not equal.
        /// </summary>
        public static bool operator !=(FeatureParameters lhs, FeatureParameters rhs)
        {
            return !(lhs == rhs);
        } // operator !=



        /// <summary>
        ///     Returns a hash code for the current instance.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        } // func GetHashCode



        /// <summary>
        ///     Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            return String.Format("FeatureParameters wrapping " + this.Params.GetType().Name);
        } // func ToString



        #region Serialization

        /// <summary>
        ///     The (de-)serialization constructor.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to use while (de-)serializing the object.</param>
        /// <param name="context">The <see cref="StreamingContext"/> to (de-)serialize in.</param>
        /// <exception cref="SerializationException">Throws <see cref="SerializationException"/>
        ///                                          if there is a problem while (de-)serializing the object.</exception>
        protected FeatureParameters(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // Any failure, including a missing key or an entry value of the wrong type for its
                // property, is rethrown as SerializationException with the original exception as
                // its inner exception.
                Type type = (Type)info.GetValue(FeatureParameters.TYPEKEY, typeof(Type));
                _Parent = (VectorLayerParameters)info.GetValue(FeatureParameters.PARENT_VECTORLAYERPARAMETERS_KEY, typeof(VectorLayerParameters));
                // Params is abstract and is read here from the base constructor, before any
                // derived constructor body has run. The derived getter must therefore return a
                // usable instance without relying on state that its own constructor sets.
                TGIS_ParamsFeature instance = this.Params;
                foreach (SerializationEntry entry in info)
                {
                    // Entries are matched by name against the wrapped type recorded under TYPEKEY,
                    // not against this wrapper type. An entry with no writable property of that
                    // name there is skipped, which includes the TYPEKEY and parent entries
                    // themselves.
                    PropertyInfo property = type.GetProperty(entry.Name);
                    if ( property != null && property.CanWrite )
                    {
                        // The wrapper reports the outline width as positive, while the wrapped object stores it as zero or negative.
                        object value = entry.Name == "OutlineWidth" ? Math.Abs((int)entry.Value) * -1 : entry.Value;
                        property.SetValue(instance, value, null);
                    } // if
                } // while
            }
            catch ( Exception ex )
            {
                // The original failure is kept as the inner exception.
                throw new SerializationException("Error while deserializing FeatureParameters instance.", ex);
            } // catch
        } // ctor



        /// <summary>
        ///     Populates a <see cref="SerializationInfo"/> with the data 
        ///     needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination for this serialization</param>
        /// <exception cref="SerializationException">Throws <see cref="SerializationException"/>
        ///                                          if there is a problem while serializing the object.</exception>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The explicit interface method forwards to the protected virtual method, so derived
            // types can override it and add their own entries.
            this.GetObjectData(info, context);
        } // func GetObjectData



        /// <summary>
        ///     Populates a <see cref="SerializationInfo"/> with the data 
        ///     needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination for this serialization</param>
        /// <exception cref="SerializationException">Throws <see cref="SerializationException"/>
        ///                                          if there is a problem while serializing the object.</exception>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // The runtime type of the wrapped object is stored so that deserialization knows
                // which type's properties to match entry names against.
                info.AddValue(TYPEKEY, Params.GetType());
                info.AddValue(PARENT_VECTORLAYERPARAMETERS_KEY, _Parent);
                // The writable properties of this wrapper type are written, not those of the
                // wrapped object. AddValue throws on a duplicate name, so no public property may
                // share a name with TYPEKEY or the parent key.
                PropertyInfo[] properties = GetCachedPublicInstanceProperties(this.GetType());
                foreach ( PropertyInfo property in properties )
                {
                    if ( property.CanWrite )
                    {
                        info.AddValue(property.Name, property.GetValue(this, null));
                    } // if
                } // if
            }
            catch ( Exception ex )
            {
                // The original failure is kept as the inner exception.
                throw new SerializationException("Error while serializing LineParameters data.", ex);
            } // catch
        } // sub GetObjectData

        #endregion



        #region INotifyPropertyChanged

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        /// <remarks>
        ///     Not serializable as the type <see cref="PropertyChangedEventHandler"/> is not serializable.
        /// </remarks>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        /// <remarks>
        ///     Explicit <see cref="INotifyPropertyChanged.PropertyChanged"/> property implementation.
        /// </remarks>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                // The interface event forwards to the public event, so subscribers through either
                // one share the same invocation list.
                PropertyChanged += value;
            } // sub add
            remove
            {
                PropertyChanged -= value;
            } // sub remove
        } // event INotifyPropertyChanged.PropertyChanged



        /// <summary>
        ///     Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first. An unsubscribe between the null check and
            // the call therefore cannot cause a NullReferenceException.
            var eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            } // if
        } // sub OnPropertyChanged

        #endregion



        #region Disposal

        /// <summary>
        ///     Occurs when this instance has been disposed.
        /// </summary>
        /// <remarks>
        ///     Not serializable as the type <see cref="System.EventHandler"/> is not serializable.
        /// </remarks>
        [field: NonSerialized]
        public event EventHandler Disposed;

        /// <summary>
        ///     Occurs when this instance is being disposed.
        /// </summary>
        /// <remarks>
        ///     Not serializable as the type <see cref="System.EventHandler"/> is not serializable.
        /// </remarks>
        [field: NonSerialized]
        public event EventHandler Disposing;



        /// <summary>
        ///     Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value><c>true</c> if this instance has been disposed, <c>false</c> otherwise.</value>
        [Browsable(false)]
        public bool IsDisposed
        {
            get
            {
                return _Disposed;
            }
        } // prop IsDisposed



        /// <summary>
        ///     Gets a value indicating whether this instance is currently being disposed.
        /// </summary>
        /// <value><c>true</c> if this instance is currently being disposed, <c>false</c> otherwise.</value>
        [Browsable(false)]
        public bool IsDisposing
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _IsDisposing;
            }
            [System.Diagnostics.DebuggerStepThrough]
            protected set
            {
                _IsDisposing = value;
            }
        } // prop IsDisposing



        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing,
        ///     or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        } // sub Dispose



        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing,
        ///     or resetting unmanaged resources.
        /// </summary>
        /// <remarks>
        ///     Explicit <see cref="System.IDisposable.Dispose"/> implementation.
        /// </remarks>
        void IDisposable.Dispose()
        {
            // The explicit implementation forwards to the public Dispose, so both ways of
            // disposing follow the same path.
            this.Dispose();
        } // sub Dispose



        /// <summary>
        ///     Disposes the managed objects.
        /// </summary>
        /// <remarks>
        ///     Note that this instance will not be in a state to be able to be used after any form of disposal has been performed.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Only the managed path does any work. A call with false does nothing.
            if ( disposing )
            {
                // A repeated call after disposal returns at once, so both events are raised no
                // more than once for each completed disposal.
                if ( object.Equals(_Disposed, true) )
                {
                    return;
                } // if
                // ----------
                Interlocked.CompareExchange<object>(ref _DisposeLock, new object(), null);
                lock ( _DisposeLock )
                {
                    // Disposing is raised while IsDisposing is true and Parent is still set, so
                    // handlers can still reach the parent.
                    _IsDisposing = true;
                    this.OnDisposing();
                    // ----------
                    _Parent = null;
                    // ----------
                    _Disposed = true;
                    // IsDisposed is already true when Disposed is raised. Both events run while
                    // the lock is held.
                    _IsDisposing = false;
                    this.OnDisposed();
                } // if
            } // if
        } // sub Dispose(disposing)



        /// <summary>
        /// Invokes the <see cref="Disposed" /> event.
        /// </summary>
        protected virtual void OnDisposed()
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            var eh = Disposed;
            if ( eh != null )
            {
                eh(this, EventArgs.Empty);
            } // if
        } // sub OnDisposed



        /// <summary>
        /// Invokes the <see cref="Disposing" /> event.
        /// </summary>
        protected virtual void OnDisposing()
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            var eh = Disposing;
            if ( eh != null )
            {
                eh(this, EventArgs.Empty);
            } // if
        } // sub OnDisposing

        #endregion
    } // class FeatureParameters



    /// <summary>
    ///     A generic <see cref="Exception"/> related to the <see cref="FeatureParameters"/>.
    /// </summary>
    public class FeatureParametersException : Exception
    {
        /// <summary>
        ///     The default exception message.
        /// </summary>
        private static string _DefaultMessage = "An unspecified VELVATEC.Tatuk.FeatureParameter based exception has occured";


        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FeatureParametersException"/> class.
        /// </summary>
        public FeatureParametersException()
            : this(_DefaultMessage, null)
        { } // ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="FeatureParametersException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public FeatureParametersException(string message)
            : this(message, null)
        { } // ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="FeatureParametersException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current <see cref="FeatureParametersException"/>, or <c>null</c> if no inner exception is specified.</param>
        public FeatureParametersException(string message, Exception innerException)
            : base(message, innerException)
        { } // ctor

        #endregion
    } // class FeatureParametersException
} // ns
