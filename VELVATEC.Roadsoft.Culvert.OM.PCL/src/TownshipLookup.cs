/*
 * Defines a lookup of TownshipLookupValue items whose query reads Code and Description from
 * zlkROAD_Ownership through the shared OMDAL connection provider.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    public class TownshipLookupValue : LookupValue
    {
        public TownshipLookupValue() : base() { }

        public TownshipLookupValue(int id, string desc) : base(id, desc) { }
    }

    public class TownshipLookup : Lookup<TownshipLookupValue>
    {
        public TownshipLookup()
            : base("SELECT [Code], [Description] FROM zlkROAD_Ownership",
                      DAL.OMDAL.ConnectionProvider)
        {
        }
    }
}
