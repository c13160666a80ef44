/*
 * Work order storage; GetWorkOrder takes workOrderID before culvertID, the opposite of GetRating,
 * and GetActiveWorkOrders takes no culvert ID at all.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IWorkOrderDAL : IDAL, IAssetActivityDAL<WorkOrder> {
        int Create(WorkOrder workOrder);
        void Delete(WorkOrder workOrder);
        DataTable GetWorkOrder(int workOrderID, int culvertID);
        DataTable GetWorkOrders(int culvertID);
        DataTable GetActiveWorkOrders();
        void Save(WorkOrder workOrder);
    }
}
