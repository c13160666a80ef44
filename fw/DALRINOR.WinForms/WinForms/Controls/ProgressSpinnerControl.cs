using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// A busy indicator: a ring of circles whose highlight turns while the control is visible, with
	/// <see cref="Control.Text"/> written beside it.
	/// </summary>
	public class ProgressSpinnerControl : Control
	{
		private const int CircleCount = 8;

		private readonly Timer _Timer;
		private int _Step;
		private short _AnimationSpeed = 100;
		private Color _CirclesColor = Color.SteelBlue;

		/// <summary>
		/// The container lets a designer dispose the control with its form. It may be null.
		/// </summary>
		public ProgressSpinnerControl(IContainer container)
		{
			container?.Add(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			_Timer = new Timer { Interval = _AnimationSpeed };
			_Timer.Tick += (sender, e) =>
			{
				// The step cycles 0..7, one circle per tick.
				_Step = (_Step + 1) % CircleCount;
				Invalidate();
			};
		}

		/// <summary>Milliseconds between two steps of the animation.</summary>
		[DefaultValue((short)100)]
		public short AnimationSpeed
		{
			get { return _AnimationSpeed; }
			set
			{
				// The value is clamped to at least 10 ms, so zero or a negative value cannot reach
				// Timer.Interval, which rejects values below 1.
				_AnimationSpeed = Math.Max((short)10, value);
				_Timer.Interval = _AnimationSpeed;
			}
		}

		public Color CirclesColor
		{
			get { return _CirclesColor; }
			set
			{
				_CirclesColor = value;
				Invalidate();
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The animation timer runs only while the control is visible.
			_Timer.Enabled = Visible;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			// Example: a height of 24 gives a diameter of 20, a radius of 10 and circles of 4 px.
			// Very small heights still get a ring 8 px wide.
			int diameter = Math.Max(8, ClientSize.Height - 4);
			float radius = diameter / 2f;
			float circle = Math.Max(2f, diameter / 5f);
			var center = new PointF(2 + radius, ClientSize.Height / 2f);
			for (int i = 0; i < CircleCount; i++)
			{
				double angle = 2 * Math.PI * i / CircleCount;
				// Age is 0 for the circle at the current step. Alpha falls by 25 (200 / 8) per
				// step of age, from 255 down to 80 for age 7.
				int age = (_Step - i + CircleCount) % CircleCount;
				int alpha = 255 - age * (200 / CircleCount);
				using (var brush = new SolidBrush(Color.FromArgb(alpha, _CirclesColor)))
				{
					// Circle centres lie at radius minus half a circle, so the circles stay inside
					// the diameter.
					float x = center.X + (float)((radius - circle / 2) * Math.Cos(angle)) - circle / 2;
					float y = center.Y + (float)((radius - circle / 2) * Math.Sin(angle)) - circle / 2;
					e.Graphics.FillEllipse(brush, x, y, circle, circle);
				}
			}
			if (!string.IsNullOrEmpty(Text))
			{
				// The text starts 8 px right of the ring. Its width is clamped at 0 for narrow
				// controls.
				var textBounds = new Rectangle(diameter + 8, 0, Math.Max(0, ClientSize.Width - diameter - 8), ClientSize.Height);
				TextRenderer.DrawText(e.Graphics, Text, Font, textBounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_Timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
