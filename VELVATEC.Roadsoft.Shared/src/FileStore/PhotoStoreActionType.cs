using System.ComponentModel;
using VELVATEC.Roadsoft.Shared.FileStore.DAL;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Used by <see cref="CommandEventArgs"/> to determine the 
    /// method that is being requested or should be performed.
    /// </summary>
    public enum PhotoStoreActionType
    {
        /// <summary>
        /// Unspecified/Unknown Command
        /// </summary>
        [Description("Unspecified/Unknown")]
        Unspecified,
        /// <summary>
        /// Requests <see cref="FileStoreManagerDAL.AddFile(IFileStoreFile)"/>
        /// </summary>
        [Description("Add")]
        Add,
        /// <summary>
        /// Requests <see cref="FileStoreManagerDAL.DeleteFile(IFileStoreFile)"/> 
        /// or <see cref="FileStoreManagerDAL.FullDelete(IFileStoreFile)"/>
        /// </summary>
        [Description("Delete")]
        Delete,
        /// <summary>
        /// Requests <see cref="FileStoreManagerDAL.LoadFileAndIcon(IFileStoreFile)"/>
        /// </summary>
        [Description("Get/Read")]
        Get,
        /// <summary>
        /// Requests <see cref="PhotoStoreManagerDAL.EditPhoto"/> interpreting the passed <see cref="object"/> as a
        /// <see cref="int"/> AlbumID
        /// </summary>
        [Description("Update Album")]
        UpdateAlbum,
        /// <summary>
        /// Requests <see cref="PhotoStoreManagerDAL.EditPhoto"/> interpreting the passed <see cref="object"/> as a
        /// <see cref="System.DateTime"/>
        /// </summary>
        [Description("Update Date-Taken")]
        UpdateDateTaken,
        /// <summary>
        /// Requests <see cref="PhotoStoreManagerDAL.EditPhoto"/> interpreting the passed <see cref="object"/> as a
        /// <see cref="Tatuk.Coordinate2D"/>
        /// </summary>
        [Description("Update Location")]
        UpdateLocation
    }
}
