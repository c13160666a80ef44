/*
 * History data access: delete by int id, save returning an int.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IHistoryDAL : IDAL
	{
		void Delete(int id);
		int Save(History history);
	}
}
