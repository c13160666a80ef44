using System.Data;
using DALRINOR.Common.DB.PCL;
namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Interface implemented by Data Access Layer providing an interface to the PMark_PointLocation database table
    /// </summary>
    public interface IPointMarkLocationDAL : IDAL
    {

        /// <summary>
        /// Delete and the single lookup take the marking ID; the list lookup takes the prno value.
        /// </summary>
        void Delete(int pointMarkID);
        DataTable GetPointMarkLocation(int pointMarkID);
        DataTable GetPointMarkLocations(int prno);
    }
}
