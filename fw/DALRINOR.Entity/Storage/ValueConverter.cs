using System;
using System.Globalization;
using System.Reflection;

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// Converts between stored column values (SQLite hands back Int64, Double, String ...) and property types.
    /// </summary>
    internal static class ValueConverter
    {
        public static object FromDatabase(object value, Type targetType)
        {
            var underlying = Nullable.GetUnderlyingType(targetType);
            var type = underlying ?? targetType;
            if (value == null || value == DBNull.Value)
            {
                // Null or DBNull gives null for nullable and reference types, and the default
                // value (0, false) for other value types.
                return underlying != null || !type.GetTypeInfo().IsValueType ? null : Activator.CreateInstance(type);
            }
            if (type.IsInstanceOfType(value))
                return value;
            // Enums are stored as integers, so any integral stored value converts.
            if (type.GetTypeInfo().IsEnum)
                return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            // "1" means true. Other text must parse as True or False, case ignored, or bool.Parse
            // throws.
            if (type == typeof(bool) && value is string text)
                return text == "1" || bool.Parse(text);
            if (type == typeof(Guid))
                return value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
            if (type == typeof(DateTime) && value is string date)
                return DateTime.Parse(date, CultureInfo.InvariantCulture);
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static object ToDatabase(object value)
        {
            if (value == null)
                return DBNull.Value;
            var type = value.GetType();
            if (type.GetTypeInfo().IsEnum)
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (value is Guid guid)
                return guid.ToString();
            if (value is DALRINOR.Common.DB.PCL.LookupValue lookupValue)
                return lookupValue.ID > 0 ? (object)lookupValue.ID : DBNull.Value;
            return value;
        }
    }
}
