/*
 * Reads one culvert's location or all locations for a prno, and deletes by culvert ID.
 */
using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface ICulvertLocationDAL : IDAL {
        void Delete(int culvertID);
        DataTable GetCulvertLocation(int culvertID);
        DataTable GetCulvertLocations(int prno);
    }
}
