/*
 * Static, globally shared slots for the plugin instance manager and plugin form manager.
 */
namespace VELVATEC.Roadsoft.LDC.Core
{
	public static class PluginInstanceManager
	{
    public static IPluginInstanceManager InstanceManager { get; set; }
    public static IPluginFormManager InstanceFormManager { get; set; }

	}
}
