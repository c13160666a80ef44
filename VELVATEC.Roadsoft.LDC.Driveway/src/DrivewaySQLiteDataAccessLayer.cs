/*
 * Groups the driveway data-access objects behind IDrivewayOMDataAccessLayer, all sharing the
 * connection provider held by DALBase. The Driveway and DrivewayLocation DALs are created on first
 * access and the same instance is returned afterwards. The constructor is internal, so instances
 * are created only inside this assembly.
 */
using System.Diagnostics;

using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    public class DrivewaySQLiteDataAccessLayer : DALBase, IDrivewayOMDataAccessLayer
    {
        #region member variables
        private DrivewayDAL _DrivewayDAL;
        private DrivewayLocationDAL _DrivewayLocationDAL;
        private DrivewayDefaultDAL _DrivewayDefaultDAL; 
        #endregion

        internal DrivewaySQLiteDataAccessLayer(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        public IDrivewayDAL Driveway
        {
            [DebuggerStepThrough]
            get
            {
                // The first read creates the DAL with this layer's provider, and later reads
                // return that same instance.
                if (this._DrivewayDAL == null)
                    this._DrivewayDAL = new DrivewayDAL(this.ConnectionProvider);

                return this._DrivewayDAL;
            }
        }

        public IDrivewayLocationDAL DrivewayLocation
        {
            [DebuggerStepThrough]
            get
            {
                // Built the same way as the Driveway DAL: created on first read, then reused.
                if (this._DrivewayLocationDAL == null)
                    this._DrivewayLocationDAL = new DrivewayLocationDAL(this.ConnectionProvider);

                return this._DrivewayLocationDAL;
            }
        }

        public IDrivewayDefaultDAL DrivewayDefault
        {
            [DebuggerStepThrough]
            get
            {
                return this._DrivewayDefaultDAL;
            }
        }
    }
}
