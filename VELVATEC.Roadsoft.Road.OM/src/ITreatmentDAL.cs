/*
 * Treatment data access: delete by id, archive or save a whole Treatment, load one by id, and list
 * those for a surface type id.
 */
using System.Collections.Generic;
using System.Runtime.Remoting;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface ITreatmentDAL : IDAL
	{	
		void Delete(int ID);
		void Archive(Treatment treat);
		void Save(Treatment treat);
		Treatment LoadFromID(int ActivityID);
		List<Treatment> GetTreatmentsBySurfaceType(int surfTypeID);
	}
}
