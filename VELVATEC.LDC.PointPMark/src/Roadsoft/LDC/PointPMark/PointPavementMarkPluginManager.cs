/*
 * Registers the point pavement marking module: creating its main dock content first initializes
 * the custom fields app from the connection info and builds a SQLite context manager, then returns
 * a new dock parent.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.PointPMark.OM;

namespace VELVATEC.Roadsoft.LDC.PointPMark {
  public class PointPavementMarkPluginManager : PluginManagerBase {
    #region Overrides of PluginManager

    public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager) {
      PointMarkCustomFieldsApp.Initialize(ldcManager.ConnectionInfo);
      DBContextManager context = new DBContextManager(PointMarkCustomFieldsApp.DBContext, SQLLanguageService.SQLite);
      return new PointMarkModuleDockParent(ldcManager);
    }

    public override RoadsoftModuleType ImplementsModule() {
      return RoadsoftModuleType.PointPavementMarking;
    }
    #endregion
  }
}
