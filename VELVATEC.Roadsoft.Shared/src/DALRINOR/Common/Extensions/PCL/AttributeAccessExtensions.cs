/*
 * Extension methods use reflection to read display text from attributes on public instance
 * properties. A property is found by exact, case-sensitive name, its attribute is read without
 * inheritance, and the attribute's string is returned. A missing property or attribute makes the
 * string lookups return null instead of throwing.
 */
namespace DALRINOR.Common.Extensions.PCL
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    public static class AttributeAccessExtensions
    {
        [Obsolete("This is dumb, I don't know why I did this.")]
        public static string GetTrueDisplayValue(this object instance, string property)
        {
            // When no property or attribute matches, FirstOrDefault gives null and the cast keeps
            // it null, so the null-conditional access returns null.
            return ((BooleanDisplayStrings)instance.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).FirstOrDefault(p => p.Name == property)?.GetCustomAttributes(typeof(BooleanDisplayStrings), false).FirstOrDefault())?.True;
        }

        [Obsolete("This is dumb, I don't know why I did this.")]
        public static string GetFalseDisplayValue(this object instance, string property)
        {
            return ((BooleanDisplayStrings)instance.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).FirstOrDefault(p => p.Name == property)?.GetCustomAttributes(typeof(BooleanDisplayStrings), false).FirstOrDefault())?.False;
        }

        [Obsolete("This is dumb, I don't know why I did this.")]
        public static bool HasCustomBooleanDisplayString(this System.Reflection.PropertyInfo prop)
        {
            // Both checks must pass: a bool property without the attribute, or an attributed
            // non-bool property, gives false.
            return prop.PropertyType == typeof(bool) && prop.GetCustomAttribute(typeof(BooleanDisplayStrings), false) != null;
        }

        [Obsolete("This is dumb, I don't know why I did this.")]
        public static string GetBooleanDisplayString(this System.Reflection.PropertyInfo prop, bool value)
        {
            // This guard means the cast below never receives null and only bool properties get
            // display text.
            if(!prop.HasCustomBooleanDisplayString())
            {
                return null;
            }

            // The attribute is indexed by the bool value, so true and false each select their own
            // text.
            return ((BooleanDisplayStrings)prop.GetCustomAttribute(typeof(BooleanDisplayStrings), false))[value];
        }

        public static string GetDescription(this object instance, string property)
        {
            // Reads the standard DescriptionAttribute, with the same null result when the property
            // or attribute is missing.
            return ((DescriptionAttribute)instance.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).FirstOrDefault(p => p.Name == property)?.GetCustomAttribute(typeof(DescriptionAttribute), false))?.Description;
        }
    }
}
