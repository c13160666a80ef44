using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DALRINOR.Common.Extensions.PCL
{
    public static class ObjectExtensions
    {
        /// <summary>The value's text; empty for null and DBNull.</summary>
        public static string ToSafeString(this object value)
        {
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }

        /// <summary>The value converted to <typeparamref name="T"/>; default(T) for null and DBNull.</summary>
        public static T ToValueOrDefault<T>(this object value)
        {
            if (value == null || value is DBNull)
                return default(T);
            if (value is T typed)
                return typed;
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)Enum.ToObject(target, value);
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>true for true, non-zero numbers and "true"/"1"/"yes"; false for anything else, null and DBNull.</summary>
        public static bool ToBool(this object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return false;
                case bool b:
                    return b;
                case string s:
                    s = s.Trim();
                    return s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "1" || s.Equals("yes", StringComparison.OrdinalIgnoreCase);
                default:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            }
        }

        /// <summary>
        /// Follows a dotted property path ("Segment.PR.PRNo") from <paramref name="instance"/>; returns the last
        /// property and, in <paramref name="source"/>, the object it belongs to. Null when a step is missing or null.
        /// </summary>
        public static PropertyInfo GetNestedRuntimeProperty(this object instance, string path, out object source)
        {
            source = instance;
            PropertyInfo property = null;
            var names = path.Split('.');
            for (var i = 0; i < names.Length; i++)
            {
                if (source == null)
                    return null;
                property = source.GetType().GetRuntimeProperty(names[i]);
                if (property == null)
                    return null;
                if (i < names.Length - 1)
                    source = property.GetValue(source);
            }
            return property;
        }
    }

    public static class TextExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool EqualsIgnoreCase(this string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

        /// <summary>string.Format with this string as the format.</summary>
        public static string format(this string format, params object[] args) => string.Format(format, args);

        public static bool IsGuid(this string value) => Guid.TryParse(value, out _);

        /// <summary>Whether the text parses as a <typeparamref name="T"/> (int, double, decimal ...).</summary>
        public static bool IsNumeric<T>(this string value) where T : struct
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;
            try
            {
                Convert.ChangeType(value.Trim(), typeof(T), CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return false;
            }
        }

        public static bool IsNumeric<T>(this char value) where T : struct => value.ToString().IsNumeric<T>();

        /// <summary>Whether the path names an existing directory.</summary>
        public static bool IsDirectory(this string path) => Directory.Exists(path);

        /// <summary>The text without the characters a file name may not contain.</summary>
        public static string RemoveInvalidFilePathCharacters(this string value)
        {
            if (value == null)
                return null;
            var invalid = Path.GetInvalidFileNameChars();
            var text = new StringBuilder(value.Length);
            foreach (var c in value)
                if (Array.IndexOf(invalid, c) < 0)
                    text.Append(c);
            return text.ToString();
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>The messages of the exception and its inner exceptions, one per line, outermost first.</summary>
        public static string ToHumanReadableString(this Exception exception)
        {
            var text = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
            {
                if (e is AggregateException aggregate && aggregate.InnerExceptions.Count > 1)
                {
                    text.AppendLine(e.Message);
                    foreach (var inner in aggregate.InnerExceptions)
                        text.AppendLine(inner.ToHumanReadableString());
                    break;
                }
                text.AppendLine(e.Message);
            }
            return text.ToString().TrimEnd();
        }
    }

    public static class CollectionExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> items) => !items.Any();

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }

    public static class ReflectionExtensions
    {
        public static T GetAttribute<T>(this MemberInfo member) where T : Attribute => member.GetCustomAttribute<T>(true);

        public static bool HasAttribute<T>(this PropertyInfo property) where T : Attribute => property.IsDefined(typeof(T), true);

        /// <summary>The [DisplayName] of the type, or its name.</summary>
        public static string DisplayName(this Type type) => type.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? type.Name;

        /// <summary>The [DisplayName] (or [Display(Name)]) of the property, or its name.</summary>
        public static string DisplayName(this PropertyInfo property)
        {
            return property.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName
                ?? property.GetCustomAttribute<DisplayAttribute>(true)?.GetName()
                ?? property.Name;
        }

        /// <summary>The [Description] of the property, or an empty string.</summary>
        public static string Description(this PropertyInfo property)
        {
            return property.GetCustomAttribute<DescriptionAttribute>(true)?.Description
                ?? property.GetCustomAttribute<DisplayAttribute>(true)?.GetDescription()
                ?? string.Empty;
        }

        /// <summary>The [Display(Order)] of the property; properties without one come last.</summary>
        public static int Order(this PropertyInfo property) => property.GetCustomAttribute<DisplayAttribute>(true)?.GetOrder() ?? int.MaxValue;

        public static bool IsBrowsable(this PropertyInfo property) => property.GetCustomAttribute<BrowsableAttribute>(true)?.Browsable ?? true;

        /// <summary>Whether the property is a readable, browsable value the user should see.</summary>
        public static bool DisplayToUser(this PropertyInfo property)
        {
            return property.CanRead && property.GetIndexParameters().Length == 0 && property.IsBrowsable();
        }

        public static IEnumerable<ValidationAttribute> ValidationAttributes(this PropertyInfo property) => property.GetCustomAttributes<ValidationAttribute>(true);

        /// <summary>
        /// Whether the type is, derives from or implements <paramref name="other"/>; an open generic type
        /// (EntityMirrorLookupValue&lt;&gt;) matches any of its constructions.
        /// </summary>
        public static bool IsImplementationOf(this Type type, Type other)
        {
            if (type == null)
                return false;
            if (!other.IsGenericTypeDefinition)
                return other.IsAssignableFrom(type);
            if (other.IsInterface)
                return type.GetInterfaces().Concat(new[] { type }).Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == other);
            for (var current = type; current != null; current = current.BaseType)
                if (current.IsGenericType && current.GetGenericTypeDefinition() == other)
                    return true;
            return false;
        }
    }
}
