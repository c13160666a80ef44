using System;
using System.Data;
using System.Globalization;

namespace DALRINOR.Common.DB.PCL
{
    public static class ValueExtensions
    {
        private static readonly DateTime SmallDateTimeMin = new DateTime(1900, 1, 1);
        private static readonly DateTime SmallDateTimeMax = new DateTime(2079, 6, 6, 23, 59, 0);

        /// <summary>Whether the date fits a SQL Server smalldatetime column (1900-01-01 to 2079-06-06 23:59).</summary>
        public static bool IsValidSmallDateTime(this DateTime value) => value >= SmallDateTimeMin && value <= SmallDateTimeMax;

        /// <summary>
        /// A value read from the database as the .NET type of a column of <paramref name="type"/>; null for null and
        /// DBNull (SQLite hands back integers as long, dates as text ...).
        /// </summary>
        public static object ToDotNET(this object value, SqlDbType type)
        {
            // Null and DBNull both come back as null, before any conversion is tried.
            if (value == null || value is DBNull)
                return null;
            var culture = CultureInfo.InvariantCulture;
            switch (type)
            {
                // Numbers are converted with the invariant culture, so numeric text reads the same
                // on every machine. A value outside the target range throws OverflowException; for
                // example, 300 for TinyInt.
                case SqlDbType.BigInt: return Convert.ToInt64(value, culture);
                case SqlDbType.Int: return Convert.ToInt32(value, culture);
                case SqlDbType.SmallInt: return Convert.ToInt16(value, culture);
                case SqlDbType.TinyInt: return Convert.ToByte(value, culture);
                // Only the text "1" is taken as true directly. Other text goes through bool.Parse,
                // which accepts only true or false in any letter case.
                case SqlDbType.Bit: return value is string text ? text == "1" || bool.Parse(text) : Convert.ToBoolean(value, culture);
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney: return Convert.ToDecimal(value, culture);
                case SqlDbType.Float: return Convert.ToDouble(value, culture);
                case SqlDbType.Real: return Convert.ToSingle(value, culture);
                case SqlDbType.Date:
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                // Date text is parsed with the invariant culture, so the result does not depend on
                // the machine's regional settings.
                case SqlDbType.SmallDateTime: return value is DateTime date ? date : DateTime.Parse(value.ToString(), culture);
                // A byte array must hold exactly 16 bytes for the Guid constructor.
                case SqlDbType.UniqueIdentifier: return value is Guid guid ? guid : value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.NText: return value.ToString();
                // Binary and other types are returned as read, unconverted.
                default: return value;
            }
        }
    }
}
