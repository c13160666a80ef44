using System.Drawing;

namespace VELVATEC.Roadsoft.LDC.Culvert.Properties
{
    /// <summary>
    /// The images of the culvert windows; blank placeholders, as the original images are not part of the tree.
    /// </summary>
    internal static class Resources
    {
        internal static Icon Culvert_Icon => BlankIcon();
        internal static Icon inspection_icon => BlankIcon();
        internal static Bitmap Doc_Edit => new Bitmap(16, 16);

        private static Icon BlankIcon() => Icon.FromHandle(new Bitmap(16, 16).GetHicon());
    }
}
