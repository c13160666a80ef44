using System.Drawing;

namespace VELVATEC.PavementMark.Shared.Properties
{
    /// <summary>
    /// Button images of the linear marking screens: blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each access creates a new bitmap, so every read returns a different instance and the
        /// caller owns it.
        /// </summary>
        internal static Bitmap accept => new Bitmap(16, 16);
        internal static Bitmap add => new Bitmap(16, 16);
        internal static Bitmap Application_edit => new Bitmap(16, 16);
        internal static Bitmap arrow_refresh => new Bitmap(16, 16);
        internal static Bitmap cancel => new Bitmap(16, 16);
        internal static Bitmap delete => new Bitmap(16, 16);
        internal static Bitmap printer => new Bitmap(16, 16);
        internal static Bitmap revert => new Bitmap(16, 16);
        /// <summary>
        /// 32 by 32, unlike the 16-pixel images above.
        /// </summary>
        internal static Bitmap trash => new Bitmap(32, 32);
    }
}
