using System;
using System.Reflection;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// The exe's own helpers: its release identity, and the export and backup of the open database.
    /// </summary>
    internal static partial class LDCUtils
    {
        internal static Version ReleaseVersion => typeof(LDCUtils).Assembly.GetName().Version;

        internal static string ReleaseVersionString => ReleaseVersion.ToString(3);

        internal static string CopyrightInfo
        {
            get
            {
                var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(typeof(LDCUtils).Assembly, typeof(AssemblyCopyrightAttribute));
                return copyright == null ? string.Empty : copyright.Copyright;
            }
        }
    }
}
