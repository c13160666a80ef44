using System;
using System.Drawing;
using DALRINOR.Common.WinForms.Extensions;

namespace DALRINOR.WinForms.Controls.ResponsiveControl
{
	/// <summary>
	/// A button whose image follows the button's size: it is drawn at its own size while it fits and shrunk
	/// to the available height otherwise, so image and text stay readable at any DPI and layout.
	/// </summary>
	public class Button : System.Windows.Forms.Button
	{
		private Image _OriginalImage;
		private bool _Updating;

		public new Image Image
		{
			get { return _OriginalImage; }
			set
			{
				_OriginalImage = value;
				FitImage();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			FitImage();
		}

		private void FitImage()
		{
			if (_Updating)
				return;
			_Updating = true;
			try
			{
				Image current = base.Image;
				int available = ClientSize.Height - Padding.Vertical - 6;
				if (_OriginalImage == null || available <= 0 || _OriginalImage.Height <= available)
				{
					base.Image = _OriginalImage;
				}
				else
				{
					int width = Math.Max(1, _OriginalImage.Width * available / _OriginalImage.Height);
					base.Image = ImageScaling.Resize(_OriginalImage, width, available);
				}
				if (current != null && current != _OriginalImage && current != base.Image)
					current.Dispose();
			}
			finally
			{
				_Updating = false;
			}
		}
	}
}
