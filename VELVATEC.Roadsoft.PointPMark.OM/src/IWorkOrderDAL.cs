using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;

namespace VELVATEC.Roadsoft.PointPMark.OM
{

    /// <summary>
    /// Interface implemented by Data Access Layer providing an interface to the INV_WorkOrder database table
    /// </summary>
    public interface IWorkOrderDAL : IDAL, IAssetActivityDAL<WorkOrder>
    {

        /// <summary>
        /// Returns the new work order's key.
        /// </summary>
        int Create(WorkOrder workOrder);
        void Delete(WorkOrder workOrder);
        /// <summary>
        /// Both lookups filter by the asset ID named culvertID, which here receives a point marking
        /// ID.
        /// </summary>
        DataTable GetWorkOrder(int workOrderID, int culvertID);
        DataTable GetWorkOrders(int culvertID);
        /// <summary>
        /// Active orders across all assets, not limited to one marking.
        /// </summary>
        DataTable GetActiveWorkOrders();
        void Save(WorkOrder workOrder);
    }
}
