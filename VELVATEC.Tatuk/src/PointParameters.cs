/*
 * Exposes the marker part of a parent vector layer's TatukGIS parameter section as editable,
 * COM-visible point properties for a property grid. Each property reads and writes
 * Parent.ParamsSection.Marker directly rather than holding a value of its own. Setters raise
 * OnPropertyChanged only when the stored value actually changes. Size is kept negative in the
 * marker and shown as positive.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace VELVATEC.Tatuk {
    
    [Serializable]
    [Guid("C9632F2B-E543-4bf3-8D53-EC3E60C5E63E")]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [ProgId( "VELVATEC.Tatuk.PointParameters" )]
    public class PointParameters : FeatureParameters, IPointParameters, IEquatable<PointParameters>, IEquatable<TatukGIS.NDK.TGIS_ParamsMarker>
    {
        #region Implicit operators

        /// <summary>
        /// Converts by returning the parent section's Marker, as read through PointParams.
        /// </summary>
        public static implicit operator TatukGIS.NDK.TGIS_ParamsMarker( PointParameters value )
        {
            return value.PointParams;
        }

        #endregion


        #region Constructors

        /// <summary>
        /// A new point starts with a stored size of -8, which Size reports as 8.
        /// </summary>
        public PointParameters( VectorLayerParameters parent )
            : base( parent )
        {
            PointParams.Size = -8;
        }


        protected PointParameters( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
            // The base stored the positive size written by the wrapper; the setter restores the negative form.
            Size = info.GetInt32( "Size" );
        }

        #endregion

        #region Properties

        /// <summary>
        /// Params and PointParams both return the parent section's Marker; Params is the view typed
        /// for the FeatureParameters base.
        /// </summary>
        protected override TatukGIS.NDK.TGIS_ParamsFeature Params
        {
            get
            {
                return ( Parent.ParamsSection.Marker );
            }
        }


        private TatukGIS.NDK.TGIS_ParamsMarker PointParams
        {
            get
            {
                return ( Parent.ParamsSection.Marker );
            }
        }

        #endregion

        #region Browse Properties

        /// <summary>
        /// The grid limits input to values from 0 through 25.
        /// </summary>
        [Category( "Feature" )]
        [VisualHint.SmartPropertyGrid.PropertyFeel( "updown" )]
        [VisualHint.SmartPropertyGrid.PropertyValidator( typeof( VisualHint.SmartPropertyGrid.PropertyValidatorMinMax ), 0, 25 )]
        public int Size
        {
            get
            {
                return ( Math.Abs( PointParams.Size ) );
            }
            // Any sign is stored as negative: setting 12 or -12 stores -12, which reads back as
            // 12. An int.MinValue input makes Math.Abs throw OverflowException.
            set
            {
                if ( PointParams.Size != ( Math.Abs( value ) * -1 ) )
                {
                    PointParams.Size = ( Math.Abs( value ) * -1 );
                    OnPropertyChanged( "Size" );
                }
            }
        }

        [Category( "Feature" )]
        public PointStyle Style
        {
            // PointStyle and TGIS_MarkerStyle are cast by numeric value, so their members must
            // line up.
            get
            {
                return ( (PointStyle)PointParams.Style );
            }
            set
            {
                if ( PointParams.Style != (TatukGIS.NDK.TGIS_MarkerStyle)value )
                {
                    PointParams.Style = (TatukGIS.NDK.TGIS_MarkerStyle)value;
                    OnPropertyChanged( "Style" );
                }
            }
        }

        #endregion

        #region Hide Properties

        /// <summary>
        /// Symbol and SymbolRotate are hidden from the grid but still raise change events when set
        /// to a new value.
        /// </summary>
        [Browsable( false )]
        public TatukGIS.NDK.TGIS_SymbolAbstract Symbol
        {
            get
            {
                return ( PointParams.Symbol );
            }
            set
            {
                if ( PointParams.Symbol != value )
                {
                    PointParams.Symbol = value;
                    OnPropertyChanged( "Symbol" );
                }
            }
        }


        [Browsable( false )]
        public double SymbolRotate
        {
            get
            {
                return ( PointParams.SymbolRotate );
            }
            set
            {
                if ( PointParams.SymbolRotate != value )
                {
                    PointParams.SymbolRotate = value;
                    OnPropertyChanged( "SymbolRotate" );
                }
            }
        }
        #endregion


        #region IEquatable implementation

        /// <summary>
        /// Both equality overloads defer to the FeatureParameters Equals overloads.
        /// </summary>
        public bool Equals( PointParameters other )
        {
            return ( base.Equals( other ) );
        }


        public bool Equals( TatukGIS.NDK.TGIS_ParamsMarker other )
        {
            return ( base.Equals( other ) );
        }

        #endregion



        /// <summary>
        /// The explicit IPointParameters members forward to the public or inherited properties, so
        /// both routes run the same getters and setters.
        /// </summary>
        Pattern IPointParameters.OutlinePattern
        {
            get { return ( OutlinePattern ); }
            set { OutlinePattern = value; }
        }

        LineStyle IPointParameters.OutlineStyle
        {
            get { return ( OutlineStyle ); }
            set { OutlineStyle = value; }
        }

        Pattern IPointParameters.Pattern
        {
            get { return ( Pattern ); }
            set { Pattern = value; }
        }

        PointStyle IPointParameters.Style
        {
            get { return ( Style ); }
            set { Style = value; }
        }
    }
}
