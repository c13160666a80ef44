/*
 * ADT data access: delete by int id, a duplicate check, and save returning an int.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IADTDAL : IDAL
	{
		void Delete(int id);
		bool IsDuplicate(ADT adt);
        int Save(ADT adt);
	}
}
