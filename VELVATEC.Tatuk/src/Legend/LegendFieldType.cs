namespace DALRINOR.MapComponent
{
	/// <summary>How a legend field's values are compared in the legend's queries.</summary>
	public enum LegendFieldType
	{
		/// <summary>Text values, compared as quoted strings.</summary>
		Value = 0,

		/// <summary>Numbers (possibly with decimals), compared unquoted.</summary>
		Numeric,

		/// <summary>Whole numbers, compared unquoted.</summary>
		Int,

		/// <summary>Yes/no attributes ("true"/"false"), compared as quoted strings.</summary>
		Attribute
	}
}
