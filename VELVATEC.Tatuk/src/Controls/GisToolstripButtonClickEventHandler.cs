/*
 * Handler for a toolstrip button click, given the button and its kind.
 */
using System.Windows.Forms;

namespace VELVATEC.Tatuk.Controls
{
    public delegate void GisToolstripButtonClickEventHandler(ToolStripButton button, GisToolstripButtons buttonType);
}
