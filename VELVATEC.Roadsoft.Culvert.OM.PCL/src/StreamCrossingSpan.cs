/*
 * Holds one span's height, length, width, material and span number for a survey, and raises
 * PropertyChanged whenever a value changes. Each decimal property has a string twin for text
 * binding: its setter parses the text and passes it through the typed setter, so one edit notifies
 * both names. Static methods load spans through the data layer. Save turns negative dimensions
 * into -1 before handing the object to the data layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public class StreamCrossingSpan : IAssociatedModel<StreamCrossingSpan>, IAssociatedModel, INotifyPropertyChanged
	{
		public StreamCrossingSpan(int id, int surveyID, decimal height, decimal length, CulvertMaterial material, short spanNumber, decimal width)
		{
			ID = id;
			_SurveyID = surveyID;
			_Height = height;
			_Length = length;
			_SpanNumber = spanNumber;
			_Material = material;
			_Width = width;
		}

		private readonly int _SurveyID;
		private decimal _Height;
		private decimal _Length;
		private CulvertMaterial _Material;
		private short _SpanNumber;
		private decimal _Width;

		[Required]
		[Range(-1d, 999d)]
		public decimal Height
		{
			get { return _Height; }
			set
			{
				// An equal value returns early, so setting the same height again raises no events.
				if (_Height == value) { return; }

				_Height = value;
				OnPropertyChanged();
				// HeightString is computed from Height, so bindings to it must hear of the change
				// too.
				OnPropertyChanged(nameof(HeightString));
			}
		}
		public string HeightString { get => Height.ToString();
			set
			{
				decimal val;
				// Text that does not parse with the current culture, such as "abc", leaves Height
				// unchanged and raises nothing.
				if (!Decimal.TryParse(value, out val)) { return; }
				Height = val;
			}
		}
		public int ID { get; }
		public bool IsDirty { get; private set; }
		public event EventHandler IsDirtyChanged;

		[Required]
		[Range(-1d, 999d)]
		public decimal Length
		{
			get { return _Length; }
			set
			{
				if (_Length == value) { return; }

				_Length = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(LengthString));
			}
		}

		public string LengthString
		{
			get => Length.ToString();
			set
			{
				decimal val;
				if (!Decimal.TryParse(value, out val)) { return; }
				Length = val;
			}
		}
		public CulvertMaterial Material
		{
			get { return _Material; }
			set
			{
				if (_Material == value) { return; }
				_Material = value;
				OnPropertyChanged();
			}
		}

		public IEnumerable<CulvertMaterial> Materials
		{
			get
			{
				// Yields every CulvertMaterial value, Undefined included, in enum order.
				foreach (CulvertMaterial value in Enum.GetValues(typeof(CulvertMaterial)))
				{
					yield return value;
				}
			}
		}
		public short SpanNumber
		{
			get { return _SpanNumber; }
			set
			{
				if (_SpanNumber == value) { return; }

				_SpanNumber = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(SpanNumberString));
			}
		}
		public string SpanNumberString
		{
			// SpanNumber 1 gives "Span 1 (Main Span)" and 3 gives "Span 3". A default span with -1
			// gives "Span -1".
			get { return (SpanNumber != 1 ? "Span " + SpanNumber : "Span " + SpanNumber + " (Main Span)"); }
			set { } // this is required for the properties binding of combo boxes. The Get is being called to create a string to determine if it is equal to the selected value.
		}

		public int SurveyID
		{
			get { return _SurveyID; }
		}

		public decimal Width
		{
			get { return _Width; }
			set
			{
				if (_Width == value) { return; }
				_Width = value;
				OnPropertyChanged();
				OnPropertyChanged(nameof(WidthString));
			}
		}
		public string WidthString
		{
			get => Width.ToString();
			set
			{
				decimal val;
				if (!Decimal.TryParse(value, out val)) { return; }
				Width = val;
			}
		}

		public static StreamCrossingSpan Default(int surveyID)
		{
			// Placeholder span: ID -1, every dimension and the span number -1, material Undefined.
			return new StreamCrossingSpan(-1, surveyID, -1, -1, CulvertMaterial.Undefined, -1, -1);
		}

		public static StreamCrossingSpan GetStreamCrossingSpan(int surveyID, int spanID)
		{
			return DAL.OMDAL.StreamCrossingSpan.GetStreamCrossingSpanItem(surveyID, spanID);
		}

		public static ObservableCollection<StreamCrossingSpan> GetStreamCrossingSpanList(int surveyID)
		{
			return DAL.OMDAL.StreamCrossingSpan.GetStreamCrossingSpanItems(surveyID);
		}

		public void BeginEdit() { }
		public void CancelEdit() { }

		public StreamCrossingSpan DefaultModel(int assetID)
		{
			// assetID is ignored. The new default takes this instance's survey ID.
			return Default(_SurveyID);
		}

		object IAssociatedModel.DefaultModel(int assetID)
		{
			return DefaultModel(assetID);
		}

		public IEnumerable<StreamCrossingSpan> DefaultOrder(IEnumerable<StreamCrossingSpan> enumerable)
		{
			// Sorts in ascending SpanNumber order, so default spans numbered -1 come first.
			return enumerable.OrderBy(span => span.SpanNumber);
		}

		public void EndEdit() { }
		public virtual bool IsValid(out string reason)
		{
			// Always passes. The Required and Range attributes are not checked here.
			reason = "";
			return true;
		}

		public void Save()
		{
			// we will store CSS dimension fields as -1 in the DB instead of null for consistency reasons
			if (Height < 0) { Height = -1; }
			// Any negative value, such as -0.5, becomes exactly -1. Because this goes through the
			// setter, a change raises PropertyChanged.
			if (Length < 0) { Length = -1; }
			if (Width < 0)  { Width  = -1; }

			DAL.OMDAL.StreamCrossingSpan.Save(this);
		}


		/// <summary>
		/// Marks the event's backing field NonSerialized, so subscribers are not serialized with
		/// the span.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// With no subscribers this does nothing. CallerMemberName supplies the calling
			// property's name when none is passed.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
