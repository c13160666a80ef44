using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
    /// <summary>
    /// Interface that a ViewModel should use to expose data to a DataGridView in a generic manner. Optimally, the view
    /// should just be able to bind the grid to a DataTable and never be concerned with the underlying methodology.
    /// </summary>
    public interface IFileStoreViewModel
    {
        #region Events

        /// <summary>
        /// Indicates that a file has been modified.
        /// </summary>
        event FileStoreEventHandler FileModified;
        
        /// <summary>
        /// Fires when a file is added to the FileStore and associated to a feature.
        /// </summary>
        event FileStoreEventHandler FileAdded;

        /// <summary>
        /// Fires when a file is deleted from a feature. File may or may not exist in the FileStore depending on how many other features may refer to it.
        /// </summary>
        event FileStoreEventHandler FileDeleted;

        #endregion // Events

        #region Public Properties

        /// <summary>
        /// An instance of a PhotoStoreManager that is used to perform actions on the underlying data store that backs this viewmodel (accessing, adding, deleting, modifying).
        /// </summary>
        PhotoStoreManager FileStoreManager { get; }

        /// <summary>
        /// The data to expose to the DataGridView.
        /// </summary>
        DataTable ViewModel { get; }

        #endregion

        /// <summary>
        /// Deletes the passed file entities from a feature.
        /// </summary>
        /// <param name="File">Array of files to delete.</param>
        /// <returns>A result indicating success or failure.</returns>
        FileStoreViewModelResult Delete(IFileStoreFile[] File);

        /// <summary>
        /// Allows viewing of the specified files by extracting the file to a temporary location and launching the application associated with the files extension.
        /// </summary>
        /// <param name="File">Array of files to view.</param>
        /// <returns>A result indicating success or failure.</returns>
        FileStoreViewModelResult View(IFileStoreFile[] File);

        /// <summary>
        /// Loads a file from the FileStore into memory without extracting it to the disk.
        /// </summary>
        /// <param name="LoadedObject">An image reference to set to the loaded file.</param>
        /// <param name="File">The file to load.</param>
        /// <returns>A result indicating success or failure.</returns>
        FileStoreViewModelResult Load(out Image LoadedObject, IFileStoreFile File);

        /// <summary>
        /// Adds a file to the FileStore and associates it with a feature.
        /// </summary>
        /// <param name="File">Array of files to add.</param>
        /// <returns>A result indicating success or failure.</returns>
        FileStoreViewModelResult Add(IFileStoreFile[] File);

        /// <summary>
        /// Adds a file to the FileStore and associates it with a feature.
        /// </summary>
        /// <param name="File">An array of paths to files to add. Note that because this method will be retrieving these files on its own, the paths need to be valid and the application must have permissions to access the files.</param>
        /// <param name="FeatIDs">A collection of FeatIDs that these new files should be associated with.</param>
        /// <returns>A result indicating success or failure.</returns>
        FileStoreViewModelResult Add(string[] File, IEnumerable<int> FeatIDs);
    }
}
