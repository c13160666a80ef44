// Stand-in for the TatukGIS DK.NET library: attribute field definitions.
using System;
using System.Globalization;

namespace TatukGIS.NDK
{
    public class TGIS_FieldInfo
    {
        private string _NewName;
        private int? _NewWidth;

        public string Name { get; set; }

        public string NewName => _NewName ?? Name;

        public TGIS_FieldType FieldType { get; set; }

        public int Width { get; set; }

        public int NewWidth { set { _NewWidth = value; } }

        public int Decimal { get; set; }

        public bool Deleted { get; internal set; }

        internal int EffectiveWidth => _NewWidth ?? Width;

        /// <summary>The value as the field's type stores it: text, whole numbers as long, other numbers as double, bool, DateTime.</summary>
        internal static object Coerce(TGIS_FieldInfo info, object value)
        {
            if (value == null || value is DBNull) return null;
            if (info == null) return value;
            var inv = CultureInfo.InvariantCulture;
            switch (info.FieldType)
            {
                case TGIS_FieldType.String:
                    return value is Guid ? value : Convert.ToString(value, inv);
                case TGIS_FieldType.Number when info.Decimal == 0:
                    if (value is string s && string.IsNullOrWhiteSpace(s)) return null;
                    if (value is Enum) return Convert.ToInt64(value);
                    return Convert.ToInt64(Math.Round(Convert.ToDouble(value, inv)));
                case TGIS_FieldType.Number:
                case TGIS_FieldType.Float:
                    if (value is string f && string.IsNullOrWhiteSpace(f)) return null;
                    return Convert.ToDouble(value, inv);
                case TGIS_FieldType.Boolean:
                    if (value is string b) return b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase) || b.Equals("T", StringComparison.OrdinalIgnoreCase);
                    return Convert.ToBoolean(value, inv);
                case TGIS_FieldType.Date:
                    if (value is string d) return DateTime.Parse(d, inv);
                    return Convert.ToDateTime(value, inv);
            }
            return value;
        }

        internal Type ClrType
        {
            get
            {
                switch (FieldType)
                {
                    case TGIS_FieldType.Number: return Decimal == 0 ? typeof(long) : typeof(double);
                    case TGIS_FieldType.Float: return typeof(double);
                    case TGIS_FieldType.Boolean: return typeof(bool);
                    case TGIS_FieldType.Date: return typeof(DateTime);
                    default: return typeof(string);
                }
            }
        }
    }
}
