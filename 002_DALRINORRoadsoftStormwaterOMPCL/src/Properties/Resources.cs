using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Properties
{
    /// <summary>
    /// The module's resources. No images are shipped, so every image asked for is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _ResourceManager;

        internal static ResourceManager ResourceManager => _ResourceManager ?? (_ResourceManager = new PlaceholderImageResourceManager());

        private sealed class PlaceholderImageResourceManager : ResourceManager
        {
            public override object GetObject(string name, CultureInfo culture)
            {
                return new Bitmap(16, 16);
            }
        }
    }
}
