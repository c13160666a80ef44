#region USINGS

using System.Data;

using DALRINOR.Common.DB.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for the CrewList.
    /// </summary>
    public interface ICrewListDAL : IDAL
    {
        /// <summary>
        /// Returns crew lists for the latest date on record.
        /// </summary>
        DataTable GetWorkAuthorizationListByMaxDate();
        DataTable GetMaintenanceCrewByMaxDate();
        DataTable GetInspectionCrewByMaxDate();
    }
}
