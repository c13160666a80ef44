using System;
using DALRINOR.Common.PCL;

namespace VELVATEC.Tatuk.Controls
{
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Threading;
	using System.Windows.Forms;
	using TatukGIS.NDK;
	using TatukGIS.NDK.WinForms;

	/// <summary>
	/// Handles basic ToolStrip button interaction
	/// </summary>
	[DefaultEvent("ButtonToggled")]
	public class GisToolstrip : ToolStrip
	{
		#region Private vars

		private GisToolstripButtons _CurrentButton;

		private TGIS_ViewerWnd _Viewer;

		#endregion

		#region ButtonEvents

		/// <summary>
		/// Raised whenever one of the non-toggle toolbar buttons is clicked.
		/// </summary>
		[Category("Behavior")]
		[Description("Raised whenever one of the non-toggle toolbar buttons is clicked.")]
		public event GisToolstripButtonClickEventHandler ButtonClicked;

		/// <summary>
		/// Raises the ButtonClicked event.
		/// </summary>
		/// <param name="button"></param>
		/// <param name="buttonType"></param>
		protected virtual void OnButtonClicked(ToolStripButton button, GisToolstripButtons buttonType)
		{
			// The viewer is switched before host handlers run, so they see the new mode.
			this.ProcessButton(buttonType);

			GisToolstripButtonClickEventHandler handler = ButtonClicked;
			
			if (handler != null)
				handler(button, buttonType);
		}

		/// <summary>
		/// Raised whenever one of the toolbar toggle buttons is toggled.
		/// </summary>
		[Category("Behavior")]
		[Description("Raised whenever one of the toolbar toggle buttons is toggled.")]
		public event GisToolstripButtonToggleEventHandler ButtonToggled;

		/// <summary>
		/// Raises the ButtonToggled event.
		/// </summary>
		/// <param name="button"></param>
		/// <param name="buttonType"></param>
		protected virtual void OnButtonToggled(ToolStripButton button, GisToolstripButtons buttonType)
		{
			this.ProcessButton(buttonType);

			GisToolstripButtonToggleEventHandler handler = ButtonToggled;
			
			if (handler != null)
				handler(button, buttonType);
		}

		#endregion

		/// <summary>
		/// Default constructor.
		/// </summary>
		public GisToolstrip()
		{
			// This is a virtual call from the constructor, so an override runs before the derived
			// constructor body. Only items present after it returns get handlers.
			this.CreateToolbarButtons();

			// Dynamic button set handler registration
			foreach (ToolStripItem btn in this.Items)
				if (btn is ToolStripButton)
				{
					ToolStripButton b = btn as ToolStripButton;

					// Toggle buttons are wired by CheckOnClick, not by Tag, so buttons with
					// CheckOnClick set take part in the exclusive group.
					if (b.CheckOnClick)
						b.CheckedChanged += new EventHandler(ToggleButton_CheckedChanged);
					else
						b.Click += new EventHandler(ToggleButton_Click);
				}
		}

		protected virtual void ToggleButton_CheckedChanged(object sender, EventArgs e)
		{
			var btn = sender as ToolStripButton;

			if (btn == null)
				return;

			// Unchecking the other buttons below raises CheckedChanged on each of them. Those
			// nested calls must stop here while the hush scope opened below is active, or each
			// would re-run the exclusive toggle.
			if (DALRINOR.Common.PCL.HushHelper.IsKeyHushed(this))
				return;

			using (DALRINOR.Common.PCL.HushHelper hush = new DALRINOR.Common.PCL.HushHelper(this))
			{
				foreach (ToolStripItem b in this.Items)
					if (b is ToolStripButton)
					{
						var tsb = b as ToolStripButton;

						if (btn != tsb)
							tsb.Checked = false;
					}

				// Clicking the checked button again unchecks it. This puts the check back, so one
				// tool button always stays checked.
				if (!btn.Checked)
					btn.Checked = true;

				GisToolstripButtons buttonType = GisToolstripButtons.Unknown;

				// A Tag that is not a GisToolstripButtons gives Unknown, which leaves the viewer
				// untouched.
				if (btn.Tag is GisToolstripButtons)
					buttonType = (GisToolstripButtons)btn.Tag;

				// This is set before the events are raised, so ButtonToggled handlers read the new
				// CurrentButton.
				_CurrentButton = buttonType;

				OnButtonToggled(btn, buttonType);
			}
		}

		private void ToggleButton_Click(object sender, EventArgs e)
		{
			var btn = sender as ToolStripButton;

			if (btn == null)
				return;

			if (DALRINOR.Common.PCL.HushHelper.IsKeyHushed(this))
				return;

			using (DALRINOR.Common.PCL.HushHelper hush = new DALRINOR.Common.PCL.HushHelper(this))
			{
				GisToolstripButtons buttonType = GisToolstripButtons.Unknown;

				if (btn.Tag is GisToolstripButtons)
					buttonType = (GisToolstripButtons)btn.Tag;

				// A click on a plain button also becomes the current button, while the checked
				// tool button keeps its check.
				_CurrentButton = buttonType;

				OnButtonClicked(btn, buttonType);
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets the current (or last performed) GisToolstripButton action.
		/// </summary>
		public GisToolstripButtons CurrentButton
		{
			[DebuggerStepThrough]
			get { return _CurrentButton; }
			set
			{
				// Assigning the value it already holds does nothing, so the viewer mode is not
				// re-applied.
				if (_CurrentButton != value)
				{
					bool foundIt = false;

					foreach (object o in Items)
						if (o is ToolStripButton &&
							((ToolStripButton) o) is ToolStripButton &&
							((ToolStripButton) o).Tag is GisToolstripButtons &&
							(GisToolstripButtons) ((ToolStripButton) o).Tag == value)
						{
							ToolStripButton b = (ToolStripButton) o;

							// Setting Checked to a value it already has raises no CheckedChanged.
							// The handler is called directly so the current button and the viewer
							// mode are still applied.
							if (!b.CheckOnClick)
								this.ToggleButton_Click(b, EventArgs.Empty);
							else if (!b.Checked)
								b.Checked = true;
							else
								this.ToggleButton_CheckedChanged(b, EventArgs.Empty);

							foundIt = true;
							break;
						}

					// With no matching button, the value is only stored. Check states and the
					// viewer mode stay as they are.
					if (!foundIt)
						_CurrentButton = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the associated Tatuk Viewer.
		/// </summary>
		public TGIS_ViewerWnd Viewer
		{
			[DebuggerStepThrough]
			get { return _Viewer; }
			set
			{
				if (_Viewer != value)
					_Viewer = value;
			}
		}

		#endregion

		protected virtual void CreateToolbarButtons()
		{
			ToolStripButton tsbSelect = new ToolStripButton("Select", Properties.Resources.tool_select_bare);
			tsbSelect.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tsbSelect.Name = "Select";
			tsbSelect.ToolTipText = "Select";
			tsbSelect.CheckOnClick = true; 
			// This is set before any handler is attached, so the initial check raises no event and
			// sets no viewer mode.
			tsbSelect.Checked = true;
			tsbSelect.Tag = GisToolstripButtons.Select;
			this.Items.Add(tsbSelect);
			
			ToolStripButton tsbPan = new ToolStripButton("Pan", Properties.Resources.pan);
			tsbPan.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tsbPan.Name = "Pan";
			tsbPan.ToolTipText = "Pan";
			tsbPan.CheckOnClick = true;
			tsbPan.Tag = GisToolstripButtons.Pan;
			this.Items.Add(tsbPan);
			
			ToolStripButton tsbZoom = new ToolStripButton("Zoom", Properties.Resources.zoom_fit);
			tsbZoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tsbZoom.Name = "Rectangle Zoom";
			tsbZoom.ToolTipText = "Zoom to Target";
			tsbZoom.CheckOnClick = true;
			tsbZoom.Tag = GisToolstripButtons.Zoom;
			this.Items.Add(tsbZoom);
			
			ToolStripButton tsbZoomEx = new ToolStripButton("ZoomEx", Properties.Resources.zoom_extend);
			tsbZoomEx.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tsbZoomEx.Name = "Drag Zoom";
			tsbZoomEx.ToolTipText = "Drag Zoom";
			tsbZoomEx.CheckOnClick = true;
			tsbZoomEx.Tag = GisToolstripButtons.ZoomEx;
			this.Items.Add(tsbZoomEx);

			ToolStripSeparator tsSeparator = new ToolStripSeparator();
			tsSeparator.Name = "ToggleSeparator";
			this.Items.Add(tsSeparator);

			ToolStripButton tsbFullExtent = new ToolStripButton("FullExtent", Properties.Resources.Zoom_to_Full_Extent_Big);
			tsbFullExtent.DisplayStyle = ToolStripItemDisplayStyle.Image;
			tsbFullExtent.Name = "FullExtent";
			tsbFullExtent.ToolTipText = "Zoom to Full Extent";
			tsbFullExtent.CheckOnClick = false;
			tsbFullExtent.Tag = GisToolstripButtons.FullExtent;
			this.Items.Add(tsbFullExtent);
		}

		private void ProcessButton(GisToolstripButtons buttonType)
		{
			// Without a viewer, the events are still raised but nothing on the map changes.
			if (this.Viewer == null)
				return;

			switch (buttonType)
			{
				default:
					return;

				case GisToolstripButtons.Select:
					this.Viewer.Mode = TGIS_ViewerMode.Select;
					break;

				case GisToolstripButtons.Pan:
					this.Viewer.Mode = TGIS_ViewerMode.Drag;
					break;

				case GisToolstripButtons.Zoom:
					this.Viewer.Mode = TGIS_ViewerMode.Zoom;
					break;

				case GisToolstripButtons.ZoomEx:
					this.Viewer.Mode = TGIS_ViewerMode.ZoomEx;
					break;

				case GisToolstripButtons.FullExtent:
					this.Viewer.FullExtent();
					break;
			}
		}

		#region Disposable

		[field: NonSerialized]
		public event EventHandler Disposed;

		[field: NonSerialized]
		public event EventHandler Disposing;

		/// <summary>
		/// Gets a value indicating whether is disposed.
		/// </summary>
		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}

		[NonSerialized]
		private bool _Disposed;

		[NonSerialized]
		private bool _IsDisposing;

		/// <summary>
		/// Gets a value indicating whether is disposing.
		/// </summary>
		[Browsable(false)]
		public bool IsDisposing
		{
			[DebuggerStepThrough]
			get { return _IsDisposing; }
			[DebuggerStepThrough]
			protected set { _IsDisposing = value; }
		}

		[NonSerialized]
		private object _DisposeLock;

		[NonSerialized]
		private bool _OnDisposingRaised;

		/// <summary>
		/// Raises the Disposed event.
		/// </summary>
		protected virtual void OnDisposed()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the Disposing event.
		/// </summary>
		protected virtual void OnDisposing()
		{
			// Disposing is raised at most once per instance.
			if (_OnDisposingRaised)
				return;

			if (Disposing != null)
				Disposing(this, EventArgs.Empty);

			_OnDisposingRaised = true;
		}

		/// <summary>
		/// <inheritdoc cref="ToolStrip.Dispose(bool)" />
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Do NOT try to do the following work when this object is
				// being finalized by GC
				if (this._Disposed.Equals(true))
					return;

				// Init the sync obj
				Interlocked.CompareExchange(ref _DisposeLock, new Object(), null);

				// Only let one thread be dispose
				lock (_DisposeLock)
				{
					_IsDisposing = true;

					// Notify the world that I'm disposing
					OnDisposing();

					#region Free other state (managed objects)

					// The viewer is only released here, not disposed.
					this.Viewer = null;

					#endregion
				}
			}
			// Allow the base control to clean up any other resources
			base.Dispose(disposing);

			// Once all the freeable resources have been freed, call OnDisposed to notify the consumers
			// that this object has been disposed of and sets some state before exiting
			if (disposing)
			{
				// This is set after the base cleanup, so Disposed is raised only once the base
				// control has released its resources.
				this._Disposed = true;
				this._IsDisposing = false;

				// Notify the world that I've been disposed
				this.OnDisposed();
			}
		}

		#endregion
	}
}
