using System.Collections.Generic;
using System.Windows.Forms;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;

namespace VELVATEC.PavementMark.Shared.Linear
{
    /// <summary>
    /// Opens up a form for editing the display order of objects giving in the collection given.
    /// </summary>
    public static class EditDisplayOrder
    {
        /// <summary>
        /// Opens up a form for editing the display order of objects giving in the collection given.
        /// </summary>
        public static void ShowForm(IEnumerable<IOrderable> orderableType)
        {
            // The using block disposes the form after the modal dialog closes. Any changes have
            // already been written to the passed-in objects by then.
            using (Form orderForm = new EditDisplayOrderForm(orderableType))
            {
                // This blocks until the user clicks Save, clicks Cancel, or closes the window.
                // Closing with the window's X keeps any reordering without saving it.
                orderForm.ShowDialog();
            }
        }
    }
}
