using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DALRINOR.Common.WinForms.Rubberband
{
	/// <summary>
	/// A rubberband rectangle spanned by the drag, drawn on the control; <see cref="LastRectangle"/> holds
	/// the rectangle of the last finished drag (empty size for a plain click).
	/// </summary>
	public class RectangleRubberband : Rubberband
	{
		public RectangleRubberband(Control control, MouseButtons mouseButton) : base(control, mouseButton)
		{
		}

		public Rectangle LastRectangle { get; private set; }

		private Rectangle CurrentRectangle
		{
			get
			{
				Point end = EndPoint == EmptyPoint ? StartPoint : EndPoint;
				return Rectangle.FromLTRB(Math.Min(StartPoint.X, end.X), Math.Min(StartPoint.Y, end.Y),
					Math.Max(StartPoint.X, end.X), Math.Max(StartPoint.Y, end.Y));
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
			using (var pen = new Pen(Color.Black) { DashStyle = DashStyle.Dash })
				e.Graphics.DrawRectangle(pen, CurrentRectangle);
		}

		protected override void OnFinished()
		{
			LastRectangle = CurrentRectangle;
			BoundControl?.Invalidate();
			base.OnFinished();
		}
	}
}
