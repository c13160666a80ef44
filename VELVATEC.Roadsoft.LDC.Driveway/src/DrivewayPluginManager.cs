/*
 * Plugin entry for the driveway module: it reports Driveway as its module type. When asked for its
 * main dock content, it first initializes the custom-fields app with the LDC manager's connection
 * info, then creates the module's dock parent.
 */
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.Common.DB.PCL;

using VELVATEC.Roadsoft.Driveway.OM;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    public class DrivewayPluginManager : PluginManagerBase
    {
        #region IPluginManager Implementation

        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            // ConnectionInfo is cast directly, so an object that does not implement
            // IDBConnectionProvider throws InvalidCastException here, before any UI is created.
            DrivewayCustomFieldsApp.Initialize((IDBConnectionProvider)ldcManager.ConnectionInfo);

            DBContextManager DBMngr = new DBContextManager(DrivewayCustomFieldsApp.DBContext, DALRINOR.Common.DB.PCL.SQLLanguageService.SQLite);
            
            return new DrivewayModuleDockParent(ldcManager);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.Driveway;
        }
        #endregion
    }
}
