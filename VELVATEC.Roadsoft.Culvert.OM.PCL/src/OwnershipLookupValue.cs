/*
 * Declares a plain ownership lookup value and a lookup that reads every column of the county and
 * city list view through the OMDAL connection provider.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    using DALRINOR.Common.DB.PCL;

    public class OwnershipLookupValue : LookupValue
    {
        public OwnershipLookupValue()
        { }

        public OwnershipLookupValue(int id, string desc)
            : base(id, desc)
        { }
    }

    public class OwnershipLookup : Lookup<OwnershipLookupValue>
    {
        public OwnershipLookup() : base("SELECT * FROM FW_CountyCityList_VIEW", DAL.OMDAL.ConnectionProvider) { }
    }
}
