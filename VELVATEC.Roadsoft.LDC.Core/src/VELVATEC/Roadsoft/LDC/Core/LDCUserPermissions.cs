using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// What the crew using the LDC may do per module. The LDC has no user accounts: the crew collecting data may
    /// read and write.
    /// </summary>
    public class LDCUserPermissions
    {
        public ModulePermissions Pavement { get; } = ModulePermissions.ReadWrite;
    }
}
