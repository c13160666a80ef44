using DALRINOR.Entity.Storage;
using DALRINOR.Entity.View.Core;

namespace DALRINOR.Entity.View.WinForms
{
    /// <summary>
    /// The Windows Forms user-interface services handed to the entity framework at start
    /// (UIHelper.Helper and UIDBHelper.Helper are both set from one instance).
    /// </summary>
    public class UserInterfaceHelper : UIHelper.IUIHelper, UIDBHelper.IUIDBHelper
    {
    }
}
