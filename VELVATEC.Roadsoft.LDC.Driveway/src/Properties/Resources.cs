using System.Drawing;

namespace VELVATEC.Roadsoft.LDC.Driveway.Properties
{
    /// <summary>
    /// The images of the driveway windows; blank placeholders, as the original images are not part of the tree.
    /// </summary>
    internal static class Resources
    {
        internal static Icon DrivewayIcon16 => Icon.FromHandle(new Bitmap(16, 16).GetHicon());
    }
}
