using System.ComponentModel;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Used by <see cref="CommandEventArgs"/> to determine whether the 
    /// int being passed represents a <see cref="FSID"/> or a <see cref="PSID"/>
    /// </summary>
    public enum PhotoStoreIDQueryType
    {
        /// <summary>
        /// Requests <see cref="FileStoreManagerDAL.GetFile"/> and interprets the value passed as an FSID
        /// </summary>
        [Description("FSID")]
        FSID,
        /// <summary>
        /// Requests <see cref="FileStoreManagerDAL.GetFile"/> and interprets the value passed as an PSID
        /// </summary>
        [Description("PSID")]
        PSID
    }
}
