/*
 * Loads base specification rows from ROAD_zlk_BaseSpec, ordered by description, either for every
 * material or for one.
 */
using System.Linq;

using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class BaseSpecificationLookup : Lookup<BaseSpecificationLookupValue>
    {
        /// <summary>
        /// Example: material 3 gives "WHERE MatlID=3 OR MatlID=0", so rows with MatlID 0 appear for
        /// every material.
        /// </summary>
        public BaseSpecificationLookup(int material) : base("SELECT Code, Description, MatlID, Inactive FROM ROAD_zlk_BaseSpec WHERE MatlID=" + material.ToString() + " OR MatlID=0 ORDER BY Description", OMDAL.ConnectionProvider) { }
        public BaseSpecificationLookup() : base("SELECT Code, Description, MatlID, Inactive FROM ROAD_zlk_BaseSpec ORDER BY Description", OMDAL.ConnectionProvider) { }
    }
}
