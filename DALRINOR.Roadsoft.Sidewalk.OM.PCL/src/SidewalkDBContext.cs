using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The sidewalk database: sidewalks with their inspections, work orders and obstructions, and the module's defaults.
    /// </summary>
    public abstract class SidewalkDBContext : DBContext
    {
        private DBSet<WorkOrder> _WorkOrderDBSet;

        protected SidewalkDBContext(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService) : base(connectionProvider, languageService)
        {
        }

        public abstract RoadsoftShapeDBSet<SidewalkModel> Sidewalk { get; }
        public abstract ISidewalkListItemDAL ListItem { get; }
        public abstract IAssetActivityDAL<Inspection> InspectionDAL { get; }
        public abstract List<IRelationshipResolver> Resolvers { get; }

        public DBSet<Inspection> InspectionDBSet { get; set; }
        /// <summary>
        /// Kept out of the context's sets: a work order reaches its sidewalks through its items, so a sidewalk's
        /// retrieval does not load them (the module does).
        /// </summary>
        public DBSet<WorkOrder> WorkOrderDBSet => _WorkOrderDBSet ?? (_WorkOrderDBSet = new DBSet<WorkOrder>(ConnectionProvider, LanguageService));
        public DBSet<Obstruction> ObstructionDBSet { get; set; }
        public DBSet<SidewalkDefaults> DefaultsDBSet { get; set; }
    }
}
