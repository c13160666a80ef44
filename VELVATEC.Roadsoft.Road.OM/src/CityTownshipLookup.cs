using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// The cities and townships a segment can lie in (ROAD_Segment.CityTwp), from zlkROAD_Ownership.
    /// </summary>
    public class CityTownshipLookup : Lookup<LookupValue>
    {
        public CityTownshipLookup() : base("SELECT Code, Jurisdiction AS Description FROM FW_CountyCityList_VIEW ORDER BY Jurisdiction", OMDAL.ConnectionProvider) { }
    }

    /// <summary>
    /// The owning cities and townships (zlkROAD_Ownership), listed by code.
    /// </summary>
    public class CityTownshipOwnershipLookup : Lookup<LookupValue>
    {
        public CityTownshipOwnershipLookup() : base("SELECT Code, Description FROM zlkROAD_Ownership ORDER BY Code", OMDAL.ConnectionProvider) { }
    }

    /// <summary>
    /// The national functional classes of a segment (ROAD_Segment.NFC), from zlkROAD_FunctionClass.
    /// </summary>
    public class NFCLookup : Lookup<LookupValue>
    {
        public NFCLookup() : base("SELECT Code, Description FROM zlkROAD_FunctionClass ORDER BY Code", OMDAL.ConnectionProvider) { }
    }
}
