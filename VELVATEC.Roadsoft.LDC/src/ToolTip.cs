/*
 * Subclasses the Windows Forms tooltip without adding or changing any behaviour.
 */
namespace VELVATEC.Roadsoft.LDC
{
    internal class ToolTip : System.Windows.Forms.ToolTip
    {
        public ToolTip() : base() { }
    }
}
