/*
 * Declares reading driveway defaults as a DataTable and saving a DrivewayDefault object.
 */
using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    public interface IDrivewayDefaultDAL : IDAL
    {
        DataTable GetDrivewayDefault();

        void Save(DrivewayDefault DrivewayDefault);
    }
}
