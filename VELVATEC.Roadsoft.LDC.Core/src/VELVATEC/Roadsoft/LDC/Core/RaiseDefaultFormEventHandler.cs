/*
 * Delegate signature for events that carry RaiseDefaultFormEventArgs.
 */
namespace VELVATEC.Roadsoft.LDC.Core
{
    public delegate void RaiseDefaultFormEventHandler(object sender, RaiseDefaultFormEventArgs e);
}
