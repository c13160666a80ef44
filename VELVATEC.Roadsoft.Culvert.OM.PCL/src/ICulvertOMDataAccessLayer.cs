/*
 * Groups the culvert module's per-entity data access interfaces behind one object, each reachable
 * through a get-only property, so callers hold a single ICulvertOMDataAccessLayer and pick the
 * table-specific DAL they need.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface ICulvertOMDataAccessLayer : IDAL {
        ICulvertDAL Culvert { get; }
        ICulvertDefaultDAL CulvertDefault { get; }
        ICulvertLocationDAL CulvertLocation { get; }
        IInspectionDAL Inspection { get; }
        IMaintenanceDAL Maintenance { get; }
        IRatingDAL Rating { get; }
		IStreamCrossingSurveyDAL StreamCrossingSurvey { get; }
		IStreamCrossingErosionDAL StreamCrossingErosion { get; }
		IStreamCrossingSpanDAL StreamCrossingSpan { get; }
		IWorkOrderDAL WorkOrder { get; }
		IWaterwayDAL Waterway { get; }
    }
}
