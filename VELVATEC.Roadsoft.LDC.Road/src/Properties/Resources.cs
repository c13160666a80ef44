using System.Drawing;

namespace VELVATEC.Roadsoft.LDC.Road.Properties
{
    /// <summary>
    /// The images of the road and URCI windows; blank placeholders, as the original images are not part of the tree.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap RightScroll => new Bitmap(16, 16);
        internal static Bitmap LeftScroll => new Bitmap(16, 16);
        internal static Bitmap UpScroll => new Bitmap(16, 16);
        internal static Bitmap DownScroll => new Bitmap(16, 16);
        internal static Bitmap adjust => new Bitmap(16, 16);
        internal static Bitmap checkmark => new Bitmap(16, 16);
        internal static Icon ratings_icon => BlankIcon();
        internal static Icon bullet_red_icon => BlankIcon();
        internal static Icon bullet_yellow_icon => BlankIcon();

        private static Icon BlankIcon() => Icon.FromHandle(new Bitmap(16, 16).GetHicon());
    }
}
