/*
 * Loads counties from zlkFW_Fips and adds a row with code 0 named 'Other'; ORDER BY County places
 * 'Other' alphabetically, not first.
 */
using System.Linq;

using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class CountyLookup : Lookup<CountyLookupValue>
    {
        public CountyLookup() : base("SELECT 0 as FIPSCO, 'Other' as County union SELECT DISTINCT FIPSCO, County FROM dbo.zlkFW_Fips ORDER BY County", OMDAL.ConnectionProvider) { }
    }
}
