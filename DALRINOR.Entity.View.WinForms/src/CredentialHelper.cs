/*
 * Adapts the credential prompt interface to a WinForms dialog. Both explicit interface overloads
 * pass the username and password by reference, along with the synchronization context and the
 * prompt text, straight to SACredentialsForm.GetCredentials. They return its result unchanged, so
 * any values the dialog writes back reach the caller.
 */
using System.Threading;
using static DALRINOR.Entity.View.Core.UIHelper;
using VELVATEC.Common.DB;

namespace DALRINOR.Entity.View.WinForms
{
    public class CredentialHelper : IUICredentialHelper
    {
        #region Implementation of IUICredentialHelper

        /// <summary>
        /// The extra flag is only passed along; SACredentialsForm decides what it changes.
        /// </summary>
        bool IUICredentialHelper.GetCredentials(ref string username, ref string password, SynchronizationContext context, string inOrderToContinuePleaseProvideSaOrEquivalentCredentialsForConnectingTo, bool tryVELVATECPasswords)
        {
            return SACredentialsForm.GetCredentials(ref username, ref password, context, inOrderToContinuePleaseProvideSaOrEquivalentCredentialsForConnectingTo, tryVELVATECPasswords);
        }

        bool IUICredentialHelper.GetCredentials(ref string username, ref string password, SynchronizationContext context, string inOrderToContinuePleaseProvideSaOrEquivalentCredentialsForConnectingTo)
        {
            return SACredentialsForm.GetCredentials(ref username, ref password, context, inOrderToContinuePleaseProvideSaOrEquivalentCredentialsForConnectingTo);
        }

        #endregion
    }
}
