using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DALRINOR.WinForms
{
	/// <summary>
	/// Shows a value made of named double properties as "a, b, ..." (the culture's list separator) in property grids and parses such text
	/// back by calling the type's constructor that takes the doubles in the same order.
	/// </summary>
	public abstract class DoublePropertiesConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// The order of the names is both the text order and the order of the constructor
		/// arguments.
		/// </summary>
		private readonly string[] _PropertyNames;

		protected DoublePropertiesConverter(params string[] propertyNames)
		{
			_PropertyNames = propertyNames;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string) || value == null)
				return base.ConvertTo(context, culture, value, destinationType);
			culture = culture ?? CultureInfo.CurrentCulture;
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);
			// Example: an X of 1.5 and a Y of 2 give "1.5, 2" in a culture with a "," list
			// separator and a "." decimal separator.
			return string.Join(Separator(culture) + " ", _PropertyNames.Select(name => Convert.ToDouble(properties[name].GetValue(value), culture).ToString(culture)));
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (!(value is string text))
				return base.ConvertFrom(context, culture, value);
			// The target type comes only from the property being edited. Without a context that
			// names it, no value can be built.
			Type targetType = context?.PropertyDescriptor?.PropertyType;
			if (targetType == null)
				throw new NotSupportedException("The target type of the conversion is unknown.");
			culture = culture ?? CultureInfo.CurrentCulture;
			string[] parts = text.Split(Separator(culture));
			// Text with a different count of parts is rejected before any number is parsed. For
			// example, "1; 2; 3" is rejected for a coordinate.
			if (parts.Length != _PropertyNames.Length)
				throw new FormatException(string.Format("Expected {0} values separated by '{1}': {2}", _PropertyNames.Length, Separator(culture), string.Join(", ", _PropertyNames)));
			// Each part is parsed with the same culture, so a malformed number throws
			// FormatException.
			object[] values = parts.Select(part => (object)double.Parse(part.Trim(), NumberStyles.Float, culture)).ToArray();
			// The type must have a public constructor taking exactly this many doubles, otherwise
			// Activator throws.
			return Activator.CreateInstance(targetType, values);
		}

		/// <summary>
		/// The list separator is used only if it is one character and differs from the decimal
		/// separator. Otherwise ';' is used. For example, a list separator of "," with a ","
		/// decimal separator gives "1,5; 2".
		/// </summary>
		private static char Separator(CultureInfo culture)
		{
			string list = culture.TextInfo.ListSeparator.Trim();
			return list.Length == 1 && list != culture.NumberFormat.NumberDecimalSeparator ? list[0] : ';';
		}
	}

	/// <summary>Converts a two-dimensional coordinate (X, Y).</summary>
	public class Coordinate2DConverter : DoublePropertiesConverter
	{
		public Coordinate2DConverter() : base("X", "Y")
		{
		}
	}

	/// <summary>Converts a bounding extent (XMin, XMax, YMin, YMax).</summary>
	public class ExtentConverter : DoublePropertiesConverter
	{
		public ExtentConverter() : base("XMin", "XMax", "YMin", "YMax")
		{
		}
	}
}
