#pragma warning disable 1591

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Determines the result of working with a file through a view model.
    /// </summary>
    public enum FileStoreViewModelResult
    {
        /// <summary>
        /// Success is 0, so an unset result reads as success.
        /// </summary>
        Success,
        Failed,
        Pending
    }
}
