using System;
using System.Globalization;

using DALRINOR.MapComponent;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// The shapes one legend item draws: those whose field equals a value, or (with a maximum) lies between two values.
	/// <see cref="QueryString"/> is the attribute query the layer's parameter section uses.
	/// </summary>
	[Serializable]
	public class LegendQuery : IEquatable<LegendQuery>
	{
		readonly LegendField _Field;
		readonly LegendValue _MinValue;
		readonly LegendValue _MaxValue;

		public LegendQuery(LegendField field, LegendValue value)
			: this(field, value, null)
		{
		}

		public LegendQuery(LegendField field, LegendValue minValue, LegendValue maxValue)
		{
			if (field == null)
				throw new ArgumentNullException("field");
			if (minValue == null)
				throw new ArgumentNullException("minValue");
			_Field = field;
			_MinValue = minValue;
			_MaxValue = maxValue;
		}

		public LegendField Field
		{
			get { return _Field; }
		}

		public LegendValue MinValue
		{
			get { return _MinValue; }
		}

		/// <summary>The upper bound of a range; null for a single value.</summary>
		public LegendValue MaxValue
		{
			get { return _MaxValue; }
		}

		public string QueryString
		{
			get
			{
				if (_MaxValue == null)
					return _Field.Name + " = " + Literal(_MinValue.Value);
				return _Field.Name + " >= " + Literal(_MinValue.Value) + " AND " + _Field.Name + " <= " + Literal(_MaxValue.Value);
			}
		}

		/// <summary>The item's label: the value's description, or "min - max" for a range whose label was not edited.</summary>
		public string ValueString
		{
			get
			{
				if (_MaxValue == null || _MinValue.HasOwnDescription)
					return _MinValue.ValueDescription;
				return _MinValue.ValueDescription + " - " + _MaxValue.ValueDescription;
			}
		}

		string Literal(string value)
		{
			bool numeric = _Field.Type == LegendFieldType.Numeric || _Field.Type == LegendFieldType.Int;
			if (numeric && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
				return number.ToString(CultureInfo.InvariantCulture);
			return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LegendQuery);
		}

		public bool Equals(LegendQuery other)
		{
			return !ReferenceEquals(other, null)
				&& _Field.Name.Equals(other._Field.Name, StringComparison.OrdinalIgnoreCase)
				&& QueryString.Equals(other.QueryString, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return QueryString.ToUpperInvariant().GetHashCode();
		}

		public override string ToString()
		{
			return _Field.FriendlyName + ": " + ValueString;
		}
	}
}
