/*
 * Builds the data accessor for each sign-related area on demand, each from the connection provider
 * given to this layer's constructor. Callers reach, for example, the library search and the
 * library item updates through the SignLibrary and SignLibraryItem properties. Each backing field
 * starts null and is filled by the first read of its property, and later reads return the stored
 * instance. No accessor is built until its property is read, so a caller that uses one area
 * creates one object.
 */
using System.Diagnostics;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Single entry point to all the sign data accessors, and every accessor shares this layer's
    /// connection provider.
    /// </summary>
    public partial class SignSQLiteDataAccessLayer : DALBase, ISignOMDataAccessLayer
    {
        /// <summary>
        /// The provider given here reaches every accessor through the base class's
        /// ConnectionProvider, which each property below passes to the constructor it calls.
        /// </summary>
        public SignSQLiteDataAccessLayer(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// Each property creates its accessor on first use and then returns the same instance. The
        /// ?? check is not synchronized, so two threads reading a property for the first time at
        /// once can each create one. Any instance created works, because the accessors hold only
        /// the provider.
        /// </summary>
        private CrewListDAL _CrewListDAL;
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over these getters, so stepping into a call
        /// such as CrewList.Something goes straight into the accessor's method. The ?? assignment
        /// evaluates to the value just stored, so the first read both fills the field and returns
        /// the new instance.
        /// </summary>
        public ICrewListDAL CrewList { [DebuggerStepThrough] get => _CrewListDAL ?? (_CrewListDAL = new CrewListDAL(ConnectionProvider)); }

        private InspectionDAL _InspectionDAL;
        public IInspectionDAL Inspection { [DebuggerStepThrough] get => _InspectionDAL ?? (_InspectionDAL = new InspectionDAL(ConnectionProvider)); }

        private MUTCDDAL _MUTCDDAL;
        public IMUTCDDAL MUTCD { [DebuggerStepThrough] get => _MUTCDDAL ?? (_MUTCDDAL = new MUTCDDAL(ConnectionProvider)); }

        private MaintenanceDAL _MaintenanceDAL;
        public IMaintenanceDAL Maintenance { [DebuggerStepThrough] get => _MaintenanceDAL ?? (_MaintenanceDAL = new MaintenanceDAL(ConnectionProvider)); }

        private RetroBlanketGroupDAL _RetroBlanketGroupDAL;
        public IRetroBlanketGroupDAL RetroBlanketGroup { [DebuggerStepThrough] get => _RetroBlanketGroupDAL ?? (_RetroBlanketGroupDAL = new RetroBlanketGroupDAL(ConnectionProvider)); }

        private RetroControlGroupDAL _RetroControlGroupDAL;
        public IRetroControlGroupDAL RetroControlGroup { [DebuggerStepThrough] get => _RetroControlGroupDAL ?? (_RetroControlGroupDAL = new RetroControlGroupDAL(ConnectionProvider)); }

        private RetroMeasurementDAL _RetroMeasurementDAL;
        public IRetroMeasurementDAL RetroMeasurement { [DebuggerStepThrough] get => _RetroMeasurementDAL ?? (_RetroMeasurementDAL = new RetroMeasurementDAL(ConnectionProvider)); }

        private RetroProductDAL _RetroProductDAL;
        public IRetroProductDAL RetroProduct { [DebuggerStepThrough] get => _RetroProductDAL ?? (_RetroProductDAL = new RetroProductDAL(ConnectionProvider)); }

        private RetroVisualDAL _RetroVisualDAL;
        public IRetroVisualDAL RetroVisual { [DebuggerStepThrough] get => _RetroVisualDAL ?? (_RetroVisualDAL = new RetroVisualDAL(ConnectionProvider)); }

        private SignDAL _SignDAL;
        public ISignDAL Sign { [DebuggerStepThrough] get => _SignDAL ?? (_SignDAL = new SignDAL(ConnectionProvider)); }

        private SignConditionDAL _SignConditionDAL;
        public ISignConditionDAL SignCondition { [DebuggerStepThrough] get => _SignConditionDAL ?? (_SignConditionDAL = new SignConditionDAL(ConnectionProvider)); }

        private SignDefaultDAL _SignDefaultDAL;
        public ISignDefaultDAL SignDefault { [DebuggerStepThrough] get => _SignDefaultDAL ?? (_SignDefaultDAL = new SignDefaultDAL(ConnectionProvider)); }

        private SignDetailsDAL _SignDetailsDAL;
        public ISignDetailsDAL SignDetails { [DebuggerStepThrough] get => _SignDetailsDAL ?? (_SignDetailsDAL = new SignDetailsDAL(ConnectionProvider)); }

        /// <summary>
        /// SignLibraryDAL opens and closes its own connection inside GetLibraryItems, so keeping
        /// this instance holds no connection open between calls.
        /// </summary>
        private SignLibraryDAL _SignLibraryDAL;
        public ISignLibraryDAL SignLibrary { [DebuggerStepThrough] get => _SignLibraryDAL ?? (_SignLibraryDAL = new SignLibraryDAL(ConnectionProvider)); }

        /// <summary>
        /// SignLibraryItemDAL also opens a connection per call, or hands the provider to Inline, so
        /// the kept instance carries only the provider. Its Save and Delete match codes with LIKE,
        /// so a code holding % or _ can reach more than one library row.
        /// </summary>
        private SignLibraryItemDAL _SignLibraryItemDAL;
        public ISignLibraryItemDAL SignLibraryItem { [DebuggerStepThrough] get => _SignLibraryItemDAL ?? (_SignLibraryItemDAL = new SignLibraryItemDAL(ConnectionProvider)); }

        private SignRetroDAL _SignRetroDAL;
        public ISignRetroDAL SignRetro { [DebuggerStepThrough] get => _SignRetroDAL ?? (_SignRetroDAL = new SignRetroDAL(ConnectionProvider)); }

        private SupportDAL _SupportDAL;
        public ISupportDAL Support { [DebuggerStepThrough] get => _SupportDAL ?? (_SupportDAL = new SupportDAL(ConnectionProvider)); }

        private SupportDefaultDAL _SupportDefaultDAL;
        public ISupportDefaultDAL SupportDefault { [DebuggerStepThrough] get => _SupportDefaultDAL ?? (_SupportDefaultDAL = new SupportDefaultDAL(ConnectionProvider)); }

        private SupportDetailsDAL _SupportDetailsDAL;
        public ISupportDetailsDAL SupportDetails { [DebuggerStepThrough] get => _SupportDetailsDAL ?? (_SupportDetailsDAL = new SupportDetailsDAL(ConnectionProvider)); }

        private WorkOrderDAL _WorkOrderDAL;
        public IWorkOrderDAL WorkOrder { [DebuggerStepThrough] get => _WorkOrderDAL ?? (_WorkOrderDAL = new WorkOrderDAL(ConnectionProvider)); }

        private WorkOrderAssetDAL _WorkOrderAssetDAL;
        /// <summary>
        /// Another accessor follows the same pattern: a private field that starts null and a getter
        /// that fills it from ConnectionProvider on first read.
        /// </summary>
        public IWorkOrderAssetDAL WorkOrderAsset { [DebuggerStepThrough] get => _WorkOrderAssetDAL ?? (_WorkOrderAssetDAL = new WorkOrderAssetDAL(ConnectionProvider)); }
    }
}
