/*
 * Restart choices; Unspecified is first, so it is the zero default.
 */
namespace VELVATEC.Roadsoft.LDC.Core
{
    public enum RestartMode { Unspecified, Restart, RestartWithLogin }
}
