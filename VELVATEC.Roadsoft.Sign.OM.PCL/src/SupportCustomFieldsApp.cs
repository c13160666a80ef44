#region USINGS

using DALRINOR.Common.DB.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Holds the DB context for the support custom fields.
    /// </summary>
    public class SupportCustomFieldsApp
    {
        /// <summary>
        /// DBcontext for DB.
        /// </summary>
        public static SupportDBContext DBContext { get; private set; }

        /// <summary>
        /// Initialize DBContext with connection class.
        /// </summary>
        /// <param name="connectionProvider">Connection class.</param>
        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            // Must run before any SupportCustomFieldsAddOn is built; the constructor reads this
            // property and fails while it is null. Calling it again replaces the context for later
            // instances only.
            DBContext = new SupportDBContext(connectionProvider);
        }
    }
}
