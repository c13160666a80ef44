using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// An interface for the RoadPathDAL.
    /// </summary>
    public interface IRoadPathDAL : IDAL
    {
        /// <summary>
        /// Run retrieval procedure.
        /// </summary>
        /// <param name="path">A road path.</param>
        /// <returns>A datatable populated with intersections.</returns>
        System.Data.DataTable GetIntersections(RoadPath path);
    }
}
