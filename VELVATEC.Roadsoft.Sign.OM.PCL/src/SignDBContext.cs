/*
 * Declares two database contexts, one exposing the sign custom field set and one the support
 * custom field set. Each passes its connection provider and that provider's LanguageService to the
 * base DBContext.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SignDBContext : DBContext
    {
        #region Properties

        public DBSet<SignCustomFieldsAddOn> SignCustomFields { get; set; }

		#endregion Properties

		#region Constructors

		public SignDBContext(IDBConnectionProvider connectionProvider) : base(connectionProvider, connectionProvider.LanguageService) { }

        #endregion Constructors
    }

    public class SupportDBContext : DBContext
    {
	    #region Constructors

        public DBSet<SupportCustomFieldsAddOn> SupportCustomFields { get; set; }

	    public SupportDBContext(IDBConnectionProvider connectionProvider) : base(connectionProvider, connectionProvider.LanguageService) { }

		#endregion Constructors
    }
}
