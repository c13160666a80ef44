using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// The shared data layer of the open database; the program sets OM when a database opens, which also makes it the
    /// data layer lookups load from (<see cref="LookupDataLayer.Current"/>).
    /// </summary>
    public static class SharedDAL
    {
        private static ISharedDAL _OM;

        public static ISharedDAL OM
        {
            get { return _OM; }
            set
            {
                _OM = value;
                LookupDataLayer.Current = value;
            }
        }
    }

    public interface ISharedDAL : IDAL, ILookupDataLayer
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
