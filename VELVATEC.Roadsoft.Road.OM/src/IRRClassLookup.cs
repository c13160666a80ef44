/*
 * Loads code and description pairs from zlkROAD_IRRClass, sorted by description, through the
 * shared OMDAL connection provider.
 */
using System.Linq;

using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class IRRClassLookup : Lookup<IRRClassLookupValue>
    {
        public IRRClassLookup() : base("SELECT code, description FROM zlkROAD_IRRClass ORDER BY description", OMDAL.ConnectionProvider) { }
    }
}
