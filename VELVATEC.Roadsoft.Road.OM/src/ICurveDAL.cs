/*
 * Curve data access keyed by short curve ids, while CurveDetail loading takes an int curveID.
 */
using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface ICurveDAL : IDAL
	{
		Curve Load(short curveID);
        void Save(Curve curve);
		void Delete(short curveID);
        DataTable GetCurveList();
	}
}
