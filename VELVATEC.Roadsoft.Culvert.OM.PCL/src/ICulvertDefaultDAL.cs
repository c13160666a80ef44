/*
 * Reads the culvert default record, which takes no key, and saves a CulvertDefault.
 */
using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface ICulvertDefaultDAL : IDAL {
        DataTable GetCulvertDefault();
        void Save(CulvertDefault culvertDefault);
    }
}
