/*
 * Single entry point to the road data access objects: one read-only property per entity DAL, a
 * grouped Strategy set and three bool flags. Callers reach every DAL through this interface, so a
 * new entity DAL needs a property here and in each class that implements it.
 */
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Road.OM.Strategy;

namespace VELVATEC.Roadsoft.Road.OM
{
	public interface IRoadOMDataAccessLayer : IDAL
	{
		IADTDAL ADT { get; }
        IAliasDAL Alias { get; }
		ICurveDAL Curve { get; }
        ICurveDetailDAL CurveDetail { get; }
		IHistoryDAL History { get; }
		ILDCRatingDAL LDCRating { get; }
		IIBRDAL IBR { get; }
		IIBRPresetDAL IBRPreset { get; }
		IOtherRatingDAL OtherRating { get; }
		IProjectDAL Project { get; }
		IScheduledMaintenanceDAL ScheduledMaintenance { get; }
		ISegmentDAL Segment { get; }
		IURCISampleDAL URCISample { get; }
        IURCISampleDataDAL URCISampleData { get; }
        IRoutineMaintenanceDAL RoutineMaintenance { get; }
		ISurfaceSubtypeDAL SurfaceSubtype { get; }
		ITreatmentDAL Treatment { get; }
        bool IsFrameworkMichigan { get; }
        bool IsMobile { get; }
        bool UseWidthSetting { get; }
        IStrategyDALs Strategy { get; }
	}
}
