/*
 * Sorts map layers with the base layer-type comparer and breaks its ties only between polygon
 * layers. Among tied polygon layers, other layers come first, then the road layer, then the
 * framework segment layer. The two layer names are looked up once and kept in static fields that
 * every instance shares.
 */
using System;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class LDCMapLayerTypeComparer:MapLayerTypeComparer<MapLayer>
    {
        private static string _FWSegLayerName;
        private static string _RoadLayerName;

        public override int Compare(MapLayer x, MapLayer y)
        {
            // The names are looked up on the first comparison; if either one is still null, both
            // are loaded again.
            if (_RoadLayerName == null || _FWSegLayerName == null)
            {
                _RoadLayerName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Road);
                _FWSegLayerName = SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment);
            }
            // Any nonzero result from the base comparer is returned unchanged, and so is a tie
            // between layers that are not both polygons.
            int res = base.Compare(x, y);
            if (res == 0)
            {
                if (x.VectorTypes == VectorType.Polygon && y.VectorTypes == VectorType.Polygon)
                {
                    // Example: when x is the framework segment layer and y is the road layer and
                    // the two are tied, the result is 1, so the framework segment sorts after the
                    // road.
                    if (x.Name.Equals(_FWSegLayerName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!x.Equals(y)) return 1;
                        
                    }
                    else if (x.Name.Equals(_RoadLayerName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (y.Name.Equals(_FWSegLayerName, StringComparison.OrdinalIgnoreCase))
                        {
                            // The road layer sorts before the framework segment layer, which
                            // mirrors the 1 returned when the two are swapped.
                            return -1;
                        }
                        else
                        {
                            if (!x.Equals(y)) return 1;

                        }
                    }
                    else if (y.Name.Equals(_FWSegLayerName, StringComparison.OrdinalIgnoreCase) ||
                             y.Name.Equals(_RoadLayerName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Other tied polygon layers sort before road and framework segment layers.
                        if (!x.Equals(y)) return -1;
                    }
                }
            }

            // Reaching this line with 0 means the tie stood: the layers are Equal, or neither one
            // is the road or framework segment layer.
            return res;
        }
        
    }
}
