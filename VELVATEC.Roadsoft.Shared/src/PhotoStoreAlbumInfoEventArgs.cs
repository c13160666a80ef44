/*
 * Event data that carries one PhotoStoreAlbumInfo. The constructor rejects null with
 * ArgumentNullException, and the value is never reassigned, so handlers can read AlbumInfo without
 * a null check.
 */
using DALRINOR.Entity.Storage;
using System;

namespace VELVATEC.Roadsoft.Shared
{
    public class PhotoStoreAlbumInfoEventArgs : EventArgs
    {
        PhotoStoreAlbumInfo _AlbumInfo;

        public PhotoStoreAlbumInfoEventArgs(PhotoStoreAlbumInfo albumInfo)
        {
            if (albumInfo == null)
            {
                throw new ArgumentNullException("albumInfo", "Parameter 'albumInfo' can not be null.");
            }

            _AlbumInfo = albumInfo;
        }

        public PhotoStoreAlbumInfo AlbumInfo
        {
            get { return _AlbumInfo; }
        }
    }
}
