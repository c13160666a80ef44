using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DALRINOR.Common.WinForms.Rubberband
{
	/// <summary>
	/// A rubberband circle centred on the drag start whose radius follows the mouse, drawn on the control.
	/// </summary>
	public class CircleRubberband : Rubberband
	{
		public CircleRubberband(Control control, MouseButtons mouseButton) : base(control, mouseButton)
		{
		}

		/// <summary>Radius of the current circle in pixels, 0 before the mouse moved.</summary>
		private double RadiusPixels
		{
			get
			{
				if (StartPoint == EmptyPoint || EndPoint == EmptyPoint)
					return 0;
				double dx = EndPoint.X - StartPoint.X;
				double dy = EndPoint.Y - StartPoint.Y;
				return Math.Sqrt(dx * dx + dy * dy);
			}
		}

		protected override void DrawRubberband()
		{
			BoundControl?.Invalidate();
		}

		protected override void BoundControl_Paint(object sender, PaintEventArgs e)
		{
			if (!IsDragging || EndPoint == EmptyPoint)
				return;
			int radius = (int)Math.Round(RadiusPixels);
			using (var pen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
				e.Graphics.DrawEllipse(pen, StartPoint.X - radius, StartPoint.Y - radius, 2 * radius, 2 * radius);
		}

		protected override void OnFinished()
		{
			BoundControl?.Invalidate();
			base.OnFinished();
		}
	}
}
