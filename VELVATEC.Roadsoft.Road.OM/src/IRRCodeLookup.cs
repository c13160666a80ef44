/*
 * Loads code and description pairs from zlkROAD_IRRCode, sorted by description, through the shared
 * OMDAL connection provider.
 */
using System.Linq;

using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class IRRCodeLookup : Lookup<IRRCodeLookupValue>
    {
        public IRRCodeLookup() : base("SELECT code, description FROM zlkROAD_IRRCode ORDER BY description", OMDAL.ConnectionProvider) { }
    }
}
