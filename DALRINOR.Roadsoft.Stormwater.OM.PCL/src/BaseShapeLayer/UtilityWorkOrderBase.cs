/*
 * Gives utility work orders the application-wide priority and status lookups in place of any
 * per-type ones, and hides both from property browsing; subclasses pass their own table set and
 * module settings through the constructor.
 */
using System.ComponentModel;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.BaseShapeLayer
{
    public abstract class UtilityWorkOrderBase<T> : WorkOrderBase<T> where T : WorkOrderBase<T>, new()
    {
        protected UtilityWorkOrderBase(DBSet<T> dbSet, IModuleSettingsPortable moduleSettings) : base(dbSet,
            moduleSettings)
        {
        }

        [Browsable(false)]
        public override EntityMirrorLookup<WorkOrderPriorityLookupValue> Priorities => App.StaticLookups.WorkOrderPriorities;
        [Browsable(false)]
        public override EntityMirrorLookup<WorkOrderStatusLookupValue> Statuses => App.StaticLookups.WorkOrderStatuses;
    }
}
