#region USINGS

using System.Data;
using DALRINOR.Common.DB.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for Maintenance.
    /// </summary>
    public interface IMaintenanceDAL : IDAL
    {
        /// <summary>
        /// Deletes the specified Maintenance from the DB.
        /// </summary>
        /// <param name="maintenance">The Maintenance to be deleted.</param>
        void Delete(Maintenance maintenance);

        /// <summary>
        /// Returns all Maintenance records for the specified supportID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of all Maintenance records for a support.</returns>
        DataTable GetMaintenanceItemsDT(int supportID);

        /// <summary>
        /// Returns Maintenance records for the specified maintID.
        /// </summary>
        /// <param name="maintID">The maintenance ID for the maintenance item wanted.</param>
        /// <returns>Data table of Maintenance records for a maintenance item.</returns>
        DataTable GetMaintenanceItemDT(int maintID);

        /// <summary>
        /// Save the given Maintenance. The Maintenance should be a new record.
        /// </summary>
        /// <param name="maintenance">The Maintenance to persist.</param>
        void Save(Maintenance maintenance);
        /// <summary>
        /// Returns the new maintenance ID; the support, sign and work type IDs link the record,
        /// separately from the model.
        /// </summary>
        int Create(Maintenance maintenance, int supportID, int signID, int workTypeID);
    }
}
