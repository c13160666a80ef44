/*
 * Loads ROAD_zlk_SubBaseSpec rows sorted by description: either all of them or, given a material
 * code such as 4, only the rows with MatlID 4 or MatlID 0.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class SubBaseSpecificationLookup : Lookup<SubBaseSpecificationLookupValue>
    {
        public SubBaseSpecificationLookup(int material) :
            base("SELECT Code, Description, MatlID, Inactive FROM ROAD_zlk_SubBaseSpec WHERE MatlID=" + material + " OR MatlID=0 ORDER BY Description", DAL.OMDAL.ConnectionProvider)
        {
        }

        public SubBaseSpecificationLookup()
            : base("SELECT Code, Description, MatlID, Inactive FROM ROAD_zlk_SubBaseSpec ORDER BY Description", DAL.OMDAL.ConnectionProvider)
        {
        }
    }
}
