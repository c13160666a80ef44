using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    /// <summary>
    /// The custom line module's database: its lines with their work orders and inspections.
    /// </summary>
    public class CustomLineDBContext : RoadsoftDBContext
    {
        public CustomLineDBContext(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }

        /// <summary>
        /// CustomLine, WorkOrder and Inspection are read by the entity constructors through
        /// App.CustomLine, so they must be set before any line, work order or inspection is
        /// created.
        /// </summary>
        public RoadsoftShapeDBSet<CustomLine> CustomLine { get; set; }
        public DBSet<CustomLineWorkOrder> WorkOrder { get; set; }
        public DBSet<CustomLineInspection> Inspection { get; set; }
        public DBSet<WorkOrderStatusLookupValue> WorkOrderStatus { get; set; }
        public DBSet<WorkOrderPriorityLookupValue> WorkOrderPriority { get; set; }
    }
}
