/*
 * Lists CULV_Water rows as WaterwayLookupValue items, with a shared Undefined value at id 0.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    public class WaterwayLookupValue : LookupValue
    {
        public WaterwayLookupValue() : base() { }
        public WaterwayLookupValue(int id, string desc) : base(id, desc) { }

        public static readonly WaterwayLookupValue Undefined = new WaterwayLookupValue(0, "Undefined");
    }
    public class WaterwayLookup : Lookup<WaterwayLookupValue>
    {
        /// <summary>
        /// The CASE sorts the ID 0 row under the key '0', ahead of names that sort after it.
        /// </summary>
        public WaterwayLookup()
            : base("SELECT ID, Name FROM CULV_Water ORDER BY CASE WHEN ID=0 THEN '0' ELSE Name END",
                    DAL.OMDAL.ConnectionProvider)
        {
        }
    }
}
