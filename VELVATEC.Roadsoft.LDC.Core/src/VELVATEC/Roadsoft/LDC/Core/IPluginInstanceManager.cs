/*
 * Contract that receives a plugin manager paired with its module type.
 */
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public interface IPluginInstanceManager
    {
        void InstancePluginManager(RoadsoftModuleType moduleType, IPluginManager pluginManager);
    }
}
