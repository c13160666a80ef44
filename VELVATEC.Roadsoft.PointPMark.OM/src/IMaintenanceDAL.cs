using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;

namespace VELVATEC.Roadsoft.PointPMark.OM
{

    /// <summary>
    /// Interface implemented by Data Access Layer providing an interface to the maintenance records of a point marking
    /// </summary>
    public interface IMaintenanceDAL : IDAL, IAssetActivityDAL<Maintenance>
    {

        /// <summary>
        /// Maintenance DAL: lookups by maintenance ID for one record, by marking ID for the list.
        /// </summary>
        void Delete(Maintenance maintenance);
        DataTable GetMaintenance(int maintID);
        DataTable GetMaintenanceList(int pmarkID);
        void Save(Maintenance maint);
        /// <summary>
        /// Unlike the work order Create, this returns no new ID.
        /// </summary>
        void Create(Maintenance maint);
    }
}
