using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// A class for holding Tatuk projectx label parameters.
	/// </summary>
	[Serializable]
	[Guid("AC02E741-8ED6-45bf-B539-C50007F17629")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("VELVATEC.Tatuk.LabelParameters")]
	public class LabelParameters
		: FeatureParameters, ILabelParameters
		, IEquatable<LabelParameters>, IEquatable<TGIS_ParamsLabel>
	{
		/// <summary>
		/// Implicit conversion to a Tatuk projectx label paramerter.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static implicit operator TGIS_ParamsLabel(LabelParameters value)
		{
			// A null value throws NullReferenceException. The parent's label section is read at
			// the moment of conversion.
			return value.LabelParams;
		}

		#region Constructors
		/// <summary>
		/// Instantiates a new instance of the LabelParamters class.
		/// </summary>
		/// <param name="parent"></param>
		public LabelParameters(VectorLayerParameters parent)
			: base(parent)
		{
		}

		/// <summary>
		/// See help for ISerializable..
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected LabelParameters(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion

		#region Protected properties
		/// <summary>
		/// Overridden to the mapped Label.
		/// </summary>
		protected override TGIS_ParamsFeature Params { get { return Parent.ParamsSection.Labels; } }

		/// <summary>
		/// Gets the label parameters definition as defined by Tatuk component.
		/// </summary>
		private TGIS_ParamsLabel LabelParams { get { return Parent.ParamsSection.Labels; } }
		#endregion

		#region Properties
		/// <summary>
		/// One of the constants describig position of a label relative to the shape.
		/// </summary>
		public TGIS_LabelAlignment Alignment
		{
			get { return LabelParams.Alignment; }
			set
			{
				// Setters write and notify only when the value differs, so assigning the same
				// value raises no PropertyChanged. Every property below follows this pattern and
				// reads Parent.ParamsSection.Labels afresh on each access.
				if (LabelParams.Alignment != value)
				{
					LabelParams.Alignment = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates if the allocator should be used for this label.
		/// </summary>
		public bool Allocator
		{
			get { return LabelParams.Allocator; }
			set
			{
				if (LabelParams.Allocator != value)
				{
					LabelParams.Allocator = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Indicates if the duplicates should be used for this label.
		/// </summary>
		public bool Duplicates
		{
			get { return LabelParams.Duplicates; }
			set
			{
				if (LabelParams.Duplicates != value)
				{
					LabelParams.Duplicates = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Field for the label value e.g. "field_name".
		/// </summary>
		public string Field
		{
			get { return LabelParams.Field; }
			set
			{
				if (LabelParams.Field != value)
				{
					LabelParams.Field = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Label text font.
		/// </summary>
		public Font Font
		{
			get { return LabelParams.Font; }
			set
			{
				// System.Drawing.Font does not overload !=, so this compares references. A new
				// Font with identical settings still counts as a change.
				if (LabelParams.Font != value)
				{
					LabelParams.Font = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Label text font color.
		/// </summary>
		public Color FontColor
		{
			get { return LabelParams.FontColor; }
			set
			{
				if (LabelParams.FontColor != value)
				{
					LabelParams.FontColor = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// OLE version of the font color
		/// </summary>
		public int FontColorOle
		{
			get { return ColorTranslator.ToOle(LabelParams.FontColor); }
			set
			{
				// The comparison is made in OLE form, so a color that differs only in what ToOle
				// drops, such as alpha, counts as unchanged.
				if (this.FontColorOle != value)
				{
					// Setting FontColor already raises PropertyChanged for "FontColor"; the next
					// line adds a second notification for "FontColorOle".
					this.FontColor = ColorTranslator.FromOle(value);
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Height of a label box in the units of map coordinates system.
		/// </summary>
		public int Height
		{
			get { return LabelParams.Height; }
			set
			{
				if (LabelParams.Height != value)
				{
					LabelParams.Height = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Position of the label relative to the shape.
		/// </summary>
		public TGIS_LabelPositions Position
		{
			get { return LabelParams.Position; }
			set
			{
				if (LabelParams.Position != value)
				{
					LabelParams.Position = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Label value rotation indegrees clock-wise.
		/// </summary>
		public double Rotate
		{
			get { return LabelParams.Rotate; }
			set
			{
				if (LabelParams.Rotate != value)
				{
					LabelParams.Rotate = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Label text value e.g. "My Label".
		/// </summary>
		public string Value
		{
			get { return LabelParams.Value; }
			set
			{
				if (LabelParams.Value != value)
				{
					LabelParams.Value = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Parameter defining whether those labels should be actually drawn.
		/// </summary>
		public bool Visible
		{
			get { return LabelParams.Visible; }
			set
			{
				if (LabelParams.Visible != value)
				{
					LabelParams.Visible = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Width of a label box in the units of map coordinates system.
		/// </summary>
		public int Width
		{
			get { return LabelParams.Width; }
			set
			{
				if (LabelParams.Width != value)
				{
					LabelParams.Width = value;
					OnPropertyChanged();
				}
			} 
		}
		#endregion Properties

		#region IEquatable
		/// <summary>
		/// Compares this instance with another LabelParameters instance.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(LabelParameters other)
		{
			// Equality is decided by the base class comparison only; no label-specific property is
			// compared here.
			return base.Equals(other as FeatureParameters);
		}

		/// <summary>
		/// Compares this instance with a TGIS_ParamsLabel
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(TGIS_ParamsLabel other)
		{
			// A null argument is passed on as null to the base comparison.
			return base.Equals(other as TGIS_ParamsFeature);
		}
		#endregion

		#region ILabelParameters explicit
		/// <summary>
		/// These explicit members expose the interface's own types and forward each get and set to
		/// the matching member of this class.
		/// </summary>
		Pattern ILabelParameters.OutlinePattern
		{
			get { return this.OutlinePattern; }
			set { this.OutlinePattern = value; }
		}

		LineStyle ILabelParameters.OutlineStyle
		{
			get { return this.OutlineStyle; }
			set { this.OutlineStyle = value; }
		}

		Pattern ILabelParameters.Pattern
		{
			get { return this.Pattern; }
			set { this.Pattern = value; }
		}

		LabelAlignment ILabelParameters.Alignment
		{
			get { return (LabelAlignment)this.Alignment; }
			set { this.Alignment = (TGIS_LabelAlignment)value; }
		}

		LabelPosition ILabelParameters.Position
		{
			get { return (LabelPosition)this.Position; }
			set { this.Position = (TGIS_LabelPositions)value; }
		}
		#endregion ILabelParameters explicit
	}
}
