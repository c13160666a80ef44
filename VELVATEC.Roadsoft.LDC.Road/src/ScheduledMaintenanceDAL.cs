/*
 * Gives the road data layer's ScheduledMaintenance accessor an object built on the shared
 * connection provider. Delete and Save both throw NotImplementedException with a message naming
 * Roadsoft, so scheduled maintenance records can't be written or removed through this class.
 */
using System;
using System.Linq;

using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;

using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Road.OM;
using DAL = DALRINOR.Common.DB.PCL.DALUtils.DAL;

using System.Data.Common;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class ScheduledMaintenanceDAL : DALBase, IScheduledMaintenanceDAL
    {

        #region Constructors

        public ScheduledMaintenanceDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #endregion //Constructors

        public void Delete(int id)
        {
            throw new NotImplementedException("Delete should only be called from Roadsoft.");
        }

        public int Save(ScheduledMaintenance scheduledMaintenance)
        {
            throw new NotImplementedException("Save should only be called from Roadsoft.");
        }

    }
}
