using System.Drawing;

namespace DALRINOR.LDC.Sidewalk.Properties
{
    /// <summary>
    /// The module's button images (blank placeholders).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each read makes a new blank 16×16 bitmap, so the caller owns every one it gets.
        /// </summary>
        internal static Bitmap cursor_v_split => new Bitmap(16, 16);
        internal static Bitmap adjust => new Bitmap(16, 16);
        internal static Bitmap resultset_next => new Bitmap(16, 16);
        internal static Bitmap resultset_previous => new Bitmap(16, 16);
    }
}
