using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.Common.WinForms.Rubberband
{
	/// <summary>
	/// Tracks a mouse drag on a control: the drag starts when the chosen button goes down while the
	/// rubberband is enabled, every move updates EndPoint and redraws, and releasing the button finishes it.
	/// </summary>
	public abstract class Rubberband : IDisposable
	{
		/// <summary>Marks a point that has not been set by the mouse.</summary>
		public static readonly Point EmptyPoint = new Point(int.MinValue, int.MinValue);

		private readonly MouseButtons _MouseButton;
		private Control _BoundControl;
		private bool _Enabled;
		private bool _Dragging;

		public event EventHandler Finished;

		protected Rubberband(Control control, MouseButtons mouseButton)
		{
			_BoundControl = control ?? throw new ArgumentNullException(nameof(control));
			_MouseButton = mouseButton;
			StartPoint = EmptyPoint;
			EndPoint = EmptyPoint;
			_BoundControl.MouseDown += BoundControl_MouseDown;
			_BoundControl.MouseMove += BoundControl_MouseMove;
			_BoundControl.MouseUp += BoundControl_MouseUp;
			_BoundControl.Paint += BoundControl_Paint;
		}

		protected Control BoundControl => _BoundControl;

		/// <summary>Where the current (or last) drag started, in client coordinates of the control.</summary>
		public Point StartPoint { get; protected set; }

		/// <summary>Where the mouse is (or was released), or <see cref="EmptyPoint"/> before it moved.</summary>
		public Point EndPoint { get; set; }

		/// <summary>Whether mouse drags on the control are tracked. Disabling abandons a drag in progress.</summary>
		public bool Enabled
		{
			get { return _Enabled; }
			set
			{
				if (_Enabled == value)
					return;
				_Enabled = value;
				if (!value && _Dragging)
				{
					_Dragging = false;
					_BoundControl.Invalidate();
				}
			}
		}

		protected bool IsDragging => _Dragging;

		protected abstract void DrawRubberband();

		/// <summary>Paints the rubberband on the control; nothing by default.</summary>
		protected virtual void BoundControl_Paint(object sender, PaintEventArgs e)
		{
		}

		protected virtual void OnFinished()
		{
			Finished?.Invoke(this, EventArgs.Empty);
		}

		private void BoundControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (!_Enabled || e.Button != _MouseButton)
				return;
			StartPoint = e.Location;
			EndPoint = EmptyPoint;
			_Dragging = true;
		}

		private void BoundControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!_Dragging)
				return;
			EndPoint = e.Location;
			DrawRubberband();
		}

		private void BoundControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (!_Dragging || e.Button != _MouseButton)
				return;
			_Dragging = false;
			OnFinished();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing || _BoundControl == null)
				return;
			_BoundControl.MouseDown -= BoundControl_MouseDown;
			_BoundControl.MouseMove -= BoundControl_MouseMove;
			_BoundControl.MouseUp -= BoundControl_MouseUp;
			_BoundControl.Paint -= BoundControl_Paint;
			_BoundControl = null;
		}
	}
}
