using DALRINOR.LDC.Sidewalk.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL;
using VELVATEC.Roadsoft.LDC.Core;

namespace DALRINOR.LDC.Sidewalk
{
    /// <summary>
    /// Plugs the sidewalk module into the host: its window works on the open database.
    /// </summary>
    public class SidewalkPluginManager : PluginManagerBase
    {
        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            var app = new SidewalkApp(ldcManager, this, new SidewalkSqliteDAL(ldcManager.ConnectionInfo));
            return new SidewalkModuleDockParent(ldcManager, app);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.Sidewalk;
        }
    }
}
