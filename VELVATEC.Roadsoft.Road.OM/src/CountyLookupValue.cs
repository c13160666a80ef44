/*
 * A plain ID and description pair for one county, with no overrides.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class CountyLookupValue : LookupValue
    {
        public CountyLookupValue() { }
        public CountyLookupValue(int id, string desc) : base(id, desc) { }
    }
}
