using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    /// <summary>
    /// The utility application the stormwater models run in. The module provider sets Application
    /// when it starts and clears it when it is disposed; the contexts and lookups are built over the
    /// application's connection when first read, and again once the application or its connection
    /// (the open database) has changed.
    /// </summary>
    public static class App
    {
        private static IUtilityApp _Application;
        private static StormwaterContexts _Stormwater;
        private static UtilityStaticLookups _StaticLookups;

        public static IUtilityApp Application
        {
            get => _Application;
            set
            {
                _Application = value;
                _Stormwater = null;
                _StaticLookups = null;
            }
        }

        public static StormwaterContexts Stormwater
        {
            get
            {
                if (_Stormwater == null || _Stormwater.StructureDBContext.ConnectionProvider != Application.ConnectionProvider)
                    _Stormwater = new StormwaterContexts(Application);
                return _Stormwater;
            }
        }

        public static UtilityStaticLookups StaticLookups
        {
            get
            {
                var context = Stormwater.StructureDBContext;
                if (_StaticLookups == null || _StaticLookups.Context != context)
                    _StaticLookups = new UtilityStaticLookups(context);
                return _StaticLookups;
            }
        }
    }

    /// <summary>
    /// The contexts of the stormwater assets. Structures, pipes and basins link to each other (a pipe
    /// to the structures it enters through their pipe entrances), and a set finds related rows only
    /// in its own context, so the three share one context.
    /// </summary>
    public class StormwaterContexts
    {
        internal StormwaterContexts(IUtilityApp application)
        {
            StructureDBContext = new DrainageStructureDBContext(application.ConnectionProvider, application.LanguageService);
        }

        public DrainageStructureDBContext StructureDBContext { get; }
        public DrainageStructureDBContext PipeDBContext => StructureDBContext;
        public DrainageStructureDBContext BasinDBContext => StructureDBContext;
    }

    /// <summary>
    /// The lookups every utility work order shares.
    /// </summary>
    public class UtilityStaticLookups
    {
        internal UtilityStaticLookups(DrainageStructureDBContext context)
        {
            Context = context;
            WorkOrderPriorities = new EntityMirrorLookup<WorkOrderPriorityLookupValue>(context.WorkOrderPriority);
            WorkOrderStatuses = new EntityMirrorLookup<WorkOrderStatusLookupValue>(context.WorkOrderStatus);
        }

        internal DrainageStructureDBContext Context { get; }
        public EntityMirrorLookup<WorkOrderPriorityLookupValue> WorkOrderPriorities { get; }
        public EntityMirrorLookup<WorkOrderStatusLookupValue> WorkOrderStatuses { get; }
    }
}
