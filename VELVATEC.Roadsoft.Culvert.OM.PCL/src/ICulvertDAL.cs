/*
 * Loads one culvert by ID as a DataTable and saves a Culvert.
 */
using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface ICulvertDAL : IDAL {
        DataTable GetCulvert(int culvertID);
        void Save(Culvert culvert);
    }
}
