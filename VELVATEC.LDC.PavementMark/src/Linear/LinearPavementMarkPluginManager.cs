/*
 * Provides the plugin for the linear pavement marking module. When the host asks for the main dock
 * content, it first initializes the linear-mark custom-fields app from the LDC connection. It then
 * builds a database context manager for SQLite over that app's context, and returns a dock parent
 * bound to the same LDC manager.
 */
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.PavementMark.OM;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Roadsoft.Shared.PCL;


namespace VELVATEC.LDC.PavementMark.Linear
{
    public class LinearPavementMarkPluginManager : PluginManagerBase
    {
        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            VELVATEC.Roadsoft.PavementMark.OM.LinearMarkCustomFieldsApp.Initialize(ldcManager.ConnectionInfo);
            // The new manager is not stored, so any effect comes only from its constructor. It
            // reads DBContext after Initialize has run on the line above.
            new DBContextManager(VELVATEC.Roadsoft.PavementMark.OM.LinearMarkCustomFieldsApp.DBContext, SQLLanguageService.SQLite);
            return new LinearMarkModuleDockParent(ldcManager);
        }
        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.LinearPavementMarking;
        }
    }
}
