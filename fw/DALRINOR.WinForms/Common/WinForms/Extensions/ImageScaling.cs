using System.Drawing;
using System.Drawing.Drawing2D;

namespace DALRINOR.Common.WinForms.Extensions
{
	/// <summary>Resizes control images with high-quality interpolation.</summary>
	internal static class ImageScaling
	{
		internal static Bitmap Resize(Image image, int width, int height)
		{
			// The caller owns the returned bitmap and must dispose it. The source image is left
			// untouched.
			var scaled = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(scaled))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				// Stretches to exactly width by height, so the aspect ratio is not kept.
				graphics.DrawImage(image, 0, 0, width, height);
			}
			return scaled;
		}
	}
}
