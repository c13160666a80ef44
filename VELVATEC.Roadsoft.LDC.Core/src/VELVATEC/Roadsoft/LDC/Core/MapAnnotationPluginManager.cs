/*
 * Plugin manager for the map annotation module: it reports MapAnnotation and builds a
 * MapAnnotationModuleDockParent for the LDCManager it is given.
 */
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class MapAnnotationPluginManager : PluginManagerBase
    {

        

        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            return new MapAnnotationModuleDockParent(ldcManager);
        }
        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.MapAnnotation;
        }
    }
}
