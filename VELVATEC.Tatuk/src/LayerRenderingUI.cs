using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;

using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;

using VELVATEC.Common;

using VisualHint.SmartPropertyGrid;

using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Tatuk
{
    public partial class LayerRenderingUI : UserControl
    {
        #region Private Fields

        private MapLayer _MapLayer;
        private ScratchMapLayer _PreviewLayer;
        private TGIS_Shape _PreviewShape;

        private bool _IsSelected;
        private bool _isLineLayer;
        private bool _isPointLayer;
        private bool _isPolyLayer;

        private bool _SuppressRenderEvents;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a reference to the preview layer.  If there is no preview layer (i.e., non vector layer),
        /// then null is returned.
        /// </summary>
        /// <value>The preview layer.</value>
        public ScratchMapLayer PreviewLayer
        {
            get { return _PreviewLayer; }
        }

        /// <summary>
        /// Gets the selection color for the preview layer (for overriding by layer rendering and initialization).
        /// </summary>
        public Color SelectionColor
        {
            get
            {
                if (_PreviewLayer != null && _PreviewLayer.IsOpen)
                {
                    return _PreviewLayer.SelectionColor;
                }
                else
                {
                    // These fallbacks are used when no vector preview layer is open, for example
                    // with a raster layer.
                    return Color.Yellow;
                }
            }
        }

        /// <summary>
        /// Gets the selection opacity of the preview layer (for overriding by layer rendering and initialization).
        /// </summary>
        public short SelectionOpacity
        {
            get
            {
                if (_PreviewLayer != null && _PreviewLayer.IsOpen)
                {
                    return _PreviewLayer.SelectionOpacity;
                }
                else
                {
                    return 80;
                }
            }
        }

        /// <summary>
        /// Gets if the selection is outline only of the preview layer (for overriding by layer rendering and initialization).
        /// </summary>
        public bool SelectionOutlineOnly
        {
            get
            {
                return _PreviewLayer != null && _PreviewLayer.IsOpen && _PreviewLayer.SelectionOutlineOnly;
            }
        }

        /// <summary>
        /// Gets the selection width of the preview layer (for overriding by layer rendering and initialization).
        /// </summary>
        public byte SelectionWidth
        {
            get
            {
                if (_PreviewLayer != null && _PreviewLayer.IsOpen)
                {
                    return _PreviewLayer.SelectionWidth;
                }

                return 2; // NDK default
            }
        }

        /// <summary>
        /// Gets/sets the VAM layer display name.
        /// </summary>
        /// <value>The VAM layer display name.</value>
        public string LayerDisplayName
        {
            get
			{
                if (_PreviewLayer != null && _PreviewLayer.IsOpen)
				{
                    return _PreviewLayer.DisplayName;
				}

                return string.Empty;
			}

            set
		    {
                // The setter does not check IsOpen, unlike the getter, so a name can be set on a
                // layer that is not yet open.
                if (_PreviewLayer != null)
				{
                    _PreviewLayer.DisplayName = value;
				}
		    }
        }

        /// <summary>
        /// Gets the VAM transparency level for the preview layer (between 0 and 255).  If no preview layer,
        /// then -1 is returned.
        /// </summary>
        public int LayerTransparency
        {
            get
            {
                if (_PreviewLayer != null && _PreviewLayer.IsOpen)
                {
                    return _PreviewLayer.Transparency;
                }
                else
                {
                    // -1 is outside the 0 to 255 range, so callers can tell that there is no
                    // preview layer.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets the  VectorLayerParameters used by the preview layer; null is returned if
        /// no preview layer.
        /// </summary>
        /// <value>The vector parameters.</value>
        public VectorLayerParameters VectorParameters
        {
            get
            {
                if (this._PreviewLayer != null && this._PreviewLayer.IsOpen)
                    return this._PreviewLayer.VectorParameters;
                return null;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Adds a new <see cref="LayerRenderingUI"/>. Initially it is not associated with a
        /// particular <see cref="MapLayer"/>; you must call <see cref="InitializeMapLayer"/>
        /// to do that.
        /// </summary>
        public LayerRenderingUI()
        {
			// This call is required by the Windows Form Designer.
            InitializeComponent();

            // Per Microsoft's designer DPI bug,
            // we have to explicitly re-scale the form's control images after they've been added.
            DALRINOR.WinForms.Controls.Utilities.ScaleFormControlImages(this);
        }

		#endregion

		#region Private and Protected Methods

		/// <summary>
		/// Handles when something changes on the preview layer that affects rendering.
		/// </summary>
		private void _PreviewLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            // Initialization sets many preview-layer properties in a row; without this guard each
            // one would trigger a viewer update and selection changes before the preview shape
            // exists.
            if (this._SuppressRenderEvents)
            {
                return;
            }

            // The name is lower-cased first so the StartsWith("selection") test matches
            // "SelectionColor", "SelectionOpacity" and the other selection properties.
            string name = e.PropertyName.ToLower();
            if (name.EqualsIgnoreCase("Transparency"))
            {
                this._PreviewViewer.Update();
            }
            else if (name.StartsWith("selection"))
            {
                // The first selection-related change marks the preview shape as selected so the
                // selection look becomes visible; later changes only copy the settings across.
                if (this._IsSelected == false)
                {
                    if (this._PreviewShape != null)
                    {
                        this._PreviewShape.MakeEditable().IsSelected = true;
                    }
                    this._IsSelected = true;
                }

                this._PreviewViewer.SelectionColor = this._PreviewLayer.SelectionColor;
                this._PreviewViewer.SelectionTransparency = this._PreviewLayer.SelectionOpacity;
                // The viewer takes the selection width as a negative number while the layer stores
                // it positive, so the sign is flipped here; a layer width of 3 becomes -3 in the
                // viewer.
                this._PreviewViewer.SelectionWidth = (Int16)(this._PreviewLayer.SelectionWidth * -1);
                // Outline-only selection is copied only for polygon layers, because only polygon
                // layers get the "Selection Type" row in the grid.
                if (this._isPolyLayer)
                {
                    this._PreviewViewer.SelectionOutlineOnly = this._PreviewLayer.SelectionOutlineOnly;
                }

                this._PreviewViewer.Update();
            }
		}

		/// <summary>
        /// Handles when something changes on the preview layer that affects rendering.
		/// </summary>
		private void PreviewLayerVectorParameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
            // NOTE: sender is _PreviewLayer.VectorParameters.Point/Line/Polygon.
		{
            if (this._SuppressRenderEvents)
            {
                return;
            }

            this._PreviewViewer.Update();
		}

        /// <summary>
        /// Makes sure the comments are adjusted when the property is selected.
        /// </summary>
        private void _PropertiesGrid_PropertySelected(object sender, PropertySelectedEventArgs e)
        {
            this._PropertiesGrid.AdjustComments(true);
        }

        /// <summary>
        /// Handles the scrolling up/down in values for raster layers.
        /// </summary>
        private void _PropertiesGrid_PropertyUpDown(object sender, PropertyUpDownEventArgs e)
        {
            try
            {
                if (this._MapLayer.Type == LayerType.Raster)
                {
                    // Raster up/down buttons step by 5 instead of 1; a value of 40 becomes 45 on
                    // Up and 35 on Down. A non-numeric value makes Parse throw, which the catch
                    // below logs and ignores.
                    int val = Int32.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 5 : -5);
                    e.Value = val.ToString();
                }
                else
                {
                    // Vector layers keep the grid's own value unchanged.
                    e.Value = e.Value;
                }
            }
            catch (Exception ex)
            {
                // A failure here is only traced so that one bad keystroke in the grid cannot take
                // down the panel.
                Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") handling PropertiesGrid.PropertyUpDown event: " + ex.ToString(), typeof(LayerRenderingUI).Name);
            }
        }
        /// <summary>
        /// Creates a 'dummy shape' to force layer rendering on the preview.
        /// </summary>
        private void CreatePreviewShape()
		{
            // The preview layer is treated as a TatukGIS vector layer so shapes can be added to
            // it. The extent spans -180 to 180 on both axes so every dummy shape below fits inside
            // it.
            var l = (TGIS_LayerVector)this._PreviewLayer;
            l.Extent = (TGIS_Extent)Extent.Create(-180.0, 180.0, -180.0, 180.0);

            if (this._isPointLayer)
            {
                var shp = l.CreateShape(TGIS_ShapeType.Point);

                // Create a small dummy shape for all point layers.  Start by locking everything for performance.
                shp.Lock(TGIS_Lock.Extent);

                // Create small point at (0,0)
                shp.AddPart();
                shp.AddPoint(TGIS_Utils.GisPoint(0.0, 0.0));

                shp.Unlock();
                // The shape is stored after Unlock so the stored reference holds the finished
                // geometry; this shape is marked selected later.
                this._PreviewShape = shp;
            }
            else if (this._isPolyLayer)
            {
                var shp = l.CreateShape(TGIS_ShapeType.Polygon);

                // create a box around the equator (which is a little more than 1/3 the way around earth)
                shp.Lock(TGIS_Lock.Extent);
                shp.AddPart();
                // A half-width of 150 gives a 300 by 300 square centred on (0,0), inside the 360
                // by 360 layer extent, so both fill and outline show in the preview.
                double XYBufferDegrees = 150.0;
                shp.AddPoint(TGIS_Utils.GisPoint(-XYBufferDegrees, -XYBufferDegrees)); // pt0
                shp.AddPoint(TGIS_Utils.GisPoint(XYBufferDegrees, -XYBufferDegrees)); // pt1
                shp.AddPoint(TGIS_Utils.GisPoint(XYBufferDegrees, XYBufferDegrees)); // pt2
                shp.AddPoint(TGIS_Utils.GisPoint(-XYBufferDegrees, XYBufferDegrees)); // pt3
                shp.Unlock();

                this._PreviewShape = shp;
            }
            else if (this._isLineLayer)
            {
                var shp = l.CreateShape(TGIS_ShapeType.Arc);

                shp.Lock(TGIS_Lock.Extent);
                shp.AddPart();
                // The diagonal runs corner to corner across the full layer extent, so the line
                // crosses the whole preview.
                shp.AddPoint(TGIS_Utils.GisPoint(-180, -180));
                shp.AddPoint(TGIS_Utils.GisPoint(180, 180));
                shp.Unlock();

                this._PreviewShape = shp;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the <paramref name="maplayer" /> for use.  If the layer is
        /// vector, a special preview layer will be created to capture the vector symbology for initialization.
        /// Call this method after the UI has been successfully initialized.
        /// </summary>
        public void InitializeMapLayer(MapLayer maplayer)
        {
            // A null layer is rejected before any flags or state are changed.
            if (maplayer == null)
            {
                throw new ArgumentNullException("maplayer");
            }

			// Save a reference to the layer and set a few flags.
            this._MapLayer = maplayer;
            // The shape flags are set only for vector layers. For other layers they keep their
            // earlier values, which the raster path never reads.
            if (this._MapLayer.Type == LayerType.Vector)
            {
                this._isPolyLayer = this._MapLayer.VectorTypes == VectorType.Polygon;
                this._isPointLayer = this._MapLayer.VectorTypes == VectorType.Point;
                this._isLineLayer = this._MapLayer.VectorTypes == VectorType.Line;
            }

            // Render events stay suppressed for the whole setup, and the finally block always
            // turns them back on, even when setup fails.
            try
            {
				// Setup the display.
                this._SuppressRenderEvents = true;

                if (this._MapLayer.Type == LayerType.Vector)
                {
                    // VECTOR //

                    this._PreviewLayer = ScratchMapLayer.Create();
                    // The layer goes into the viewer before its properties are set, so the viewer
                    // can draw it once events are turned back on.
                    this._PreviewLayer.AddLayerToViewer(this._PreviewViewer);

                    // initial extent
                    this._PreviewViewer.FullExtent();

                    // set intial property values
                    this._PreviewLayer.Transparency = this._MapLayer.Transparency;
                    // The preview layer gets a copy of the map layer's settings, so edits change
                    // the preview only and leave the map layer as it was.
                    this._PreviewLayer.DisplayName = this._MapLayer.DisplayName;
                    this._PreviewLayer.SelectionColor = this._MapLayer.SelectionColor;
                    this._PreviewLayer.SelectionOpacity = this._MapLayer.SelectionOpacity;
                    this._PreviewLayer.SelectionWidth = this._MapLayer.SelectionWidth;

                    // setup rendering for appropriate layer type (uses "SelectedObject" technique)
                    PropertyEnumerator pe;
                    if (this._isLineLayer)
                    {
                        FeatureParameters.CopyValues(this._MapLayer.VectorParameters.Line, this._PreviewLayer.VectorParameters.Line);
                        this._PropertiesGrid.DisplayMode = PropertyGrid.DisplayModes.Categorized;
                        this._PropertiesGrid.SelectedObject = this._PreviewLayer.VectorParameters.Line;
                        this._PreviewLayer.VectorParameters.Line.PropertyChanged += new PropertyChangedEventHandler(this.PreviewLayerVectorParameters_PropertyChanged);
                    }
                    else if (this._isPointLayer)
                    {
                        FeatureParameters.CopyValues(this._MapLayer.VectorParameters.Point, this._PreviewLayer.VectorParameters.Point);
                        this._PropertiesGrid.DisplayMode = PropertyGrid.DisplayModes.Categorized;
                        this._PropertiesGrid.SelectedObject = this._PreviewLayer.VectorParameters.Point;
                        this._PreviewLayer.VectorParameters.Point.PropertyChanged += new PropertyChangedEventHandler(this.PreviewLayerVectorParameters_PropertyChanged);
                    }
                    else if (this._isPolyLayer)
                    {
                        FeatureParameters.CopyValues(this._MapLayer.VectorParameters.Polygon, this._PreviewLayer.VectorParameters.Polygon);
                        this._PropertiesGrid.DisplayMode = PropertyGrid.DisplayModes.Categorized;
                        this._PropertiesGrid.SelectedObject = this._PreviewLayer.VectorParameters.Polygon;

                        // For polygon layers we need to include transparency too (others don't have it).
                        PropertyEnumerator parentNode = this._PropertiesGrid.FirstProperty;
                        // The new row takes the id after the last one so it cannot clash with rows
                        // created from the polygon parameters.
                        PropertyEnumerator pe2 = this._PropertiesGrid.AppendProperty(parentNode, this._PropertiesGrid.LastProperty.Property.Id + 1, "Transparency",
                            this._PreviewLayer, "Transparency", String.Empty);
                        pe2.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");
                        // Transparency is limited to 0 to 100 in the grid.
                        pe2.Property.Value.Validator = new PropertyValidatorMinMax(0, 100);

                        this._PreviewLayer.VectorParameters.Polygon.PropertyChanged += new PropertyChangedEventHandler(this.PreviewLayerVectorParameters_PropertyChanged);
                    }
                    else
                    {
                        // A vector layer that is not line, point or polygon stops setup here; the
                        // catch below wraps this error.
                        throw new Exception("Unknown layer type encountered.");
                    }

                    // setup selection properties
                    pe = this._PropertiesGrid.AppendRootCategory(0, "Selection");
                    this._PropertiesGrid.AppendProperty(pe, 0, "Selection Color", this._PreviewLayer, "SelectionColor", "Sets the color of selected shapes for this layer.");
                    this._PropertiesGrid.AppendProperty(pe, 0,
                        "Selection Opacity", this._PreviewLayer, "SelectionOpacity", "Sets the opacity of the selection on a range of 0 to 100 with 100 being opaque and 0 completely transparent.");
                    PropertyEnumerator pe3 = this._PropertiesGrid.AppendProperty(pe, 0, "Selection Width", this._PreviewLayer, "SelectionWidth", "Sets the width of the outline or overlap for the selection (between 0 and 5)");
					// The limits are given as bytes to match the byte type of SelectionWidth.
					pe3.Property.Value.Validator = new PropertyValidatorMinMax((byte)0, (byte)5);
                    pe3.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");

                    if (this._isPolyLayer)
                    {
                        PropertyEnumerator pe4 = this._PropertiesGrid.AppendProperty
                            (pe, 0, "Selection Type", this._PreviewLayer, "SelectionOutlineOnly", "If outline, only the polygon outline will be selected, otherwise the whole polygon will be filled.");
                        // The two labels stand for the true and false values of
                        // SelectionOutlineOnly, so true shows as "Outline".
                        pe4.Property.Value.ResetDisplayedValues((object[])new string[] { "Outline", "Fill" });
                    }

                    // prep to handle rendering preview layer property changes
                    this._PreviewLayer.PropertyChanged += this._PreviewLayer_PropertyChanged;

                    // SEMI-IRRELEVANT FOR ESRI AND OTHER TYPED DB TABLES //

                    this._LocationLabel.Visible = this._LocalTextBox.Visible = this._MapLayer is IFileMapLayer;
                    // The file path is shown only for file-based layers, and it cannot be edited.
                    if (this._MapLayer is IFileMapLayer)
                    {
                        var layer = this._MapLayer as IFileMapLayer;
                        this._LocalTextBox.Text = layer.Filename;
                    }

                    // NAME //

                    this._DisplayNameTextBox.DataBindings.Add("Text", this._PreviewLayer, "DisplayName", false, DataSourceUpdateMode.OnPropertyChanged);

                    // now that those properties are all set (and handled above), finally create a new 'preview shape'
                    this.CreatePreviewShape();
                    // The extent is set again because the first FullExtent ran when the layer had
                    // no shapes.
                    this._PreviewViewer.FullExtent();
                }
                else
                {
                    // NON-VECTOR

                    bool isFileLayer = this._MapLayer is IFileMapLayer;
                    bool isPixel = false;
                    IFileMapLayer fileLayer = null;

                    // SEMI-IRRELEVANT FOR ESRI AND OTHER TYPED DB TABLES //

                    this._LocationLabel.Visible = this._LocalTextBox.Visible = isFileLayer;
                    if (isFileLayer)
                    {
                        fileLayer = this._MapLayer as IFileMapLayer;
                        this._LocalTextBox.Text = fileLayer.Filename;
                        // Brightness, contrast and band rows are added only when the file layer
                        // wraps a TatukGIS pixel layer. Non-file raster layers get only Opacity.
                        isPixel = fileLayer.TGISLayer is TGIS_LayerPixel; // e.g., not Raster CatalogMan
                    }

                    // NAME //

                    this._DisplayNameTextBox.DataBindings.Add("Text", this._MapLayer, "DisplayName", false, DataSourceUpdateMode.OnPropertyChanged);

                    // property grid

                    this._PropertiesGrid.DisplayMode = PropertyGrid.DisplayModes.Categorized;

                    // GENERAL CATEGORY

                    PropertyEnumerator catNode = this._PropertiesGrid.AppendRootCategory(0, "General");
                    PropertyEnumerator pe;

                    pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Opacity", this._MapLayer, "Transparency", "Sets the opacity for the layer.  The higher the number, the more opaque.");
                    pe.Property.Value.Validator = new PropertyValidatorMinMax(0, 100);
                    pe.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");

                    if (isPixel)
                    {
                        // RASTER //

                        // Brightness
                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Brightness", this._MapLayer, "Brightness", "Sets the brightness (-100 to 100) for the layer.  The higher the number, the brighter (zero means no change).");
                        // The limits are Int16 values to match the type of the bound property; the
                        // same holds for the colour brightness rows below.
                        pe.Property.Value.Validator = new PropertyValidatorMinMax((Int16)(-100), (Int16)(100));
                        pe.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");

                        // Contrast
                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Contrast", this._MapLayer, "Contrast", "Sets the contrast (-100 to 100) for the layer.  The higher the number, the higher the contrast (zero means no change).");
                        pe.Property.Value.Validator = new PropertyValidatorMinMax((Int16)(-100), (Int16)(100));
                        pe.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");

                        // COLOR CATEGORY

                        catNode = this._PropertiesGrid.AppendRootCategory(0, "Color");

                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Grayscale", this._MapLayer, "Grayscale", "Sets whether the layer is displayed in grayscale or not.");
                        // The first label stands for true, so a Grayscale value of true shows as
                        // "Grayscale". The band rows use "On" for true in the same way.
                        pe.Property.Value.ResetDisplayedValues((object[])new string[] { "Grayscale", "Color" });

                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Red Band", this._MapLayer, "RedBand", "Sets whether the layer's Red Band (if any) is on or off.");
                        pe.Property.Value.ResetDisplayedValues((object[])new string[] { "On", "Off" });

                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Green Band", this._MapLayer, "GreenBand", "Sets whether the layer's Green Band (if any) is on or off.");
                        pe.Property.Value.ResetDisplayedValues((object[])new string[] { "On", "Off" });

                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Blue Band", this._MapLayer, "BlueBand", "Sets whether the layer's Blue Band (if any) is on or off.");
                        pe.Property.Value.ResetDisplayedValues((object[])new string[] { "On", "Off" });

						pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Alpha Band", this._MapLayer, "AlphaBand", "Sets whether the layer's Alpha Band (if any) is on or off.");
						pe.Property.Value.ResetDisplayedValues((object[])new string[] { "On", "Off" });

                        // Red Brightness
                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Red Brightness", this._MapLayer, "RedBrightness", "Sets the Red color brightness (-100 to 100) for the layer.  The higher the number, the brighter (zero means no change).");
                        pe.Property.Value.Validator = new PropertyValidatorMinMax((Int16)(-100), (Int16)(100));
                        pe.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");

                        // Green Brightness
                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Green Brightness", this._MapLayer, "GreenBrightness", "Sets the Green color brightness (-100 to 100) for the layer.  The higher the number, the brighter (zero means no change).");
                        pe.Property.Value.Validator = new PropertyValidatorMinMax((Int16)(-100), (Int16)(100));
                        pe.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");

                        // Blue Brightness
                        pe = this._PropertiesGrid.AppendProperty(catNode, 0, "Blue Brightness", this._MapLayer, "BlueBrightness", "Sets the Blue color brightness (-100 to 100) for the layer.  The higher the number, the brighter (zero means no change).");
                        pe.Property.Value.Validator = new PropertyValidatorMinMax((Int16)(-100), (Int16)(100));
                        pe.Property.Feel = this._PropertiesGrid.GetRegisteredFeel("editupdown");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any setup failure is wrapped with context and rethrown, so callers see one
                // exception type whatever step failed.
                throw new Exception("Exception while initializing rendering preview layer.", ex);
            }
            finally
            {
                // Allow rendering.
                this._SuppressRenderEvents = false;
            }
        }

        #endregion

		// overridden from System.Windows.Forms.Control
		protected override void OnParentFontChanged(EventArgs e)
		{
			base.OnParentFontChanged(e);

			DALRINOR.WinForms.Controls.Utilities.SetFontForAllControls(this);
           	// Parent is not null here, because the parent-font change only comes from an attached
           	// parent.
           	this._PropertiesGrid.Font = this.Parent.Font;
		}

		// overridden from System.ComponentModel.Component
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose(); // When implemented used by designer.
                }

				// Render events are suppressed before the preview layer is disposed, so property
				// changes during teardown do not update a viewer that is being destroyed.
				this._SuppressRenderEvents = true;
				try
				{
					if (this._PreviewLayer != null)
						this._PreviewLayer.Dispose();
				}
				catch (Exception ex)
				{
					// Disposal errors are only traced so that base.Dispose still runs.
					Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") disposing of Render Preview Layer: " + ex.ToHumanReadableString(), typeof(LayerRenderingUI).Name);
				}
			}

			base.Dispose(disposing);
		}
    }
}
