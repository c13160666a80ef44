using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for WorkOrderAsset.
    /// </summary>
    public interface IWorkOrderAssetDAL : IDAL
    {
        /// <summary>
        /// Returns a list of support assets that are in the same location as the passed in support where the support asset is not null, 
        /// the support asset supported structure procedure is not 101 or 102 and the support 
        /// asset status is not that of one which is to be removed.
        /// </summary>
        /// <param name="supportID">The support identifier.</param>
        /// <returns>List of Work order assets.</returns>
        DataTable GetPotentialWorkOrderAssets(int supportID);

        /// <summary>
        /// Returns all WorkOrderAssets for the given workOrderID and supportID.
        /// </summary>
        /// <param name="workOrderID">The workOrderID to filter by.</param>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of all WorkOrderAsset records.</returns>
        DataTable GetWorkOrderAssets(int workOrderID, int supportID);        
    }
}
