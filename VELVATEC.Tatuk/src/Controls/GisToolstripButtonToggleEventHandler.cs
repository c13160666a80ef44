/*
 * Handler for a toolstrip button toggle, given the button and its kind.
 */
using System.Windows.Forms;

namespace VELVATEC.Tatuk.Controls
{
    public delegate void GisToolstripButtonToggleEventHandler(ToolStripButton button, GisToolstripButtons buttonType);
}
