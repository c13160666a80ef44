using System.ComponentModel;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared
{
    public partial class DBStatisticsViewModel
    {
        /// <summary>Whether the database holds the traffic count layer (TTK_TrafficCount).</summary>
        [Browsable(false)]
        public bool IsTrafficCountDataPresent => _ConnectionInfo != null && SqlMapLayer.LayerExists(_ConnectionInfo, RoadsoftLayerType.TrafficCount.TatukLayerName);
    }
}
