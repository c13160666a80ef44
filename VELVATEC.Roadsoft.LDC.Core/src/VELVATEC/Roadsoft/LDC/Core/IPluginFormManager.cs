/*
 * Contract that builds a plugin's dockable form for a module type.
 */
namespace VELVATEC.Roadsoft.LDC.Core
{
    public interface IPluginFormManager
    {
        PluginDockContent InstancePluginForm(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType moduleType);
    }
}
