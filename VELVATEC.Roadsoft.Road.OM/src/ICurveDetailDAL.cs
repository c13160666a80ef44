/*
 * Loads a curve detail by int curve id and saves one back.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public interface ICurveDetailDAL : IDAL
    {
		CurveDetail Load(int curveID);
        void Save(CurveDetail cd);
    }
}
