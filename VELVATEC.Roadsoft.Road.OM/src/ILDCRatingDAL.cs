/*
 * LDC rating data access that also takes on the IAssetActivityDAL<LDCRating> contract, with
 * delete, save and a per-segment DataTable.
 */
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface ILDCRatingDAL : IDAL, IAssetActivityDAL<LDCRating>
	{
		void Delete(int id);
		int Save(LDCRating rating);
		DataTable GetRatings(int segmentID);
	}
}
