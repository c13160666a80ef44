using System;

namespace VELVATEC.Tatuk
{
	/// <summary>One value of a legend field, with the text shown for it.</summary>
	[Serializable]
	public class LegendValue : IEquatable<LegendValue>
	{
		/// <summary>How many distinct values a layer field lists before the list is cut and <see cref="LimitedValue"/> put first.</summary>
		internal const int VALUE_LIST_LIMIT = 250;

		static readonly LegendValue _LimitedValue = new LegendValue("<Other Value>");

		readonly string _Value;
		string _ValueDescription;

		public LegendValue(string value)
			: this(value, null)
		{
		}

		public LegendValue(string value, string valueDescription)
		{
			_Value = value ?? string.Empty;
			_ValueDescription = valueDescription;
		}

		/// <summary>Marks a value list that was cut short: the user types any other value.</summary>
		public static LegendValue LimitedValue
		{
			get { return _LimitedValue; }
		}

		public string Value
		{
			get { return _Value; }
		}

		/// <summary>The text shown for the value; the value itself unless set.</summary>
		public string ValueDescription
		{
			get { return string.IsNullOrEmpty(_ValueDescription) ? _Value : _ValueDescription; }
			set { _ValueDescription = value; }
		}

		internal bool HasOwnDescription
		{
			get { return !string.IsNullOrEmpty(_ValueDescription) && _ValueDescription != _Value; }
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LegendValue);
		}

		public bool Equals(LegendValue other)
		{
			return !ReferenceEquals(other, null) && string.Equals(_Value, other._Value, StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return _Value.GetHashCode();
		}

		public override string ToString()
		{
			return ValueDescription;
		}
	}
}
