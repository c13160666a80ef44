using System.Drawing;
using System.IO;

namespace VELVATEC.Roadsoft.LDC.Core.Properties
{
    /// <summary>
    /// The images of the LDC core windows; blank placeholders, as the original images are not part of the tree.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// A new blank bitmap is created on every read. The caller owns each one.
        /// </summary>
        public static Bitmap adjust => new Bitmap(16, 16);
        public static Bitmap application_cascade => new Bitmap(16, 16);
        public static Bitmap resultset_next => new Bitmap(16, 16);
        public static Bitmap resultset_previous => new Bitmap(16, 16);
        public static Icon Doc_Info_icon => BlankIcon();

        /// <summary>A fully transparent 16x16 icon, written as a 32-bit .ico image.</summary>
        private static Icon BlankIcon()
        {
            const int size = 16;
            // Each 32-bit pixel takes 4 bytes. The 1-bit mask row of 16 pixels is padded to 4
            // bytes. That gives 16*16*4 = 1024 pixel bytes and 16*4 = 64 mask bytes.
            int pixelBytes = size * size * 4, maskBytes = size * 4;
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
                writer.Write((byte)size); writer.Write((byte)size); writer.Write((byte)0); writer.Write((byte)0);
                // The image starts at offset 22: the 6-byte file header plus one 16-byte directory
                // entry.
                writer.Write((short)1); writer.Write((short)32); writer.Write(40 + pixelBytes + maskBytes); writer.Write(22);
                // The bitmap header height is doubled because it covers both the colour rows and
                // the mask rows.
                writer.Write(40); writer.Write(size); writer.Write(size * 2); writer.Write((short)1); writer.Write((short)32);
                writer.Write(0); writer.Write(pixelBytes + maskBytes); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
                // All-zero pixels have zero alpha, so every pixel is transparent.
                writer.Write(new byte[pixelBytes]);
                for (int i = 0; i < maskBytes; i++) writer.Write((byte)0xFF);
                writer.Flush();
                // The stream is rewound so that Icon reads the image from its first byte.
                stream.Position = 0;
                return new Icon(stream);
            }
        }
    }
}
