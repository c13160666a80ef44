using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    /// <summary>
    /// Facade over one connection provider; each accessor builds its DAL object the first time it
    /// is read and returns that same instance afterwards.
    /// </summary>
    public class CulvertSQLiteDataAccessLayer : DALBase, ICulvertOMDataAccessLayer
    {
        /// <summary>
        /// The provider is handed to the base and then passed to every DAL created here, so all of
        /// them share the same connection source.
        /// </summary>
        public CulvertSQLiteDataAccessLayer(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        // Instantiate DAL Objects
        private DAL.CulvertDAL _CulvertDAL;
        /// <summary>
        /// The ?? assignment is not thread-safe: two threads reading at once can each create a DAL,
        /// and one instance is dropped. That is harmless only while DAL objects hold no state of
        /// their own.
        /// </summary>
        public ICulvertDAL Culvert => _CulvertDAL ?? (_CulvertDAL = new DAL.CulvertDAL(ConnectionProvider));
        private DAL.CulvertDefaultDAL _CulvertDefaultDAL;
        public ICulvertDefaultDAL CulvertDefault => _CulvertDefaultDAL ?? (_CulvertDefaultDAL = new DAL.CulvertDefaultDAL(ConnectionProvider));
        private DAL.CulvertLocationDAL _CulvertLocationDAL;
        public ICulvertLocationDAL CulvertLocation => _CulvertLocationDAL ?? (_CulvertLocationDAL = new DAL.CulvertLocationDAL(ConnectionProvider));
        private MaintenanceDAL _MaintenanceDAL;
        public IMaintenanceDAL Maintenance => _MaintenanceDAL ?? (_MaintenanceDAL = new MaintenanceDAL(ConnectionProvider));
        private RatingDAL _RatingDAL;
        public IRatingDAL Rating => _RatingDAL ?? (_RatingDAL = new RatingDAL(ConnectionProvider));
        private InspectionDAL _InspectionDAL;
        public IInspectionDAL Inspection => _InspectionDAL ?? (_InspectionDAL = new InspectionDAL(ConnectionProvider));
        private StreamCrossingSurveyDAL _StreamCrossingSurveyDAL;
        public IStreamCrossingSurveyDAL StreamCrossingSurvey => _StreamCrossingSurveyDAL ?? (_StreamCrossingSurveyDAL = new StreamCrossingSurveyDAL(ConnectionProvider));
        private StreamCrossingErosionDAL _StreamCrossingErosionDAL;
        public IStreamCrossingErosionDAL StreamCrossingErosion => _StreamCrossingErosionDAL ?? (_StreamCrossingErosionDAL = new StreamCrossingErosionDAL(ConnectionProvider));
        private StreamCrossingSpanDAL _StreamCrossingSpanDAL;
        public IStreamCrossingSpanDAL StreamCrossingSpan => _StreamCrossingSpanDAL ?? (_StreamCrossingSpanDAL = new StreamCrossingSpanDAL(ConnectionProvider));
        private WaterwayDAL _WaterwayDAL;
        public IWaterwayDAL Waterway => _WaterwayDAL ?? (_WaterwayDAL = new WaterwayDAL(ConnectionProvider));
        private WorkOrderDAL _WorkOrderDAL;
        public IWorkOrderDAL WorkOrder => _WorkOrderDAL ?? (_WorkOrderDAL = new WorkOrderDAL(ConnectionProvider));
    }
}
