/*
 * Handler for album-chooser events that carries the creator and album info.
 */
using VELVATEC.Roadsoft.Shared.FileStore.DAL;

namespace VELVATEC.Roadsoft.Shared
{
    public delegate void PhotoStoreAlbumChooserEventHandler(PhotoStoreAlbumChooserCreator sender, PhotoStoreAlbumInfoEventArgs args);
}
