/*
 * Holds the state of one map click used for a spatial selection: the clicked shape, its layer, the
 * map units, the visible layers, a table of selected info and a polygon made by buffering the
 * clicked shape. The full constructor computes that buffer once, so changing CurrentShape or
 * MapUnits later leaves BufferedShape as it was. ClearBufferedPolyShape reverts the scratch layer
 * and redraws the viewer, writing any failure to Trace instead of throwing.
 */
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Data;
using System.Diagnostics;
using TatukGIS.NDK;

namespace VELVATEC.Roadsoft.Shared
{
    public class SpatialMapSelection
    {
        public SpatialMapSelection(TGIS_LayerVector scratchLayer)
        {
            _ScratchLayer = scratchLayer;
        }
        /// <summary>
        /// Chains to the scratch-layer constructor first, so _ScratchLayer is set before the buffer
        /// is built; the one-argument constructor leaves BufferedShape null.
        /// </summary>
        public SpatialMapSelection(TGIS_LayerVector scratchLayer, VELVATEC.Tatuk.MapLayerBindingList<VELVATEC.Tatuk.MapLayer> visibleMapLayers, TGIS_CSUnits mapUnits, TGIS_Shape currentShape, VELVATEC.Tatuk.MapLayer currentLayer, DataTable selectedInfo) : this(scratchLayer)
        {
            _CurrentMapLayer = currentLayer;
            _CurrentShape = currentShape;
            _MapUnits = mapUnits;
            _VisibleMapLayers = visibleMapLayers;
            _SelectedInfo = selectedInfo;
            //Need to take into account map units;
            double buffer = VELVATEC.Tatuk.Convert.Measurement(150, VELVATEC.Tatuk.TatukUtils.UnitsUSFeet, _MapUnits);

            //Buffer clicked shape
            TGIS_Topology topo = new TGIS_Topology();
            // The distance is 150 US feet converted into the map's units, e.g. about 45.72 when
            // the map is in meters; the result of MakeBuffer is cast to a polygon and kept as
            // BufferedShape.
            _BufferedShape = (TGIS_ShapePolygon)topo.MakeBuffer(_CurrentShape, buffer);
        }

        /// <summary>
        /// Read-only; it is only set by the full constructor and stays null when the one-argument
        /// constructor is used.
        /// </summary>
        public TGIS_ShapePolygon BufferedShape
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _BufferedShape;
            }
        }

        public VELVATEC.Tatuk.MapLayer CurrentMapLayer
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _CurrentMapLayer;
            }
            set
            {
                if (_CurrentMapLayer != value)
                    _CurrentMapLayer = value;
            }
        }

        /// <summary>
        /// Setting a new shape does not rebuild BufferedShape, which stays tied to the shape given
        /// to the constructor.
        /// </summary>
        public TGIS_Shape CurrentShape
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _CurrentShape;
            }
            set
            {
                if (_CurrentShape != value)
                    _CurrentShape = value;
            }
        }

        public TGIS_CSUnits MapUnits
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _MapUnits;
            }
            set
            {
                if (_MapUnits != value)
                    _MapUnits = value;
            }
        }

        public DataTable SelectedInfo
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _SelectedInfo;
            }
            set
            {
                if (_SelectedInfo != value)
                    _SelectedInfo = value;
            }
        }

        /// <summary>
        /// The control checks this for null to decide whether to offer the clear-selection link.
        /// </summary>
        internal TGIS_LayerVector ScratchLayer
        {
            get
            {
                return _ScratchLayer;
            }
        }

        public VELVATEC.Tatuk.MapLayerBindingList<VELVATEC.Tatuk.MapLayer> VisibleMapLayers
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _VisibleMapLayers;
            }
            set
            {
                if (_VisibleMapLayers != value)
                    _VisibleMapLayers = value;
            }
        }

        public void ClearBufferedPolyShape()
        {
            try
            {
                if (_ScratchLayer != null)
                {
                    // RevertAll discards the layer's unsaved changes, and invalidating the
                    // viewer's visible extent makes the map redraw without them.
                    _ScratchLayer.RevertAll();
                    _ScratchLayer.Viewer.InvalidateExtent(_ScratchLayer.Viewer.VisibleExtent);
                }
            }
            catch (Exception ex)
            {
                // Failures are written to Trace under the "SpatialMapSelection" category, so
                // clearing never throws to the caller.
                Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Clearing Buffered Poly Shape: " + ex.ToHumanReadableString(), "SpatialMapSelection");
            }
        }

        private VELVATEC.Tatuk.MapLayer _CurrentMapLayer;
        private TGIS_Shape _CurrentShape;
        private TGIS_CSUnits _MapUnits;
        private VELVATEC.Tatuk.MapLayerBindingList<VELVATEC.Tatuk.MapLayer> _VisibleMapLayers;
        private DataTable _SelectedInfo;
        private TGIS_ShapePolygon _BufferedShape = null;
        private TGIS_LayerVector _ScratchLayer;
    }
}
