using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// The stormwater database: drainage structures with their pipe entrances, drainage pipes and
    /// drainage basins, each with inspections and work orders, and the lookups they use.
    /// </summary>
    public class DrainageStructureDBContext : RoadsoftDBContext
    {
        public DrainageStructureDBContext(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }

        public RoadsoftShapeDBSet<DrainageStructure> DrainageStructure { get; set; }
        public DBSet<DrainageStructurePipe> DrainageStructureEntrance { get; set; }
        public DBSet<DrainageStructureInspection> DrainageStructureInspection { get; set; }
        public DBSet<DrainageStructureWorkOrder> DrainageStructureWorkOrder { get; set; }

        public RoadsoftShapeDBSet<DrainagePipe> DrainagePipe { get; set; }
        public DBSet<DrainagePipeInspection> DrainagePipeInspection { get; set; }
        public DBSet<DrainagePipeWorkOrder> DrainagePipeWorkOrder { get; set; }

        public RoadsoftShapeDBSet<DrainageBasin> DrainageBasin { get; set; }
        public DBSet<DrainageBasinInspection> DrainageBasinInspection { get; set; }
        public DBSet<DrainageBasinWorkOrder> DrainageBasinWorkOrder { get; set; }

        /// <summary>
        /// The routes of the road network the assets are referenced along; their table belongs to
        /// the network, so it is read as it is.
        /// </summary>
        [TableInitialization(SkipSchemaChanges = true)]
        public DBSet<Road> Road { get; set; }

        public DBSet<ConfidenceGradeLookupValue> ConfidenceGrade { get; set; }
        public DBSet<LengthUnitLookupValue> LengthUnit { get; set; }
        public DBSet<VolumeUnitLookupValue> VolumeUnit { get; set; }
        public DBSet<UtilitySurfaceType> SurfaceType { get; set; }
        public DBSet<FlowDirectionLookupValue> FlowDirection { get; set; }
        public DBSet<WorkOrderStatusLookupValue> WorkOrderStatus { get; set; }
        public DBSet<WorkOrderPriorityLookupValue> WorkOrderPriority { get; set; }
    }
}
