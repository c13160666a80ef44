using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// Plugin class for the Ldc GUI.
    /// </summary>
    public class CulvertPluginManager : PluginManagerBase
    {
        /// <summary>
        /// Instantiates the main culvert view objects when the culvert button is pushed.
        /// </summary>
        /// <param name="ldcManager">Must pass in the LDCManager object, as that instances the dockParent and should combine them together.</param>
        /// <returns>The dock parent that contains the culvert module control.</returns>
        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            // The custom-fields context is initialized from the LDC connection before the
            // DBContextManager wraps it for SQLite. The dock parent is built last, so the culvert
            // views start with that context ready.
            var provider = ldcManager.ConnectionInfo;

            CulvertCustomFieldsApp.Initialize(provider);
            new DBContextManager(CulvertCustomFieldsApp.DBContext, DALRINOR.Common.DB.PCL.SQLLanguageService.SQLite);

            return new CulvertModuleDockParent(ldcManager);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.Culvert;
        }
    }
}
