/*
 * Converts SideOfStreetOffset values to and from their enum member names for property-grid style
 * editing, without offering a dropdown of standard values. Strings are parsed with Enum.Parse, and
 * any failure is rethrown as an ArgumentException that quotes the input. Values of any other type
 * fall through to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VELVATEC.Roadsoft.Shared
{
    public class SideOfStreetConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // true means show a combobox
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // true will limit to list. false will show the list, but allow free-form entry
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(SideOfStreetOffset) ||
                   base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) ||
                    base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) &&
                  value is SideOfStreetOffset)
            {
                // Enum ToString gives the member name, which is the same text ConvertFrom accepts
                // back.
                return ((SideOfStreetOffset)value).ToString();
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string enumAsString = null;
                object retVal = null;
                try
                {
                    enumAsString = (string)value;
                    // Enum.Parse is case-sensitive here, trims whitespace, and also accepts
                    // numeric strings or comma-separated names. Empty or unknown text throws.
                    retVal = Enum.Parse(typeof(SideOfStreetOffset), enumAsString);
                }
                catch
                {
                    // Every parse failure, whatever its exception type, reaches callers as this
                    // one ArgumentException carrying the offending text.
                    throw new ArgumentException("Error converting '" + ((string)value) + "' to a SideOfStreetOffset");
                }
                return retVal;
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
    }
}
