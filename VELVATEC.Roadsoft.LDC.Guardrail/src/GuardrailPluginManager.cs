/*
 * Supplies the Guardrail module to the LDC host. It initializes custom-field storage from the
 * manager's connection, creates a SQLite context manager, and returns the module's dock content.
 */
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Roadsoft.Shared.PCL;
using WeifenLuo.WinFormsUI.Docking;
using VELVATEC.Roadsoft.LDC.Core;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC.Guardrail;
using VELVATEC.Roadsoft.Guardrail.OM;
using DALRINOR.Entity.Storage;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class GuardrailPluginManager : PluginManagerBase
    {

        public override PluginDockContent InstanceMainDockContent(LDCManager ldcManager)
        {
            GuardrailCustomFieldsApp.Initialize(ldcManager.ConnectionInfo);

            // The SQLite language service is passed along with the custom-fields context.
            DBContextManager contextMgr = new DBContextManager(GuardrailCustomFieldsApp.DBContext, SQLLanguageService.SQLite);
            return new GuardrailModuleDockParent(ldcManager);
        }

        public override RoadsoftModuleType ImplementsModule()
        {
            return RoadsoftModuleType.Guardrail;
        }
    }
    
}
