using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.LDC.Core;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Roadsoft.Shared.PCL;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Lets the crew place a line asset along one framework segment: the ends are dragged on the traveler (the segment
    /// drawn as a bar between its two intersections), typed in as milepoints or clicked on the small map, where the line
    /// is drawn as it will be stored. The line is referenced from one of the two intersections and may be locked to its
    /// length and moved as a whole. Where the layer allows it, the line lies beside the road on the chosen side.
    /// </summary>
    public class MapLineAddEditForm : RSLDCBaseForm
    {
        /// <summary>How the line is drawn, which sides it may lie on and where the GPS was when the dialog opened.</summary>
        public class ShapeLayerConfiguration
        {
            public ShapeLayerConfiguration(bool canSnapToAssets, LinearReferenceOffsetOption offsetOptions, TGIS_ParamsLine polyLineParameters)
            {
                CanSnapToAssets = canSnapToAssets;
                OffsetOptions = offsetOptions;
                PolyLineParameters = polyLineParameters;
            }

            /// <summary>Whether the line may lie beside the road at all (with <see cref="OffsetOptions"/> naming the sides).</summary>
            public bool CanSnapToAssets { get; }
            public LinearReferenceOffsetOption OffsetOptions { get; set; }
            public TGIS_ParamsLine PolyLineParameters { get; }
            public LinearReferenceType ShapePresentationReference { get; set; }
            public string Text { get; set; }

            /// <summary>Distance in feet between the road's centre line and a line drawn beside it.</summary>
            public double Offset { get; set; }

            public TGIS_Shape InitialGPSshape { get; set; }
            public decimal InitialGPSMP { get; set; }
            public decimal InitialFWSegID { get; set; }

            /// <summary>
            /// Order matters, since the constructor selects by index in this list. Without
            /// snapping, or with Unknown options, only Center is offered; All adds Center between
            /// Left and Right.
            /// </summary>
            internal IEnumerable<SideChoice> Sides
            {
                get
                {
                    if (!CanSnapToAssets || OffsetOptions == LinearReferenceOffsetOption.Unknown)
                        return new[] { new SideChoice("Center", SideOfStreetOffset.Center) };
                    var sides = new List<SideChoice> { new SideChoice("Left", SideOfStreetOffset.Left) };
                    if (OffsetOptions == LinearReferenceOffsetOption.All)
                        sides.Add(new SideChoice("Center", SideOfStreetOffset.Center));
                    sides.Add(new SideChoice("Right", SideOfStreetOffset.Right));
                    return sides;
                }
            }
        }

        /// <summary>One placed line: its reference on the segment and its map shape.</summary>
        public class MapLineAddEditData
        {
            public MapLineAddEditData(LineSingleLinkReference linearReference, TGIS_Shape shape)
            {
                LinearReference = linearReference;
                Shape = shape;
            }

            public LineSingleLinkReference LinearReference { get; }
            public TGIS_Shape Shape { get; }
        }

        internal class SideChoice
        {
            /// <summary>
            /// A choice may stand for several sides; "Both sides" yields one line per side.
            /// </summary>
            public SideChoice(string text, params SideOfStreetOffset[] sides)
            {
                Text = text;
                Sides = sides;
            }

            public string Text { get; }
            public SideOfStreetOffset[] Sides { get; }
            public override string ToString() => Text;
        }

        private readonly LDCManager _LDCManager;
        private readonly ShapeLayerConfiguration _Config;
        private readonly LineSingleLinkReference _Reference;
        private readonly FrameworkSegment _FWSeg;
        private readonly TGIS_ShapeArc _Segment;
        private readonly TGIS_Extent _Extent;
        private readonly LineReferenceData _Data;
        private readonly TGIS_ViewerWnd _Viewer = new TGIS_ViewerWnd { Dock = DockStyle.Fill, Mode = TGIS_ViewerMode.Select };
        private readonly LineTravelerControl _Traveler;
        private readonly NumericUpDown _BottomMP = NewMilepointBox();
        private readonly NumericUpDown _TopMP = NewMilepointBox();
        private readonly Label _LengthLabel = new Label { AutoSize = true, Margin = new Padding(3, 7, 12, 3) };
        private readonly CheckBox _LockLength = new CheckBox { Text = "Lock length", AutoSize = true, Margin = new Padding(3, 5, 12, 3) };
        private readonly ComboBox _ReferencePoint = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly ComboBox _Units = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
        private readonly ComboBox _Side = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
        private readonly Button _OKButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button _CancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private ScratchMapLayer _EditLayer;
        private readonly List<TGIS_Shape> _LineShapes = new List<TGIS_Shape>();
        private bool _Showing;

        private MapLineAddEditForm(LDCManager ldcManager, RoadsoftLayerType layerType, RoadsoftNetwork network, TGIS_Extent extent,
            ShapeLayerConfiguration config, LineSingleLinkReference reference, bool bothSides)
        {
            _LDCManager = ldcManager;
            _Config = config;
            _Reference = reference;
            // The caller's reference object is changed here, whether the dialog ends with OK or is
            // cancelled.
            _Reference.LayerTypeID = layerType.ID;
            if (network != null)
                _Reference.Network = network;

            // An unknown segment, or one not on any searched layer, throws before the form is
            // built.
            _FWSeg = FrameworkSegment.Retrieve(reference.LinkID)
                     ?? throw new LDCCoreException(string.Concat("Framework segment ", reference.LinkID.ToString(), " was not found."));
            _Segment = FindSegmentShape(ldcManager, reference.LinkID)
                       ?? throw new LDCCoreException(string.Concat("Framework segment ", reference.LinkID.ToString(), " is not on the map."));
            // With no extent given, the map opens on the segment alone.
            _Extent = extent ?? _Segment.Extent;
            _Data = new LineReferenceData(reference.LinkID, (double)_FWSeg.BMP, (double)_FWSeg.EMP, _FWSeg.Bpt, _FWSeg.Ept);
            _Traveler = new LineTravelerControl(ldcManager, config) { Dock = DockStyle.Right, Width = 320 };

            Text = config.Text;
            Size = new Size(1080, 640);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _OKButton;
            CancelButton = _CancelButton;

            _ReferencePoint.Items.Add(string.Concat("From ", _FWSeg.BeginningPoint.Name));
            _ReferencePoint.Items.Add(string.Concat("From ", _FWSeg.EndingPoint.Name));
            // Only a reference point equal to the segment's end point selects the second entry;
            // any other ID, including that of a new reference, measures from the beginning.
            _ReferencePoint.SelectedIndex = reference.RefPointID == _FWSeg.Ept ? 1 : 0;
            _Units.Items.AddRange(new object[] { GlobalLengthUnit.Feet, GlobalLengthUnit.Miles });
            _Units.SelectedIndex = 0;
            foreach (var side in config.Sides)
                _Side.Items.Add(side);
            // "Both sides" is offered only when adding and only when Left and Right are both
            // available. It is not in config.Sides, so the search below never selects it.
            if (bothSides && _Side.Items.Count > 1)
                _Side.Items.Add(new SideChoice("Both sides", SideOfStreetOffset.Left, SideOfStreetOffset.Right));
            // The stored OffsetPosition is matched to each choice's first side; no match gives -1,
            // which Math.Max turns into the first choice. The change event calls DrawLine, which
            // does nothing until OnLoad creates the layer.
            _Side.SelectedIndex = Math.Max(0, config.Sides.ToList().FindIndex(s => (short)s.Sides[0] == reference.OffsetPosition));

            var caption = new Label
            {
                Dock = DockStyle.Top,
                Height = 36,
                Padding = new Padding(4),
                Text = "Drag the ends of the line on the traveler at the right, type the milepoints below or click on the map next to the segment." +
                       Environment.NewLine + "Click 'OK' when finished."
            };
            var fields = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = true };
            fields.Controls.Add(new Label { Text = "Begin MP", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            fields.Controls.Add(_BottomMP);
            fields.Controls.Add(new Label { Text = "End MP", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            fields.Controls.Add(_TopMP);
            fields.Controls.Add(_LengthLabel);
            fields.Controls.Add(_LockLength);
            fields.Controls.Add(_ReferencePoint);
            fields.Controls.Add(_Units);
            // The side chooser is shown only when there is a choice to make.
            if (_Side.Items.Count > 1)
            {
                fields.Controls.Add(new Label { Text = "Side", AutoSize = true, Margin = new Padding(12, 7, 3, 3) });
                fields.Controls.Add(_Side);
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.RightToLeft, Width = 170 };
            buttons.Controls.Add(_CancelButton);
            buttons.Controls.Add(_OKButton);
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 64, Padding = new Padding(4) };
            bottom.Controls.Add(fields);
            bottom.Controls.Add(buttons);

            Controls.Add(_Viewer);
            Controls.Add(_Traveler);
            Controls.Add(caption);
            Controls.Add(bottom);

            _Viewer.MouseUp += Viewer_MouseUp;
            _BottomMP.ValueChanged += (s, e) => MilepointTyped(_BottomMP, false);
            _TopMP.ValueChanged += (s, e) => MilepointTyped(_TopMP, true);
            _LockLength.CheckedChanged += (s, e) => _Data.DraggingLine = _LockLength.Checked;
            _ReferencePoint.SelectedIndexChanged += ReferencePoint_SelectedIndexChanged;
            _Units.SelectedIndexChanged += (s, e) => _Data.Units = (GlobalLengthUnit)_Units.SelectedItem;
            _Side.SelectedIndexChanged += (s, e) => DrawLine();
        }

        /// <summary>
        /// Opens the dialog on the segment of <paramref name="reference"/> (its LinkID) with the line covering the whole
        /// segment. Returns one line per chosen side (two for "Both sides"), each with its own reference; null when cancelled.
        /// </summary>
        public static IEnumerable<MapLineAddEditData> AddLine(LDCManager ldcManager, RoadsoftLayerType layerType, RoadsoftNetwork network, Extent extent,
            ShapeLayerConfiguration config, LineSingleLinkReference reference)
        {
            using (var form = new MapLineAddEditForm(ldcManager, layerType, network, extent, config, reference, true))
            {
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                // Result is read before the using block disposes the form.
                return form.Result();
            }
        }

        /// <summary>
        /// Opens the dialog on an existing line (<paramref name="shape"/>, referenced by <paramref name="reference"/>);
        /// on OK the reference is updated (not saved) and returned with the new shape; null when cancelled.
        /// </summary>
        public static MapLineAddEditData EditLine(LDCManager ldcManager, RoadsoftLayerType layerType, RoadsoftNetwork network, TGIS_ShapeArc shape,
            LineSingleLinkReference reference, ShapeLayerConfiguration config)
        {
            using (var form = new MapLineAddEditForm(ldcManager, layerType, network, shape?.Extent, config, reference, false))
            {
                // Set before ShowDialog so OnLoad restores these ends.
                form._Data.CurrentBottomMP = reference.BMP;
                form._Data.CurrentTopMP = reference.EMP;
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                // Editing never offers "Both sides", so Result has exactly one entry.
                return form.Result().First();
            }
        }

        private static NumericUpDown NewMilepointBox() =>
            new NumericUpDown { DecimalPlaces = 3, Increment = 0.001m, Width = 80, Maximum = 100000 };

        /// <summary>The shape of the framework segment on the framework segment layer (or on the road layer the GPS snaps to).</summary>
        private static TGIS_ShapeArc FindSegmentShape(LDCManager ldcManager, int fwSegID)
        {
            // The framework segment layer is searched before the GPS snap layer; a missing layer
            // is skipped.
            var layers = new[] { ldcManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)], ldcManager.GPSSnapMapLayer };
            foreach (var layer in layers.Where(l => l?.TGISLayer != null))
            {
                // The shape with the current segment UID is tried first and used only if its
                // FWSegID matches.
                var current = layer.GetShape(ldcManager.CurrentSegmentUID);
                if (current is TGIS_ShapeArc arc && System.Convert.ToInt32(current.GetField("FWSegID")) == fwSegID)
                    return arc;
                // A match that is not an arc is passed over and the next layer is searched.
                if (layer.TGISLayer.FindFirst(null, "FWSegID=" + fwSegID) is TGIS_ShapeArc found)
                    return found;
            }
            return null;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _Viewer.CS = _LDCManager.MainMapViewer.CS;
            _EditLayer = new ScratchMapLayer(true);
            _EditLayer.AddLayerToViewer(_Viewer);
            var editLayer = (TGIS_LayerVector)_EditLayer.TGISLayer;
            // Other roads in the extent come from the GPS snap layer; without it none are drawn.
            var roads = (_LDCManager.GPSSnapMapLayer?.TGISLayer as TGIS_LayerVector)?.Loop(_Extent).Cast<TGIS_Shape>().ToList() ?? new List<TGIS_Shape>();
            // The segment itself is left out here and added afterwards in a darker colour.
            foreach (var road in roads.Where(r => r.Uid != _Segment.Uid))
            {
                var copy = editLayer.AddShape(road.CreateCopy(), false);
                copy.Params.Line.Color = Color.LightGray;
                copy.Params.Line.Width = -2;
            }
            var segment = editLayer.AddShape(_Segment.CreateCopy(), false);
            segment.Params.Line.Color = Color.DimGray;
            segment.Params.Line.Width = -3;
            if (_Config.InitialGPSshape != null)
            {
                var car = editLayer.AddShape(_Config.InitialGPSshape.CreateCopy(), false);
                car.Params.Marker.Style = TGIS_MarkerStyle.Cross;
                car.Params.Marker.Size = -15;
                car.Params.Marker.Color = Color.Black;
            }
            _Viewer.VisibleExtent = TGIS_Utils.GisMaxExtent(_Extent, _Segment.Extent);

            // The current ends are kept and written back after the traveler receives _Data, so the
            // ends set before the dialog opened are the ones shown.
            var bottom = _Data.CurrentBottomMP;
            var top = _Data.CurrentTopMP;
            // Narrowing the range can clamp a box's value and raise ValueChanged; _Showing keeps
            // that from moving an end of the line.
            _Showing = true;
            _BottomMP.Maximum = _TopMP.Maximum = _FWSeg.EMP;
            _BottomMP.Minimum = _TopMP.Minimum = _FWSeg.BMP;
            _Showing = false;
            _Traveler.ReferenceData = _Data;
            _Data.CurrentBottomMP = bottom;
            _Data.CurrentTopMP = top;
            // Subscribed only after the ends are restored; ShowData below draws the first state
            // once.
            _Data.PropertyChanged += Data_PropertyChanged;
            // Applies the selected reference intersection to _Data and the traveler.
            ReferencePoint_SelectedIndexChanged(this, EventArgs.Empty);
            if (_LDCManager.GPSHelper != null)
                _Traveler.FormLoaded();
            ShowData();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Result rounds both ends to 0.001 mile, so a shorter line could be stored with equal
            // milepoints; closing with OK is refused instead.
            if (DialogResult == DialogResult.OK && _Data.Length < 0.001)
            {
                MessageBox.Show(this, "The line must be at least 0.001 mile long.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LineReferenceData.CurrentBottomMP) || e.PropertyName == nameof(LineReferenceData.CurrentTopMP) ||
                e.PropertyName == nameof(LineReferenceData.Units))
                ShowData();
        }

        private void ShowData()
        {
            // _Showing stops the ValueChanged raised here from being taken as typed input, which
            // would move the ends again.
            _Showing = true;
            // NumericUpDown.Value throws outside Minimum..Maximum, so the value is rounded to the
            // box's three decimals and clamped first.
            _BottomMP.Value = Clamp((decimal)Math.Round(_Data.CurrentBottomMP, 3), _BottomMP);
            _TopMP.Value = Clamp((decimal)Math.Round(_Data.CurrentTopMP, 3), _TopMP);
            _Showing = false;
            _LengthLabel.Text = "Length " + _Data.FormatDistance(_Data.Length);
            DrawLine();
        }

        private static decimal Clamp(decimal value, NumericUpDown box) => Math.Max(box.Minimum, Math.Min(box.Maximum, value));

        /// <summary>A typed milepoint moves that end; with the length locked the other end follows.</summary>
        private void MilepointTyped(NumericUpDown box, bool top)
        {
            if (_Showing)
                return;
            MoveEnd((double)box.Value, top);
        }

        private void MoveEnd(double milepoint, bool top)
        {
            // Both ends stay inside the segment's milepoints.
            milepoint = Math.Max(_Data.SegmentBottomMP, Math.Min(_Data.SegmentTopMP, milepoint));
            if (_Data.DraggingLine)
            {
                // With the length locked the whole line moves, pushed back inside the segment. On
                // 0.000-1.000 with 0.200 locked, a top typed as 0.100 gives 0.000-0.200 and a
                // bottom typed as 0.900 gives 0.800-1.000.
                var bottom = top ? milepoint - _Data.LockedLength : milepoint;
                bottom = Math.Max(_Data.SegmentBottomMP, Math.Min(_Data.SegmentTopMP - _Data.LockedLength, bottom));
                _Data.CurrentBottomMP = bottom;
                _Data.CurrentTopMP = bottom + _Data.LockedLength;
            }
            else if (top)
                _Data.CurrentTopMP = Math.Max(_Data.CurrentBottomMP, milepoint);
            else
                _Data.CurrentBottomMP = Math.Min(_Data.CurrentTopMP, milepoint);
            // Called directly so the boxes show the clamped result even where no property of _Data
            // changed.
            ShowData();
        }

        /// <summary>A click next to the segment moves the nearer end of the line to the milepoint there.</summary>
        private void Viewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            int part = 0, index = 0;
            double offset = 0;
            // Used as a distance along the segment shape in map units, as ToMilepoint expects.
            var measure = _Segment.GetDistanceOnLine(_Viewer.ScreenToMap(e.Location), ref part, ref index, ref offset);
            var milepoint = ToMilepoint(measure);
            // The nearer end moves; a click exactly midway moves the bottom end.
            MoveEnd(milepoint, Math.Abs(milepoint - _Data.CurrentTopMP) < Math.Abs(milepoint - _Data.CurrentBottomMP));
        }

        private void ReferencePoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            _Data.CurrentPointID = _ReferencePoint.SelectedIndex == 1 ? _Data.EndPointID : _Data.BegPointID;
            if (_Traveler.ReferenceData != null)
                _Traveler.SwitchReferenceIntersection();
        }

        /// <summary>A milepoint of the segment shape, read from its field (a road layer's piece may cover only part of the segment).</summary>
        private double ShapeMilepoint(string field, double segmentMilepoint)
        {
            var value = _Segment.GetField(field);
            // A missing or DBNull field falls back to the segment's own milepoint.
            return value == null || value is DBNull ? segmentMilepoint : System.Convert.ToDouble(value);
        }

        private double ToMilepoint(double measure)
        {
            double bottom = ShapeMilepoint("BMP", _Data.SegmentBottomMP), top = ShapeMilepoint("EMP", _Data.SegmentTopMP), length = _Segment.Length();
            // Linear along the shape: with BMP 1.0, EMP 2.0 and a length of 500, a measure of 125
            // gives 1.25. A zero-length shape gives its BMP.
            return length <= 0 ? bottom : bottom + measure / length * (top - bottom);
        }

        private double ToMeasure(double milepoint)
        {
            double bottom = ShapeMilepoint("BMP", _Data.SegmentBottomMP), top = ShapeMilepoint("EMP", _Data.SegmentTopMP);
            // The inverse of ToMilepoint, so 1.25 gives 125 with the same numbers. A milepoint
            // outside the shape's own range gives a measure before 0 or past its length; a shape
            // whose EMP is not above its BMP gives 0.
            return top <= bottom ? 0 : (milepoint - bottom) / (top - bottom) * _Segment.Length();
        }

        private SideOfStreetOffset[] SelectedSides => ((SideChoice)_Side.SelectedItem)?.Sides ?? new[] { SideOfStreetOffset.Center };

        /// <summary>
        /// The piece of the segment between the current milepoints; a line on the left or right lies
        /// <see cref="ShapeLayerConfiguration.Offset"/> feet beside it.
        /// </summary>
        private TGIS_ShapeArc BuildLine(SideOfStreetOffset side)
        {
            var piece = _Segment.GetSegment(ToMeasure(_Data.CurrentBottomMP), ToMeasure(_Data.CurrentTopMP));
            var shapeMiles = ShapeMilepoint("EMP", _Data.SegmentTopMP) - ShapeMilepoint("BMP", _Data.SegmentBottomMP);
            // Map units per foot of this shape: 800 map units over 0.5 mile (2640 ft) gives about
            // 0.303, so an Offset of 12 ft is about 3.64 map units. A shape without a positive
            // mile span gets no offset.
            var mapUnitsPerFoot = shapeMiles > 0 ? _Segment.Length() / (shapeMiles * 5280) : 0;
            // Positive moves left of the direction the segment is drawn, negative right.
            var offset = side == SideOfStreetOffset.Center ? 0 : _Config.Offset * mapUnitsPerFoot * (side == SideOfStreetOffset.Left ? 1 : -1);
            var line = new TGIS_ShapeArc();
            for (int p = 0; p < piece.GetNumParts(); p++)
            {
                line.AddPart();
                int count = piece.GetPartSize(p);
                for (int i = 0; i < count; i++)
                {
                    var point = piece.GetPoint(p, i);
                    if (offset != 0 && count > 1)
                    {
                        // The direction at each point runs from the previous to the next point,
                        // using the first or last pair at the ends. Turning it a quarter left
                        // gives the normal (-dy, dx) the point is shifted along.
                        var a = piece.GetPoint(p, Math.Max(0, i - 1));
                        var b = piece.GetPoint(p, Math.Min(count - 1, i + 1));
                        double dx = b.X - a.X, dy = b.Y - a.Y, len = Math.Sqrt(dx * dx + dy * dy);
                        // A point whose neighbours coincide has no direction and is left
                        // unshifted, as are the points of single-point parts.
                        if (len > 0)
                            point = new TGIS_Point(point.X - dy / len * offset, point.Y + dx / len * offset);
                    }
                    line.AddPoint(point);
                }
            }
            // The returned shape takes the configured pen; the preview drawn in DrawLine sets its
            // own colour and width.
            var look = _Config.PolyLineParameters;
            if (look != null)
            {
                var pen = line.Params.Line;
                pen.Color = look.Color;
                pen.Style = look.Style;
                pen.Pattern = look.Pattern;
                pen.Width = look.Width;
                pen.OutlineColor = look.OutlineColor;
                pen.OutlineStyle = look.OutlineStyle;
                pen.OutlinePattern = look.OutlinePattern;
                pen.OutlineWidth = look.OutlineWidth;
            }
            return line;
        }

        private void DrawLine()
        {
            // Before OnLoad there is no layer to draw on.
            if (_EditLayer == null)
                return;
            var editLayer = (TGIS_LayerVector)_EditLayer.TGISLayer;
            // The previous preview shapes are removed first, so a change of ends or side leaves
            // only the current lines.
            foreach (var shape in _LineShapes)
                shape.Delete();
            _LineShapes.Clear();
            foreach (var side in SelectedSides)
            {
                var drawn = editLayer.AddShape(BuildLine(side), false);
                drawn.Params.Line.Color = _Config.PolyLineParameters?.Color ?? Color.OrangeRed;
                drawn.Params.Line.Width = -4;
                _LineShapes.Add(drawn);
            }
            _Viewer.Update();
        }

        private IEnumerable<MapLineAddEditData> Result()
        {
            var result = new List<MapLineAddEditData>();
            foreach (var side in SelectedSides)
            {
                // The first side writes into the caller's reference, which EditLine relies on.
                // Further sides get a new reference with only AssetID, LayerTypeID and Network
                // copied, and the rest is set below.
                var reference = result.Count == 0 ? _Reference : CopyOf(_Reference);
                // Rounded to three decimals, matching the boxes and the minimum length checked on
                // closing.
                reference.BMP = Math.Round(_Data.CurrentBottomMP, 3);
                reference.EMP = Math.Round(_Data.CurrentTopMP, 3);
                reference.CorridorID = (int)_FWSeg.PR;
                reference.LinkID = _FWSeg.FWSegID;
                reference.OffsetPosition = (short)side;
                reference.RefPointID = _Data.CurrentPointID;
                reference.SegmentName = string.Concat(_FWSeg.BeginningPoint.Name, " and ", _FWSeg.EndingPoint.Name);
                result.Add(new MapLineAddEditData(reference, BuildLine(side)));
            }
            return result;
        }

        private static LineSingleLinkReference CopyOf(LineSingleLinkReference reference) =>
            new LineSingleLinkReference
            {
                AssetID = reference.AssetID,
                LayerTypeID = reference.LayerTypeID,
                Network = reference.Network
            };

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _Traveler.FormClose();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _EditLayer != null)
            {
                _EditLayer.RemoveLayerFromMap();
                _EditLayer.Dispose();
                // Cleared so a later DrawLine finds no layer and returns.
                _EditLayer = null;
            }
            base.Dispose(disposing);
        }
    }
}
