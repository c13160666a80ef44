/*
 * Waterway lookup storage keyed by short IDs; Save returns a short, IsDuplicate checks a name
 * together with an ID, and InUse reports a bool for an ID.
 */
using System.Data;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    public interface IWaterwayDAL : IDAL
    {
        void Delete(short id);
        DataTable GetWaterways();
        bool InUse(short id);
        bool IsDuplicate(string name, short id);
        short Save(Waterway waterway);
    }
}
