/*
 * Alias data access scoped to a segment: one alias is read by its id plus the segment id, and
 * saving also takes the segment id.
 */
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IAliasDAL : IDAL
	{
		DataTable GetAlias(int id, int segmentID);
		DataTable GetAliases(int segmentID);
		int Save(Alias @alias, int segmentID);
	}
}
