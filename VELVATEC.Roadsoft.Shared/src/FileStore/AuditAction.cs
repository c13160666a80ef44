/*
 * Kinds of change an audit entry records, each with display text.
 */
using System.ComponentModel;

#pragma warning disable 1591

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    public enum AuditAction
    {
        /// <summary>
        /// Zero, so an unset value reads as unknown; later members count up from it.
        /// </summary>
        [Description("Unknown/Unspecified")] Unknown = 0,

        [Description("Added")] Added,

        [Description("Deleted")] Deleted,

        [Description("Updated")] Updated,

        [Description("Merged")] Merged
    }
}
