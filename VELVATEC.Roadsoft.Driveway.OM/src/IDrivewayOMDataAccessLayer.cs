using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// Interface exposing the driveway Data Access Layers through property accessors
    /// </summary>
    public interface IDrivewayOMDataAccessLayer : IDAL
    {
        /// <summary>
        /// Gives one entry point to the driveway, location and default DALs, so callers need only
        /// this interface.
        /// </summary>
        IDrivewayDAL Driveway { get; }

        IDrivewayLocationDAL DrivewayLocation { get; }

        IDrivewayDefaultDAL DrivewayDefault { get; }
    }
}
