using System.Collections.Generic;
using System.Data;
using DALRINOR.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared.FileStore.DAL
{
    /// <summary>
    /// The data access layer for the file store.
    /// </summary>
    public interface IFileStoreDAL : IDAL
    {
        /// <summary>
        /// Get a file for a bytes object containing the file information.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        byte[] LoadFile(IFileStoreFile file);

        /// <summary>
        /// Gets the bytes containing the thumbnail of the file if and only if the photo has one.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        byte[] LoadThumbnail(IPhotoStoreFile file);

        /// <summary>
        /// Gets a collection of references to the modules that this file is owned by.
        /// </summary>
        /// <param name="FSID"></param>
        /// <returns></returns>
        IEnumerable<RoadsoftModuleType> GetAllReferencedModules(int FSID);

        /// <summary>
        /// Gets a count of the number of references to use to this file.
        /// </summary>
        /// <param name="FSID"></param>
        /// <returns></returns>
        int FileStoreReferenceCount(int FSID);
        
        /// <summary>
        /// Adds a file to a specific module, after which is called FSAddXREF to reference the feature to the FSID we just created.
        /// </summary>
        /// <param name="module">Module that references this file.</param>
        /// <param name="featureID">The featureID of the file reference.</param>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="UserInfo">The category of the file.</param>
        /// <returns></returns>
        DataTable AddFile(RoadsoftModuleType module, int featureID, string fileName, string comment, string UserInfo);

        /// <summary>
        /// Deletes a file from the store based on its FSID.
        /// </summary>
        /// <param name="fsFile"></param>
        void DeleteFile(IFileStoreFile fsFile);

        /// <summary>
        /// Deletes a file from all modules and features that it is attached to, from the file store.
        /// </summary>
        /// <param name="fsFile"></param>
        void FullDelete(IFileStoreFile fsFile);

        /// <summary>
        /// Deletes a file from the file store XREF for a specific feature and module.
        /// </summary>
        /// <param name="fsFile"></param>
        /// <param name="module"></param>
        void DeleteFromModule(IFileStoreFile fsFile, RoadsoftModuleType module);

        /// <summary>
        /// Gets a specific file based on specific types of criteria passed through as <paramref name="args"/>.
        /// </summary>
        /// <param name="args"></param>
        DataTable GetFile(object[] args);

        /// <summary>
        /// Gets all photos or documents based on specific criteria passed through by <paramref name="args"/>.
        /// </summary>
        /// <param name="args"></param>
        DataTable GetFiles(object[] args);

        /// <summary>
        /// Gets all photos based on specific criteria passed as <paramref name="args"/>.
        /// </summary>
        DataTable GetPhotos(object[] args);

        /// <summary>
        /// Causes a copy operation to occur based on module and featureID.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="NewModule"></param>
        /// <param name="NewFeatureID"></param>
        /// <returns></returns>
        DataTable CopyFile(IFileStoreFile file, RoadsoftModuleType NewModule, int NewFeatureID);

        /// <summary>
        /// Runs a save operation for the file passed in to the procedure.
        /// </summary>
        /// <param name="file">An attached file.</param>
        void Save(IFileStoreFile file);

        /// <summary>
        /// Used to add a file to the database, for throughput purposes we will override this method in the Photo because it has additional infromation
        /// that is required.
        /// </summary>
        /// <param name="file">A document or photo.</param>
        /// <param name="userName">User name of the person logged in.</param>
        /// <returns>The results of the add operation.</returns>
        DataTable AddFile(IFileStoreFile file, string userName);
    }
}
