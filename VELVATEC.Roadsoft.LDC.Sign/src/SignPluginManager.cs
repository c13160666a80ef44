/*
 * Plugs the sign module into the LDC host. When asked for its main dock content, it first
 * initializes the sign and support custom-field stores from the host's connection info, then
 * returns a new SignModuleDockParent. It reports its module type as Sign.
 */
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    public class SignPluginManager : PluginManagerBase
    {
        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            SignCustomFieldsApp.Initialize(ldcManager.ConnectionInfo);
            SupportCustomFieldsApp.Initialize(ldcManager.ConnectionInfo);

            // Each context manager is created only after its matching Initialize call above, and
            // uses the SQLite language service.
            var signDBService = new DALRINOR.Entity.Storage.DBContextManager(SignCustomFieldsApp.DBContext, DALRINOR.Common.DB.PCL.SQLLanguageService.SQLite);
            var supportDBService = new DALRINOR.Entity.Storage.DBContextManager(SupportCustomFieldsApp.DBContext, DALRINOR.Common.DB.PCL.SQLLanguageService.SQLite);

            return new SignModuleDockParent(ldcManager);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.Sign;
        }
    }
}
