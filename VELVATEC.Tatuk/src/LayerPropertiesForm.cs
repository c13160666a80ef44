/*
 * Shows a LayerPropertiesUI control for one map layer in its own window. The static Create methods
 * keep a registry of one form per layer, handing the stored form back when a single instance is
 * requested; the registry entry is removed when that form closes. The window title is bound to the
 * layer's DisplayName with a suffix. The form closes itself when the layer is disposed, unhooks
 * that handler in Dispose, and grows on load on displays above 96 DPI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.WinForms;

using Microsoft.SqlServer.MessageBox;

using VELVATEC.Common.DB;

namespace VELVATEC.Tatuk
{
	/// <summary>
	/// Form that supports the show layer properties action
	/// </summary>
	public class LayerPropertiesForm : DALRINORBaseForm
	{
		private MapLayer _MapLayer;
		/// <summary>
		/// These three flags are set only for vector layers, each by comparing VectorTypes to a
		/// single type; for other layers all stay false.
		/// </summary>
		private bool _isLineLayer;
		private bool _isPointLayer;
		private bool _isPolyLayer;

		#region looks up map layer props from map layer objects
		/// <summary>
		/// Static and shared by every form: maps each layer to the first form registered for it,
		/// until that form closes.
		/// </summary>
		private static Dictionary<MapLayer, LayerPropertiesForm> _LayerPropertyForms = new Dictionary<MapLayer, LayerPropertiesForm>();
		#endregion

		#region Constructor with an build function to try to find an existing instance and reference that instead of creating a new one

		/// <summary>
		/// Builder to find singleton of a map layer
		/// </summary>
		/// <returns>the found singleton for the map layer, or creates a new one if one didn't already exist</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "The maplayer will be turned into a DB object anyway, which will validate it isn't null")]
		public static LayerPropertiesForm Create(MapLayer mapLayer)
		{
			// Defaults to single-instance behaviour.
			return LayerPropertiesForm.Create(mapLayer, true);
		}

		/// <summary>
		/// Builder to possibly control singleton creation and ref capture
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "The maplayer will be turned into a DB object anyway, which will validate it isn't null")]
		public static LayerPropertiesForm Create(MapLayer mapLayer, bool singleInstance) 
		{		
			// look for existing layer props
			if (singleInstance && _LayerPropertyForms.ContainsKey(mapLayer))
			{
				// Hands back the already registered form instead of building a new one.
				return _LayerPropertyForms[mapLayer];
			}
			
			// Reached when singleInstance is false or no form is registered yet; with
			// singleInstance false and an existing entry, the new form is not registered and gets
			// no FormClosed handler.
			LayerPropertiesForm form  = new LayerPropertiesForm(mapLayer);

			// store this new instance if none is stored for the layer yet
			if (!_LayerPropertyForms.ContainsKey(mapLayer))
			{
				_LayerPropertyForms.Add(mapLayer, form);
				// Closing the registered form removes its entry, so the next Create builds a fresh
				// form.
				form.FormClosed +=new FormClosedEventHandler(form_FormClosed);
			}	

			form.AutoSize = true;
			// GrowOnly lets the form enlarge to fit its content but never shrink below its size.
			form.AutoSizeMode = AutoSizeMode.GrowOnly;
				
			return form;
		}

		private static void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			MapLayer current = null;
			try
			{
				// Senders that are not LayerPropertiesForm instances are ignored.
				LayerPropertiesForm form = sender as LayerPropertiesForm;
				if (form == null)
				{
					return;
				}
				current = form.MapLayer;

				if (_LayerPropertyForms.ContainsKey(form.MapLayer))
				{
					// The entry is removed by the closing form's layer; only registered forms
					// carry this handler, so the entry is that form's own.
					_LayerPropertyForms.Remove(current);
					form.FormClosed -= new FormClosedEventHandler(form_FormClosed);
				}
			}
			catch (Exception ex)
			{
				// Errors are shown in a message box with no owner window.
				new ExceptionMessageBox(ex).Show(null);
			}
		}

		#endregion

		#region Constructor / Dispose

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification="Kind of an edge case that would not need the dispose/finalize pattern")]
		public LayerPropertiesForm(MapLayer maplayer)
		{
			if (maplayer == null)
			{
				throw new ArgumentNullException("maplayer");
			}

			_MapLayer = maplayer;
			
			InitializeComponent();

			// Layer type flags are worked out once here from the layer's type and vector type.
			if (_MapLayer.Type == LayerType.Vector)
			{
				_isPolyLayer = _MapLayer.VectorTypes == VectorType.Polygon;
				_isPointLayer = _MapLayer.VectorTypes == VectorType.Point;
				_isLineLayer = _MapLayer.VectorTypes == VectorType.Line;
			}

			if (_MapLayer != null)
			{
				_MapLayer.Disposed += new EventHandler(_BoundMapLayer_Disposed);
			}

			// Binds the title to DisplayName; the Format handler appends a suffix, e.g. "Roads"
			// shows as "Roads Layer Properties".
			this.DataBindings.Add("Text", this._MapLayer, "DisplayName", true).Format += new ConvertEventHandler((sender,e) =>
			{
				if (e.DesiredType != typeof(string)) return;
				e.Value = e.Value?.ToString() + " Layer Properties";
			});

			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowOnly;

			// Hands the layer to the hosted control, which shows its properties.
			_LayerPropertiesControl.InitializeMapLayer(_MapLayer);
		}

		/// <summary>
		/// Access to the  Map Layer we're showing props for
		/// </summary>
		public MapLayer MapLayer
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _MapLayer;
			}
		}

		/// <summary>
		/// Access to the LayerPropertiesUI
		/// </summary>
		public LayerPropertiesUI LayerPropertiesControl
		{
			get
			{
				return _LayerPropertiesControl;
			}
		}

		/// <summary>
		/// Detach event handlers if they are attached
		/// </summary>
		private void DetachMapLayerHandler()
		{
			if (_MapLayer != null)
			{
				// A new delegate for the same method and target compares equal, so this removes
				// the handler added in the constructor.
				_MapLayer.Disposed -= new EventHandler(_BoundMapLayer_Disposed);
			}
		}

		/// <summary>
		/// Map layer being disposed, close this window
		/// </summary>
		private void _BoundMapLayer_Disposed(object sender, EventArgs e)
		{
			Close();
		}

		private void Form_Load(object sender, EventArgs e)
		{
			System.Drawing.Size newSize = this.Size;
			// At 96 DPI or below the size is kept; above it, width and height scale by
			// DeviceDpi/96, e.g. 144 DPI gives 1.5 and a 700 pixel width becomes 1050, then the
			// form is re-centred.
			if (this.DeviceDpi > 96)
			{
				double scaleFactor = this.DeviceDpi / 96.0;
				newSize = new System.Drawing.Size((int)Math.Round(this.Width * scaleFactor), (int)Math.Round(this.Height * scaleFactor));
				this.Size = newSize;
				this.CenterToScreen();
			}

		}

		/// <summary>
		/// Teardown on object
		/// </summary>
		/// <param name="disposing">Normal disposing, or waiting for finalizer to forcibly dispose</param>
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_MapLayer", Justification = "Disposed in parent")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Swallowing to not prevent other detachment, and logging the error.")]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				try
				{
					// Detach failures are traced and swallowed so base.Dispose still runs.
					DetachMapLayerHandler();
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") detaching map layer handers: " + ex.ToHumanReadableString(), typeof(LayerPropertiesForm).Name);
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Designer generated code
		private System.ComponentModel.IContainer components;
		private LayerPropertiesUI _LayerPropertiesControl;

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Designer generated")]
		private void InitializeComponent()
		{
			this._LayerPropertiesControl = new LayerPropertiesUI();
			this.SuspendLayout();
			// 
			// _LayerPropertiesControl
			// 
			this._LayerPropertiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._LayerPropertiesControl.Location = new System.Drawing.Point(0, 0);
			this._LayerPropertiesControl.MinimumSize = new System.Drawing.Size(635, 354);
			this._LayerPropertiesControl.Name = "_LayerPropertiesControl";
			this._LayerPropertiesControl.Size = new System.Drawing.Size(700, 568);
			this._LayerPropertiesControl.TabIndex = 0;
			// 
			// LayerPropertiesForm
			// 
			this.ClientSize = new System.Drawing.Size(700, 568);
			this.Controls.Add(this._LayerPropertiesControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = Properties.Resources.properties_icon;
			this.Name = "LayerPropertiesForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Layer Properties";
			this.Load += Form_Load;
			this.ResumeLayout(false);

		}

		#endregion
	}
}
