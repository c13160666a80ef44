using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Linq;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Lets the crew place a new point asset on a small map of the road segments near the GPS position: a click puts
    /// the point, which is referenced (route, milepoint, framework segment) to the nearest of those segments. OK is
    /// possible once the point is referenced; <see cref="LinearReferenceData"/> and <see cref="NewShape"/> give the result.
    /// </summary>
    public class MapPointEdit : RSLDCBaseForm
    {
        /// <summary>How the point is drawn and whether it is moved onto its segment or may stay beside it.</summary>
        public class ShapeLayerConfiguration
        {
            public ShapeLayerConfiguration(bool canSnapToAssets, LinearReferenceOffsetOption offsetOptions, TGIS_ParamsMarker markerParameters)
            {
                CanSnapToAssets = canSnapToAssets;
                OffsetOptions = offsetOptions;
                MarkerParameters = markerParameters;
            }

            public bool CanSnapToAssets { get; }
            public LinearReferenceOffsetOption OffsetOptions { get; }
            public TGIS_ParamsMarker MarkerParameters { get; }
            public LinearReferenceType ShapePresentationReference { get; set; }
            public string Text { get; set; }

            /// <summary>A point drawn beside its segment keeps the offset the crew gave it; otherwise it sits on the segment.</summary>
            internal bool SnapsOntoSegment =>
                CanSnapToAssets && OffsetOptions == LinearReferenceOffsetOption.Unknown && ShapePresentationReference != LinearReferenceType.WithOffset;
        }

        private readonly LDCManager _LDCManager;
        private readonly MapLayerBindingList<MapLayer> _Layers;
        private readonly Dictionary<TGIS_Shape, int> _Segments;
        private readonly ShapeLayerConfiguration _Config;
        private readonly TGIS_ViewerWnd _Viewer = new TGIS_ViewerWnd { Dock = DockStyle.Fill, Mode = TGIS_ViewerMode.Select };
        private readonly Label _ReferenceLabel = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Button _OKButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Dock = DockStyle.Right };
        private readonly Button _CancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
        private ScratchMapLayer _EditLayer;

        public MapPointEdit(LDCManager ldcManager, MapLayerBindingList<MapLayer> layers, Dictionary<TGIS_Shape, int> segments, RoadsoftLayerType layerType)
            : this(ldcManager, layers, segments, layerType,
                new ShapeLayerConfiguration(true, LinearReferenceOffsetOption.Unknown, new TGIS_ParamsMarker { Size = -12, Style = TGIS_MarkerStyle.Circle })
                {
                    ShapePresentationReference = LinearReferenceType.PointEvent,
                    Text = layerType.Description + " Location"
                })
        {
        }

        public MapPointEdit(LDCManager ldcManager, MapLayerBindingList<MapLayer> layers, Dictionary<TGIS_Shape, int> segments, RoadsoftLayerType layerType, ShapeLayerConfiguration config)
        {
            _LDCManager = ldcManager;
            _Layers = layers;
            // A null dictionary counts as no segments. Any point placed then stays unreferenced.
            _Segments = segments ?? new Dictionary<TGIS_Shape, int>();
            _Config = config;

            Text = config.Text;
            Size = new Size(640, 520);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _OKButton;
            CancelButton = _CancelButton;

            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 34, Padding = new Padding(4) };
            bottom.Controls.Add(_ReferenceLabel);
            bottom.Controls.Add(_OKButton);
            bottom.Controls.Add(_CancelButton);
            Controls.Add(_Viewer);
            Controls.Add(bottom);

            _Viewer.MouseUp += Viewer_MouseUp;
        }

        /// <summary>Where the point is referenced; null until it lies near one of the segments.</summary>
        public ReferencedPoint LinearReferenceData { get; private set; }

        /// <summary>The placed point.</summary>
        public TGIS_Shape NewShape { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Takes the main map's coordinate system so the segments and the GPS position from the
            // main map line up here.
            _Viewer.CS = _LDCManager.MainMapViewer.CS;
            _Layers.AddLayersToViewer(_Viewer);
            _EditLayer = new ScratchMapLayer(true);
            _EditLayer.AddLayerToViewer(_Viewer);

            var editLayer = (TGIS_LayerVector)_EditLayer.TGISLayer;
            foreach (var segment in _Segments.Keys)
                editLayer.AddShape(segment, false);

            // Union of all segment extents, for example (0,0)-(10,5) and (8,2)-(20,9) give
            // (0,0)-(20,9). It is null when there are no segments, and then the view keeps its own
            // extent.
            TGIS_Extent extent = _Segments.Keys.Aggregate((TGIS_Extent)null, (all, s) => all == null ? s.Extent : TGIS_Utils.GisMaxExtent(all, s.Extent));
            if (extent != null)
                _Viewer.VisibleExtent = extent;

            // The first point goes at the GPS position, else at the centre of the segments. With
            // neither, nothing is placed until the crew clicks.
            var gpsShape = _LDCManager.GPSHelper?.GpsShape;
            if (gpsShape != null)
                PlacePoint(gpsShape.Centroid());
            else if (extent != null)
                PlacePoint(new TGIS_Point((extent.XMin + extent.XMax) / 2, (extent.YMin + extent.YMax) / 2));
            else
                _ReferenceLabel.Text = "No road segment is near the GPS position.";
        }

        private void Viewer_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the left button places the point.
            if (e.Button == MouseButtons.Left)
                PlacePoint(_Viewer.ScreenToMap(e.Location));
        }

        /// <summary>References <paramref name="location"/> to the nearest segment and draws the point there.</summary>
        private void PlacePoint(TGIS_Point location)
        {
            // The segment nearest the location wins. With no segments this is null, so the point
            // stays unreferenced and OK stays disabled.
            TGIS_Shape segment = _Segments.Keys.OrderBy(s => s.Distance(location, 0)).FirstOrDefault();
            TGIS_Point onSegment = location;
            // Cleared on every placement so a click away from all segments never keeps the
            // previous click's reference.
            LinearReferenceData = null;
            if (segment != null)
            {
                // onSegment is moved to the point on the segment nearest the location. The
                // reference is always taken there, even when the marker is drawn at the click.
                segment.Distance2Part(location, 0, 0, ref onSegment);
                LinearReferenceData = LDCGpsSnapHelper.LDCGenerateReferenceInformation(segment, onSegment.ToCoordinate());
            }

            // Only one placed point exists at a time; each click replaces the previous one on the
            // edit layer.
            NewShape?.Delete();
            var point = (TGIS_ShapePoint)((TGIS_LayerVector)_EditLayer.TGISLayer).CreateShape(TGIS_ShapeType.Point);
            point.AddPart();
            // The marker sits on the segment only when the configuration snaps and a segment was
            // found. Otherwise it stays where the crew clicked.
            point.AddPoint(segment != null && _Config.SnapsOntoSegment ? onSegment : location);
            var marker = point.Params.Marker;
            var look = _Config.MarkerParameters;
            marker.Color = look.Color;
            marker.OutlineColor = look.OutlineColor;
            marker.OutlinePattern = look.OutlinePattern;
            marker.OutlineStyle = look.OutlineStyle;
            marker.OutlineWidth = look.OutlineWidth;
            marker.Size = look.Size;
            marker.Style = look.Style;
            marker.Symbol = look.Symbol;
            NewShape = point;

            // OK is enabled only with a reference, so a caller that gets DialogResult.OK can read
            // LinearReferenceData as non-null.
            _OKButton.Enabled = LinearReferenceData != null;
            _ReferenceLabel.Text = LinearReferenceData == null
                ? "Click on the map next to a road segment."
                : string.Format("PR {0}, milepoint {1:0.000} (segment {2:0.000} - {3:0.000})",
                    LinearReferenceData.PR.PRNo, LinearReferenceData.Milepoint, LinearReferenceData.BMP, LinearReferenceData.EMP);
            _Viewer.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // These layers belong to the caller; they are taken off this viewer's map but not
                // disposed here.
                foreach (var layer in _Layers)
                    layer.RemoveLayerFromMap();
                // Null when the form is disposed without ever loading.
                if (_EditLayer != null)
                {
                    _EditLayer.RemoveLayerFromMap();
                    _EditLayer.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
