/*
 * Bundles the framework-segment UIDs that make up a route with the map layer used for GPS
 * snapping. The constructor opens that layer and sets its painting to incremental, uncached and 50
 * transparency. ContainsFWSeg then answers membership by UID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Roadsoft.PavementMark.OM;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.WinForms.Controls;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.LDC.PavementMark.Linear
{
    public class Route
    {
        /// <summary>
        /// Holds the caller's list object itself, not a copy, so later changes the caller makes to
        /// it show up here.
        /// </summary>
        List<int> _RouteUIDs;
        public List<int> RouteUIDs
        {
            get { return _RouteUIDs; }
        }

        public MapLayer SnapLayerRoute { get; set; }


        public Route(MapLayer gpsSnapLayer, List<int> routeUIDs)
        {
            _RouteUIDs = routeUIDs;
            this.SnapLayerRoute = gpsSnapLayer;
            // The layer is opened before its TGISLayer settings are touched.
            SnapLayerRoute.OpenLayer();
            SnapLayerRoute.TGISLayer.IncrementalPaint = true;
            SnapLayerRoute.TGISLayer.CachedPaint = false;
            SnapLayerRoute.Transparency = 50;
        }

        public bool ContainsFWSeg(FrameworkSegment fwSeg)
        {
            // Linear search over the UID list. A null fwSeg throws NullReferenceException on the
            // UID access.
            return _RouteUIDs.Contains(fwSeg.UID);
        }
    }
}
