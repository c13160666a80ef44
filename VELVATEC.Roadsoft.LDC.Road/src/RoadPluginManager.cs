using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Plugs the road rating module into the host's module set.
    /// </summary>
    public class RoadPluginManager : PluginManagerBase
    {
        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            return new RoadModuleDockParent(ldcManager);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.Road;
        }
    }
}
