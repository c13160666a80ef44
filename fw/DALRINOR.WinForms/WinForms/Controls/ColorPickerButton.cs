using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// A button showing a colour swatch; clicking it opens a colour dialog. <see cref="SelectedColor"/> can be
	/// data bound (it raises SelectedColorChanged).
	/// </summary>
	public class ColorPickerButton : Button
	{
		private Color _SelectedColor = Color.Black;

		public event EventHandler SelectedColorChanged;

		public Color SelectedColor
		{
			get { return _SelectedColor; }
			set
			{
				// Setting the current colour again raises no event, so a data binding that writes
				// the value back does not loop.
				if (_SelectedColor == value)
					return;
				_SelectedColor = value;
				Invalidate();
				SelectedColorChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (var dialog = new ColorDialog { Color = _SelectedColor, FullOpen = true })
			{
				// Cancelling the dialog leaves the colour and the event untouched.
				if (dialog.ShowDialog(this) == DialogResult.OK)
					SelectedColor = dialog.Color;
			}
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			// The swatch is inset by 5 px on each side. On a control 10 px or smaller it would
			// have no area, so nothing is drawn.
			Rectangle swatch = Rectangle.Inflate(ClientRectangle, -5, -5);
			if (swatch.Width <= 0 || swatch.Height <= 0)
				return;
			using (var brush = new SolidBrush(_SelectedColor))
				pevent.Graphics.FillRectangle(brush, swatch);
			pevent.Graphics.DrawRectangle(SystemPens.ControlDarkDark, swatch);
		}
	}
}
