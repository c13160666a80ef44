/*
 * Shows a dockable mini map that copies the current PR's linear-mark segments, and the framework
 * roads around them, from two caller-supplied map layers into scratch layers on its own viewer.
 * The constructor builds a highlight layer and then calls PopulateFWSegments and DisplaySegments.
 * A PR-selection change from the data manager repeats those two calls, and a segment-selection
 * change calls DisplaySelection, which draws a rectangle around the current segment and zooms to
 * it. Each scratch layer is created on the first call and reverted on later calls, so the methods
 * can run repeatedly. In Select mode a click outlines the nearest segment in red, and the toolbar
 * buttons halve or double the zoom.
 */
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Roadsoft.Shared.Properties;
using VELVATEC.Tatuk;
using VELVATEC.Tatuk.Controls;

namespace VELVATEC.PavementMark.Shared.Linear
{
    /// <summary>
    /// Owns three scratch layers (highlight, roads, segments) on its viewer and only reads shapes
    /// from the two layers passed in, looking them up by UID.
    /// </summary>
    public class LinearMarkMapForm : Roadsoft.Shared.RSLDCBaseDockableForm
    {
        /// <summary>
        /// The two gap values are passed straight to LinearMarkDisplay.ShowMarks as its spacing
        /// arguments for single and double marks.
        /// </summary>
        private const double _SHAPE_DOUBLE_LINEAR_MARK_GAP = 1.0;
        private const double _SHAPE_LINEAR_MARK_GAP = 8.0;
        /// <summary>
        /// Default line and outline widths of the segment scratch layer, set once when that layer
        /// is created.
        /// </summary>
        private const int _SHAPE_LINE_WIDTH = -3;
        private const int _SHAPE_OUTLINE_WIDTH = -2;
        /// <summary>
        /// Supplies the current PR, the segment list, the current segment, the mark list and the
        /// framework segments, and raises the two selection events this form handles.
        /// </summary>
        private readonly LinearMarkDataManagerBase _LMDataManager;
        /// <summary>
        /// Source layer whose shapes are matched by segment UID and copied into the segment scratch
        /// layer.
        /// </summary>
        private readonly MapLayer _MapLayer;
        /// <summary>
        /// Source layer for framework road shapes, also used to find roads that intersect the
        /// current ones.
        /// </summary>
        private readonly MapLayer _FWSegMapLayer;

        /// <summary>
        /// The mouse-down handler uses these two colours to mark the clicked segment and to reset
        /// the one clicked before it.
        /// </summary>
        private readonly Color _ShapeOutlineColorSelected = Color.Red;
        private readonly Color _ShapeOutlineColorUnselected = Color.DimGray;
        /// <summary>
        /// Last clicked segment shape, kept so the next click can clear its selection and outline.
        /// </summary>
        private TGIS_ShapeArc _CurrentLinearMarkShape;
        /// <summary>
        /// Each scratch layer is null until the first method that needs it creates it and adds it
        /// to the viewer.
        /// </summary>
        private ScratchMapLayer _LinearMarkSegmentLayer;
        private ScratchMapLayer _FWSegScratchLayer;
        private ScratchMapLayer _SelectedMarkLayer;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _LinearMarkViewer;
        private GisToolstrip _LinearMarkToolStrip;
        private ToolStripButton _ToolbarZoomOutButton;
        private ContextMenuStrip _ContextMenu;
        private ToolStripMenuItem _MenuSplitSegment;
        private ToolStripMenuItem _MenuAdjustSegment;
        private ToolStripMenuItem _MenuDeleteSegment;
        private ToolStripButton _ZoomInButton;

        private MapLayer LinearMarkMapLayer => _MapLayer;

        /// <summary>
        /// InitializeComponent must run first, because the button images and viewer settings below
        /// act on controls it creates.
        /// </summary>
        public LinearMarkMapForm(LinearMarkDataManagerBase lmDataManager, MapLayer mapLayer, MapLayer fwSegLayer)
        {
            InitializeComponent();
            _ZoomInButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.zoom_in;
            _ToolbarZoomOutButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.zoom_out;

            _LMDataManager = lmDataManager;
            _MapLayer = mapLayer;
            _FWSegMapLayer = fwSegLayer;
            // Removes whichever item sits at index 0 of the strip, then picks Zoom as the current
            // tool only if any item is left.
            if (_LinearMarkToolStrip.Items.Count > 0)
            {
                _LinearMarkToolStrip.Items.Remove(_LinearMarkToolStrip.Items[0]);
            }

            if (_LinearMarkToolStrip.Items.Count > 0)
            {
                _LinearMarkToolStrip.CurrentButton = GisToolstripButtons.Zoom;
            }

            _LinearMarkToolStrip.Viewer = _LinearMarkViewer;

            _LinearMarkViewer.AutoCenter = false;

            _LinearMarkViewer.SelectionOutlineOnly = false;
            _LinearMarkViewer.SelectionWidth = 0;
            _LinearMarkViewer.SelectionTransparency = 50;
            _LinearMarkViewer.SelectionColor = System.Drawing.Color.Transparent;
            _LinearMarkViewer.BackColor = System.Drawing.Color.LightGray;

            // Handlers are attached before the layers exist, but both marshal their work to the UI
            // thread.
            _LMDataManager.SegmentSelectionChanged += _LMDataManager_SegmentSelectionChanged;
            _LMDataManager.PRNoSelectionChanged += _LMDataManager_PRNoSelectionChanged;

            TGIS_LayerVector lnLayer = null;

            // At construction this field is still null, so the highlight layer is always created
            // here and is the first layer added to the viewer.
            if (_SelectedMarkLayer == null)
            {
                _SelectedMarkLayer = new ScratchMapLayer();
                _SelectedMarkLayer.AddLayerToViewer(_LinearMarkViewer);
                lnLayer = _SelectedMarkLayer.TGISLayer as TGIS_LayerVector;

                if (lnLayer != null)
                {
                    lnLayer.Params.Area.Color = Color.DodgerBlue;
                    lnLayer.Transparency = 50;
                    lnLayer.Params.Line.Color = Color.Red;
                    lnLayer.Params.Line.OutlineColor = Color.DimGray;
                    lnLayer.Params.Line.OutlineWidth = -1;
                    lnLayer.Params.Line.OutlinePattern = TGIS_BrushStyle.Solid;
                    lnLayer.Params.Line.Width = -35;
                }
            }

            // Roads are added to the viewer before segments, and DisplaySelection relies on
            // DisplaySegments having created the segment layer.
            PopulateFWSegments();
            DisplaySegments();
        }

        /// <summary>
        /// Clears the highlight layer and then finds the current segment's copy in the segment
        /// scratch layer by its ID field over the layer's whole extent. If there is no match, for
        /// example a segment not on the current PR, the highlight stays empty and no zoom happens.
        /// </summary>
        private void DisplaySelection()
        {
            var lnLayer = _SelectedMarkLayer.TGISLayer as TGIS_LayerVector;
            lnLayer = (TGIS_LayerVector)_SelectedMarkLayer.TGISLayer;

            lnLayer.RevertShapes();

            var seg = ((TGIS_LayerVector)_LinearMarkSegmentLayer.TGISLayer).FindFirst(_LinearMarkSegmentLayer.TGISLayer.Extent, "ID=" + _LMDataManager.CurrentSegment.ID);

            if (seg == null)
                return;

            if (lnLayer != null)
            {
                // The width starts at 20, becomes 30 for a segment longer than 0.3 (EMP minus
                // BMP), and with more than 3 marks becomes Count*10-10, which overrides the length
                // rule; for example, 5 marks give 40 and 4 marks give 30.
                var width = 20;

                if ((_LMDataManager.CurrentSegment.EMP - _LMDataManager.CurrentSegment.BMP) > 0.3)
                {
                    width = 30;
                }

                if (_LMDataManager.MarkList.Count > 3)
                {
                    width = _LMDataManager.MarkList.Count * 10 - 10;
                }

                // A failure while building the rectangle is shown to the user, and the zoom below
                // still runs.
                try
                {
                    var poly = (TGIS_ShapePolygon)TatukUtils.CreateRectangularPolyFromLine((TGIS_ShapeArc)seg, width, 9, true);
                    if (poly != null)
                        lnLayer.AddShape(poly);
                }
                catch (System.Exception ex)
                {
                    CommonUtils.DisplayException(ex, this);
                }
                // ZoomTo centres on the segment, and halving Zoom afterwards widens the view by
                // one step.
                _LinearMarkSegmentLayer.ZoomTo(seg.Uid, 7);
                _LinearMarkViewer.Zoom = _LinearMarkViewer.Zoom / 2d;
            }
        }

        /// <summary>
        /// Copies every segment of the current PR that has a shape in the source layer into the
        /// scratch layer. Each copy gets its ID so DisplaySelection's query can find it, and then
        /// its marks are drawn. Segments with no matching shape are skipped.
        /// </summary>
        public void DisplaySegments(bool updatedFromEdit = false)
        {
            TGIS_LayerVector layer = null;

            // The ID and Label fields and the label style are set up only when the layer is
            // created, and later calls reuse that schema.
            if (_LinearMarkSegmentLayer == null)
            {
                _LinearMarkSegmentLayer = new ScratchMapLayer();
                _LinearMarkSegmentLayer.AddLayerToViewer(_LinearMarkViewer);
                layer = _LinearMarkSegmentLayer.TGISLayer as TGIS_LayerVector;
                if (layer != null)
                {
                    layer.Params.Line.Color = Color.LightGray;
                    layer.Params.Line.OutlineColor = Color.DimGray;

                    layer.Params.Line.OutlineWidth = _SHAPE_OUTLINE_WIDTH;
                    layer.Params.Line.OutlinePattern = TGIS_BrushStyle.Solid;
                    layer.Params.Line.Width = _SHAPE_LINE_WIDTH;

                    layer.AddField("ID", TGIS_FieldType.Number, 15, 0);
                    layer.AddField("Label", TGIS_FieldType.String, 255, 0);

                    layer.Params.Labels.Alignment = TGIS_LabelAlignment.Follow;
                    layer.Params.Labels.Allocator = true;
                    layer.Params.Labels.Position = TGIS_LabelPositions.Flow;
                    layer.Params.Labels.Field = "Label";

                    layer.Params.Labels.Color = Color.Black;
                    layer.Params.Labels.OutlineColor = Color.Black;
                    layer.Params.Labels.FontColor = Color.Black;
                }
            }
            else
            {
                layer = (TGIS_LayerVector)_LinearMarkSegmentLayer.TGISLayer;
                layer.RevertShapes();
            }

            var segList = _LMDataManager.GetSegmentList(_LMDataManager.CurrentPR);

            foreach (var segment in segList)
            {
                var shp = ((TGIS_LayerVector)LinearMarkMapLayer.TGISLayer).GetShape(segment.UID);

                if (shp != null)
                {
                    shp = layer.AddShape(shp.CreateCopy());

                    shp.SetField("ID", segment.ID);

                    var marks = LinearMark.Retrieve(segment);

                    // An even mark count, including zero, gives that shape a LightGray outline,
                    // and an odd count keeps the layer's DimGray; for example, 2 marks give
                    // LightGray and 3 marks give DimGray.
                    if (marks.Count % 2 == 0)
                    {
                        shp.Params.Line.OutlineColor = Color.LightGray;
                    }
                    LinearMarkDisplay.ShowMarks(segment.DirectionOfTravel, (TGIS_ShapeArc)shp, marks, layer, _SHAPE_LINEAR_MARK_GAP, _SHAPE_DOUBLE_LINEAR_MARK_GAP);
                }
            }

            // The viewer is only told to redraw here when the caller asks, and the constructor and
            // PR-change handler use the default false.
            if (updatedFromEdit)
            {
                _LinearMarkSegmentLayer.Update();
            }
        }

        private void LinearMark_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                string test = e.PropertyName;
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Fills the "Roads" layer with the current framework segments, labelled from their Name
        /// field, plus every road that intersects them. The layer is looked up again by that name
        /// on later calls, so the name must not change.
        /// </summary>
        private void PopulateFWSegments()
        {
            var tempFWDict = new Dictionary<int, TGIS_Shape>();
            TGIS_LayerVector fwSegLayer = null;

            if (_FWSegScratchLayer == null)
            {
                _FWSegScratchLayer = new ScratchMapLayer();
                _FWSegScratchLayer.AddLayerToViewer(_LinearMarkViewer);
                fwSegLayer = (TGIS_LayerVector)_FWSegScratchLayer.TGISLayer;
                fwSegLayer.Name = "Roads";
                fwSegLayer.Params.Line.Width = -1;
                fwSegLayer.Params.Line.OutlineWidth = 0;
                fwSegLayer.Params.Line.Color = Color.Black;
                fwSegLayer.Params.Labels.Alignment = TGIS_LabelAlignment.Follow;
                fwSegLayer.Params.Labels.Allocator = true;
                fwSegLayer.Params.Labels.Position = TGIS_LabelPositions.Flow;
                fwSegLayer.Params.Labels.Field = "Label";
                fwSegLayer.Params.Labels.Color = Color.Black;
                fwSegLayer.Params.Labels.OutlineColor = Color.Black;
                fwSegLayer.Params.Labels.FontColor = Color.Black;
                fwSegLayer.AddField("ID", TGIS_FieldType.Number, 15, 0);
                fwSegLayer.AddField("Label", TGIS_FieldType.String, 255, 0);
            }
            else
            {
                fwSegLayer = (TGIS_LayerVector)_LinearMarkViewer.Get("Roads");
                fwSegLayer.RevertShapes();
            }

            var currentFullRoadIds = new List<int>();
            var fwSegMapLayer = (TGIS_LayerVector)_FWSegMapLayer.TGISLayer;
            var fwSegList = _LMDataManager.CurrentFrameworkSegmentList;
            string idField = "ID";

            // Source layers without an ID field are read through FWSegID instead, and that name is
            // passed to the intersection search.
            if (fwSegMapLayer.FindField("ID") < 0)
                idField = "FWSegID";

            foreach (FrameworkSegment fwSeg in fwSegList)
            {
                int shapeUID = fwSeg.UID;
                int id = fwSeg.ID;
                TGIS_Shape shp = fwSegMapLayer.GetShape(shapeUID);
                if (shp != null)
                {
                    var scratchShp = fwSegLayer.AddShape(shp.CreateCopy());

                    scratchShp.SetField("ID", id);
                    scratchShp.SetField("Label", shp.GetField("Name"));
                    currentFullRoadIds.Add(id);

                    var locList = _FWSegMapLayer.GetIntersectingShapes(shp, 40, idField);

                    foreach (var trueRoad in locList)
                    {
                        var newShape = trueRoad.Key.CreateCopy();
                        newShape.CopyFields(trueRoad.Key);

                        var fwSegId = trueRoad.Value;

                        // The dictionary keeps only the first shape found for each neighbour id,
                        // and the check against current ids only covers segments already
                        // processed.
                        if (!tempFWDict.ContainsKey(fwSegId) && !currentFullRoadIds.Contains(fwSegId))
                            tempFWDict.Add(fwSegId, newShape);
                    }
                }
            }
            // Re-checks against the full current list; for example, if A comes before B and they
            // intersect, B enters the dictionary while A is processed but is drawn only once, as a
            // current road.
            foreach (var tempShp in tempFWDict)
            {
                if (!currentFullRoadIds.Contains(tempShp.Key))
                {
                    // Neighbour shapes get their style set one by one, matching the layer's thin
                    // black line.
                    var scratchShp = fwSegLayer.AddShape(tempShp.Value);
                    scratchShp.SetField("ID", tempShp.Key);
                    scratchShp.SetField("Label", tempShp.Value.GetField("Name"));
                    scratchShp.Params.Line.Width = -1;
                    scratchShp.Params.Line.Color = Color.Black;
                    scratchShp.Params.Line.OutlineWidth = 0;
                }
            }

            _FWSegScratchLayer.Update();
        }

        private void _LMDataManager_PRNoSelectionChanged(object sender, System.EventArgs e)
        {
            // Refresh the PR layer when from the engineer edit module so we don't crash the app
            this.DoOnUIThread(() =>
            {
                PopulateFWSegments();
                DisplaySegments();
            });
        }

        /// <summary>
        /// Only redraws when a current segment exists, so clearing the selection leaves the
        /// previous highlight on screen.
        /// </summary>
        private void _LMDataManager_SegmentSelectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Refresh the PR layer when from the engineer edit module so we don't crash the app

                this.DoOnUIThread(() =>
                {
                    if (_LMDataManager.CurrentSegment != null)
                    {
                        DisplaySelection();
                    }
                });
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Right clicks are ignored, and other buttons only select while the viewer is in Select
        /// mode.
        /// </summary>
        private void _LinearMarkViewer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                return;
            }
            try
            {
                if (_LinearMarkViewer.Mode == TGIS_ViewerMode.Select)
                {
                    //Mouse position (in map co-ordinates) as a TGIS_Point

                    var mouseLocation = _LinearMarkViewer.ScreenToMap(TGIS_Utils.Point(e.X, e.Y));

                    //Calulate a threshold. This is the distance, in map co-ordinates that we will accept 

                    //a object being within our point.  Here we calculate a 5 pixel radius around the point

                    var sensitivity = 5.0 / _LinearMarkViewer.Zoom;

                    // The threshold is in map units, for example 5.0 / Zoom 2 gives 2.5, and the
                    // located shape is cast to an arc.
                    var selectedShape = (TGIS_ShapeArc)((TGIS_LayerVector)_LinearMarkSegmentLayer.TGISLayer).Locate(mouseLocation, sensitivity);

                    if (selectedShape == null)
                        return;

                    // The previous shape gets the DimGray outline back, whatever outline
                    // DisplaySegments gave it.
                    if (_CurrentLinearMarkShape != null)
                    {
                        _CurrentLinearMarkShape.IsSelected = false;
                        _CurrentLinearMarkShape.Params.Line.OutlineColor = _ShapeOutlineColorUnselected;
                    }

                    selectedShape.IsSelected = true;
                    selectedShape.Params.Line.OutlineColor = _ShapeOutlineColorSelected;
                    _CurrentLinearMarkShape = selectedShape;

                    _LinearMarkViewer.Update();
                }
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Halves Zoom (4 becomes 2) to show more of the map, does nothing on an empty viewer, and
        /// always restores the cursor.
        /// </summary>
        private void _ToolbarZoomOutButton_Click(object sender, System.EventArgs e)
        {
            if (_LinearMarkViewer.IsEmpty)
            {
                return;
            }
            var saveCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                _LinearMarkViewer.Zoom = _LinearMarkViewer.Zoom / 2.0;
            }
            finally
            {
                Cursor = saveCursor;
            }
        }

        /// <summary>
        /// Doubles Zoom (2 becomes 4), with the same empty-viewer check and cursor handling as zoom
        /// out.
        /// </summary>
        private void _ToolbarZoomInButton_Click(object sender, System.EventArgs e)
        {
            if (_LinearMarkViewer.IsEmpty)
            {
                return;
            }
            var saveCursor = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                _LinearMarkViewer.Zoom = _LinearMarkViewer.Zoom * 2.0;
            }
            finally
            {
                Cursor = saveCursor;
            }
        }

        /// <summary>
        /// The designer container holds the context menu, so disposing it frees that menu before
        /// the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a single-column table with the toolstrip in an auto-sized top row and the
        /// viewer filling the second row. It wires the two toolbar buttons to the zoom handlers;
        /// their images are assigned in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearMarkMapForm));
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem unknownCoordinateSystem = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._LinearMarkToolStrip = new VELVATEC.Tatuk.Controls.GisToolstrip();
            this._ZoomInButton = new System.Windows.Forms.ToolStripButton();
            this._ToolbarZoomOutButton = new System.Windows.Forms.ToolStripButton();
            this._LinearMarkViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this._ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._MenuSplitSegment = new System.Windows.Forms.ToolStripMenuItem();
            this._MenuAdjustSegment = new System.Windows.Forms.ToolStripMenuItem();
            this._MenuDeleteSegment = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            this._LinearMarkToolStrip.SuspendLayout();
            this._ContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._LinearMarkToolStrip, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._LinearMarkViewer, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(531, 417);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _LinearMarkToolStrip
            // 
            this._LinearMarkToolStrip.CurrentButton = VELVATEC.Tatuk.Controls.GisToolstripButtons.Zoom;
            this._LinearMarkToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LinearMarkToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ZoomInButton,
            this._ToolbarZoomOutButton});
            this._LinearMarkToolStrip.Location = new System.Drawing.Point(0, 0);
            this._LinearMarkToolStrip.Name = "_LinearMarkToolStrip";
            this._LinearMarkToolStrip.Size = new System.Drawing.Size(531, 25);
            this._LinearMarkToolStrip.TabIndex = 3;
            this._LinearMarkToolStrip.Text = "gisToolstrip1";
            this._LinearMarkToolStrip.Viewer = null;
            // 
            // _ZoomInButton
            // 
            this._ZoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._ZoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._ZoomInButton.Name = "_ZoomInButton";
            this._ZoomInButton.Size = new System.Drawing.Size(23, 22);
            this._ZoomInButton.Text = "Zoom In";
            this._ZoomInButton.ToolTipText = "Zoom In";
            this._ZoomInButton.Click += new System.EventHandler(this._ToolbarZoomInButton_Click);
            // 
            // _ToolbarZoomOutButton
            // 
            this._ToolbarZoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._ToolbarZoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._ToolbarZoomOutButton.Name = "_ToolbarZoomOutButton";
            this._ToolbarZoomOutButton.Size = new System.Drawing.Size(23, 22);
            this._ToolbarZoomOutButton.Text = "Zoom Out";
            this._ToolbarZoomOutButton.Click += new System.EventHandler(this._ToolbarZoomOutButton_Click);
            // 
            // _LinearMarkViewer
            // 
            this._LinearMarkViewer.BackColor = System.Drawing.SystemColors.Window;
            this._LinearMarkViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._LinearMarkViewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERVED.";
            unknownCoordinateSystem.DescriptionEx = null;
            unknownCoordinateSystem.ReversedCoordinates = false;
            this._LinearMarkViewer.CS = unknownCoordinateSystem;
            this._LinearMarkViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.Device = (TatukGIS.NDK.TGIS_Device)1;
            this._LinearMarkViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LinearMarkViewer.FullPaint = true;
            this._LinearMarkViewer.Location = new System.Drawing.Point(3, 28);
            this._LinearMarkViewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Default;
            this._LinearMarkViewer.Name = "_LinearMarkViewer";
            this._LinearMarkViewer.PrinterModeForceBitmap = false;
            this._LinearMarkViewer.PrinterTileSize = 2700;
            this._LinearMarkViewer.PrintFooter = null;
            this._LinearMarkViewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LinearMarkViewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
            this._LinearMarkViewer.PrintSubtitle = null;
            this._LinearMarkViewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LinearMarkViewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
            this._LinearMarkViewer.PrintTitle = null;
            this._LinearMarkViewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LinearMarkViewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
            this._LinearMarkViewer.RotationAngle = 0D;
            this._LinearMarkViewer.ScaleAsFloat = 1D;
            this._LinearMarkViewer.ScaleAsText = "1:1";
            this._LinearMarkViewer.SelectionColor = System.Drawing.Color.White;
            this._LinearMarkViewer.SelectionPattern = ((System.Drawing.Bitmap)(resources.GetObject("_LinearMarkViewer.SelectionPattern")));
            this._LinearMarkViewer.Size = new System.Drawing.Size(525, 386);
            this._LinearMarkViewer.TabIndex = 4;
            this._LinearMarkViewer.TemporaryScaleInternal = 0D;
            this._LinearMarkViewer.View3D = false;
            this._LinearMarkViewer.ViewportOffset = new System.Drawing.Point(0, 0);
            this._LinearMarkViewer.Zoom = 0D;
            this._LinearMarkViewer.ZoomEx = 0D;
            // 
            // _ContextMenu
            // 
            this._ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._MenuSplitSegment,
            this._MenuAdjustSegment,
            this._MenuDeleteSegment});
            this._ContextMenu.Name = "_ContextMenu";
            this._ContextMenu.Size = new System.Drawing.Size(202, 70);
            // 
            // _MenuSplitSegment
            // 
            this._MenuSplitSegment.Name = "_MenuSplitSegment";
            this._MenuSplitSegment.Size = new System.Drawing.Size(201, 22);
            this._MenuSplitSegment.Text = "Split Current Segment";
            // 
            // _MenuAdjustSegment
            // 
            this._MenuAdjustSegment.Name = "_MenuAdjustSegment";
            this._MenuAdjustSegment.Size = new System.Drawing.Size(201, 22);
            this._MenuAdjustSegment.Text = "Adjust Current Segment";
            // 
            // _MenuDeleteSegment
            // 
            this._MenuDeleteSegment.Name = "_MenuDeleteSegment";
            this._MenuDeleteSegment.Size = new System.Drawing.Size(201, 22);
            this._MenuDeleteSegment.Text = "Delete Current Segment";
            // 
            // LinearMarkMapForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 417);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LinearMarkMapForm";
            this.Text = "Mini Map";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this._LinearMarkToolStrip.ResumeLayout(false);
            this._LinearMarkToolStrip.PerformLayout();
            this._ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
