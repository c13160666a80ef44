using System.Drawing;
using System.IO;

namespace VELVATEC.Tatuk.Properties
{
	/// <summary>The library's images: blank placeholders of the size the controls expect.</summary>
	internal static class Resources
	{
		/// <summary>
		/// Each access builds a new 16x16 bitmap that the caller owns and must dispose. Names that
		/// mention 24 or Big still return 16x16.
		/// </summary>
		internal static Bitmap _24_zoom_actual { get { return new Bitmap(16, 16); } }
		internal static Bitmap _24_zoom_fill { get { return new Bitmap(16, 16); } }
		internal static Bitmap accept { get { return new Bitmap(16, 16); } }
		internal static Bitmap add { get { return new Bitmap(16, 16); } }
		internal static Bitmap arrow_down { get { return new Bitmap(16, 16); } }
		internal static Bitmap arrow_up { get { return new Bitmap(16, 16); } }
		internal static Bitmap cancel { get { return new Bitmap(16, 16); } }
		internal static Bitmap clear { get { return new Bitmap(16, 16); } }
		internal static Bitmap color_swatch { get { return new Bitmap(16, 16); } }
		internal static Bitmap DeleteHS { get { return new Bitmap(16, 16); } }
		internal static Bitmap folder_page { get { return new Bitmap(16, 16); } }
		internal static Bitmap font { get { return new Bitmap(16, 16); } }
		internal static Bitmap go_arrow_round_16 { get { return new Bitmap(16, 16); } }
		internal static Bitmap legend { get { return new Bitmap(16, 16); } }
		internal static Bitmap lightning_add { get { return new Bitmap(16, 16); } }
		internal static Bitmap LineColorHS { get { return new Bitmap(16, 16); } }
		internal static Bitmap List_NumberedRTLHS { get { return new Bitmap(16, 16); } }
		internal static Bitmap map_delete { get { return new Bitmap(16, 16); } }
		internal static Bitmap map_edit { get { return new Bitmap(16, 16); } }
		internal static Bitmap multiple { get { return new Bitmap(16, 16); } }
		internal static Bitmap note { get { return new Bitmap(16, 16); } }
		internal static Bitmap page_save { get { return new Bitmap(16, 16); } }
		internal static Bitmap page_white_gear { get { return new Bitmap(16, 16); } }
		internal static Bitmap pan { get { return new Bitmap(16, 16); } }
		internal static Bitmap printer { get { return new Bitmap(16, 16); } }
		internal static Bitmap tool_select_bare { get { return new Bitmap(16, 16); } }
		internal static Bitmap widget_down { get { return new Bitmap(16, 16); } }
		internal static Bitmap widget_up { get { return new Bitmap(16, 16); } }
		internal static Bitmap zoom_extend { get { return new Bitmap(16, 16); } }
		internal static Bitmap zoom_fit { get { return new Bitmap(16, 16); } }
		internal static Bitmap Zoom_to_Full_Extent_Big { get { return new Bitmap(16, 16); } }

		/// <summary>
		/// Each access builds a new icon through BlankIcon, so callers own and dispose what they
		/// get.
		/// </summary>
		internal static Icon find_icon { get { return BlankIcon(); } }
		internal static Icon information_icon { get { return BlankIcon(); } }
		internal static Icon legend_icon { get { return BlankIcon(); } }
		internal static Icon printer_icon { get { return BlankIcon(); } }
		internal static Icon properties_icon { get { return BlankIcon(); } }

		/// <summary>A fully transparent 16x16 icon, written as a 32-bit .ico image.</summary>
		static Icon BlankIcon()
		{
			const int size = 16;
			// At 32 bits per pixel the colour data is 16*16*4 = 1024 bytes. The 1-bit AND mask
			// pads each 16-pixel row to 4 bytes, so it takes 16*4 = 64 bytes.
			int pixelBytes = size * size * 4, maskBytes = size * 4;
			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				// ICO file header: reserved 0, type 1 (icon), one image.
				writer.Write((short)0); writer.Write((short)1); writer.Write((short)1);
				// Directory entry: width, height, no palette, reserved byte.
				writer.Write((byte)size); writer.Write((byte)size); writer.Write((byte)0); writer.Write((byte)0);
				// One plane at 32 bpp. The image is 40 + 1024 + 64 = 1128 bytes and starts at
				// offset 22, after the 6-byte header and the 16-byte entry.
				writer.Write((short)1); writer.Write((short)32); writer.Write(40 + pixelBytes + maskBytes); writer.Write(22);
				// BITMAPINFOHEADER. The height is doubled to 32 because an icon bitmap counts the
				// colour rows and the mask rows together.
				writer.Write(40); writer.Write(size); writer.Write(size * 2); writer.Write((short)1); writer.Write((short)32);
				writer.Write(0); writer.Write(pixelBytes + maskBytes); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
				// All-zero pixels have alpha 0, so every pixel is transparent.
				writer.Write(new byte[pixelBytes]);
				// Setting every mask bit also marks every pixel transparent.
				for (int i = 0; i < maskBytes; i++) writer.Write((byte)0xFF);
				writer.Flush();
				// Rewind, or Icon would read from the end of the stream.
				stream.Position = 0;
				return new Icon(stream);
			}
		}
	}
}
