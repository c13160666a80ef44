/*
 * Hosts a TatukGIS viewer that draws a road segment as a vertical strip, with map Y running from 0
 * at the segment bottom to MAX_SEGLEN at its top, and lets the user drag the bottom or top end of
 * an edited line along that strip. Assigning ReferenceData rebuilds every layer through
 * SetupTraveler: intersection lines, guardrail bars with labeled dimension sidelines, and an
 * UNDERLN layer that holds the hit-test shapes and drag circles. The mouse handlers turn the
 * pointer's Y into miles from the segment bottom, clamp it, write CurrentBottomMP or CurrentTopMP
 * back to the shared LineReferenceData and redraw. Property changes on that object trigger a
 * redraw in turn. Between FormLoaded and FormClose, GPS position events draw a car marker on a
 * scratch layer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;
using Point = System.Drawing.Point;

namespace DALRINOR.LDC.Core {
    /// <summary>
    /// Control whose only child is the _Traveler viewer. All drawing happens in viewer layers, and
    /// each redraw deletes a layer by name and creates it again.
    /// </summary>
    public class LineTravelerControl : Control {
        /// <summary>
        /// Map units of padding added below 0 and above MAX_SEGLEN in every layer extent built
        /// here, so each extent covers Y from -3000 to 103000.
        /// </summary>
        internal const int EXTENT_BUFFER = 3000;
        /// <summary>
        /// Y value of the strip top (MapTop) and upper bound of the layer extents; the strip bottom
        /// is Y 0.
        /// </summary>
        internal const int MAX_SEGLEN = 100000;
        /// <summary>
        /// Unknown coordinate system that the static constructor builds once; it is assigned to the
        /// viewer's CS in the instance constructor.
        /// </summary>
        private static readonly TGIS_CSUnknownCoordinateSystem _TgisCSUnknownCoordinateSystem2;
        internal const int LINE_WIDTH = -4;
        /// <summary>
        /// Horizontal unit for extents: the guide and intersection layers span x from 0 to 4 *
        /// LINE_OFFSET (48000), and the guardrail layer spans x from -3000 to 3000.
        /// </summary>
        internal const int LINE_OFFSET = 12000;
        private readonly string _EditCaption;
        /// <summary>
        /// Viewer docked to fill this control; every layer in this class is added to it, and its
        /// MouseDown starts each drag.
        /// </summary>
        private readonly TGIS_ViewerWnd _Traveler;
        /// <summary>
        /// Supplies InitialGPSshape, InitialGPSMP and InitialFWSegID, which decide whether and
        /// where the GPS marks are drawn.
        /// </summary>
        private readonly VELVATEC.Roadsoft.LDC.Core.MapLineAddEditForm.ShapeLayerConfiguration _Config;
        /// <summary>
        /// Source of GPSHelper, whose PositionChanged event drives the car marker between
        /// FormLoaded and FormClose.
        /// </summary>
        private readonly VELVATEC.Roadsoft.LDC.Core.LDCManager _LDCManager;

        /// <summary>
        ///     The framework being edited
        /// </summary>
        private FrameworkSegment _CurrentFWSeg;

        /// <summary>
        /// Traveler-unit Y values of the current and strip ends. The ReferenceData setter replaces
        /// this object; the drag and property-change handlers change it in place.
        /// </summary>
        private TravelerPosition _CurrentPosition;
        /// <summary>
        /// SetupTraveler takes its edit-existing branch only when this equals EditExisting; the
        /// enum default is AddNew.
        /// </summary>
        private FormMode _FormMode;
        private Dictionary<int, IntInfo> _IntersectionInfoList;
        /// <summary>
        /// Backing field for IsTopTraveler; true while the drag moves the top end.
        /// </summary>
        private bool _IsTopTraveler;
        /// <summary>
        /// Set on MouseDown and cleared on MouseUp; MouseMove does nothing while it is false.
        /// </summary>
        private bool _MouseIsDown;
        private VELVATEC.Roadsoft.LDC.Core.LineReferenceData _ReferenceData;
        /// <summary>
        /// Orange circles on the ends being dragged, kept in the UNDERLN layer and deleted on
        /// MouseUp. While one is null, MouseDown first moves that end to the click.
        /// </summary>
        private TGIS_ShapePoint _TravelerDragBottomPt;
        private TGIS_ShapePoint _TravelerDragTopPt;
        /// <summary>
        /// GPS car marker on the scratch layer; it is recreated on each position event.
        /// </summary>
        private TGIS_ShapePoint _CarShape;
        /// <summary>
        /// Zero-size points at the current top and bottom; they exist only to measure which end a
        /// click is nearer to.
        /// </summary>
        private TGIS_ShapePoint _TravelerTopGrailPoint;
        private TGIS_ShapePoint _TravelerBottomGrailPoint;
        /// <summary>
        /// Green markers at MapTop and MapBot; UpdateReferencedIntersection leaves exactly one of
        /// them visible.
        /// </summary>
        private TGIS_ShapePoint _TravelerTopIntPoint;
        private TGIS_ShapePoint _TravelerBottomIntPoint;
        /// <summary>
        /// Hit-test lines used by MouseDown only when _TravelerUnderLine is null; AddUnderline sets
        /// both to null.
        /// </summary>
        private TGIS_ShapeArc _TravelerTopLine;
        private TGIS_ShapeArc _TravelerBottomLine;
        /// <summary>
        /// Overlay for the GPS car marker; each SetupTraveler call creates a new one.
        /// </summary>
        private VELVATEC.Tatuk.ScratchMapLayer _ScratchMapLayer;

        /// <summary>
        /// Arc from MapBot to MapTop in the UNDERLN layer; MouseDown ignores any click more than 15
        /// zoom-scaled units away from it.
        /// </summary>
        private TGIS_ShapeArc _TravelerUnderLine;

        /// <summary>
        ///     used to identify the underlying line
        /// </summary>
        internal const string TRAV_UNDERLN_LYR = "UNDERLN";

        /// <summary>
        /// Builds the viewer in Select mode and wires only MouseDown. MouseMove and MouseUp are
        /// attached only for the length of each drag. No layers exist until ReferenceData is
        /// assigned.
        /// </summary>
        public LineTravelerControl(VELVATEC.Roadsoft.LDC.Core.LDCManager ldcm, VELVATEC.Roadsoft.LDC.Core.MapLineAddEditForm.ShapeLayerConfiguration config) {
            _EditCaption = @"Edit the Length and/or Reference Distance using the traveler on the right." + Environment.NewLine +
                "Click 'OK' when finished.";

            _Traveler = new TGIS_ViewerWnd {
                AllowDrop = true,
                BackColor = SystemColors.Window,
                BorderStyle = BorderStyle.Fixed3D,
                Copyright = @"TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERVED.",
                CS = _TgisCSUnknownCoordinateSystem2,
                Cursor = Cursors.Default,
                CursorForDrag = Cursors.Default,
                CursorForEdit = Cursors.Default,
                CursorForSelect = Cursors.Default,
                CursorForUserDefined = Cursors.Default,
                CursorForZoom = Cursors.Default,
                CursorForZoomEx = Cursors.Default,
                Device = TGIS_Device.GDI,
                Dock = DockStyle.Fill,
                FullPaint = true,
                Location = new Point(0, 0),
                MultiUserMode = TGIS_MultiUser.Single,
                Name = "_Traveler",
                PrinterModeForceBitmap = false,
                PrinterTileSize = 1024,
                PrintFooter = null,
                PrintFooterFont = new System.Drawing.Font(
                    new System.Drawing.FontFamily("Arial"),
                    10F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte)(0))),
                PrintFooterFontColor = SystemColors.WindowText,
                PrintSubtitle = null,
                PrintSubtitleFont = new System.Drawing.Font(
                    new System.Drawing.FontFamily("Arial"),
                    14F,
                    System.Drawing.FontStyle.Bold,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte)(0))),
                PrintSubtitleFontColor = SystemColors.WindowText,
                PrintTitle = null,
                PrintTitleFont = new System.Drawing.Font(
                    new System.Drawing.FontFamily("Arial"),
                    18F,
                    System.Drawing.FontStyle.Bold,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte)(0))),
                PrintTitleFontColor = SystemColors.WindowText,
                RotationAngle = 0.00,
                ScaleAsFloat = 1.00,
                ScaleAsText = "1:1",
                SelectionColor = Color.White,
                SelectionPattern = null,
                Size = new System.Drawing.Size(300, 200),
                TabIndex = 4,
                TemporaryScaleInternal = 0.00,
                View3D = false,
                ViewportOffset = new Point(0, 0),
                Zoom = 0.00,
                ZoomEx = 0.00
            };
            _Config = config;
            _LDCManager = ldcm;
            ToolStripContainer _RootToolStripContainer = new ToolStripContainer();

            _RootToolStripContainer.Text = "_RootToolStripContainer";
            _Traveler.Mode = TGIS_ViewerMode.Select;
            // 
            // _RootToolStripContainer
            // 
            _RootToolStripContainer.Location = new Point(0, 0);
            _RootToolStripContainer.Name = "_RootToolStripContainer";
            _RootToolStripContainer.Size = new System.Drawing.Size(654, 472);
            _RootToolStripContainer.TabIndex = 3;
            // 
            // _Traveler
            // 
            _Traveler.MouseDown += _Traveler_MouseDown;
            // The viewer becomes the control's child and fills it through DockStyle.Fill.
            Controls.Add(_Traveler);
        }

        /// <summary>
        /// Tells which end the current drag moves; only MouseDown changes it.
        /// </summary>
        public bool IsTopTraveler {
            get { return _IsTopTraveler; }
            private set { _IsTopTraveler = value; }
        }

        public VELVATEC.Roadsoft.LDC.Core.LineReferenceData ReferenceData {
            get { return _ReferenceData; }
            // Detaches the old object's handler and resets the position to the whole strip
            // (current and map ends at 0 and MAX_SEGLEN). It then rebuilds all layers and only
            // afterwards attaches the handler to the new object, so MP values that SetupTraveler
            // writes do not reach _ReferenceData_PropertyChanged.
            set {
                if (_ReferenceData != null)
                    _ReferenceData.PropertyChanged -= _ReferenceData_PropertyChanged;
                _ReferenceData = value;
                _CurrentPosition = new TravelerPosition { CurrentBot = 0, CurrentTop = MAX_SEGLEN, MapBot = 0, MapTop = MAX_SEGLEN };
                SetupTraveler();
                if (_ReferenceData != null)
                    _ReferenceData.PropertyChanged += _ReferenceData_PropertyChanged;
            }
        }

        /// <summary>
        /// Returns the shared instance itself, so changes made through it alter _CurrentPosition.
        /// </summary>
        private TravelerPosition TravelerPos {
            get { return _CurrentPosition; }
        }

        /// <summary>
        /// Replaces the GUIDES layer with dotted gray horizontal lines at a step picked from
        /// maxLength. It moves the layer to the end of the viewer's list and sets the visible
        /// extent to the padded strip.
        /// </summary>
        private static void AddGuidelines(TGIS_ViewerWnd traveler, double maxLength) {
            if (traveler.Get("GUIDES") != null)
                traveler.Delete("GUIDES");
            // Covers x from 0 to 48000 and y from -3000 to 103000.
            var extent = TGIS_Utils.GisExtent(0, -EXTENT_BUFFER, 4 * LINE_OFFSET, MAX_SEGLEN + EXTENT_BUFFER);
            var guidelayer = new TGIS_LayerVector { Name = "GUIDES", Extent = extent };
            traveler.Add(guidelayer);
            traveler.VisibleExtent = extent;
            guidelayer.Move(traveler.Items.Count);
            guidelayer.AddField("offset", TGIS_FieldType.Number, 4, 3);
            // The step grows with length: 0.1 up to 1.1 miles, 0.25 up to 3, 0.5 up to 7.5, 0.75
            // up to 10, 1 up to 15, otherwise 2. For maxLength 2 the step is 0.25, giving eight
            // lines at 0, 0.25 … 1.75, because maxLength itself is excluded.
            decimal interval; //travel miles between guidelines
            if (maxLength >= 0 && maxLength <= 1.1) {
                interval = (decimal)0.1;
            } else if (maxLength > 1.1 && maxLength <= 3) {
                interval = (decimal)0.25;
            } else if (maxLength > 3 && maxLength <= 7.5) {
                interval = (decimal)0.5;
            } else if (maxLength > 7.5 && maxLength <= 10) {
                interval = (decimal)0.75;
            } else if (maxLength > 10 && maxLength <= 15) {
                interval = 1;
            } else {
                interval = 2;
            }
            if (interval > 0) {
                // Starts at 0 and stops before maxLength, so a maxLength of zero or below draws no
                // lines.
                for (var travelMiles = (double)0; travelMiles < maxLength; travelMiles += (double)interval) {
                    var guideTraveler = travelMiles.ToTravelerFromMiles(maxLength);
                    var guide = (TGIS_ShapeArc)guidelayer.CreateShape(TGIS_ShapeType.Arc);
                    guide.AddPart();
                    guide.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMin, guideTraveler));
                    guide.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMax, guideTraveler));
                    // The offset field holds the traveler Y of each guide.
                    guide.SetField("offset", guideTraveler);
                    guide.Params.Line.Width = -1;
                    guide.Params.Line.Style = TGIS_PenStyle.Dot;
                    guide.Params.Line.Color = Color.Gray;
                }
            }
        }

        /// <summary>
        /// Replaces the INTS layer with labeled lines at the framework segment's beginning point (Y
        /// for 0 miles) and its ending point (Y for EMP minus BMP miles). It adds the initial GPS
        /// mark when the configuration has a shape, and returns the retrieved segment, which
        /// SetupTraveler keeps in _CurrentFWSeg.
        /// </summary>
        private FrameworkSegment AddIntersections(TGIS_ViewerWnd traveler, double maxLength,
            int fwSegID, TravelerPosition curPos) {
            // Read intersections from indicated framework
            if (traveler.Get("INTS") != null)
                traveler.Delete("INTS");
            var extent = TGIS_Utils.GisExtent(0, -EXTENT_BUFFER, 4 * LINE_OFFSET, MAX_SEGLEN + EXTENT_BUFFER);
            var guidelayer = new TGIS_LayerVector { Name = "INTS", Extent = extent };
            traveler.Add(guidelayer);
            guidelayer.AddField("Name", TGIS_FieldType.String, 255, 0);
            int phase = 0;
            double travelMiles = 0;
            string otherPoint = string.Empty;
            var fwSeg = FrameworkSegment.Retrieve(fwSegID);

            double guideTraveler = 0;
            // phase starts at 0, so this block runs on every call and draws the beginning-point
            // line at the Y for 0 miles.
            if (phase + 1 == 1) {
                otherPoint = fwSeg.Bpt;
                guideTraveler = travelMiles.ToTravelerFromMiles(maxLength);
                var guide = (TGIS_ShapeArc)guidelayer.CreateShape(TGIS_ShapeType.Arc);
                guide.AddPart();
                guide.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMin, guideTraveler));
                guide.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMax, guideTraveler));
                guide.SetField("Name", fwSeg.BeginningPoint.Name);
                guide.Params.Line.Width = -1;
                guide.Params.Line.Color = Color.FromArgb(100, 100, 100);
                guide.Params.Labels.Value = fwSeg.BeginningPoint.Name;
                guide.Params.Labels.Allocator = true;
                guide.Params.Labels.Alignment = TGIS_LabelAlignment.Follow;
                guide.Params.Labels.Color = Color.Black;
            }
            if (otherPoint == fwSeg.Bpt) {
                otherPoint = fwSeg.Ept;
            } else {
                otherPoint = fwSeg.Bpt;
            }
            // The ending line sits at the segment's milepoint span. For BMP 2.0 and EMP 3.5,
            // travelMiles becomes 1.5 and is converted against maxLength.
            travelMiles += (double)fwSeg.EMP - (double)fwSeg.BMP;
            guideTraveler = travelMiles.ToTravelerFromMiles(maxLength);
            var guide2 = (TGIS_ShapeArc)guidelayer.CreateShape(TGIS_ShapeType.Arc);
            guide2.AddPart();
            guide2.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMin, guideTraveler));
            guide2.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMax, guideTraveler));
            guide2.SetField("Name", fwSeg.EndingPoint.Name);
            guide2.Params.Line.Width = -1;
            guide2.Params.Line.Color = Color.FromArgb(100, 100, 100);
            guide2.Params.Labels.Value = fwSeg.EndingPoint.Name;
            guide2.Params.Labels.Allocator = true;
            guide2.Params.Labels.Alignment = TGIS_LabelAlignment.Follow;
            guide2.Params.Labels.Color = Color.Black;
            // The GPS mark is measured from ReferenceData.SegmentBottomMP and converted with
            // ReferenceData.MaxLength. For InitialGPSMP 10.4 and SegmentBottomMP 10.0 it sits at
            // the Y for 0.4 miles, drawn as a white circle on the axis plus a dotted labeled line.
            if (_Config.InitialGPSshape != null) {
                var gpstraveler = ((double)_Config.InitialGPSMP - ReferenceData.SegmentBottomMP).ToTravelerFromMiles(ReferenceData.MaxLength);
                var guide3 = (TGIS_ShapePoint)guidelayer.CreateShape(TGIS_ShapeType.Point);
                guide3.AddPart();
                guide3.AddPoint(TGIS_Utils.GisPoint(0, gpstraveler));
                guide3.Params.Marker.Size = -8;
                guide3.Params.Marker.Style = TGIS_MarkerStyle.Circle;
                guide3.Params.Marker.Color = Color.White;
                guide3.Params.Marker.OutlineStyle = TGIS_PenStyle.Solid;
                guide3.Params.Marker.OutlinePattern = TGIS_BrushStyle.Solid;
                guide3.Params.Marker.OutlineColor = Color.Black;
                guide3.Params.Marker.OutlineWidth = -1;
                var gline = (TGIS_ShapeArc)guidelayer.CreateShape(TGIS_ShapeType.Arc);
                gline.AddPart();
                gline.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMin, gpstraveler));
                gline.AddPoint(TGIS_Utils.GisPoint(guidelayer.Extent.XMax, gpstraveler));
                gline.SetField("Name", "Initial GPS Location");
                gline.Params.Labels.Value = "Initial GPS Location";
                gline.Params.Labels.Allocator = true;
                gline.Params.Labels.Alignment = TGIS_LabelAlignment.Follow;
                gline.Params.Labels.Color = Color.Black;
                gline.Params.Line.Width = -1;
                gline.Params.Line.Style = TGIS_PenStyle.Dot;
                gline.Params.Line.Color = Color.Gray;
            }
            return fwSeg;
        }

        /// <summary>
        /// Replaces the Guardrail layer with a thick orange bar between CurrentBot and CurrentTop,
        /// gold bars for any non-empty strip part below and above it, and hidden anchor points at
        /// both ends. It then rebuilds the sidelines, so both layers reflect the same position.
        /// </summary>
        private void AddGuardrail(TGIS_ViewerWnd traveler, TravelerPosition curPos, double maxLength) {
            if (traveler.Get("Guardrail") != null)
                traveler.Delete("Guardrail");
            // Narrow extent from x -3000 to 3000, centered on the strip axis.
            var extent = TGIS_Utils.GisExtent(-LINE_OFFSET / 4, -EXTENT_BUFFER, LINE_OFFSET / 4, MAX_SEGLEN + EXTENT_BUFFER);
            var guardrailLayer = new TGIS_LayerVector { Name = "Guardrail", Extent = extent };
            traveler.Add(guardrailLayer);
            guardrailLayer.AddField("label", TGIS_FieldType.String, 255, 0);
            guardrailLayer.Move(traveler.Items.Count);
            // Marker size 0 hides these points; MouseDown measures click distance to them to
            // choose top or bottom.
            _TravelerTopGrailPoint = (TGIS_ShapePoint)guardrailLayer.CreateShape(TGIS_ShapeType.Point);
            _TravelerTopGrailPoint.AddPart();
            _TravelerTopGrailPoint.AddPoint(TGIS_Utils.GisPoint(0, curPos.CurrentTop));
            _TravelerTopGrailPoint.Params.Marker.Size = 0;
            _TravelerBottomGrailPoint = (TGIS_ShapePoint)guardrailLayer.CreateShape(TGIS_ShapeType.Point);
            _TravelerBottomGrailPoint.AddPart();
            _TravelerBottomGrailPoint.AddPoint(TGIS_Utils.GisPoint(0, curPos.CurrentBot));
            _TravelerBottomGrailPoint.Params.Marker.Size = 0;
            // Gold lower bar only when the current bottom is above MapBot. It starts at Y 0, which
            // equals MapBot as set by the ReferenceData setter.
            if (curPos.CurrentBot > curPos.MapBot) {
                var box1 = guardrailLayer.CreateShape(TGIS_ShapeType.Arc);
                box1.AddPart();
                box1.AddPoint(TGIS_Utils.GisPoint(0, 0));
                box1.AddPoint(TGIS_Utils.GisPoint(0, curPos.CurrentBot));
                box1.Params.Line.Width = -2;
                box1.Params.Line.Color = Color.Gold;
            }
            // The edited line itself, always drawn even when both ends coincide.
            var box2 = guardrailLayer.CreateShape(TGIS_ShapeType.Arc);
            box2.AddPart();
            box2.AddPoint(TGIS_Utils.GisPoint(0, curPos.CurrentBot));
            box2.AddPoint(TGIS_Utils.GisPoint(0, curPos.CurrentTop));
            box2.Params.Line.Width = -3;
            box2.Params.Line.Color = Color.FromArgb(213, 94, 0);
            // Gold upper bar only when the current top is below MapTop.
            if (curPos.CurrentTop < curPos.MapTop) {
                var box3 = guardrailLayer.CreateShape(TGIS_ShapeType.Arc);
                box3.AddPart();
                box3.AddPoint(TGIS_Utils.GisPoint(0, curPos.CurrentTop));
                box3.AddPoint(TGIS_Utils.GisPoint(0, curPos.MapTop));
                box3.Params.Line.Width = -2;
                box3.Params.Line.Color = Color.Gold;
            }
            // Sidelines depend on the same position, so they are rebuilt after every guardrail
            // redraw.
            AddSidelines(traveler, curPos, maxLength);
        }

        /// <summary>
        /// Replaces the Sidelines layer with dimension lines. On the left (x -6000, orange) it
        /// draws ticks at the segment ends and the current bottom, plus distance lines labeled with
        /// ReferenceData's bottom strings. On the right (x 6000, blue) it draws the same for the
        /// current top. Label text is read from ReferenceData on each call, and a Units change
        /// calls this again.
        /// </summary>
        private void AddSidelines(TGIS_ViewerWnd traveler, TravelerPosition curPos, double maxLength) {
            if (traveler.Get("Sidelines") != null)
                traveler.Delete("Sidelines");
            traveler.Invalidate();
            var sidelineXoffset = 12 * 1000;
            var extent = TGIS_Utils.GisExtent(-sidelineXoffset, -EXTENT_BUFFER, sidelineXoffset, MAX_SEGLEN + EXTENT_BUFFER);
            var sidelineLayer = CreateSidelineLayer("Sidelines", extent);
            traveler.Add(sidelineLayer);
            sidelineLayer.Move(traveler.Items.Count);

            // bottom distances on the left side
            var offset = -6 * 1000;
            var color = Color.FromArgb(213, 94, 0);
            // Ticks run from the offset to x 0, the strip's axis.
            AddSideline(sidelineLayer, offset, curPos.MapBot, 0, curPos.MapBot, color);
            AddSideline(sidelineLayer, offset, curPos.MapTop, 0, curPos.MapTop, color);
            AddSideline(sidelineLayer, offset, curPos.CurrentBot, 0, curPos.CurrentBot, color);
            // Vertical line from MapBot to CurrentBot. Its text also goes into the label field
            // that the layer's label settings reference.
            var shape = AddSideline(sidelineLayer, offset, curPos.MapBot, offset, curPos.CurrentBot, color);
            shape.SetField("label", ReferenceData.SegBotToCurBottomDistanceString);
            LabelSideline(shape, ReferenceData.SegBotToCurBottomDistanceString, color, TGIS_LabelPositions.MiddleLeft);
            // Vertical line from CurrentBot up to MapTop, labeled with the
            // segment-top-to-current-bottom distance.
            var bottomtopshape = AddSideline(sidelineLayer, offset, curPos.CurrentBot, offset, curPos.MapTop, color);
            LabelSideline(bottomtopshape, ReferenceData.SegTopToCurBotDistanceString, color, TGIS_LabelPositions.MiddleLeft);

            // top distances on the right side
            var rightOffset = 6 * 1000;
            color = Color.FromArgb(0, 114, 178);
            AddSideline(sidelineLayer, rightOffset, curPos.MapBot, 0, curPos.MapBot, color);
            AddSideline(sidelineLayer, rightOffset, curPos.MapTop, 0, curPos.MapTop, color);
            AddSideline(sidelineLayer, rightOffset, curPos.CurrentTop, 0, curPos.CurrentTop, color);
            // Vertical line from MapBot to CurrentTop on the right side.
            var bottomToTopShape = AddSideline(sidelineLayer, rightOffset, curPos.MapBot, rightOffset, curPos.CurrentTop, color);
            LabelSideline(bottomToTopShape, ReferenceData.SegBotToCurTopDistanceString, color, TGIS_LabelPositions.MiddleRight);
            // Vertical line from MapTop down to CurrentTop, labeled with the
            // segment-top-to-current-top distance.
            var topToTopShape = AddSideline(sidelineLayer, rightOffset, curPos.MapTop, rightOffset, curPos.CurrentTop, color);
            LabelSideline(topToTopShape, ReferenceData.SegTopToCurTopDistanceString, color, TGIS_LabelPositions.MiddleRight);
        }

        /// <summary>
        /// Creates a two-point arc from (x1, y1) to (x2, y2) in the given color and returns it.
        /// Callers pass equal y values for horizontal ticks and equal x values for vertical
        /// dimension lines.
        /// </summary>
        private static TGIS_Shape AddSideline(TGIS_LayerVector layer, double x1, double y1, double x2, double y2, Color color) {
            var shape = layer.CreateShape(TGIS_ShapeType.Arc);
            shape.AddPart();
            shape.AddPoint(TGIS_Utils.GisPoint(x1, y1));
            shape.AddPoint(TGIS_Utils.GisPoint(x2, y2));
            shape.Params.Line.Width = -1;
            shape.Params.Line.Color = color;
            return shape;
        }

        /// <summary>
        /// Sets a label on this one shape: white solid box, text in the line's color, no outline,
        /// width 5000, placed at the given position.
        /// </summary>
        private static void LabelSideline(TGIS_Shape shape, string text, Color color, TGIS_LabelPositions position) {
            shape.Params.Labels.Value = text;
            shape.Params.Labels.Alignment = TGIS_LabelAlignment.LeftJustify;
            shape.Params.Labels.Position = position;
            shape.Params.Labels.Allocator = false;
            shape.Params.Labels.Color = Color.White;
            shape.Params.Labels.Pattern = TGIS_BrushStyle.Solid;
            shape.Params.Labels.FontColor = color;
            shape.Params.Labels.OutlineStyle = TGIS_PenStyle.Clear;
            shape.Params.Labels.OutlineColor = Color.Black;
            // Reads the font size before resizing, so each call adds 2 to whatever size the
            // shape's label holds at that moment.
            shape.Params.Labels.AssignSizeToFont((int)(shape.Params.Labels.Font.Size + 2));
            shape.Params.Labels.Width = 5000;
        }

        /// <summary>
        /// Starts GPS marker updates; FormClose removes the same handler.
        /// </summary>
        public void FormLoaded() {
            _LDCManager.GPSHelper.PositionChanged += _LDCManager_GPSPositionChanged;
        }

        /// <summary>
        /// Removes the GPS handler. Any exception thrown while unsubscribing is ignored.
        /// </summary>
        public void FormClose() {
            try {
                _LDCManager.GPSHelper.PositionChanged -= _LDCManager_GPSPositionChanged;
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Clears the scratch layer, then draws a black cross at the GPS milepoint only when a car
        /// shape exists and the referenced point lies on the configured initial framework segment.
        /// The viewer repaints afterwards. Any exception, for example from a null scratch layer or
        /// ReferenceData, is swallowed and the repaint is skipped.
        /// </summary>
        private void _LDCManager_GPSPositionChanged(object sender, EventArgs e) {
            try {
                if (_ScratchMapLayer != null)
                    _ScratchMapLayer.TGISLayer.RevertAll();
                if (_LDCManager.GPSHelper.CarShape != null && _LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID == _Config.InitialFWSegID) {
                    // Milepoint relative to the segment bottom, converted to a traveler Y with
                    // MaxLength.
                    var gpstraveler = ((double)_LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint - ReferenceData.SegmentBottomMP)
                        .ToTravelerFromMiles(ReferenceData.MaxLength);
                    _CarShape = (TGIS_ShapePoint)_ScratchMapLayer.TGISLayer.CreateShape(TGIS_ShapeType.Point);
                    _CarShape.AddPart();
                    _CarShape.AddPoint(TGIS_Utils.GisPoint(0, gpstraveler));
                    _CarShape.Params.Marker.Size = -15;
                    _CarShape.Params.Marker.Style = TGIS_MarkerStyle.Cross;
                    _CarShape.Params.Marker.Color = Color.Black;
                    _CarShape.Params.Marker.OutlineStyle = TGIS_PenStyle.Solid;
                    _CarShape.Params.Marker.OutlinePattern = TGIS_BrushStyle.Solid;
                    _CarShape.Params.Marker.OutlineColor = Color.Black;
                    _CarShape.Params.Marker.OutlineWidth = -1;
                }

                _Traveler.Update();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Replaces the UNDERLN layer with the green markers at MapTop and MapBot and the hit-test
        /// arc between them. The drag circles are later created in this same layer, so it must
        /// exist before ClearAndCreateBottomDragPoint or ClearAndCreateTopDragPoint runs.
        /// </summary>
        private void AddUnderline(TGIS_ViewerWnd traveler, TravelerPosition curPos) {
            if (traveler.Get(TRAV_UNDERLN_LYR) != null)
                traveler.Delete(TRAV_UNDERLN_LYR);
            traveler.Invalidate();
            var sidelineXoffset = 6 * 1000;
            var extent = TGIS_Utils.GisExtent(-sidelineXoffset, -EXTENT_BUFFER, sidelineXoffset, MAX_SEGLEN + EXTENT_BUFFER);
            var underlies = new TGIS_LayerVector { Name = TRAV_UNDERLN_LYR, Extent = extent };
            traveler.Add(underlies);
            underlies.Move(traveler.Items.Count);
            _TravelerTopIntPoint = (TGIS_ShapePoint)underlies.CreateShape(TGIS_ShapeType.Point);
            _TravelerTopIntPoint.AddPart();
            _TravelerTopIntPoint.AddPoint(TGIS_Utils.GisPoint(0, curPos.MapTop));
            _TravelerTopIntPoint.Params.Marker.Size = -15;
            _TravelerTopIntPoint.Params.Marker.OutlineWidth = -1;
            _TravelerTopIntPoint.Params.Marker.Style = TGIS_MarkerStyle.DiagCross;
            _TravelerTopIntPoint.Params.Marker.Color = Color.Green;
            _TravelerBottomIntPoint = (TGIS_ShapePoint)underlies.CreateShape(TGIS_ShapeType.Point);
            _TravelerBottomIntPoint.AddPart();
            _TravelerBottomIntPoint.AddPoint(TGIS_Utils.GisPoint(0, curPos.MapBot));
            _TravelerBottomIntPoint.Params.Marker.Size = -15;
            _TravelerBottomIntPoint.Params.Marker.OutlineWidth = -1;
            _TravelerBottomIntPoint.Params.Marker.Style = TGIS_MarkerStyle.DiagCross;
            _TravelerBottomIntPoint.Params.Marker.Color = Color.Green;
            // With both lines null, MouseDown hit-tests against _TravelerUnderLine instead.
            _TravelerBottomLine = null;
            _TravelerTopLine = null;
            _TravelerUnderLine = (TGIS_ShapeArc)underlies.CreateShape(TGIS_ShapeType.Arc);
            _TravelerUnderLine.AddPart();
            _TravelerUnderLine.AddPoint(TGIS_Utils.GisPoint(0, curPos.MapBot));
            _TravelerUnderLine.AddPoint(TGIS_Utils.GisPoint(0, curPos.MapTop));
            _TravelerUnderLine.Params.Line.Width = 0;
        }

        /// <summary>
        /// Recreates the bottom circle at CurrentBot. In DraggingLine mode both ends move together,
        /// so the top circle is also recreated at CurrentTop.
        /// </summary>
        private void ClearAndCreateBottomDragPoint() {
            if (_TravelerDragBottomPt != null) {
                _TravelerDragBottomPt.Delete();
                _TravelerDragBottomPt = null;
            }
            var traveler = (TGIS_LayerVector)_Traveler.Get(TRAV_UNDERLN_LYR);
            _TravelerDragBottomPt = (TGIS_ShapePoint)traveler.CreateShape(TGIS_ShapeType.Point);
            _TravelerDragBottomPt.AddPart();
            _TravelerDragBottomPt.AddPoint(TGIS_Utils.GisPoint(0, TravelerPos.CurrentBot));
            _TravelerDragBottomPt.Params.Marker.Size = -8;
            _TravelerDragBottomPt.Params.Marker.Style = TGIS_MarkerStyle.Circle;
            _TravelerDragBottomPt.Params.Marker.Color = Color.FromArgb(213, 94, 0);
            if (ReferenceData.DraggingLine) {
                if (_TravelerDragTopPt != null) {
                    _TravelerDragTopPt.Delete();
                    _TravelerDragTopPt = null;
                }
                _TravelerDragTopPt = (TGIS_ShapePoint)traveler.CreateShape(TGIS_ShapeType.Point);
                _TravelerDragTopPt.AddPart();
                _TravelerDragTopPt.AddPoint(TGIS_Utils.GisPoint(0, TravelerPos.CurrentTop));
                _TravelerDragTopPt.Params.Marker.Size = -8;
                _TravelerDragTopPt.Params.Marker.Style = TGIS_MarkerStyle.Circle;
                _TravelerDragTopPt.Params.Marker.Color = Color.FromArgb(213, 94, 0);
            }
        }

        /// <summary>
        /// Mirror of ClearAndCreateBottomDragPoint for the top end. Colors are set after both
        /// circles may have been recreated, and the bottom one is colored only if it exists.
        /// </summary>
        private void ClearAndCreateTopDragPoint() {
            if (_TravelerDragTopPt != null) {
                _TravelerDragTopPt.Delete();
                _TravelerDragTopPt = null;
            }
            var traveler = (TGIS_LayerVector)_Traveler.Get(TRAV_UNDERLN_LYR);
            _TravelerDragTopPt = (TGIS_ShapePoint)traveler.CreateShape(TGIS_ShapeType.Point);
            _TravelerDragTopPt.AddPart();
            _TravelerDragTopPt.AddPoint(TGIS_Utils.GisPoint(0, TravelerPos.CurrentTop));
            _TravelerDragTopPt.Params.Marker.Size = -8;
            _TravelerDragTopPt.Params.Marker.Style = TGIS_MarkerStyle.Circle;
            if (ReferenceData.DraggingLine) {
                if (_TravelerDragBottomPt != null) {
                    _TravelerDragBottomPt.Delete();
                    _TravelerDragBottomPt = null;
                }
                _TravelerDragBottomPt = (TGIS_ShapePoint)traveler.CreateShape(TGIS_ShapeType.Point);
                _TravelerDragBottomPt.AddPart();
                _TravelerDragBottomPt.AddPoint(TGIS_Utils.GisPoint(0, TravelerPos.CurrentBot));
                _TravelerDragBottomPt.Params.Marker.Size = -8;
                _TravelerDragBottomPt.Params.Marker.Style = TGIS_MarkerStyle.Circle;
            }
            if (_TravelerDragBottomPt != null)
                _TravelerDragBottomPt.Params.Marker.Color = Color.FromArgb(213, 94, 0);
            _TravelerDragTopPt.Params.Marker.Color = Color.FromArgb(213, 94, 0);
        }

        /// <summary>
        /// Builds an unattached vector layer with a label field and layer-wide label defaults
        /// (orange text on white, no outline, width 5000); the caller adds it to the viewer.
        /// </summary>
        private TGIS_LayerVector CreateSidelineLayer(string sidelines, TGIS_Extent extent) {
            var sidelineLayer = new TGIS_LayerVector { Name = sidelines, Extent = extent };
            sidelineLayer.AddField("label", TGIS_FieldType.String, 255, 0);
            sidelineLayer.Params.Labels.Field = "label";
            sidelineLayer.Params.Labels.Alignment = TGIS_LabelAlignment.LeftJustify;
            sidelineLayer.Params.Labels.Position = TGIS_LabelPositions.MiddleLeft;
            sidelineLayer.Params.Labels.Allocator = false;
            sidelineLayer.Params.Labels.Color = Color.White;
            sidelineLayer.Params.Labels.Pattern = TGIS_BrushStyle.Solid;
            sidelineLayer.Params.Labels.FontColor = Color.FromArgb(213, 94, 0);
            sidelineLayer.Params.Labels.OutlineStyle = TGIS_PenStyle.Clear;
            sidelineLayer.Params.Labels.Width = 5000;
            sidelineLayer.Params.Labels.Visible = true;
            return sidelineLayer;
        }

        /// <summary>
        /// Rebuilds every layer for the current ReferenceData between Lock and Unlock, then zooms
        /// to the full extent and repaints. AddUnderline must run before
        /// UpdateReferencedIntersection, which hides one of the markers it creates.
        /// </summary>
        private void SetupTraveler() {
            _Traveler.Lock();
            // Add grailbar intersection lines
            _CurrentFWSeg = AddIntersections(_Traveler, ReferenceData.MaxLength, ReferenceData.FWSegID, TravelerPos);
            // Add grailbar
            if (_FormMode == FormMode.EditExisting) {
                // The editing branch derives the current MPs from ReferenceDistance and whichever
                // point is current.
                var fwseg = _CurrentFWSeg;
                var fwsegStart = ReferenceData.BegPointID == fwseg.Bpt ?
                    (double)fwseg.BeginningPoint.Milepoint :
                    (double)fwseg.EndingPoint.Milepoint;
                var fwsegLength = ReferenceData.MaxLength;
                var currentSegReferenceDistance = ReferenceData.ReferenceDistance;
                // With MaxLength 2 and ReferenceDistance 0.5: a current end point gives top 0.5
                // and bottom -1.5, and a current beginning point gives bottom 1.5 and top 3.5.
                if (ReferenceData.CurrentPointID == ReferenceData.EndPointID) {
                    // Locked point is at the bottom
                    ReferenceData.CurrentTopMP = currentSegReferenceDistance;
                    ReferenceData.CurrentBottomMP = ReferenceData.CurrentTopMP - fwsegLength;
                } else if (ReferenceData.CurrentPointID == ReferenceData.BegPointID) {
                    ReferenceData.CurrentBottomMP = ReferenceData.MaxLength - currentSegReferenceDistance;
                    ReferenceData.CurrentTopMP = ReferenceData.CurrentBottomMP + fwsegLength;
                }
            } else {
                // new segments
                ReferenceData.CurrentBottomMP = ReferenceData.SegmentBottomMP;
                // New lines start at the full segment, from SegmentBottomMP to SegmentTopMP.
                ReferenceData.CurrentTopMP = ReferenceData.SegmentTopMP;
            }
            // Drawn from TravelerPos, which the ReferenceData setter reset to the whole strip.
            AddGuardrail(_Traveler, TravelerPos, ReferenceData.MaxLength);
            AddUnderline(_Traveler, TravelerPos);
            UpdateReferencedIntersection();
            // A new scratch layer for the GPS car is added on every setup.
            _ScratchMapLayer = new ScratchMapLayer();
            _ScratchMapLayer.AddLayerToViewer(_Traveler);
            _ScratchMapLayer.Visible = true;
            _Traveler.Unlock();
            // After Unlock, fits the view to all layers before showing and repainting.
            _Traveler.FullExtent();
            _Traveler.Visible = true;
            _Traveler.Update();
        }

        /// <summary>
        /// Public entry that refreshes which intersection marker is visible after CurrentPointID
        /// changes, without rebuilding any layers.
        /// </summary>
        public void SwitchReferenceIntersection() {
            UpdateReferencedIntersection();
            _Traveler.Update();
        }

        /// <summary>
        /// Moves the bottom end to relativeMP miles above the segment bottom, writes
        /// CurrentBottomMP, converts it to traveler Y, then redraws the circles and guardrail. In
        /// DraggingLine mode the top moves by the same amount; if it would pass SegmentTopMP, the
        /// top is pinned there and the bottom becomes top minus LockedLength. Example: segment 10
        /// to 12, current 10.5 to 11.5, LockedLength 1, drag to 1.2 gives delta -0.7 and a would-be
        /// top of 12.2, so top becomes 12 and bottom 11.
        /// </summary>
        private void UpdateBottomDragPoint(double relativeMP, TravelerPosition curPos, VELVATEC.Roadsoft.LDC.Core.LineReferenceData referenceData) {
            if (referenceData.DraggingLine) {
                // compute change of positioin
                // this assumes that the position has been validated by a callee
                var newBot = relativeMP + referenceData.SegmentBottomMP;
                // delta is positive when the bottom moves down, and the top is shifted by the same
                // amount.
                var delta = referenceData.CurrentBottomMP - newBot;
                // move top by same amount
                if (referenceData.CurrentTopMP - delta > referenceData.SegmentTopMP) {
                    // overflow occured
                    referenceData.CurrentTopMP = referenceData.SegmentTopMP;
                    relativeMP = referenceData.CurrentTopMP - referenceData.LockedLength - referenceData.SegmentBottomMP;
                } else
                    referenceData.CurrentTopMP = referenceData.CurrentTopMP - delta;
                // Top Y recomputed from the new top distance, converted with MaxLength.
                curPos.CurrentTop = referenceData.SegBotToCurTopDistance.ToTravelerFromMiles(referenceData.MaxLength);
            }
            referenceData.CurrentBottomMP = relativeMP + referenceData.SegmentBottomMP;
            // Bottom Y is set last, after any pinning has adjusted relativeMP.
            curPos.CurrentBot = relativeMP.ToTravelerFromMiles(referenceData.MaxLength);
            ClearAndCreateBottomDragPoint();
            AddGuardrail(_Traveler, curPos, referenceData.MaxLength);
            _Traveler.Update();
        }

        /// <summary>
        /// Shows the bottom marker when the current point is the beginning point and the top marker
        /// otherwise; exactly one stays visible.
        /// </summary>
        private void UpdateReferencedIntersection() {
            if (ReferenceData.CurrentPointID == ReferenceData.BegPointID) {
                _TravelerBottomIntPoint.IsHidden = false;
                _TravelerTopIntPoint.IsHidden = true;
            } else {
                _TravelerBottomIntPoint.IsHidden = true;
                _TravelerTopIntPoint.IsHidden = false;
            }
        }

        /// <summary>
        /// Mirror of UpdateBottomDragPoint for the top end. In DraggingLine mode the bottom
        /// follows, and if it would fall below SegmentBottomMP it is pinned there while the top
        /// becomes bottom plus LockedLength. Example: segment 10 to 12, current 10.5 to 11.5,
        /// LockedLength 1, drag top to 0.8 gives delta 0.7 and a would-be bottom of 9.8, so bottom
        /// becomes 10 and top 11.
        /// </summary>
        private void UpdateTopDragPoint(double relativeMP, TravelerPosition curPos, VELVATEC.Roadsoft.LDC.Core.LineReferenceData referenceData) {
            if (referenceData.DraggingLine) {
                // compute change of positioin
                // this assumes that the position has been validated by a callee
                var newTop = relativeMP + referenceData.SegmentBottomMP;
                var delta = referenceData.CurrentTopMP - newTop;
                // move bottom by same amount
                if (referenceData.CurrentBottomMP - delta < referenceData.SegmentBottomMP) {
                    // overflow occured
                    referenceData.CurrentBottomMP = referenceData.SegmentBottomMP;
                    relativeMP = referenceData.CurrentBottomMP + referenceData.LockedLength - referenceData.SegmentBottomMP;
                } else {
                    referenceData.CurrentBottomMP = referenceData.CurrentBottomMP - delta;
                }
                curPos.CurrentBot = referenceData.SegBotToCurBotDistance.ToTravelerFromMiles(referenceData.MaxLength);
            }
            referenceData.CurrentTopMP = relativeMP + referenceData.SegmentBottomMP;
            curPos.CurrentTop = relativeMP.ToTravelerFromMiles(referenceData.MaxLength);
            ClearAndCreateTopDragPoint();
            // Uses TravelerPos and ReferenceData, the same objects every caller passes in.
            AddGuardrail(_Traveler, TravelerPos, ReferenceData.MaxLength);
            _Traveler.Update();
        }

        /// <summary>
        /// Keeps the drawing in step with changes made to ReferenceData elsewhere. A Units change
        /// refreshes the sideline text. A current MP change recomputes both traveler Y values
        /// relative to SegmentBottomMP, then rebuilds the guardrail and both circles. Exceptions
        /// are shown with CommonUtils.DisplayException instead of propagating.
        /// </summary>
        private void _ReferenceData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            try {
                if (e.PropertyName == "Units") {
                    AddSidelines(_Traveler, TravelerPos, ReferenceData.MaxLength);
                    _Traveler.Update();
                }
                if (e.PropertyName == "CurrentBottomMP" || e.PropertyName == "CurrentTopMP") {
                    TravelerPos.CurrentBot = (ReferenceData.CurrentBottomMP - ReferenceData.SegmentBottomMP)
                        .ToTravelerFromMiles(ReferenceData.MaxLength);
                    TravelerPos.CurrentTop = (ReferenceData.CurrentTopMP - ReferenceData.SegmentBottomMP)
                        .ToTravelerFromMiles(ReferenceData.MaxLength);
                    AddGuardrail(_Traveler, TravelerPos, ReferenceData.MaxLength);
                    // Recreates both circles even outside a drag. A later MouseDown then finds
                    // them present and skips moving an end to the click.
                    ClearAndCreateBottomDragPoint();
                    ClearAndCreateTopDragPoint();
                    _Traveler.Update();
                }
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Starts a left-button drag. It subscribes MouseMove and MouseUp, hit-tests the click,
        /// picks the nearer end, moves that end to the click if its circle is absent, then replays
        /// a MouseMove at the circle's screen position. Clicks while ReferenceData is null are
        /// ignored.
        /// </summary>
        private void _Traveler_MouseDown(object sender, MouseEventArgs e) {
            if (ReferenceData == null) {
                return;
            }
            try {
                if (e.Button != MouseButtons.Left) {
                    return;
                }
                // Handlers are added before the distance test, so a click that is then ignored
                // still ends at MouseUp, which removes them.
                _Traveler.MouseMove += _Traveler_MouseMove;
                _Traveler.MouseUp += _Traveler_MouseUp;
                _MouseIsDown = true;
                TGIS_Point p1 = _Traveler.ScreenToMap(TGIS_Utils.Point(e.X, e.Y));
                var underlyingLayer = (TGIS_LayerVector)_Traveler.Get(TRAV_UNDERLN_LYR);
                IsTopTraveler = false;
                double dist;
                if (_TravelerUnderLine == null) {
                    // Distances are multiplied by the viewer Zoom before being compared with 15.
                    var bottomSelectDist = _Traveler.Zoom * _TravelerBottomLine.Distance(p1, 50);
                    var topSelectDist = _Traveler.Zoom * _TravelerTopLine.Distance(p1, 50);
                    if (topSelectDist < bottomSelectDist) {
                        IsTopTraveler = true;
                        dist = topSelectDist;
                    } else {
                        dist = bottomSelectDist;
                    }
                    //All attempt to drag on the line failed. The user is probably trying to drag a vertex. No need to worry about implications to the polyline so return.
                    if (dist > 15)
                        return;
                } else {
                    dist = _Traveler.Zoom * _TravelerUnderLine.Distance(p1, 50);

                    //All attempt to drag on the line failed. The user is probably trying to drag a vertex. No need to worry about implications to the polyline so return.
                    if (dist > 15)
                        return;

                    // Chooses the top end when the click is nearer the top anchor; ties go to the
                    // bottom.
                    var topDist = _Traveler.Zoom * _TravelerTopGrailPoint.Distance(p1, 50);
                    var bottomDist = _Traveler.Zoom * _TravelerBottomGrailPoint.Distance(p1, 50);
                    if (topDist < bottomDist)
                        IsTopTraveler = true;
                }
                // The click Y becomes miles from the segment bottom, and adding SegmentBottomMP
                // gives the absolute MP used for clamping.
                var travelerDist = TravelerMapExtensions.ToMileFromTravelers(p1.Y, ReferenceData.MaxLength);
                var absoluteDist = travelerDist + ReferenceData.SegmentBottomMP;
                TGIS_Point toScreen;
                if (IsTopTraveler) {
                    if (_TravelerDragTopPt == null) {
                        // The top is clamped to no lower than the current bottom and no higher
                        // than SegmentTopMP.
                        if (absoluteDist <= ReferenceData.CurrentBottomMP) {
                            travelerDist = ReferenceData.CurrentBottomMP - ReferenceData.SegmentBottomMP;
                        }
                        if (absoluteDist > ReferenceData.SegmentTopMP) {
                            travelerDist = ReferenceData.SegmentTopMP - ReferenceData.SegmentBottomMP;
                        }
                        UpdateTopDragPoint(travelerDist, TravelerPos, ReferenceData);
                    }

                    toScreen = _TravelerDragTopPt.GetPoint(0, 0);
                } else {
                    if (_TravelerDragBottomPt == null) {
                        // The bottom is clamped to no lower than the segment bottom and no higher
                        // than the current top.
                        if (travelerDist <= 0) {
                            travelerDist = 0;
                        }
                        if (absoluteDist >= ReferenceData.CurrentTopMP) {
                            travelerDist = ReferenceData.CurrentTopMP - ReferenceData.SegmentBottomMP;
                        }
                        UpdateBottomDragPoint(travelerDist, TravelerPos, ReferenceData);
                    }

                    toScreen = _TravelerDragBottomPt.GetPoint(0, 0);
                }
                Point pos = _Traveler.MapToScreen(toScreen);

                // The synthetic event runs through the same path as a real pointer move.
                MouseEventArgs e2 = new MouseEventArgs(MouseButtons.Left, 1, pos.X, pos.Y, 0);
                _Traveler_MouseMove(sender, e2);
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// While the button is down, maps the pointer Y to miles, ignores points outside the
        /// visible extent, clamps with the same rules as MouseDown and moves the chosen end, which
        /// redraws on every event.
        /// </summary>
        private void _Traveler_MouseMove(object sender, MouseEventArgs e) {
            if (ReferenceData == null) {
                return;
            }

            double travelerDist = 0;
            if (!_MouseIsDown) {
                return;
            }

            TGIS_Point p1;
            if (IsTopTraveler) {
                if (_TravelerDragTopPt == null) {
                    return;
                }
                p1 = _Traveler.ScreenToMap(TGIS_Utils.Point(e.X, e.Y));
                if (!TGIS_Utils.GisIsPointInsideExtent(p1, _Traveler.VisibleExtent)) {
                    return;
                }
                travelerDist = TravelerMapExtensions.ToMileFromTravelers(p1.Y, ReferenceData.MaxLength);
                var absoluteDist = travelerDist + ReferenceData.SegmentBottomMP;
                if (absoluteDist <= ReferenceData.CurrentBottomMP) {
                    travelerDist = ReferenceData.CurrentBottomMP - ReferenceData.SegmentBottomMP;
                }
                if (absoluteDist > ReferenceData.SegmentTopMP) {
                    travelerDist = ReferenceData.SegmentTopMP - ReferenceData.SegmentBottomMP;
                }
                UpdateTopDragPoint(travelerDist, TravelerPos, ReferenceData);
            } else {
                if (_TravelerDragBottomPt == null) {
                    return;
                }
                p1 = _Traveler.ScreenToMap(TGIS_Utils.Point(e.X, e.Y));
                if (!TGIS_Utils.GisIsPointInsideExtent(p1, _Traveler.VisibleExtent)) {
                    return;
                }
                travelerDist = TravelerMapExtensions.ToMileFromTravelers(p1.Y, ReferenceData.MaxLength);
                var absoluteDist = travelerDist + ReferenceData.SegmentBottomMP;
                if (travelerDist <= 0) {
                    travelerDist = 0;
                }
                if (absoluteDist >= ReferenceData.CurrentTopMP) {
                    travelerDist = ReferenceData.CurrentTopMP - ReferenceData.SegmentBottomMP;
                }
                UpdateBottomDragPoint(travelerDist, TravelerPos, ReferenceData);
            }
        }

        /// <summary>
        /// Ends the drag. It unhooks the move and up handlers first, then applies the final
        /// position. When the released end reaches the other end, the clamp keeps a 0.001-mile gap:
        /// with the bottom at 1.200 miles from the segment bottom, releasing the top at or below it
        /// sets the top to 1.201. Both drag circles are deleted afterwards.
        /// </summary>
        private void _Traveler_MouseUp(object sender, MouseEventArgs e) {
            // Removed before the null check, so they are detached even without ReferenceData.
            _Traveler.MouseMove -= _Traveler_MouseMove;
            _Traveler.MouseUp -= _Traveler_MouseUp;
            if (ReferenceData == null) {
                return;
            }
            _MouseIsDown = false;
            double travelerDist = 0;
            if (IsTopTraveler) {
                if (_TravelerDragTopPt == null) {
                    return;
                }
                travelerDist = TravelerMapExtensions.ToMileFromTravelers(_Traveler.ScreenToMap(TGIS_Utils.Point(e.X, e.Y)).Y,
                    ReferenceData.MaxLength);
                var absoluteDist = travelerDist + ReferenceData.SegmentBottomMP;
                if (absoluteDist <= ReferenceData.CurrentBottomMP) {
                    travelerDist = ReferenceData.CurrentBottomMP - ReferenceData.SegmentBottomMP + 0.001;
                }
                if (absoluteDist > ReferenceData.SegmentTopMP) {
                    travelerDist = ReferenceData.SegmentTopMP - ReferenceData.SegmentBottomMP;
                }
                UpdateTopDragPoint(travelerDist, TravelerPos, ReferenceData);
            } else {
                if (_TravelerDragBottomPt == null) {
                    return;
                }
                travelerDist = TravelerMapExtensions.ToMileFromTravelers(_Traveler.ScreenToMap(TGIS_Utils.Point(e.X, e.Y)).Y,
                    ReferenceData.MaxLength);
                var absoluteDist = travelerDist + ReferenceData.SegmentBottomMP;
                if (travelerDist <= 0) {
                    travelerDist = 0;
                }
                if (absoluteDist >= ReferenceData.CurrentTopMP) {
                    travelerDist = ReferenceData.CurrentTopMP - ReferenceData.SegmentBottomMP - 0.001;
                }
                UpdateBottomDragPoint(travelerDist, TravelerPos, ReferenceData);
            }
            // Delete the drag point
            if (_TravelerDragTopPt != null) {
                _TravelerDragTopPt.Delete();
                _TravelerDragTopPt = null;
            }
            if (_TravelerDragBottomPt != null) {
                _TravelerDragBottomPt.Delete();
                _TravelerDragBottomPt = null;
            }
            _Traveler.Update();
        }

        #region Nested type: TravelerPosition

        /// <summary>
        /// Traveler Y values: CurrentBot and CurrentTop are the edited line's ends, and MapBot and
        /// MapTop are the strip's ends (0 and MAX_SEGLEN as set by the ReferenceData setter).
        /// </summary>
        private class TravelerPosition {
            public double CurrentBot { get; set; }

            public double CurrentTop { get; set; }

            public double MapBot { get; set; }

            public double MapTop { get; set; }
        }

        #endregion

        #region Nested type: IntInfo

        /// <summary>
        /// Intersection record; ToString joins ID and name, so ID 12 with name Oak prints "12:
        /// Oak".
        /// </summary>
        public struct IntInfo {
            public int ID;
            public string Name;
            public byte PtType;

            public IntInfo(int id, string name, byte ptType) {
                ID = id;
                Name = name;
                PtType = ptType;
            }

            /// <summary>
            /// True only for PtType 1 or 9.
            /// </summary>
            public bool IsMigratablePoint {
                get { return PtType == 1 || PtType == 9; }
            }

            public override string ToString() {
                return string.Format("{0}: {1}", ID, Name);
            }
        }

        #endregion

        #region Nested type: FWSeg

        /// <summary>
        /// Framework segment bounds. Length is Emp minus Bmp, so 1.25 to 3.5 gives 2.25, and
        /// ToString for ID 7 prints "ID: 7 1.250 to 3.500".
        /// </summary>
        private struct FWSeg {
            public double Bmp;
            public string Bpt;
            public double Emp;
            public string Ept;
            public int ID;
            public int PRNo;

            public FWSeg(int id, double bmp, double emp, string bpt, string ept, int prNo) {
                ID = id;
                Bmp = bmp;
                Emp = emp;
                Bpt = bpt;
                Ept = ept;
                PRNo = prNo;
            }

            public double Length {
                get { return Emp - Bmp; }
            }

            public override string ToString() {
                return string.Format("ID: {0} {1} to {2}", ID, Bmp.ToString("0.000"), Emp.ToString("0.000"));
            }
        }

        #endregion

        #region Nested type: FormMode

        /// <summary>
        /// AddNew is the value of any FormMode field that has not been assigned.
        /// </summary>
        private enum FormMode {
            AddNew,
            EditExisting,
        }

        #endregion

        /// <summary>
        /// Runs once before the first instance is built, so the viewer's CS initializer always
        /// receives this object.
        /// </summary>
        static LineTravelerControl() {
            var csUnknownCoordinateSystem = new TGIS_CSUnknownCoordinateSystem();
            csUnknownCoordinateSystem.DescriptionEx = null;
            csUnknownCoordinateSystem.ReversedCoordinates = false;
            _TgisCSUnknownCoordinateSystem2 = csUnknownCoordinateSystem;
        }
    }
}
