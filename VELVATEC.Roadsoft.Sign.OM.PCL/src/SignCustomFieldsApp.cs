/*
 * Holds a single SignDBContext in a static property. Initialize must run before any
 * SignCustomFieldsAddOn is constructed, and calling it again replaces the context that later reads
 * see.
 */
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
	public class SignCustomFieldsApp
	{
		#region Properties

		/// <summary>
		/// Singleton Design Pattern Implementation
		/// </summary>
		public static SignDBContext DBContext { get; private set; }

        #endregion Properties

        #region Methods

        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            DBContext = new SignDBContext(connectionProvider);
        }

        #endregion Methods
    }
}
