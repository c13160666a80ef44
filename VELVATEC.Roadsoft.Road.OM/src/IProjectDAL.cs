/*
 * Project data access returning DataTables for one project, all projects and a grid view, and a
 * project's segments as a table or as int ids.
 */
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IProjectDAL : IDAL
	{
        DataTable GetProject(int projectID);
        DataTable GetProjects();
		DataTable GetProjectsForGrid();
		string CheckForLinkedPlanner(int projectID);
		DataTable GetSegmentUIDs(int projectID);
		List<int> GetSegmentIDs(int projectID);
		void Delete(Project project);
		void Save(Project project);
		/// <summary>
		/// Segments join by segment id, but RemoveSegment picks one by prno and the bmp to emp
		/// range instead.
		/// </summary>
		void AddSegment(int projectID, int segmentID);
		void RemoveSegment(int projectID, int prno, decimal bmp, decimal emp);
	}
}
