using System.Drawing;
using System.IO;

namespace VELVATEC.Roadsoft.LDC.Properties
{
    /// <summary>
    /// The images and icons of the LDC windows; blank placeholders, as the original images are not part of the tree.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap LDC_Splash => new Bitmap(32, 32);
        internal static Bitmap browse_folder => new Bitmap(16, 16);
        internal static Bitmap ExportFromDatabase_16x16 => new Bitmap(16, 16);
        internal static Bitmap cursor_arrow => new Bitmap(16, 16);
        internal static Bitmap needle => new Bitmap(16, 16);
        internal static Bitmap settings => new Bitmap(16, 16);
        internal static Bitmap arrow_undo => new Bitmap(16, 16);
        internal static Bitmap database_go => new Bitmap(16, 16);
        internal static Icon LDCIcon => BlankIcon();
        internal static Icon ExportFromDatabase_32x32 => BlankIcon();
        internal static Icon find_icon => BlankIcon();
        internal static Icon flag_orange_icon => BlankIcon();
        internal static Icon book_open_icon => BlankIcon();

        /// <summary>A fully transparent 16x16 icon, written as a 32-bit .ico image.</summary>
        private static Icon BlankIcon()
        {
            // For a 16x16 image at 32 bits: 16*16*4 = 1024 colour bytes, plus an AND mask of 16
            // one-bit rows, each padded to 4 bytes: 16*4 = 64.
            const int size = 16;
            int pixelBytes = size * size * 4, maskBytes = size * 4;
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // ICO header: reserved 0, type 1 (icon), one image.
                writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
                writer.Write((byte)size); writer.Write((byte)size); writer.Write((byte)0); writer.Write((byte)0);
                // Image data starts at offset 22, which is the 6-byte header plus one 16-byte
                // directory entry.
                writer.Write((short)1); writer.Write((short)32); writer.Write(40 + pixelBytes + maskBytes); writer.Write(22);
                // The height is doubled because the bitmap holds the colour rows followed by the
                // mask rows.
                writer.Write(40); writer.Write(size); writer.Write(size * 2); writer.Write((short)1); writer.Write((short)32);
                writer.Write(0); writer.Write(pixelBytes + maskBytes); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
                writer.Write(new byte[pixelBytes]);
                // A set mask bit marks a pixel transparent, and the colour bytes are all zero,
                // alpha included.
                for (int i = 0; i < maskBytes; i++) writer.Write((byte)0xFF);
                writer.Flush();
                // Rewind first, or the Icon reads from the end of the stream.
                stream.Position = 0;
                return new Icon(stream);
            }
        }
    }
}
