using System;
using System.Collections.Generic;
using System.Drawing;
using VELVATEC.Roadsoft.Shared.FileStore.DAL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// An interface presented to manage all arbitrary files associated
    /// with different arbitrary modules across the Roadsoft application.
    /// </summary>
    public interface IFileStoreFile
    {
        /// <summary>
        /// The audit history of the file I.E. the last time it was modified, deleted etc.
        /// </summary>
        SimpleAuditData AuditData { get; }

        /// <summary>
        /// The raw file information as a <see cref="byte"/>[].
        /// </summary>
        byte[] File { get; }

        /// <summary>
        /// The icon that is associated with the file extension. <see cref="GetFileIcon"/>
        /// </summary>
        Icon FileIcon { get; }

        /// <summary>
        /// The feature ID that is the parent of this object.
        /// </summary>
        int FeatureID { get; set; }

        /// <summary>
        /// Unique file identifiers. <see cref="FSID"/>
        /// </summary>
        int FSID { get; }

        /// <summary>
        /// A sha512 calculated hash value that represents the data contained within the file.
        /// </summary>
        string Hash { get; }

        /// <summary>
        /// Whether this file instance has been deleted in the application.
        /// </summary>
        bool IsDeleted { get; }

        /// <summary>
        /// A globally unique identifier for identification within and between domains.
        /// </summary>
        Guid GUID { get; }

        /// <summary>
        /// A reference to the object that created this instance.
        /// </summary>
        FileStoreManager Manager { get; }

        /// <summary>
        /// The module type that owns the feature which relates to this instance.
        /// </summary>
        RoadsoftModuleType Module { get; set; }

        /// <summary>
        /// The original filename of this file object.
        /// </summary>
        string OriginalFilename { get; set; }
        
        /// <summary>
        /// Freetext content relating to the object passed by the user
        /// <para/>This value is stored in the FileStoreXref instead of
        /// the main store.
        /// <para/>
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Whether this object is currently attempting to load from storage.
        /// </summary>
        bool WaitingOnLoad { get; }

        /// <summary>
        ///  Save the currently instantiated object to the database.
        /// </summary>
        void Save();

        /// <summary>
        /// Write the file to a temporary file.
        /// </summary>
        /// <param name="path">The path to the directory where the temporary file should be placed.</param>
        /// <returns>The fully qualified path of the temporary file.</returns>
        string WriteFile(string path);

        /// <summary>
        /// Write the file to a temporary file.
        /// </summary>
        /// <param name="path">The path to the directory where the temporary file should be placed.</param>
        /// <param name="overwriteExisting">Pass <code>true</code> to overwrite temporary files that have already been written, <code>false</code> to return the same temporary file.</param>
        /// <returns></returns>
        string WriteFile(string path, bool overwriteExisting);

        /// <summary>
        /// Returns a collection of modules that this file is currently refered from.
        /// </summary>
        /// <returns></returns>
        IEnumerable<RoadsoftModuleType> GetAllReferencedModules();

        /// <summary>
        /// Returns the number of references to in use to this file.
        /// </summary>
        /// <returns></returns>
        int FileStoreReferenceCount();
    }

    /// <summary>
    /// An interface presented to manage all arbitrary photos associated
    /// with different arbitrary modules across the Roadsoft application.
    /// </summary>
    public interface IPhotoStoreFile : IFileStoreFile
    {
        /// <summary>
        /// PhotoStoreAlbum identifier for this instance.
        /// </summary>
        int AlbumID { get; }
        
        /// <summary>
        /// Date this photo was taken
        /// </summary>
        DateTime DateTaken { get; set; }
        
        /// <summary>
        /// Suggested where this photo was taken.
        /// </summary>
        Tatuk.Coordinate2D Location { get; }
        
        /// <summary>
        /// Byte array of the generated thumbnail icon for this file.
        /// </summary>
        byte[] Thumbnail { get; }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        PhotoStoreAlbum GetAlbum();
        
        /// <summary>
        /// Generate an image object from the current photos photostore bytes.
        /// </summary>
        /// <returns></returns>
        Image ToImage();
        
        /// <summary>
        /// Generate an image object from the thumbnail photostore bytes.
        /// </summary>
        /// <returns></returns>
        Image ToThumbnailImage();
    }
}
