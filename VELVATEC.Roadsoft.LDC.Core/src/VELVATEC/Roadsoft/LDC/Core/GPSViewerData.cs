/*
 * Extends the GPS type with a TatukGIS vector layer and two point shapes, one for the GPS position
 * and one for a snap point, held alongside the GPS data. Each setter stores the new value only
 * when it differs from the current one by the != operator, and raises no notification.
 */
using DALRINOR.GPS;
using TatukGIS.NDK;

namespace VELVATEC.Roadsoft.LDC.Core
{
    class GPSViewerData:GPS
    {
        private TGIS_LayerVector _Layer;
        private TGIS_ShapePoint _GPSPointShape;
        private TGIS_ShapePoint _SnapPointShape;

        public GPSViewerData() { }

        /// <summary>
        /// Hands the synchronization context to the GPS base.
        /// </summary>
        public GPSViewerData(System.Threading.SynchronizationContext context):base(context) { }

        public TGIS_ShapePoint SnapPointShape
        {
            get { return _SnapPointShape; }
            set
            {
                if (_SnapPointShape != value)
                {
                    _SnapPointShape = value;
                }
            }
        }

        public TGIS_ShapePoint GPSPointShape
        {
            get { return _GPSPointShape; }
            set
            {
                if (_GPSPointShape != value)
                {
                    _GPSPointShape = value;
                }
            }
        }

        public TGIS_LayerVector Layer
        {
            get { return _Layer; }
            set
            {
                if (_Layer != value)
                {
                    _Layer = value;
                }
            }
        }



    }
}
