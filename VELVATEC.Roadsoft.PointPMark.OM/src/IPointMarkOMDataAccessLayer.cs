using DALRINOR.Common.DB.PCL;
using System;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Interface implemented by Data Access Layer providing an interface to the database objects used by the
    /// PointMark OM classes
    /// </summary>
    public interface IPointMarkOMDataAccessLayer : IDAL
    {
        /// <summary>
        /// PointMark DAL
        /// </summary>
        IPointMarkDAL PointMark { get; }


        /// <summary>
        /// PointMarkLocation DAL
        /// </summary>
        IPointMarkLocationDAL PointMarkLocation { get; }

        /// <summary>
        /// Maintenance Detail DAL
        /// </summary>
        IMaintenanceDAL Maintenance { get; }

        /// <summary>
        /// Flags if execution is on Roadsoft Mobile
        /// </summary>
        bool IsMobile { get; }

        /// <summary>
        /// WorkOrder DAL
        /// </summary>
        IWorkOrderDAL WorkOrder { get; }
    }
}
