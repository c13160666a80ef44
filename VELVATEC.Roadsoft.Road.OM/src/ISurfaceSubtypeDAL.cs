/*
 * Surface subtype data access; Insert returns a SurfaceSubtype, while Update returns nothing and
 * Delete takes the whole object.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface ISurfaceSubtypeDAL : IDAL
	{
		void Delete(SurfaceSubtype subtype);
        SurfaceSubtype Insert(SurfaceSubtype subtype);
		SurfaceSubtype LoadFromID(int subtypeID);
		void Update(SurfaceSubtype subtype);
	}
}
