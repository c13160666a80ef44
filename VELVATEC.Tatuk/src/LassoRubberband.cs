/*
 * Lets the user draw a freehand lasso on the topmost scratch layer of a TatukGIS viewer. Each
 * DrawRubberband call converts the current EndPoint to map coordinates and appends it to a working
 * arc, while a red reference line joins StartPoint to that point. OnFinished copies the arc into
 * the kept last lasso, removes both working shapes and resets state, so the next drawing starts
 * fresh. LastLasso hands out that kept copy as a polygon.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

using DALRINOR.Common.WinForms.Rubberband;

using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Represents a freehand lasso area drawn as a line on a scratch layer
    /// </summary>
    public class LassoRubberband : Rubberband
    {
        private ScratchMapLayer _ScratchLayer;
        private TGIS_Viewer _Viewer;
        private TGIS_LayerVector _Layer;
        /// <summary>
        /// The working arc while drawing. It is null between drawings, which DrawRubberband uses to
        /// detect the first point.
        /// </summary>
        private TGIS_Shape _LassoShape;
        private TGIS_Shape _ReferenceLine;
        /// <summary>
        /// Copy of the last finished lasso; each OnFinished deletes it and replaces it.
        /// </summary>
        private TGIS_Shape _LastLasso;
        /// <summary>
        /// The last point appended to the lasso, used for the minimum-distance check.
        /// </summary>
        private TGIS_Point _LastPoint;

        /// <summary>
        /// Creates a new LassoRubberband.
        /// </summary>
        /// <param name="control">the control the rubberband will draw on.</param>
        /// <param name="scratchLayer">The scratch layer on the TGIS_Viewer</param>
        /// <param name="mouseButton">The mouse button that will start the drawing rubberband.</param>
        public LassoRubberband(Control control, ScratchMapLayer scratchLayer, MouseButtons mouseButton)
            : base(control, mouseButton)
        {
            if (scratchLayer == null)
            {
                throw new ArgumentNullException("scratchLayer");
            }
            _ScratchLayer = scratchLayer;
            _Layer = (TGIS_LayerVector)_ScratchLayer.TGISLayer;
            _Layer.CachedPaint = false;
            _Layer.Transparency = 50;

            _Viewer = _Layer.Viewer;
            // The layer must be last in the viewer's item list, otherwise construction fails.
            if (_Viewer.Items.IndexOf(_Layer) != _Viewer.Items.Count - 1)
            {
                throw new InvalidOperationException("scratchLayer must be at the top of the layers on the viewer!");
            }
        }

        /// <summary>
        /// Gets the last lasso of this Rubberband as a polygon.
        /// </summary>
        public TGIS_Shape LastLasso
        {
            // Usable only after a drawing has finished, because _LastLasso is null before the
            // first OnFinished.
            [DebuggerStepThrough]
            get { return _LastLasso.AsPolygon(); }
        }

        /// <summary>
        /// Gets the scratch layer attached to this rubberband
        /// </summary>
        public ScratchMapLayer ScratchMapLayer
        {
            [DebuggerStepThrough]
            get { return _ScratchLayer; }
        }

        /// <summary>
        /// Draws the rubberband on the scratch layer
        /// </summary>
        protected override void DrawRubberband()
        {
            TGIS_Point endPT = _Viewer.ScreenToMap(EndPoint);

            // The previous lock state is remembered so the finally block releases only a lock this
            // call took; a caller that had already locked the layer keeps its lock.
            bool wasLocked = false;

            try
            {
                wasLocked = _Layer.IsLocked;
                _Layer.Lock();


                // On the first call of a drawing, this creates the lasso with EndPoint as its
                // first point and a reference line from StartPoint to EndPoint.
                if (_LassoShape == null) //if the lasso or the reference line has not been made
                {
                    //lasso is represented as a line
                    _LassoShape = _Layer.CreateShape(TGIS_ShapeType.Arc);
                    _LassoShape.Params.Line.Style = TGIS_PenStyle.Solid;
                    _LassoShape.Params.Line.Width = -2;

                    _LassoShape.AddPart();
                    _LassoShape.AddPoint(endPT);

                    _ReferenceLine = _Layer.CreateShape(TGIS_ShapeType.Arc);
                    _ReferenceLine.Params.Line.Style = TGIS_PenStyle.Solid;
                    _ReferenceLine.Params.Line.Width = -2;
                    _ReferenceLine.Params.Line.Color = Color.Red;

                    _ReferenceLine.AddPart();
                    _ReferenceLine.AddPoint(_Viewer.ScreenToMap(StartPoint));
                    _ReferenceLine.AddPoint(endPT);

                    _LastPoint = endPT;
                    _Viewer.InvalidateExtent(_LassoShape.Extent, false);
                }
                else
                {
                    // A point within 0.1 map units of the last appended one is skipped; e.g. from
                    // (0,0) to (0.06,0.08) the distance is exactly 0.1, so the point is not added.
                    if (Math.Sqrt(Math.Pow(_LastPoint.X - endPT.X, 2) + Math.Pow(_LastPoint.Y - endPT.Y, 2)) > 0.1)
                    {

                        _LassoShape.AddPoint(endPT);
                        _LastPoint = endPT;

                        // The reference line is removed from the layer and as a shape, then
                        // recreated ending at the new point.
                        _Layer.Delete(_ReferenceLine.Uid);
                        _ReferenceLine.Delete();

                        _ReferenceLine = _Layer.CreateShape(TGIS_ShapeType.Arc);
                        _ReferenceLine.Params.Line.Style = TGIS_PenStyle.Solid;
                        _ReferenceLine.Params.Line.Width = -2;
                        _ReferenceLine.Params.Line.Color = Color.Red;
                        _ReferenceLine.AddPart();
                        _ReferenceLine.AddPoint(_Viewer.ScreenToMap(StartPoint));
                        _ReferenceLine.AddPoint(endPT);
                        // Only the lasso's extent is repainted.
                        _Viewer.InvalidateExtent(_LassoShape.Extent, false);
                    }
                }
            }
            finally
            {
                if (!wasLocked)
                {
                    _Layer.Unlock();
                }
            }
        }

        protected override void OnFinished()
        {
            // A finish without movement leaves EndPoint empty; using StartPoint and drawing once
            // gives the lasso shape a point, so it exists to be copied.
            if (EndPoint == EmptyPoint && StartPoint != EmptyPoint)
            {
                EndPoint = StartPoint;
                DrawRubberband();
            }

            if (_LastLasso != null) { _LastLasso.Delete(); }
            // The copy is taken before the working shape is deleted below.
            _LastLasso = _LassoShape.CreateCopy();

            _Layer.Delete(_LassoShape.Uid);
            _LassoShape.Delete();
            // Nulling makes the next DrawRubberband start a new lasso.
            _LassoShape = null;

            _Layer.Delete(_ReferenceLine.Uid);
            _ReferenceLine.Delete();
            _ReferenceLine = null;
            _Viewer.InvalidateExtent(_LastLasso.Extent, false);

            // The base OnFinished runs only once LastLasso is ready.
            base.OnFinished();
        }

        protected override void Dispose(bool disposing)
        {
            // Only references are released here, and base disposal follows.
            _LassoShape = null;
            _LastLasso = null;
            _Layer = null;
            _ScratchLayer = null;
            _Viewer = null;

            base.Dispose(disposing);
        }
    }
}
