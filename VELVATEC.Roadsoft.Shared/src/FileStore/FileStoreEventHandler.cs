#pragma warning disable 1591

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Fires when a file store event is cast
    /// </summary>
    public delegate void FileStoreEventHandler(FileStoreManager manager, FileStoreEventArgs args);
}
