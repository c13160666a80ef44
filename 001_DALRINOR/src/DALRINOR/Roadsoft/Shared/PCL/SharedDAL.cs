using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// The shared data layer of the open database; the program sets OM when a database opens.
    /// </summary>
    public static class SharedDAL
    {
        public static ISharedDAL OM { get; set; }
    }

    public interface ISharedDAL : IDAL
    {
        IPRDAL PR { get; }

        /// <summary>
        /// The road-network references (point, line and polygon) of the open database.
        /// </summary>
        RoadsoftDBContext Network { get; }

        IMapAnnotationDAL MapAnnotationDAL { get; }
    }

    public interface IPRDAL : IDAL
    {
        /// <summary>
        /// The routes with the given PR numbers, with their names.
        /// </summary>
        IEnumerable<PR> RetrivePRs(IEnumerable<int> prs);
    }
}
