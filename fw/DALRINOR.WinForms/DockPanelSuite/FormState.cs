using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.DockPanelSuite
{
	/// <summary>
	/// The position, size and window state of a form, kept up to date while bound to the form and
	/// stored in the program's settings (it serializes as plain XML), so the form reopens where the user left it.
	/// </summary>
	[Serializable]
	public class FormState : INotifyPropertyChanged
	{
		private Point _Location;
		private Size _Size;
		private FormWindowState _WindowState = FormWindowState.Normal;
		[NonSerialized]
		private Form _Form;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public FormState()
		{
		}

		/// <summary>
		/// Takes the current placement of <paramref name="form"/> and follows its later changes.
		/// </summary>
		public FormState(Form form)
		{
			if (form == null)
				throw new ArgumentNullException(nameof(form));
			Capture(form);
			BindTo(form);
		}

		public Point Location
		{
			get { return _Location; }
			set { if (_Location != value) { _Location = value; OnPropertyChanged(nameof(Location)); } }
		}

		public Size Size
		{
			get { return _Size; }
			set { if (_Size != value) { _Size = value; OnPropertyChanged(nameof(Size)); } }
		}

		public FormWindowState WindowState
		{
			get { return _WindowState; }
			set { if (_WindowState != value) { _WindowState = value; OnPropertyChanged(nameof(WindowState)); } }
		}

		/// <summary>
		/// Follows the placement changes of <paramref name="form"/> until it closes.
		/// </summary>
		public void BindTo(Form form)
		{
			if (form == null)
				throw new ArgumentNullException(nameof(form));
			Unbind();
			_Form = form;
			_Form.LocationChanged += Form_PlacementChanged;
			_Form.SizeChanged += Form_PlacementChanged;
			_Form.FormClosed += Form_FormClosed;
		}

		/// <summary>
		/// Moves and sizes <paramref name="form"/> (the bound form when null) to the stored placement.
		/// A placement that lies on no screen any more is ignored.
		/// </summary>
		public void Apply(Form form)
		{
			Form target = form ?? _Form;
			if (target == null || _Size.Width <= 0 || _Size.Height <= 0)
				return;
			var bounds = new Rectangle(_Location, _Size);
			bool visible = false;
			foreach (Screen screen in Screen.AllScreens)
				visible |= screen.WorkingArea.IntersectsWith(bounds);
			FormWindowState state = _WindowState;
			if (visible)
			{
				target.StartPosition = FormStartPosition.Manual;
				target.WindowState = FormWindowState.Normal;
				target.Bounds = bounds;
			}
			target.WindowState = state == FormWindowState.Minimized ? FormWindowState.Normal : state;
		}

		private void Capture(Form form)
		{
			Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			Location = bounds.Location;
			Size = bounds.Size;
			WindowState = form.WindowState;
		}

		private void Form_PlacementChanged(object sender, EventArgs e)
		{
			if (_Form.WindowState != FormWindowState.Minimized && _Form.Visible)
				Capture(_Form);
		}

		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			Unbind();
		}

		private void Unbind()
		{
			if (_Form == null)
				return;
			_Form.LocationChanged -= Form_PlacementChanged;
			_Form.SizeChanged -= Form_PlacementChanged;
			_Form.FormClosed -= Form_FormClosed;
			_Form = null;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
