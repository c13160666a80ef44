/*
 * Draws a circle rubberband on a TatukGIS scratch vector layer while the user drags, in one of two
 * modes. In radius mode the circle is centred on the drag's start point and passes through the
 * current mouse point, with a line from centre to edge labelled with the radius. In location mode
 * the circle has a stored radius and is centred on the end point, or on PointAlt when there is no
 * end point. Each redraw takes a layer lock, deletes the previous cross marker, circle and line,
 * builds new ones and invalidates the new circle's extent. On finish the temporary shapes are
 * removed from the layer, while LastCircle keeps its reference to the final circle.
 */
using System;
using System.Windows.Forms;
using DALRINOR.Common.WinForms.Rubberband;
using TatukGIS.NDK;
using static VELVATEC.Tatuk.TatukUtils;

namespace VELVATEC.Tatuk
{
    public class CircleRubberband : global::DALRINOR.Common.WinForms.Rubberband.CircleRubberband
    {
        private ScratchMapLayer _ScratchLayer;
        /// <summary>
        /// The current circle shape on the scratch layer. It is replaced on every redraw and read
        /// by DrawRubberband and OnFinished for its extent.
        /// </summary>
        private TGIS_Shape _LastCircle;
        private TGIS_Viewer _Viewer;
        private TGIS_LayerVector _Layer;
        private TGIS_Shape _PointShape;
        private TGIS_Shape _LineShape;

        /// <summary>
        /// Both constructors set Radius mode; only LocationModeFactory switches an instance to
        /// Location.
        /// </summary>
        private CircleMode _Mode;
        /// <summary>
        /// Read only by MakeCircleAlt, in Location mode.
        /// </summary>
        private Double _radius;

        private enum CircleMode : short { Radius, Location };

        public CircleRubberband(Control control, ScratchMapLayer scratchLayer)
            : this(control, scratchLayer, MouseButtons.Left)
        { }

        public CircleRubberband(Control control, ScratchMapLayer scratchLayer, MouseButtons mouseButton)
            : base(control, mouseButton)
        {
            if (scratchLayer == null) { throw new ArgumentNullException("scratchLayer"); }
            this._ScratchLayer = scratchLayer;
            // The cast requires the scratch layer to wrap a vector layer; any other layer type
            // throws InvalidCastException.
            this._Layer = (TGIS_LayerVector)_ScratchLayer.TGISLayer;
            _Layer.CachedPaint = false;
            _Layer.Transparency = 50;
            _Viewer = _Layer.Viewer;

            Int32 layerIndex = _Viewer.Items.IndexOf(_Layer);
            _Mode = CircleMode.Radius;

            // Only a layer at the last index of Items passes. The check runs after CachedPaint and
            // Transparency are already set, so a failed check leaves those changes on the layer.
            if (layerIndex != _Viewer.Items.Count - 1)
            {
                throw new InvalidOperationException("scratchLayer must be at the top of the layers on the viewer!");
            }
        }

        /// <summary>
        /// Builds a normal radius-mode instance, then switches it to Location and stores the given
        /// radius.
        /// </summary>
        public static CircleRubberband LocationModeFactory(Control control,
            ScratchMapLayer scratchLayer, MouseButtons mouseButton, Double Radius)
        {
            CircleRubberband cr = new CircleRubberband(control, scratchLayer, mouseButton);
            cr._Mode = CircleMode.Location;
            cr._radius = Radius;

            return cr;
        }

        public Double Radius
        {
            get { return this._radius; }
            // In Radius mode the set is ignored, because the radius comes from the drag distance.
            // In Location mode the setter stores the value and redraws at once when enabled.
            set
            {
                if (_Mode == CircleMode.Location)
                {
                    this._radius = value;
                    if (Enabled) { DrawRubberband(); }
                }
            }
        }

        System.Drawing.Point _PointAlt;
        public System.Drawing.Point PointAlt
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _PointAlt; }
            // As with Radius, the value is kept only in Location mode.
            set
            {
                if (_Mode == CircleMode.Location)
                {
                    _PointAlt = value;
                    if (Enabled) { DrawRubberband(); }
                }
            }
        }

        /// <summary>
        /// Left empty so nothing is drawn on the control's Paint event. The rubberband appears only
        /// through shapes on the scratch layer.
        /// </summary>
        protected override void BoundControl_Paint(object sender, PaintEventArgs e)
        {
        }

        protected override void DrawRubberband()
        {
            switch (_Mode)
            {
                // Any unexpected mode value falls through to the radius drawing.
                default:
                case CircleMode.Radius: MakeCircle(); break;
                case CircleMode.Location: MakeCircleAlt(); break;
            }
            // Only the new circle's extent is invalidated here.
            _Viewer.InvalidateExtent(_LastCircle.Extent, false);
        }

        private void MakeCircleAlt()
        {
            // Records whether the layer was already locked, so the finally block unlocks only a
            // lock this method took. A caller that locked the layer first keeps its lock.
            Boolean _wasLocked = false;
            try
            {
                _wasLocked = _Layer.IsLocked;
                _Layer.Lock();

                if (_LastCircle != null) { _LastCircle.Delete(); _LastCircle = null; }
                if (_PointShape != null) { _PointShape.Delete(); _PointShape = null; }
                if (_LineShape != null) { _LineShape.Delete(); _LineShape = null; }

                TGIS_Point p1 = _Viewer.ScreenToMap(EndPoint);
                // Before any end point exists, PointAlt supplies the centre.
                if (EndPoint == DALRINOR.Common.WinForms.Rubberband.Rubberband.EmptyPoint) { p1 = _Viewer.ScreenToMap(_PointAlt); }

                // Divides the stored radius by the viewer zoom: a radius of 20 at zoom 4 gives a
                // buffer distance of 5.
                Double radio = _radius / _Viewer.Zoom;

                _PointShape = _Layer.CreateShape(TGIS_ShapeType.Point);
                _PointShape.AddPart();
                _PointShape.AddPoint(p1);
                _PointShape.Params.Marker.Style = TGIS_MarkerStyle.Cross;
                _PointShape.Params.Marker.Size = -8;
                _PointShape.Params.Marker.Color = System.Drawing.Color.Black;
                _PointShape.Params.Marker.Pattern = TGIS_BrushStyle.Solid;

                // Buffers the centre point by the computed distance, adds the result to the layer
                // and keeps the added shape as the current circle.
                _LastCircle = _Layer.AddShape(TatukTopology.MakeBuffer(_PointShape, radio, 5, true));
                _LastCircle.Params.Area.Color = System.Drawing.Color.PaleVioletRed;
                _LastCircle.Params.Area.OutlineWidth = -2;

                // In this mode the line holds only the centre point and gets no label text.
                _LineShape = _Layer.CreateShape(TGIS_ShapeType.Arc);
                _LineShape.AddPart();
                _LineShape.AddPoint(p1);
                _LineShape.Params.Labels.Position = TGIS_LabelPositions.MiddleEnd;
                _LineShape.Params.Labels.Alignment = TGIS_LabelAlignment.Center;
            }
            finally { if (!_wasLocked) { this._Layer.Unlock(); } }
        }

        private void MakeCircle()
        {
            Boolean _wasLocked = false;
            try
            {
                _wasLocked = _Layer.IsLocked;
                _Layer.Lock();

                if (_LastCircle != null) { _LastCircle.Delete(); _LastCircle = null; }
                if (_PointShape != null) { _PointShape.Delete(); _PointShape = null; }
                if (_LineShape != null) { _LineShape.Delete(); _LineShape = null; }

                TGIS_Point p1 = _Viewer.ScreenToMap(StartPoint);
                TGIS_Point p2 = _Viewer.ScreenToMap(EndPoint);
                Double deltax = p2.X - p1.X;
                Double deltay = p2.Y - p1.Y;
                // The radius is the straight-line distance in map units. A start at (0,0) and an
                // end at (3,4) give 5, which the label shows as "5.00".
                Double radio = Math.Sqrt(deltax * deltax + deltay * deltay);

                _PointShape = _Layer.CreateShape(TGIS_ShapeType.Point);
                _PointShape.AddPart();
                _PointShape.AddPoint(p1);
                _PointShape.Params.Marker.Style = TGIS_MarkerStyle.Cross;
                _PointShape.Params.Marker.Size = -8;
                _PointShape.Params.Marker.Color = System.Drawing.Color.Black;
                _PointShape.Params.Marker.Pattern = TGIS_BrushStyle.Solid;

                _LastCircle = _Layer.AddShape(TatukTopology.MakeBuffer(_PointShape, radio, 5, true));
                _LastCircle.Params.Area.Color = System.Drawing.Color.PaleVioletRed;
                _LastCircle.Params.Area.OutlineColor = System.Drawing.Color.PaleVioletRed;
                _LastCircle.Params.Area.OutlineStyle = TGIS_PenStyle.Solid;
                _LastCircle.Params.Area.OutlineWidth = -2;
                _LastCircle.Params.Area.Pattern = TGIS_BrushStyle.DiagCross;

                _LineShape = _Layer.CreateShape(TGIS_ShapeType.Arc);
                _LineShape.AddPart();
                _LineShape.AddPoint(p1);
                _LineShape.AddPoint(p2);
                _LineShape.Params.Labels.Position = TGIS_LabelPositions.MiddleEnd;
                _LineShape.Params.Labels.Alignment = TGIS_LabelAlignment.Center;
                _LineShape.Params.Labels.Color = System.Drawing.Color.Black;
                _LineShape.Params.Labels.OutlineColor = System.Drawing.Color.Black;
                // "f2" formats the value with two decimal places in the current culture.
                _LineShape.Params.Labels.Value = radio.ToString("f2");
            }
            finally { if (!_wasLocked) { this._Layer.Unlock(); } }
        }

        protected override void OnFinished()
        {
            // A radius-mode click without a drag has an empty EndPoint. Copying StartPoint into it
            // draws a zero-radius circle, so the shapes that are deleted below exist.
            if ((_Mode != CircleMode.Location) && (EndPoint == DALRINOR.Common.WinForms.Rubberband.Rubberband.EmptyPoint) && (StartPoint != DALRINOR.Common.WinForms.Rubberband.Rubberband.EmptyPoint))
            {
                EndPoint = StartPoint;
                MakeCircle();
            }
            this._PointShape.Delete();
            this._LineShape.Delete();
            // The circle is deleted from the layer by uid, but _LastCircle still holds the object.
            // LastCircle therefore still returns it, and the next line uses its extent.
            this._Layer.Delete(this._LastCircle.Uid);
            this._Viewer.InvalidateExtent(this._LastCircle.Extent, false);

            base.OnFinished();
        }

        public TGIS_Shape LastCircle { [System.Diagnostics.DebuggerStepThrough] get { return _LastCircle; } }
        public ScratchMapLayer ScratchMapLayer { [System.Diagnostics.DebuggerStepThrough] get { return _ScratchLayer; } }

        /// <summary>
        /// Drops the references to the circle, marker, layer and viewer without deleting any shapes
        /// from the layer, then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this._LastCircle = null;
            this._PointShape = null;
            this._Layer = null;
            this._ScratchLayer = null;
            this._Viewer = null;
            base.Dispose(disposing);
        }
    }
}
