namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    using DALRINOR.Common.DB.PCL;
    using VELVATEC.Roadsoft.PointPMark;
    using VELVATEC.Roadsoft.PointPMark.OM;

    /// <summary>
    /// Tells an activity form whether it was opened to add or edit a maintenance record or a work order. The aliases
    /// are the names the forms use; completing a work order adds a maintenance record (AddFromWorkOrder).
    /// </summary>
    public enum ActivityFormLoad
    {
        MaintenanceAdd, MaintenanceEdit, AddWorkOrder, EditWorkOrder,
        AddMaint = MaintenanceAdd, EditMaint = MaintenanceEdit,
        ExistingPointmark = MaintenanceAdd, ExistingMaintenance = MaintenanceEdit,
        Add = AddWorkOrder, Edit = EditWorkOrder, AddFromWorkOrder = MaintenanceAdd
    };
    /// <summary>
    /// Entry point that hands out the three data-access objects, all built on one shared connection
    /// provider.
    /// </summary>
    public class PointMarkSQLiteDataAccessLayer : DALBase, IPointMarkOMDataAccessLayer
    {
        private IPointMarkDAL _PointMark;
        public IPointMarkDAL PointMark
        {
            // Created lazily on first use and then reused. The null check has no lock, so two
            // threads reading at once may each create an instance.
            get { return _PointMark ??  (_PointMark = new PointMarkDAL(base.ConnectionProvider)); }
        }

        private IPointMarkLocationDAL _PointMarkLocation;
        public IPointMarkLocationDAL PointMarkLocation
        {
            get { return _PointMarkLocation ?? (_PointMarkLocation = new PointMarkLocationDAL(base.ConnectionProvider)); }
        }

        private IMaintenanceDAL _Maintenance;
        public IMaintenanceDAL Maintenance
        {
            get { return _Maintenance ?? (_Maintenance = new MaintenanceDAL(base.ConnectionProvider)); }
        }

        private IWorkOrderDAL _WorkOrder;
        public IWorkOrderDAL WorkOrder
        {
            get { return _WorkOrder ?? (_WorkOrder = new WorkOrderDAL(base.ConnectionProvider)); }
        }

        public PointMarkSQLiteDataAccessLayer(IDBConnectionProvider connectionProvider, bool isMobile) : base(connectionProvider)
        {
            // The flag is fixed at construction and is only exposed through IsMobile.
            _IsMobile = isMobile;
        }

        private bool _IsMobile;
        /// <summary>
        /// Gets a value indicating whether this is mobile.
        /// </summary>
        /// <value><c>true</c> if this is mobile; otherwise, <c>false</c>.</value>
        public bool IsMobile
        {
            get { return _IsMobile; }
        }
    }
}
