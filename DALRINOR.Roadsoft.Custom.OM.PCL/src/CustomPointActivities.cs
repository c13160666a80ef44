using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.BaseShapeLayer;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    [DisplayName("Inspection")]
    [Table("PointInspection", "CustomModule", IsDataCollectEditable = true)]
    public class CustomPointInspection : InspectionBase<CustomPointInspection, CustomPointWorkOrder>
    {
        /// <summary>
        /// The sets come from App.CustomPoint.DBContext, which must be ready before any point
        /// inspection, work order or project is created.
        /// </summary>
        public CustomPointInspection() : base(App.CustomPoint.DBContext.Inspection, App.CustomPoint.DBContext.CustomPoint.ModuleSettings)
        {
        }
    }

    [DisplayName("Work Order")]
    [Table("PointWorkOrder", "CustomModule", IsDataCollectEditable = true)]
    public class CustomPointWorkOrder : UtilityWorkOrderBase<CustomPointWorkOrder>
    {
        public CustomPointWorkOrder() : base(App.CustomPoint.DBContext.WorkOrder, App.CustomPoint.DBContext.CustomPoint.ModuleSettings)
        {
        }
    }

    [DisplayName("Project")]
    [Table("PointProject", "CustomModule")]
    public class CustomPointProject : UtilityProjectBase<CustomPointProject>
    {
        public CustomPointProject() : base(PlaceHolder(), App.CustomPoint.DBContext.CustomPoint.ModuleSettings)
        {
        }
    }
}
