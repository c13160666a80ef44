using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;

namespace DALRINOR.Roadsoft.Custom.OM.PCL.Properties
{
    /// <summary>
    /// The module's resources. No images are shipped, so each image is a blank placeholder of its size.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _ResourceManager;

        /// <summary>
        /// Made on first read and kept for later reads.
        /// </summary>
        internal static ResourceManager ResourceManager => _ResourceManager ?? (_ResourceManager = new PlaceholderImageResourceManager());

        /// <summary>
        /// Each read makes a new bitmap.
        /// </summary>
        internal static Bitmap DefaultIcon => new Bitmap(16, 16);

        internal static Bitmap edit => new Bitmap(16, 16);

        internal static byte[] add16 => BlankPng(16);

        internal static byte[] add32 => BlankPng(32);

        private static byte[] BlankPng(int size)
        {
            using (var bitmap = new Bitmap(size, size))
            using (var stream = new MemoryStream())
            {
                // A new Bitmap starts with all pixels zero, so the PNG is a fully transparent
                // square of the given size.
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private sealed class PlaceholderImageResourceManager : ResourceManager
        {
            /// <summary>
            /// Forwards to the culture overload, so both overloads give the same result.
            /// </summary>
            public override object GetObject(string name) => GetObject(name, null);

            /// <summary>
            /// Every name and culture gets a blank 16×16 PNG as a byte array, never null, even for
            /// names that are not images.
            /// </summary>
            public override object GetObject(string name, CultureInfo culture)
            {
                return BlankPng(16);
            }
        }
    }
}
