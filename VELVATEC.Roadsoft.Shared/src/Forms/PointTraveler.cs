using System;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared.Forms
{
    /// <summary>
    /// A strip map of one PR: the road runs bottom (BMP) to top (EMP) along the milepoint axis, the crossing PRs are
    /// marked at their milepoints, and the linear points sit at their milepoint, left or right of the road by their
    /// offset. Clicking a point makes it current (simple selection) or toggles its selection; the pointer marks the
    /// current point.
    /// </summary>
    public class PointTraveler : UserControl
    {
        private const string IDField = "ID";
        private const string UIDField = "UID";
        private const string LabelField = "LABEL";
        private const int ClickTolerancePixels = 6;

        private readonly TGIS_ViewerWnd _Map = new TGIS_ViewerWnd();
        private readonly CheckBox _SimpleSelection = new CheckBox();
        private readonly ScratchMapLayer _PointLayer = ScratchMapLayer.Create(true);
        private readonly ScratchMapLayer _PointerLayer = ScratchMapLayer.Create(true);

        public event PointEventHandler PointSelected;
        public event PointEventHandler PointDeselected;
        public event PointEventHandler CurrentPointChanged;
        public event EventHandler AddNewPoint;
        public event EventHandler SimpleSelectionChanged;

        public PointTraveler()
        {
            var addButton = new Button { Text = "Add Point", AutoSize = true };
            addButton.Click += (s, e) => AddNewPoint?.Invoke(this, EventArgs.Empty);
            _SimpleSelection.Text = "Simple selection";
            _SimpleSelection.AutoSize = true;
            _SimpleSelection.CheckedChanged += (s, e) => SimpleSelectionChanged?.Invoke(this, EventArgs.Empty);

            var tools = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            tools.Controls.Add(addButton);
            tools.Controls.Add(_SimpleSelection);
            _Map.Dock = DockStyle.Fill;
            _Map.Mode = TGIS_ViewerMode.Select;
            _Map.MouseUp += Map_MouseUp;
            Controls.Add(_Map);
            Controls.Add(tools);

            _PointLayer.OpenLayer();
            PointLayer.AddField(IDField, TGIS_FieldType.Number, 10, 0);
            PointLayer.AddField(UIDField, TGIS_FieldType.Number, 10, 0);
            PointLayer.AddField(LabelField, TGIS_FieldType.String, 50, 0);
            PointLayer.Params.Marker.Style = TGIS_MarkerStyle.Circle;
            PointLayer.Params.Marker.Color = Color.Blue;
            PointLayer.Params.Labels.Field = LabelField;
            _PointerLayer.OpenLayer();
            var pointer = (TGIS_LayerVector)_PointerLayer.TGISLayer;
            pointer.Params.Marker.Style = TGIS_MarkerStyle.TriangleLeft;
            pointer.Params.Marker.Size = 180;
            pointer.Params.Marker.Color = Color.Red;
        }

        /// <summary>The viewer the strip is drawn in.</summary>
        public TGIS_ViewerWnd Map => _Map;

        /// <summary>The drawn linear points (fields ID, UID and LABEL).</summary>
        public TGIS_LayerVector PointLayer => (TGIS_LayerVector)_PointLayer.TGISLayer;

        /// <summary>The map layer holding <see cref="PointLayer"/>, which keeps the selection.</summary>
        public MapLayer PointLayerScratch => _PointLayer;

        /// <summary>The layer the PR and its crossings are drawn in; a private scratch layer is made when none is set.</summary>
        public MapLayer RoadLayer { get; set; }

        /// <summary>The PR on the strip.</summary>
        public PRDetails CurrentPR { get; set; }

        /// <summary>True: a click makes the point current. False: a click selects or deselects it.</summary>
        public bool SimpleSelection
        {
            get => _SimpleSelection.Checked;
            set => _SimpleSelection.Checked = value;
        }

        /// <summary>
        /// Draws <paramref name="pr"/> from BMP to EMP with its crossing PRs and clears the points and the pointer; the
        /// points take the colour of <paramref name="mapLayer"/>'s markers.
        /// </summary>
        public void PopulateMap(PRDetails pr, MapLayer mapLayer)
        {
            CurrentPR = pr;
            if (RoadLayer == null)
            {
                RoadLayer = ScratchMapLayer.Create(true);
                RoadLayer.OpenLayer();
            }
            var road = (TGIS_LayerVector)RoadLayer.TGISLayer;
            if (road.FindField(LabelField) < 0)
                road.AddField(LabelField, TGIS_FieldType.String, 100, 0);
            road.Params.Line.Width = 3;
            road.Params.Labels.Field = LabelField;
            ClearLayer(road);
            ClearLayer(PointLayer);
            ClearPointer();
            if (mapLayer?.TGISLayer is TGIS_LayerVector source)
                PointLayer.Params.Marker.Color = source.Params.Marker.Color;

            double bmp = (double)pr.BMP;
            double emp = (double)pr.EMP;
            double tick = Math.Max((emp - bmp) / 40, 0.001);
            AddLine(road, 0, bmp, 0, emp, pr.PRNo + " " + pr.Name);
            foreach (IntersectingPR crossing in pr.IntersectingPRs)
                AddLine(road, -tick, (double)crossing.Milepoint, tick, (double)crossing.Milepoint, crossing.Name);

            _Map.Close();
            RoadLayer.AddLayerToViewer(_Map);
            _PointLayer.AddLayerToViewer(_Map);
            _PointerLayer.AddLayerToViewer(_Map);
            _Map.FullExtent();
        }

        /// <summary>Draws the point <paramref name="id"/> (map shape <paramref name="uid"/>) at its milepoint and offset.</summary>
        public void DrawPoint(int uid, string id, double milepoint, double offset)
        {
            var shape = (TGIS_ShapePoint)PointLayer.CreateShape(TGIS_ShapeType.Point);
            shape.AddPart();
            shape.AddPoint(new TGIS_Point(offset, milepoint));
            shape.SetField(IDField, int.Parse(id));
            shape.SetField(UIDField, uid);
            shape.SetField(LabelField, id);
        }

        /// <summary>Moves the pointer to <paramref name="drawnPoint"/>, the drawn point of <paramref name="id"/>.</summary>
        public void DrawPointer(TGIS_Shape drawnPoint, int id)
        {
            ClearPointer();
            var pointer = (TGIS_LayerVector)_PointerLayer.TGISLayer;
            var shape = (TGIS_ShapePoint)pointer.CreateShape(TGIS_ShapeType.Point);
            shape.AddPart();
            shape.AddPoint(drawnPoint.Centroid());
            shape.Params.Labels.Value = id.ToString();
        }

        public void ClearPointer()
        {
            ClearLayer((TGIS_LayerVector)_PointerLayer.TGISLayer);
        }

        private static void ClearLayer(TGIS_LayerVector layer)
        {
            for (int uid = layer.GetLastUid(); uid > 0; uid--)
                if (layer.GetShape(uid) != null)
                    layer.Delete(uid);
        }

        private static void AddLine(TGIS_LayerVector layer, double x1, double y1, double x2, double y2, string label)
        {
            var line = (TGIS_ShapeArc)layer.CreateShape(TGIS_ShapeType.Arc);
            line.AddPart();
            line.AddPoint(new TGIS_Point(x1, y1));
            line.AddPoint(new TGIS_Point(x2, y2));
            line.SetField(LabelField, label);
        }

        private void Map_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || _Map.Mode != TGIS_ViewerMode.Select)
                return;
            TGIS_Point at = _Map.ScreenToMap(e.Location);
            double tolerance = Math.Abs(_Map.ScreenToMap(new Point(e.X + ClickTolerancePixels, e.Y)).X - at.X);
            TGIS_Shape shape = PointLayer.Locate(at, tolerance);
            if (shape == null)
                return;
            var args = new PointEventArgs(System.Convert.ToInt32(shape.GetField(IDField)));
            if (SimpleSelection)
            {
                CurrentPointChanged?.Invoke(args);
            }
            else if (_PointLayer.SelectedUIDs.Contains(shape.Uid))
            {
                _PointLayer.DeselectShape(shape);
                PointDeselected?.Invoke(args);
            }
            else
            {
                _PointLayer.SelectShape(shape.Uid, false);
                PointSelected?.Invoke(args);
            }
            _Map.Update();
        }
    }
}
