using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using TatukGIS.NDK;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// A strongly typed class for storing Tatuk VectorLayer line paramete settings.
	/// </summary>
	[Serializable]
	[Guid("0C109B4D-CB85-4c63-8EEF-EFFD15A73CCE")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("VELVATEC.Tatuk.LineParameters")]
	public class LineParameters
		: FeatureParameters, ILineParameters
		, IEquatable<LineParameters>, IEquatable<TGIS_ParamsLine>
	{
		/// <summary>
		/// Implicit conversion to a Tatuk projectx line paramerter.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static implicit operator TGIS_ParamsLine(LineParameters value)
		{
			// A null value throws NullReferenceException. The parent's line section is read at the
			// moment of conversion.
			return value.LineParams;
		}

		#region Constructors
		/// <summary>
		/// Instantiates a new instance of the LineParameters class.
		/// </summary>
		/// <param name="parent"></param>
		public LineParameters(VectorLayerParameters parent)
			: base(parent)
		{
		}

		/// <summary>
		/// See help for ISerializable..
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected LineParameters(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The base stored the positive width written by the wrapper; the setter restores the negative form.
			Width = info.GetInt32("Width");
		}
		#endregion

		#region Protected properties
		/// <summary>
		/// Overridden to the mapped Line.
		/// </summary>
		protected override TGIS_ParamsFeature Params { get { return Parent.ParamsSection.Line; } }

		/// <summary>
		/// Gets the line parameters definition as defined by Tatuk component.
		/// </summary>
		private TGIS_ParamsLine LineParams { get { return Parent.ParamsSection.Line; } }
		#endregion

		#region Properties
		/// <summary>
		/// A style of the outline as string.
		/// </summary>
		[Browsable(false)]
		public string OutlineStyleEx
		{
			get { return LineParams.OutlineStyleEx; }
			set
			{
				if (LineParams.OutlineStyleEx != value)
				{
					LineParams.OutlineStyleEx = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// A style of the line as specified by the LineStyle enum.
		/// </summary>
		[Category("Feature")]
		public LineStyle Style
		{
			get { return (LineStyle)LineParams.Style; }
			set
			{
				if (LineParams.Style != (TGIS_PenStyle)value)
				{
					LineParams.Style = (TGIS_PenStyle)value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the symbol used to draw the line.
		/// </summary>
		[Browsable(false)]
		public TGIS_SymbolAbstract Symbol
		{
			get { return LineParams.Symbol; }
			set
			{
				if (LineParams.Symbol != value)
				{
					LineParams.Symbol = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Minimal distance between markers.
		/// </summary>
		[Browsable(false)]
		public int SymbolGap
		{
			get { return LineParams.SymbolGap; }
			set
			{
				if (LineParams.SymbolGap != value)
				{
					LineParams.SymbolGap = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The base rotation angle in degrees, clockwise.
		/// </summary>
		[Browsable(false)]
		public double SymbolRotate
		{
			get { return LineParams.SymbolRotate; }
			set
			{
				if (LineParams.SymbolRotate != value)
				{
					LineParams.SymbolRotate = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Physical width of the line.
		/// </summary>
		[Category("Feature")]
		[PropertyFeel("updown")]
		[PropertyValidator(typeof(PropertyValidatorMinMax), 0, 25)]
		public int Width
		{
			// Width is kept negative in LineParams and shown as its absolute value. Example:
			// setting 5 or -5 stores -5 and reads back 5. The 0..25 validator applies only to
			// property grid input; callers in code are not clamped.
			get { return Math.Abs(LineParams.Width); }
			set
			{
				// The comparison uses the stored form, so a stored positive 5 counts as different
				// from 5 and is rewritten as -5.
				if (LineParams.Width != Math.Abs(value) * -1)
				{
					LineParams.Width = Math.Abs(value) * -1;
					OnPropertyChanged();
				}
			}
		}
		#endregion Properties

		#region IEquatable
		/// <summary>
		/// Compares this instance with another LineParameters instance.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(LineParameters other)
		{
			// Equality comes from the base comparison only; Style, Symbol and Width are not
			// compared here.
			return base.Equals(other as FeatureParameters);
		}

		/// <summary>
		/// Compares this instance with a TGIS_ParamsLine
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(TGIS_ParamsLine other)
		{
			// A null argument is passed on as null to the base comparison.
			return base.Equals(other as TGIS_ParamsFeature);
		}
		#endregion

		#region ILineParameters explicit
		/// <summary>
		/// These explicit members forward to this class's own properties, so interface callers and
		/// direct callers change the same settings.
		/// </summary>
		Pattern ILineParameters.OutlinePattern
		{
			get { return this.OutlinePattern; }
			set { this.OutlinePattern = value; }
		}

		LineStyle ILineParameters.OutlineStyle
		{
			get { return this.OutlineStyle; }
			set { this.OutlineStyle = value; }
		}

		Pattern ILineParameters.Pattern
		{
			get { return this.Pattern; }
			set { this.Pattern = value; }
		}

		LineStyle ILineParameters.Style
		{
			get { return this.Style; }
			set { this.Style = value; }
		}
		#endregion ILineParameters explicit
	}
}
