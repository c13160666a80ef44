using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// The lookups of an entity-mirror module, as the lookup editor sees them. The list is built
    /// from the module's lookup getter and built again by RefreshLookupList (after the custom
    /// fields, and with them the custom lookups, have changed).
    /// </summary>
    public class EntityMirrorLookupManager : ILookupManager
    {
        private readonly Func<IEnumerable<IEnhancedLookup>> _LookupGetter;

        public EntityMirrorLookupManager(Func<IEnumerable<IEnhancedLookup>> lookupGetter, DBContext dbContext, RoadsoftModuleType moduleType, RoadsoftLayerType layerType)
        {
            _LookupGetter = lookupGetter;
            DBContext = dbContext;
            ModuleType = moduleType;
            LayerType = layerType;
            RefreshLookupList();
        }

        public DBContext DBContext { get; }
        public RoadsoftModuleType ModuleType { get; }
        public RoadsoftLayerType LayerType { get; }
        public List<IEnhancedLookup> Lookups { get; private set; }

        public void RefreshLookupList()
        {
            Lookups = (_LookupGetter?.Invoke() ?? Enumerable.Empty<IEnhancedLookup>()).Where(lookup => lookup != null).Distinct().ToList();
        }

        /// <summary>
        /// The values of the lookup whose values are of the given type; empty when there is none.
        /// </summary>
        public object[] FindValuesByType(Type type)
        {
            var lookup = Lookups.FirstOrDefault(l => ValueTypeOf(l) == type);
            return lookup == null ? new object[0] : lookup.Cast<object>().ToArray();
        }

        private static Type ValueTypeOf(IEnhancedLookup lookup)
        {
            return lookup.GetType().GetInterfaces()
                .Where(i => i.GetTypeInfo().IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnhancedLookup<>))
                .Select(i => i.GenericTypeArguments[0])
                .FirstOrDefault();
        }
    }
}
