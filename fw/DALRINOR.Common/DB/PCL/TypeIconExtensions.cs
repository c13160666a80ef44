using System;
using System.Drawing;
using System.Linq;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Names the string resource (in the type's Properties.Resources) that holds the file name of the model type's icon,
    /// embedded under "&lt;namespace&gt;.Resources.".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class IconAttribute : Attribute
    {
        public IconAttribute(string icon)
        {
            Icon = icon;
        }

        public string Icon { get; }
    }

    public static class TypeIconExtensions
    {
        /// <summary>
        /// The icon embedded in the model type's assembly as "&lt;TypeName&gt;.ico" (any resource folder), or null when
        /// there is none.
        /// </summary>
        public static Icon GetIcon(this Type type)
        {
            var assembly = type.Assembly;
            var name = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => n.EndsWith("." + type.Name + ".ico", StringComparison.OrdinalIgnoreCase) || n.Equals(type.Name + ".ico", StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return null;
            using (var stream = assembly.GetManifestResourceStream(name))
                return stream == null ? null : new Icon(stream);
        }
    }
}
