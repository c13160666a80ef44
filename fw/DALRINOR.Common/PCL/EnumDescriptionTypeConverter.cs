/*
 * Maps values of enum T to and from text through PortableUtils.GetEnumDescription and hands every
 * other case to EnumConverter. ConvertTo writes a value's description, and ConvertFrom searches
 * all of T's values for a matching description before falling back.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DALRINOR.Common.PCL
{
    /// <summary>
    /// Shows the values of the enum <typeparamref name="T"/> by their [Description] (their name when they have none)
    /// and reads them back from either.
    /// </summary>
    public class EnumDescriptionTypeConverter<T> : EnumConverter where T : struct
    {
        public EnumDescriptionTypeConverter() : base(typeof(T))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Other destination types, and values that are not enums, go to EnumConverter.
            if (destinationType == typeof(string) && value is Enum enumValue)
                return PortableUtils.GetEnumDescription(enumValue);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // Ignores case. Where two values share a description, the first in Enum.GetValues
                // order wins.
                var match = Enum.GetValues(typeof(T)).Cast<Enum>()
                    .FirstOrDefault(v => string.Equals(PortableUtils.GetEnumDescription(v), text, StringComparison.OrdinalIgnoreCase));
                if (match != null)
                    return match;
            }
            // Non-string input and text that matches no description reach EnumConverter, which
            // parses member names.
            return base.ConvertFrom(context, culture, value);
        }
    }
}
