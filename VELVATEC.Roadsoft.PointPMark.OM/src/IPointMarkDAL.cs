using System.Data;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.PointPMark.OM;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Interface implemented by Data Access Layer providing an interface to the PMark_Point database view
    /// </summary>
    public interface IPointMarkDAL : IDAL
    {
        /// <summary>
        /// Returns a DataTable keyed by marking ID; Save writes back the whole object.
        /// </summary>
        DataTable GetPointMark(int id);
        void Save(PointMark pointMark);
    }
}
