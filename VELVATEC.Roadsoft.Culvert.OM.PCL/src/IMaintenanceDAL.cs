/*
 * Maintenance storage where Create returns an int, separate from the void Save; GetMaintenanceItem
 * takes the maintenance ID before the asset ID.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IMaintenanceDAL : IDAL, IAssetActivityDAL<Maintenance> {
        int Create(Maintenance maintenance);
        void Delete(Maintenance maintenance);
        DataTable GetMaintenanceItems(int culvertID);
        DataTable GetMaintenanceItem(int maintID, int assetID);
        void Save(Maintenance maintenance);
    }
}
