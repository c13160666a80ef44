/*
 * Inspection record for drainage basins, bound to the basin inspection table set and reusing the
 * drainage basin module settings; everything else, including the related work-order type, comes
 * from the generic base.
 */
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [DisplayName("Inspection")]
    [Table(Stormwater.StormwaterSchemaVersion.ONE, IsDataCollectEditable = true)]
    public class DrainageBasinInspection : InspectionBase<DrainageBasinInspection, DrainageBasinWorkOrder>
    {
        public DrainageBasinInspection() : base(App.Stormwater.BasinDBContext.DrainageBasinInspection,
            App.Stormwater.BasinDBContext.DrainageBasin.ModuleSettings)
        {
        }
    }
}
