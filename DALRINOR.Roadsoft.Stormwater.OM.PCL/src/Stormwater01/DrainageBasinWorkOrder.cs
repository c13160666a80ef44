/*
 * Work order for drainage basins, stored through the basin work-order table set with basin module
 * settings; its priority and status lookups come from the utility work-order base class.
 */
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [DisplayName("Work Order")]
    [Table(Stormwater.StormwaterSchemaVersion.ONE, IsDataCollectEditable = true)]
    public class DrainageBasinWorkOrder : BaseShapeLayer.UtilityWorkOrderBase<DrainageBasinWorkOrder>
    {
        private double _SedimentRemoved;
        private double _WaterRemoved;

        public DrainageBasinWorkOrder() : base(App.Stormwater.BasinDBContext.DrainageBasinWorkOrder,
            App.Stormwater.BasinDBContext.DrainageBasin.ModuleSettings)
        {
        }
    }
}
