/*
 * A DBContext over the given connection provider and its language service, exposing the guardrail
 * custom-field records as a DBSet.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class GuardrailDBContext : DBContext
    {
        public DBSet<GuardrailCustomFieldsAddOn> GuardrailCustomFields { get; set; }

        public GuardrailDBContext(IDBConnectionProvider connectionProvider) : base(connectionProvider, connectionProvider.LanguageService)
        {
        }
    }
}
