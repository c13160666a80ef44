/*
 * Declares the data-access class for driveway defaults. It passes null to DALBase, so it has no
 * connection provider, and keeps the LDCSettings instance given to its constructor as its only
 * state.
 */
using System;
using System.Data;
using System.Data.Common;

using VELVATEC.Roadsoft.Driveway.OM;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    public class DrivewayDefaultDAL : DALBase, IDrivewayDefaultDAL
    {
        /// <summary>
        /// Set once by the constructor from its argument and not reassigned elsewhere in the shown
        /// code.
        /// </summary>
        private LDCSettings Settings;

        public DrivewayDefaultDAL(LDCSettings settings) : base(null)
        {
            this.Settings = settings;
        }

        #region IDrivewayDefaultDAL Members

        public DataTable GetDrivewayDefault()
        {
            DataTable dt = new DataTable();

            throw new NotImplementedException("You forgot to take care of this code.");
        }

        public void Save(DrivewayDefault DrivewayDefault)
        {
            throw new NotImplementedException("You forgot to take care of this code.");
        }

        #endregion

    }
}
