/*
 * Lets the user edit the smart-select Enabled and Radius values in a property grid and try them on
 * a small built-in test map. The constructor prepares the viewer and two scratch layers. Shown
 * binds the grid, adds the layers to the viewer and builds fixed test lines and points in
 * _mapLayer. Clicking the map, changing a setting or resetting the view deletes and recreates a
 * cross marker and a buffer circle on _ScratchLayer, then highlights the nearest line or point
 * inside the circle. Radius is written straight into the shared settings object, both by the grid
 * and by clicks in radius mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.SmartPropertyGrid;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Properties;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using static VELVATEC.Tatuk.TatukUtils;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Forms
{
    public partial class SmartSelectSettingsForm : RSLDCBaseForm
    {
        /// <summary>
        /// Settings object supplied by the caller; the grid and radius clicks change its
        /// SmartSelectSettings in place, so edits are not applied to a separate copy.
        /// </summary>
        private LDCSettings _Settings;
        /// <summary>
        /// 0 makes MakeSelect pick among lineshapes; any other value makes it pick among
        /// pointshapes. Only the drop-down menu items change it.
        /// </summary>
        private int mode = 0;
        /// <summary>
        /// Holds only the test marker and circle, which draw rebuilds each time.
        /// </summary>
        private ScratchMapLayer _ScratchLayer;
        /// <summary>
        /// Holds the fixed test lines and points; CreatePreviewShape and MakeSelect use it as a
        /// TGIS_LayerVector.
        /// </summary>
        private ScratchMapLayer _mapLayer;
        /// <summary>
        /// These two point at the current shapes on _ScratchLayer and are deleted before
        /// replacement, so at most one marker and one circle exist.
        /// </summary>
        private TGIS_Shape _Circle;
        private TGIS_Shape _PointShape;
        /// <summary>
        /// Map-coordinate centre of the test circle. Shown sets it to the viewer centre,
        /// Select-mode clicks move it, and radius clicks measure distance from it.
        /// </summary>
        private TGIS_Point _pt;
        /// <summary>
        /// Keyed by shape Uid so MakeSelect can match shapes returned by the layer query. Both stay
        /// null until CreatePreviewShape runs from Shown.
        /// </summary>
        private Dictionary<int, TGIS_Shape> lineshapes = null;
        private Dictionary<int, TGIS_Shape> pointshapes = null;

        public SmartSelectSettingsForm(LDCSettings settings)
        {
            InitializeComponent();
            toolStripPlaceCircle.Image = Resources.cursor_arrow;
            toolStripPanButton.Image = Shared.Properties.Resources.pan;
            toolStripZoomButton.Image = Shared.Properties.Resources.zoom_fit_big;
            toolStripSizeRadiusButton.Image = Resources.needle;
            toolStripResetButton.Image = Shared.Properties.Resources.Zoom_to_Full_Extent;
            toolStripDropDownButton1.Image = Resources.settings;
            linesToolStripMenuItem.Image = Shared.Properties.Resources.accept;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            _Settings = settings;

            _Viewer.SelectionPattern = null;
            _Viewer.SelectionColor = System.Drawing.Color.Yellow;
            _Viewer.SelectionWidth = -5;
            _Viewer.SelectionTransparency = 50;
            _Viewer.AutoCenter = true;
            _Viewer.SelectionOutlineOnly = true;

            _Viewer.SelectionWidth = -2;
            _Viewer.SelectionTransparency = 50;

            // Starting in Select mode means the first map click moves the test point.
            _Viewer.Mode = TGIS_ViewerMode.Select;
            _ScratchLayer = new ScratchMapLayer();
            _ScratchLayer.OpenLayer();
            // Both layers take the viewer's coordinate system as it stands at construction, so
            // test shapes and clicked points share one set of map units.
            _ScratchLayer.TGISLayer.SetCSByEPSG(_Viewer.CS.EPSG); // Set projection same as viewer
            _ScratchLayer.TGISLayer.CachedPaint = false;
            _mapLayer = new ScratchMapLayer();
            _mapLayer.OpenLayer();
            _mapLayer.TGISLayer.SetCSByEPSG(_Viewer.CS.EPSG); // Set projection same as viewer
            _mapLayer.TGISLayer.CachedPaint = false;
        }

        /// <summary>
        /// Subscribing here and unsubscribing in FormClosing ties the redraw handler to the form's
        /// open lifetime. Nothing is drawn here, so the circle first appears on a click, a settings
        /// change or a reset.
        /// </summary>
        private void SmartSelectSettingsForm_Shown(object sender, EventArgs e)
        {
            _Settings.SmartSelectSettings.PropertyChanged += _Settings_PropertyChanged;

            PopulateData();
            // Adding the layers only to an empty viewer keeps them from being added twice.
            if (_Viewer.IsEmpty)
            {
                _ScratchLayer.AddLayerToViewer(_Viewer);
                _mapLayer.AddLayerToViewer(_Viewer);
            }
            
            _Viewer.FullExtent();
            // This first FullExtent runs before the test shapes exist; the second one, after
            // CreatePreviewShape, fits the view to them.
            _pt = _Viewer.Center;
            _Viewer.Mode = TGIS_ViewerMode.Select;
            SetMapModeToolbarButtons();
            CreatePreviewShape();
            _Viewer.FullExtent();
        }

        private void toolStripPanButton_Click(object sender, EventArgs e)
        {
            _Viewer.Mode = TGIS_ViewerMode.Drag;
            SetMapModeToolbarButtons();
        }

        private void toolStripZoomButton_Click(object sender, EventArgs e)
        {
            _Viewer.Mode = TGIS_ViewerMode.Zoom;
            SetMapModeToolbarButtons();
        }

        private void toolStripSizeRadiusButton_Click(object sender, EventArgs e)
        {
            _Viewer.Mode = TGIS_ViewerMode.ZoomEx;
            SetMapModeToolbarButtons();
        }

        /// <summary>
        /// Clears the marker and circle, then draw recreates them at the last _pt.
        /// </summary>
        private void toolStripResetButton_Click(object sender, EventArgs e)
        {
            _Viewer.Mode = TGIS_ViewerMode.Select;
            _Viewer.FullExtent();
            SetMapModeToolbarButtons();
            if (_Circle != null)
            {
                _Circle.Delete();
                _Circle = null;
            }
            if(_PointShape != null)
            {
                _PointShape.Delete();
                _PointShape = null;
            }
            draw();
            PopulateData();
        }

        private void _Settings_PropertyChanged(object sender, EventArgs e)
        {
            draw();
            PopulateData();
        }

        private void toolStripPlaceCircle_Click(object sender, EventArgs e)
        {
            _Viewer.Mode = TGIS_ViewerMode.Select;
            SetMapModeToolbarButtons();
        }

        private void SmartSelectSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _Settings.SmartSelectSettings.PropertyChanged -= _Settings_PropertyChanged;
        }

        /// <summary>
        /// In ZoomEx mode a click sets the radius; in Select mode it moves the test point. Clicks
        /// in any other mode are ignored.
        /// </summary>
        private void _Viewer_MouseClick(object sender, MouseEventArgs e)
        {
            if (_Viewer.Mode == TGIS_ViewerMode.ZoomEx)
            {
                //Measure Radius
                TGIS_Point p2 = _pt;
                TGIS_Point p1 = _Viewer.ScreenToMap(e.Location);

                double xDif = (p1.X - p2.X);

                double yDif = (p1.Y - p2.Y);

                // Map distance times Zoom gives a screen-based radius. Example: a click 20 map
                // units from _pt at Zoom 0.5 gives Radius 10. At that zoom, draw turns this back
                // into 10 / 0.5 = 20 map units, so the circle passes through the clicked point.
                var reDif = Math.Sqrt((xDif * xDif) + (yDif * yDif)) * _Viewer.Zoom;

                // No draw is called here. The redraw depends on the settings raising
                // PropertyChanged, which _Settings_PropertyChanged handles.
                _Settings.SmartSelectSettings.Radius = reDif;
                return;
            }
            else if (_Viewer.Mode == TGIS_ViewerMode.Select)
            {
                _pt = _Viewer.ScreenToMap(e.Location);
                draw();
            }
           
        }

        /// <summary>
        /// The circle's map radius is Radius / Zoom, so it is rebuilt after a zoom to keep its
        /// on-screen size. Nothing is redrawn before the first circle exists.
        /// </summary>
        private void _Viewer_ZoomChange(object sender, EventArgs e)
        {
            if (_Viewer.Mode == TGIS_ViewerMode.Zoom && _Circle != null)
            {
                draw();
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch on each call. Each row is bound by property name to
        /// SmartSelectSettings, so grid edits write straight into the settings object.
        /// </summary>
        private void PopulateData()
        {
            _SmartPropertyGrid.Clear();
            PropertyEnumerator settinsRoot = _SmartPropertyGrid.AppendRootCategory(0, "Properties");
            _SmartPropertyGrid.AppendProperty(settinsRoot, 0, "Enabled", _Settings.SmartSelectSettings, "Enabled", "");
            _SmartPropertyGrid.AppendProperty(settinsRoot, 0, "Radius", _Settings.SmartSelectSettings, "Radius", "");
        }

        /// <summary>
        /// Does nothing while the form is hidden, because MakeSelect needs the preview dictionaries
        /// that Shown creates.
        /// </summary>
        private void draw()
        {
            if (Visible)
            {

                bool wasLocked = false;

                try
                {
                    if (_Circle != null)
                    {
                        _Circle.Delete();
                        _Circle = null;
                    }

                    if (_PointShape != null)
                    {
                        _PointShape.Delete();
                        _PointShape = null;
                    }

                    // Records whether the caller already held the lock, so that only a lock taken
                    // here is released in finally.
                    wasLocked = _ScratchLayer.TGISLayer.IsLocked;

                    _ScratchLayer.TGISLayer.Lock();

                    //create center point shape
                    _PointShape = _ScratchLayer.TGISLayer.CreateShape(TGIS_ShapeType.Point);
                    _PointShape.AddPart();
                    _PointShape.AddPoint(_pt);
                    _PointShape.Params.Marker.Style = TGIS_MarkerStyle.Cross;
                    _PointShape.Params.Marker.Size = -8;
                    _PointShape.Params.Marker.Color = System.Drawing.Color.Black;
                    _PointShape.Params.Marker.Pattern = TGIS_BrushStyle.Solid;
                   

                    // Buffer distance is Radius / Zoom in map units. Example: Radius 10 at Zoom 2
                    // gives a circle of radius 5 map units, which keeps the same screen size as
                    // the zoom changes.
                    _Circle = _ScratchLayer.TGISLayer.AddShape(TatukTopology.MakeBuffer(_PointShape, (_Settings.SmartSelectSettings.Radius / _Viewer.Zoom), 5, true));
                    
                    _Circle.Params.Area.Color = System.Drawing.Color.PaleVioletRed;
                    _Circle.Params.Area.OutlineWidth = -2;
                }
                finally
                {
                    if (wasLocked == false)
                    {
                        _ScratchLayer.TGISLayer.Unlock();
                    }

                    // Selection and repaint run in finally, after the layer is unlocked.
                    MakeSelect();
                    _Viewer.Update();
                }
            }
        }

        /// <summary>
        /// Checks the one button that matches the viewer mode; if the mode matches none of the
        /// four, no button is checked.
        /// </summary>
        private void SetMapModeToolbarButtons()
        {
            toolStripPanButton.Checked = (_Viewer.Mode == TGIS_ViewerMode.Drag);
            toolStripZoomButton.Checked = (_Viewer.Mode == TGIS_ViewerMode.Zoom);
            toolStripSizeRadiusButton.Checked = (_Viewer.Mode == TGIS_ViewerMode.ZoomEx);
            toolStripPlaceCircle.Checked = (_Viewer.Mode == TGIS_ViewerMode.Select);
        }

        /// <summary>
        /// Builds fixed test geometry. Five two-point lines meet at (0,30) and (0,-10), forming a
        /// vertical line from (0,80) to (0,-80) with a branch east at y=30 and a branch west at
        /// y=-10. Five single points lie near them. Each shape's extent is locked while its points
        /// are added.
        /// </summary>
        private void CreatePreviewShape()
        {
            var vec = (TGIS_LayerVector)_mapLayer;
            vec.Extent = (TGIS_Extent)Extent.Create(-100, 100, -100, 100);
            lineshapes = new Dictionary<int, TGIS_Shape>();
            pointshapes = new Dictionary<int, TGIS_Shape>();
            TGIS_Shape s = vec.CreateShape(TGIS_ShapeType.Arc);
            s.Lock(TGIS_Lock.Extent);
            s.AddPart();
            s.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, 80));
            s.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, 30));
            s.Unlock();
            TGIS_Shape s1 = vec.CreateShape(TGIS_ShapeType.Arc);
            s1.Lock(TGIS_Lock.Extent);
            s1.AddPart();
            s1.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(50, 30));
            s1.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, 30));
            s1.Unlock();
            TGIS_Shape s2 = vec.CreateShape(TGIS_ShapeType.Arc);
            s2.Lock(TGIS_Lock.Extent);
            s2.AddPart();
            s2.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, 30));
            s2.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, -10));
            s2.Unlock();
            TGIS_Shape s3 = vec.CreateShape(TGIS_ShapeType.Arc);
            s3.Lock(TGIS_Lock.Extent);
            s3.AddPart();
            s3.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint( -70, -10));
            s3.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, -10));
            s3.Unlock();
            TGIS_Shape s4 = vec.CreateShape(TGIS_ShapeType.Arc);
            s4.Lock(TGIS_Lock.Extent);
            s4.AddPart();
            s4.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, -80));
            s4.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(0, -10));
            s4.Unlock();
            // Registering the shapes by Uid lets MakeSelect find them among query results and
            // select them.
            lineshapes.Add(s.Uid, s);
            lineshapes.Add(s1.Uid, s1); lineshapes.Add(s2.Uid, s2); lineshapes.Add(s3.Uid, s3); lineshapes.Add(s4.Uid, s4);

            TGIS_Shape sh = vec.CreateShape(TGIS_ShapeType.Point);
            sh.Lock(TGIS_Lock.Extent);
            sh.AddPart();
            sh.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(-5, 0));
            sh.Unlock();
            TGIS_Shape sh1 = vec.CreateShape(TGIS_ShapeType.Point);
            sh1.Lock(TGIS_Lock.Extent);
            sh1.AddPart();
            sh1.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(5, 0));
            sh1.Unlock();
            TGIS_Shape sh2 = vec.CreateShape(TGIS_ShapeType.Point);
            sh2.Lock(TGIS_Lock.Extent);
            sh2.AddPart();
            sh2.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(5, 60));
            sh2.Unlock();
            TGIS_Shape sh3 = vec.CreateShape(TGIS_ShapeType.Point);
            sh3.Lock(TGIS_Lock.Extent);
            sh3.AddPart();
            sh3.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(15, 35));
            sh3.Unlock();
            TGIS_Shape sh4 = vec.CreateShape(TGIS_ShapeType.Point);
            sh4.Lock(TGIS_Lock.Extent);
            sh4.AddPart();
            sh4.AddPoint(TatukGIS.NDK.TGIS_Utils.GisPoint(5, -60));
            sh4.Unlock();
            pointshapes.Add(sh.Uid, sh);
            pointshapes.Add(sh1.Uid, sh1); pointshapes.Add(sh2.Uid, sh2); pointshapes.Add(sh3.Uid, sh3); pointshapes.Add(sh4.Uid, sh4);
            _Viewer.FullExtent();



        }

        /// <summary>
        /// Clears the selection on every test shape, then marks at most one shape: the one of the
        /// current mode nearest the circle's centroid among those the circle touches.
        /// </summary>
        private void MakeSelect()
        {

            var p = _Circle.Centroid();
            foreach (int k in lineshapes.Keys)
            {
                lineshapes[k].IsSelected = false;
            }
            foreach (int k in pointshapes.Keys)
            {
                pointshapes[k].IsSelected = false;
            }

            var layer = (TGIS_LayerVector)_mapLayer;
            Double minDistance = -1;

            Int32 closestUid = -1;
            Dictionary<int, TGIS_Shape> shapes;
            if (mode == 0)
            {
                shapes = lineshapes;
            }
            else
            {
                shapes = pointshapes;
            }
            // Searches within the circle's extent. The DE-9IM pattern "T********" keeps only
            // shapes whose interiors intersect the circle's interior.
            foreach (TGIS_Shape shape in layer.Loop(_Circle.Extent, "", _Circle, "T********", true))
            {


                var distance = shape.Distance(p, 200);
                // The -1 sentinel lets the first matching shape set the starting minimum. After
                // that, only a strictly smaller distance replaces it. Example: matching lines at
                // distances 3 and then 7 leave the line at 3 selected; on a tie, the first shape
                // found stays selected.
                if (minDistance < 0 && shapes.ContainsKey(shape.Uid))
                {
                    minDistance = distance;
                    closestUid = shape.Uid;
                }

                if (distance < minDistance && shapes.ContainsKey(shape.Uid))
                {
                    minDistance = distance;
                    closestUid = shape.Uid;
                }
            }
            // If no shape of the current mode lies in the circle, closestUid stays -1 and nothing
            // is selected.
            if (closestUid > -1)
            {
                shapes[closestUid].IsSelected = true;
            }
        }

        /// <summary>
        /// Switching mode only moves the check image. The new shape kind is used from the next draw
        /// onward; nothing is redrawn here.
        /// </summary>
        private void linesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            mode = 0;
            linesToolStripMenuItem.Image = Shared.Properties.Resources.accept;
            pointsToolStripMenuItem.Image = null;
            
        }

        private void pointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mode = 1;
            pointsToolStripMenuItem.Image = Shared.Properties.Resources.accept;
            linesToolStripMenuItem.Image = null;
        }
    }
}
