using System;
using System.Collections.Generic;
using System.Linq;
using VELVATEC.Roadsoft.Shared.FileStore;
using DALRINOR.Common.DB.PCL;
using System.Data;
using System.IO;
using DALRINOR.Common.Extensions.PCL;
using System.Data.Common;
using DALRINOR.Roadsoft.Shared.PCL;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// PhotoStoreFile
    ///         This is the file class that will represent the friendly name based off the db savefile and the physical
    ///         fileset. It will report FileStoreReferenceCount.
    /// Inherits:
    ///         PhotoStoreFile
    /// </summary>
    public class LDCPhotoStoreFile : PhotoStoreFile, LDCDocStoreFile
    {
        /// <summary>
        /// Passes a null row with delayed loading on, so nothing is loaded until File or Thumbnail
        /// is first read.
        /// </summary>
        protected LDCPhotoStoreFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager psManager) : base(connectionProvider, psManager, null, true) { }
        /// <summary>
        /// PhotoStoreFile.New
        /// Description:
        ///         The standard x(row) function. Typically the function that will be reflected in the
        ///         Manager Create............() function and from applicable Feature classes on fetch.
        /// </summary>
        /// <param name="connectionProvider">standard DB connection object</param>
        /// <param name="psManager">scope setting parameter</param>
        /// <param name="row">File Store Row object</param>
        /// <returns>PhotoStoreFile object</returns>
        protected internal LDCPhotoStoreFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager psManager, DataRow row) : base(connectionProvider, psManager, row, true) { }
        /// <summary>
        /// PhotoStoreFile.New
        /// Description:
        ///         Another standard x(row, delayLoadFile) function. Typically the function that will be
        ///         reflected in the Manager Create............() function and from applicable Feature classes on fetch.
        /// Built of:
        ///         FileStoreFile
        /// </summary>
        /// <param name="connectionProvider">standard DB connection object</param>
        /// <param name="psManager">scope setting parameter</param>
        /// <param name="row">File Store Row object</param>
        /// <param name="delayLoadFile">delay load request</param>
        /// <returns>PhotoStoreFile object</returns>
        protected internal LDCPhotoStoreFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager psManager, DataRow row, Boolean delayLoadFile) : base(connectionProvider, psManager, row, delayLoadFile) { }
        /// <summary>
        /// PhotoStoreFile.File
        /// Description:
        ///         File get/set; loads from disk on get when waiting on load, writes to disk on set
        /// </summary>
        public new byte[] File
        {
            get
            {
                // Disk bytes are read only on the first get while the load is pending; later gets
                // return what is already held.
                if (WaitingOnLoad)
                {
                    LoadFileFromHD();
                }
                return base.File;
            }
            set
            {
                base.File = value;
                // Every set writes the bytes straight to disk, named after Hash in the manager's
                // file store directory with the extension forced to .FSF. For example, hash "abc"
                // is written to "<FileStoreDirectory>\abc.FSF".
                this.WriteFile(Path.ChangeExtension(Path.Combine(((LDCPhotoStoreManager)this.Manager).LDCManager.FileStoreDirectory, Hash), ".FSF"), true);
            }
        }
        /// <summary>
        /// PhotoStoreFile.Filename
        /// Description:
        ///         Accessor/alias for the OriginalFilename property
        /// </summary>
        public string Filename { get { return OriginalFilename; } }

        /// <summary>
        /// PhotoStoreFile.Thumbnail
        /// Description:
        ///         Loads the thumbnail from the DB on get when not yet present
        /// </summary>
        public new byte[] Thumbnail
        {
            get
            {
                // The database is queried only while no thumbnail is held, so repeated reads do
                // not hit the database again.
                if (!HasThumbnail)
                {
                    LoadThumbnailFromDB();
                }
                return base.Thumbnail;
            }
            set
            {
                base.Thumbnail = value;
            }
        }
        /// <summary>
        /// PhotoStoreFile.FileStoreReferenceCount
        /// Description:
        ///         In this case, we indicate anything but zero so as to not trigger the deletion of the
        ///         file in question.
        /// </summary>
        /// <returns>integer &lt; 0, indeterminate</returns>
        public override int FileStoreReferenceCount()
        {
            // Any non-zero value keeps the file from being deleted. -1 marks the count as unknown,
            // not as a real number of references.
            return -1;
        }

        /// <summary>
        /// PhotoStoreFile.GetAllReferencedModules
        /// Description:
        ///         As above in function FileStoreReferenceCount, this function is not available.
        /// </summary>
        /// <returns>null</returns>
        public override IEnumerable<RoadsoftModuleType> GetAllReferencedModules()
        {
            // Callers get null instead of an empty sequence and must check for it before
            // enumerating.
            return null;
        }
        /// <summary>
        /// PhotoStoreFile.LoadFileFromHD
        /// Description:
        ///         Attempts to load the file (bytes) from hard disk
        /// </summary>
        protected virtual void LoadFileFromHD()
        {
            // Reads the file named by Hash with the .FSF extension, as the setter writes it. The bytes are assigned
            // through File, so the setter above runs and writes them back out.
            File = System.IO.File.ReadAllBytes(Path.ChangeExtension(Path.Combine(((LDCPhotoStoreManager)this.Manager).LDCManager.FileStoreDirectory, Hash), ".FSF"));
        }
        /// <summary>
        /// PhotoStoreFile.LoadThumbnailFromDB
        /// Description:
        ///         Attempts to load the thumbnail (bytes) from DB
        /// </summary>
        protected override void LoadThumbnailFromDB()
        {
            using (DbConnection conn = Manager.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();
                using (DbTransaction trans = conn.BeginTransaction())
                {
                    // The row must match this file's feature, module and store ID together. The
                    // query joins the photo and feature tables on FSID.
                    DataRow row = Inline.GetDataRow(trans,
                        @"
                        SELECT [Thumbnail] FROM [PS_PhotoStore]
                            INNER JOIN [FS_Features] ON FS_Features.FSID = PS_PhotoStore.FSID
                            INNER JOIN [FS_FileStore] ON FS_FileStore.ID = PS_PhotoStore.FSID
                        WHERE
                            FeatureID = @FeatureID AND
                            ModuleID = @ModuleID AND
                            ID = @FSID",
                            "@FeatureID", FeatureID,
                            "@ModuleID", Module.ID,
                            "@FSID", FSID);
                    // The transaction only reads, so committing here ends it before the row is
                    // used.
                    trans.Commit();

                    // A NULL thumbnail comes back as DBNull, and casting it to byte[] throws
                    // InvalidCastException.
                    if (row != null && !(row["Thumbnail"] is DBNull))
                    {
                        byte[] th = (byte[])row["Thumbnail"];
                        // Goes through the property setter, so HasThumbnail is expected to be true
                        // afterwards.
                        Thumbnail = th;
                    }
                }
                conn.Close();
            }
        }
    }
}
