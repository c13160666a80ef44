using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Plugs the URCI sample module into the host's module set.
    /// </summary>
    public class URCISamplePluginManager : PluginManagerBase
    {
        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            return new URCISampleModuleDockParent(ldcManager);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.URCISample;
        }
    }
}
