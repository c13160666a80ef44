/*
 * Delegate signature for shortcut-key events carrying ShortCutKeyEventArgs.
 */
namespace VELVATEC.Roadsoft.LDC.Core
{
    public delegate void ShortCutKeyEventHandler(object sender, ShortCutKeyEventArgs e);
}
