/*
 * Lets the user drag a rectangle on a TatukGIS viewer with the left mouse button and reports when
 * the drag ends. The constructor hooks the viewer's mouse and Disposed events. Mouse-down records
 * the anchor corner. While the left button is held, each mouse-move draws a dash-dot frame on the
 * viewer's canvas from the anchor to the pointer. Mouse-up raises Finished, so a caller can then
 * read MapRectangle. The mouse handlers act only when the instance is enabled and not disposed,
 * the viewer is not empty and the viewer is in Select mode; disposing unhooks the handlers and
 * drops the viewer reference.
 */
using System;
using System.Drawing;
using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
	public class MapRectangleRubberband : IDisposable
	{

		#region private fields
		private TGIS_ViewerWnd		_Viewer;
		/// <summary>
		/// _Pt1 is the corner fixed at mouse-down and _Pt2 the corner that follows the pointer,
		/// both in the viewer's client pixels as the mouse events report them.
		/// </summary>
		private Point				_Pt1;
		private Point				_Pt2;
		private Point				_OldPos;
		/// <summary>
		/// Used only as a zero/nonzero flag: zero right after mouse-down means no frame has been
		/// drawn yet for the next move to redraw.
		/// </summary>
		private int					_OldRadius;
		private Color				_OldColor;
		private bool				_Enabled;
		[NonSerialized]
		private bool				_Disposed;
		[NonSerialized]
		private bool				_IsDisposing;
		/// <summary>
		/// Starts null and is created by the first Dispose call.
		/// </summary>
		[NonSerialized]
		private object				_DisposeLock;
		#endregion

		#region public methods
		#region public properties
		/// <summary>
		/// Starts false from the constructor; while false, every mouse handler returns at once.
		/// </summary>
		public bool Enabled
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _Enabled;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				_Enabled = value;
			}
		}

		/// <summary>
		/// rectangle frame of map (not screen) coordinates:
		/// (0,0) is left-top
		/// </summary>
		public Rectangle MapRectangle
		{
			get
			{
				// Orders the two corners so Width and Height are never negative: _Pt1=(50,20) and
				// _Pt2=(10,40) give X=10, Y=20, Width=40, Height=20.
				Rectangle rc = new Rectangle();
				if (_Pt1.X < _Pt2.X)
				{
					rc.X = _Pt1.X;
					rc.Width = _Pt2.X - _Pt1.X;
				}
				else
				{
					rc.X = _Pt2.X;
					rc.Width = _Pt1.X - _Pt2.X;
				}
				if (_Pt1.Y < _Pt2.Y)
				{
					rc.Y = _Pt1.Y;
					rc.Height = _Pt2.Y - _Pt1.Y;
				}
				else
				{
					rc.Y = _Pt2.Y;
					rc.Height = _Pt1.Y - _Pt2.Y;
				}
				return rc;
			}
		}
		#endregion

		#region public events
		public event EventHandler Finished;
		protected virtual void OnFinished()
		{
			EventHandler ehandler = Finished;
			if (ehandler != null)
			{
				ehandler(this, EventArgs.Empty);
			}
		}
		#endregion
		#endregion

		#region constructors
		public MapRectangleRubberband(TGIS_ViewerWnd viewerControl)
		{
			_Viewer = viewerControl;
			_Viewer.MouseDown += new System.Windows.Forms.MouseEventHandler(_Viewer_MouseDown);
			_Viewer.MouseMove += new System.Windows.Forms.MouseEventHandler(_Viewer_MouseMove);
			_Viewer.MouseUp += new System.Windows.Forms.MouseEventHandler(_Viewer_MouseUp);
			// Hooking Disposed lets this instance unhook itself when the viewer goes away.
			_Viewer.Disposed += new EventHandler(_Viewer_Disposed);

			_Enabled = false;
		}
		#endregion

		#region private methods event handling
		private void _Viewer_Disposed(object sender, EventArgs e)
		{
			Dispose();
		}

		private void _Viewer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (object.Equals(_Disposed, true)) return;
			if (_Viewer == null) return;
			if (_Viewer.IsEmpty) return;
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			
			if (_Viewer.Mode != TatukGIS.NDK.TGIS_ViewerMode.Select) return;

			if (!_Enabled) return;

			OnFinished();
		}

		private void _Viewer_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (object.Equals(_Disposed, true)) return;
			if (_Viewer == null) return;
			if (_Viewer.IsEmpty) return;
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			
			if (_Viewer.Mode != TatukGIS.NDK.TGIS_ViewerMode.Select) return;

			if (!_Enabled) return;

			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

			_Viewer.Canvas.Pen.Width = 2;
			// The previous frame is redrawn with the pen color it was first drawn in, before a new
			// color is picked.
			_Viewer.Canvas.Pen.Color = _OldColor;
			_Viewer.Canvas.Pen.Style = TatukGIS.NDK.TGIS_PenStyle.DashDot;

			Graphics graphics = _Viewer.CreateGraphics();
			// The canvas is bound to a Graphics for the client area and released in finally,
			// whether or not drawing throws.
			bool result = _Viewer.Canvas.AssignCanvas(graphics, _Viewer.ClientRectangle);
			try
			{
				if (_OldRadius != 0)
				{
					_Viewer.Canvas.DrawRectangleFrame(
						_Pt1.X,
						_Pt1.Y,
						_Pt2.X,
						_Pt2.Y
						);
				}

				// Distance from the mouse-down point, rounded: a press at (10,10) and a move to
				// (13,14) give 5.
				_OldRadius = System.Convert.ToInt32(Math.Round(Math.Sqrt((Math.Pow(_OldPos.X - e.X, 2) + Math.Pow(_OldPos.Y - e.Y, 2))), 0));

				Random a = new Random();
				_OldColor = ColorTranslator.FromWin32(a.Next(0xFFFFFF));
				_Viewer.Canvas.Pen.Color = _OldColor;

				_Pt2 = new Point(e.X, e.Y);
				_Viewer.Canvas.DrawRectangleFrame(
					_Pt1.X,
					_Pt1.Y,
					_Pt2.X,
					_Pt2.Y
					);
			}
			finally
			{
				_Viewer.Canvas.ReleaseCanvas(result);
				graphics.Dispose();
			}
		}

		private void _Viewer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (object.Equals(_Disposed, true)) return;
			if (_Viewer == null) return;
			if (_Viewer.IsEmpty) return;
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			
			if (_Viewer.Mode != TatukGIS.NDK.TGIS_ViewerMode.Select) return;

			if (!_Enabled) return;

			_Pt1 = new Point(e.X, e.Y);
			_Pt2 = new Point(e.X, e.Y);
			_OldPos = new Point(e.X, e.Y);
			_OldRadius = 0;

			// Requests a full repaint, so frames drawn directly during an earlier drag are painted
			// over.
			_Viewer.Invalidate();
		}
		#endregion


		#region IDispose
		#region public events
		[field: NonSerialized]
		public event EventHandler Disposed;
		[field: NonSerialized]
		public event EventHandler Disposing;
		#endregion

		#region public properties
		[System.ComponentModel.Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsDisposing
		{
			get { return _IsDisposing; }
		}
		#endregion

		#region public methods
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (object.Equals(_Disposed, true)) return;

				#region SyncLock _DisposeLock
				// Creates the lock object only if none exists, so concurrent callers share one
				// lock.
				System.Threading.Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
				lock (_DisposeLock)
				{
					_IsDisposing = true;

					// Disposing is raised while the viewer is still attached, and IsDisposing
					// reads true during it.
					OnDisposing();

					if (_Viewer != null)
					{
						try
						{
							// A new delegate for the same method and target equals the subscribed
							// one, so this removes it; any exception is ignored.
							_Viewer.Disposed -= new EventHandler(_Viewer_Disposed);
						}
						catch { }
						try
						{
							_Viewer.MouseDown -= new System.Windows.Forms.MouseEventHandler(_Viewer_MouseDown);
						}
						catch { }
						try
						{
							_Viewer.MouseMove -= new System.Windows.Forms.MouseEventHandler(_Viewer_MouseMove);
						}
						catch { }
						try
						{
							_Viewer.MouseUp -= new System.Windows.Forms.MouseEventHandler(_Viewer_MouseUp);
						}
						catch { }
					}

					_Viewer = null;
					_Disposed = true;

					_IsDisposing = false;

					// Raised last, after IsDisposed turns true and the viewer reference is
					// cleared.
					OnDisposed();
				}// lock
				#endregion
			}// if
		}

		protected virtual void OnDisposed()
		{
			EventHandler ehandler = Disposed;
			if (ehandler != null)
			{
				ehandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnDisposing()
		{
			EventHandler ehandler = Disposing;
			if (ehandler != null)
			{
				ehandler(this, EventArgs.Empty);
			}
		}
		#endregion
		#endregion
	}
}
