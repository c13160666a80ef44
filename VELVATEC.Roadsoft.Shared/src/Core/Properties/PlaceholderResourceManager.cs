using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace VELVATEC.Roadsoft.Shared.Properties
{
    /// <summary>
    /// Answers the lookups of a strongly typed resource class whose images are not part of the tree: every image is a
    /// blank 16x16 placeholder of the type the class's property declares (bitmap or icon).
    /// </summary>
    internal sealed class PlaceholderResourceManager : ResourceManager
    {
        private readonly Type _ResourceClass;

        public PlaceholderResourceManager(Type resourceClass)
        {
            _ResourceClass = resourceClass;
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            var property = _ResourceClass.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return property?.PropertyType == typeof(Icon) ? BlankIcon() : new Bitmap(16, 16);
        }

        internal static Icon BlankIcon()
        {
            using (var bitmap = new Bitmap(16, 16))
                return Icon.FromHandle(bitmap.GetHicon());
        }
    }

    public partial class Resources
    {
        public static Bitmap find_big => new Bitmap(32, 32);
        public static Icon Map_annotation_ico => PlaceholderResourceManager.BlankIcon();
        public static Icon Doc_Info => PlaceholderResourceManager.BlankIcon();
        public static Icon defaults_icon => PlaceholderResourceManager.BlankIcon();
        public static Icon field_visibility_icon => PlaceholderResourceManager.BlankIcon();
    }
}
