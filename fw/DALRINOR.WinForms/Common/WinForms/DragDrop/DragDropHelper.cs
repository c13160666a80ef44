using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.Common.WinForms.DragDrop
{
	/// <summary>
	/// Lets the owner of a drag source fill in what is dragged: <see cref="Data"/> and the allowed
	/// <see cref="DragDropEffects"/>. The same arguments travel from the mouse-down request to the drag-start request.
	/// </summary>
	public class DragDropDataRequestEventArgs : EventArgs
	{
		public DragDropDataRequestEventArgs(Point location)
		{
			Location = location;
			DragDropEffects = DragDropEffects.Copy | DragDropEffects.Move;
		}

		/// <summary>Where the mouse button went down, in client coordinates of the source control.</summary>
		public Point Location { get; }

		public int X => Location.X;

		public int Y => Location.Y;

		/// <summary>The object to drag; nothing is dragged while it is null.</summary>
		public object Data { get; set; }

		public DragDropEffects DragDropEffects { get; set; }
	}

	public delegate void DragDropDataRequestEventHandler(DragDropDataRequestEventArgs e);

	/// <summary>
	/// Starts a drag-and-drop operation from a control once the mouse moves past the system drag size with
	/// the chosen button held down. <see cref="MouseDownDataRequest"/> is raised when the button goes down,
	/// <see cref="DragStartDataRequest"/> when the drag begins; the data they supply is then dragged.
	/// </summary>
	public class DragDropHelper
	{
		private readonly MouseButtons _MouseButton;
		private readonly Control _Control;
		private DragDropDataRequestEventArgs _Request;
		private Rectangle _DragBox = Rectangle.Empty;

		public event DragDropDataRequestEventHandler MouseDownDataRequest;
		public event DragDropDataRequestEventHandler DragStartDataRequest;

		public DragDropHelper(Control control, MouseButtons mouseButton, bool enabled)
		{
			_Control = control ?? throw new ArgumentNullException(nameof(control));
			_MouseButton = mouseButton;
			Enabled = enabled;
			_Control.MouseDown += Control_MouseDown;
			_Control.MouseMove += Control_MouseMove;
			_Control.MouseUp += Control_MouseUp;
		}

		public bool Enabled { get; set; }

		private void Control_MouseDown(object sender, MouseEventArgs e)
		{
			_Request = null;
			if (!Enabled || e.Button != _MouseButton)
				return;
			_Request = new DragDropDataRequestEventArgs(e.Location);
			MouseDownDataRequest?.Invoke(_Request);
			Size dragSize = SystemInformation.DragSize;
			_DragBox = new Rectangle(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);
		}

		private void Control_MouseMove(object sender, MouseEventArgs e)
		{
			if (_Request == null || (e.Button & _MouseButton) == 0 || _DragBox.Contains(e.Location))
				return;
			DragDropDataRequestEventArgs request = _Request;
			_Request = null;
			if (!Enabled)
				return;
			DragStartDataRequest?.Invoke(request);
			if (request.Data != null && request.DragDropEffects != DragDropEffects.None)
				_Control.DoDragDrop(request.Data, request.DragDropEffects);
		}

		private void Control_MouseUp(object sender, MouseEventArgs e)
		{
			_Request = null;
		}
	}
}
