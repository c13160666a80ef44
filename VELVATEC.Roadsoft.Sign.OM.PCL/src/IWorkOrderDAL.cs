#region USINGS

using System.Data;
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using System.Data.Common;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for the WorkOrder table.
    /// </summary>
    public interface IWorkOrderDAL : IDAL
    {
        /// <summary>
        /// Returns the work order for the given workOrderID.
        /// </summary>
        /// <param name="workOrderID">The workOrderID to filter by.</param>
        /// <returns>Data table of the work order.</returns>
        DataTable GetWorkOrder(int workOrderID);

        /// <summary>
        /// Returns a collection of work orders for the given supportID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Collection of work orders for a support.</returns>
        DataTable GetWorkOrders(int supportID);

        /// <summary>
        /// Save the given WorkOrder. It can either be a new or existing record.
        /// </summary>
        /// <param name="workOrder">The WorkOrder to persist.</param>
        void Save(WorkOrder workOrder);

        /// <summary>
        /// Deletes the specified work order and all of its child work order assets.
        /// </summary>
        /// <param name="workOrder">The work order to be deleted.</param>
        void Delete(WorkOrder workOrder);
        /// <summary>
        /// Returns the new work order ID; pass it as the id argument of CreateAssets to attach the
        /// assets to this order.
        /// </summary>
        int Create(WorkOrder workOrder);

        /// <summary>
        /// Gets the active work orders.
        /// </summary>
        /// <returns>The DT with active work orders.</returns>
        DataTable GetActiveWorkOrders();

        /// <summary>
        /// Creates the assets.
        /// </summary>
        /// <param name="workOrderAssets">The work order assets.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="supportID">The support identifier.</param>
        void CreateAssets(IList<WorkOrderAsset> workOrderAssets, int id, int supportID);
    }
}
