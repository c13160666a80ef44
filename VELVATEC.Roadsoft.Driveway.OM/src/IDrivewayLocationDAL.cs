using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// Wraps the core driveway location datatable functions
    /// Reutrns a datatable
    /// </summary>
    public interface IDrivewayLocationDAL : IDAL
    {
        /// <summary>
        /// Keyed by driveway ID, so it removes the location data for that driveway.
        /// </summary>
        void Delete(int DrivewayID);

        DataTable GetDrivewayLocation(int DrivewayID);

        /// <summary>
        /// Looks up locations by prno rather than by driveway ID.
        /// </summary>
        DataTable GetDrivewayLocationsOnPr(int prno);
    }
}
