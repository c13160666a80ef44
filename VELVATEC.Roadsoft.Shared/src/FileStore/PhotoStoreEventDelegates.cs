namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Fires when a photo store event is cast
    /// </summary>
    public delegate void PhotoStoreFileEventHandler(PhotoStoreManager manager, PhotoStoreFileEventArgs args);

    /// <summary>
    /// Fires when an event for multiple files is cast
    /// </summary>
    public delegate void PhotoStoreFilesEventHandler(object sender, PhotoStoreFilesEventArgs args);
}
