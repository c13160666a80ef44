/*
 * Holds one static GuardrailDBContext, built by Initialize from a connection provider. A later
 * Initialize call replaces it.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class GuardrailCustomFieldsApp
    {
        public static GuardrailDBContext DBContext { get; private set; }

        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            DBContext = new GuardrailDBContext(connectionProvider);
        }

    }
}
