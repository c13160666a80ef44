 /*
  * IBR data access; Load takes a segment id, and GetLatestIBRs maps a list of segment ids to a
  * list of IBR.
  */
 using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IIBRDAL : IDAL
	{
		void Delete(int id);
        int Save(IBR ibr);
        IBR Load(int segmentId);
        List<IBR> GetLatestIBRs(List<int> segmentIDs);
}
}
