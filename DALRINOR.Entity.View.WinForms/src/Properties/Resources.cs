using System.Drawing;

namespace DALRINOR.Entity.View.WinForms.Properties
{
    /// <summary>
    /// The images of the editor windows' buttons; blank placeholders, as the original images are not part of the tree.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap add => new Bitmap(16, 16);
        internal static Bitmap cancel => new Bitmap(16, 16);
        internal static Bitmap disk => new Bitmap(16, 16);
        internal static Bitmap Edit_UndoHS => new Bitmap(16, 16);
    }
}
