/*
 * Stores files by content hash and links each one to RoadsoftModuleType modules and features
 * through two tables, FS_FileStore (one row per hash) and FS_Features (one row per file, module
 * and feature). AddFile shrinks large images, hashes the bytes, reuses or inserts the store row,
 * reuses or inserts the link row in one transaction, and then returns the new row through GetFile.
 * GetFile and GetFiles run the shared SQLGET query, where an empty parameter turns that filter
 * off. LoadFile and LoadThumbnail read "<hash>.FSF" from the LDC manager's FileStoreDirectory;
 * LoadFile can first download the file from blob storage, or return a placeholder image. Status 2
 * marks a deleted row, and the read query hides it.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.Security;
using DALRINOR.Common.PCL.UtilityTypes;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.FileStore;
using VELVATEC.Roadsoft.Shared.FileStore.DAL;

namespace VELVATEC.Roadsoft.LDC.Core.DAL
{
    /// <summary>
    /// Every method opens its own connection from the provider, so an instance holds no state
    /// between calls.
    /// </summary>
    public class FileStoreDAL : DALBase, IFileStoreDAL
    {
        private const string SQLGET = @"SELECT [ID] AS 'FSID', NULL as 'GUID', [ModuleID], [FeatureID], [OriginalFilename], [AddedDate], [AddedByRSUser], [AddedByuser], [Hash], [Comment] 
                        FROM [FS_FileStore] 
                            INNER JOIN [FS_Features] ON [FS_FileStore].[ID] = [FS_Features].[FSID] 
                                WHERE 
                                    [ModuleID] = COALESCE(NULLIF(@ModuleID,''), [ModuleID]) AND 
                                    [ID] = COALESCE(NULLIF(@ID,''), [ID]) AND 
                                    [FeatureID] = COALESCE(NULLIF(@FeatureID,''), [FeatureID]) AND 
                                    [Hash] = COALESCE(NULLIF(@Hash,''), [Hash]) AND 
                                    [AddedDate] = COALESCE(NULLIF(@Date,''), [AddedDate]) AND ([AddedDate] >= COALESCE(NULLIF(@StartDate,''), [AddedDate]) AND [AddedDate] <= COALESCE(NULLIF(@EndDate,''), [AddedDate])) AND
                                    [FS_FileStore].[Status] <> 2 AND [FS_Features].[Status] <> 2";

        /// <summary>
        /// The provider is handed to DALBase, which exposes it as ConnectionProvider for each
        /// method below.
        /// </summary>
        public FileStoreDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        #region IFileStoreDAL Members
        public DataTable AddFile(RoadsoftModuleType module, int featureID, string fileName, string comment, string UserInfo)
        {
            //Get File Information
            FileInfo FoundFile = new FileInfo(fileName);
            byte[] file = File.ReadAllBytes(fileName);

            // For example, a 400,000 byte .jpg goes over this limit and is resized with 250,000 as
            // the target size. A non-image file or a smaller image keeps its original bytes.
            long limit = 250000; //limit is half the size of the actual file size limit we have been using the photostores
            //if file size is more than limit, we will resize the image and then rewrite
            if (PhotoStoreManager.ImageExtensions.Contains(FoundFile.Extension, new CaselessStringComparer()) && file.Length > limit)
            {
                // The image is saved again in its own RawFormat, so a resized file keeps its
                // original encoding.
                Image img = Image.FromFile(fileName);
                ImageFormat format = img.RawFormat;
                img = SharedUtils.ResizeImageFilesize(img, limit);

                using (MemoryStream ms = new MemoryStream())
                {
                    img.Save(ms, format);
                    // The resized bytes replace the file read from disk, so the hash below is
                    // taken from what is stored and not from the source file.
                    file = ms.ToArray();
                }
                img.Dispose();
            }

            //specify the paramaters
            object[] paramaters = new object[] { "@ModuleID", module.ID, "@FeatureID", featureID, "@RSUser", UserInfo,
                                                 "@WinUser", System.Environment.UserDomainName + "\\" + System.Environment.UserName, "@OriginalFilename", Path.GetFileName(fileName),
                                                 "@Hash", Security.CreateHashString(file), "@File", file, "@Comment", comment,
                                                 "@GUID", default(Guid)};

            //make necessary adjustments to paramater for a non attached file
            if (featureID == 0)
            {
                // A feature ID of 0 is stored as a null FeatureID, which marks a file that is not
                // attached to a feature.
                paramaters[3] = null;
            }

            //ensures the new row will be returned at the end of the method
            DataTable dt = null;
            int newFSID = -1;

            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();
                // The hash check, the choice of the next ID and both inserts share one
                // transaction, so either all of them are kept or none is.
                using (DbTransaction trans = conn.BeginTransaction())
                {
                    // Both existence checks return 0 when no row exists and Status+1 otherwise. So
                    // 3 means an existing row with Status 2, which SQLGET hides as deleted.
                    try
                    {
                        //check to see if file exists in filestore already
                        int statusExists = int.Parse(Inline.GetScalar(trans, @"SELECT CASE WHEN EXISTS (SELECT 1 FROM FS_FileStore WHERE Hash = @Hash) THEN
                            (SELECT Status+1 FROM FS_FileStore WHERE Hash = @Hash) ELSE (SELECT 0) END", new object[] { "@Hash", paramaters[11].ToSafeString() }).ToSafeString());

                        //file doesn't exist in filestore
                        if (statusExists == 0)
                        {
                            //need to insert and get the new ID
                            newFSID = int.Parse(Inline.GetScalar(trans, @"SELECT CASE WHEN EXISTS (select ID from FS_FileStore) THEN (select max(ID)+1 from FS_FileStore) ELSE (SELECT 1) END", null).ToSafeString());

                            Inline.ExecuteNonQuery(trans, "insert into fs_filestore (ID, AddedByRsUser, AddedByUser, OriginalFileName, AddedDate, Hash, Comment, Status) VALUES (@NewID, @RSUser, @WinUser, @OriginalFilename, datetime('now'), @Hash, @Comment, 1)",
                                new object[] { "@NewID", newFSID, "@RSUser", paramaters[5], "@WinUser", paramaters[7], "@OriginalFilename", paramaters[9], "@Hash", paramaters[11], "@Comment", paramaters[15] });
                        }
                        else
                        {
                            // The same content is already stored, so its existing ID is reused and
                            // no second store row is made for this hash.
                            newFSID = int.Parse(Inline.GetScalar(trans, @"select ID from FS_FileStore WHERE Hash = @Hash", new object[] { "@Hash", paramaters[11] }).ToSafeString());

                            //restore from last delete the file from filestore
                            if (statusExists == 3)
                            {
                                // The row goes back to Status 0, which SQLGET shows again. Rows
                                // found with Status 0 or 1 are left unchanged.
                                Inline.ExecuteNonQuery(trans, "UPDATE FS_FileStore SET Status = 0 WHERE ID = @ID", new object[] { "@ID", newFSID });
                            }
                        }

                        //file doesn't exist in features for selected feature
                        int featureExists = int.Parse(Inline.GetScalar(trans, @"SELECT CASE WHEN EXISTS (SELECT 1 FROM FS_Features WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID) THEN
                                (SELECT Status+1 FROM FS_Features WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID) ELSE (SELECT 0) END", new object[] { "@FSID", newFSID, "@ModuleID", paramaters[1], "@FeatureID", paramaters[3] }).ToSafeString());
                        // The new ID is max(ID)+1, or 1 when the table is empty. For example, with
                        // IDs 1 to 7 the new row gets 8.
                        if (featureExists == 0)
                        {
                            // A new link starts at Status 1, in the same way as a new store row.
                            Inline.ExecuteNonQuery(trans, @"insert into fs_features (FSID, ModuleID, FeatureID, Status) values (@NewID, @ModuleID, @FeatureID, 1)", new object[] { "@NewID", newFSID, "@ModuleID", paramaters[1], "@FeatureID", paramaters[3] });
                        }
                        else if (featureExists == 3)
                        {
                            // A deleted link (Status 2, seen as 3) is restored to Status 0. A live
                            // link is left as it is, so adding a file twice to the same feature
                            // makes no duplicate.
                            Inline.ExecuteNonQuery(trans, "UPDATE FS_Features SET Status = 0 WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID", new object[] { "@FSID", newFSID, "@ModuleID", paramaters[1], "@FeatureID", paramaters[3] });
                        }

                        trans.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The error is shown to the user, the work is rolled back and the
                        // exception is passed on to the caller.
                        CommonUtils.DisplayException(ex);
                        trans.Rollback();
                        throw;
                    }
                    finally
                    {
                        // The commit is made at the end of the try, so only complete work is kept.

                        //Uses the new unique ID to select thte newly added photo to return in the table format
                        paramaters = new object[] { "@ModuleID", paramaters[1], "@FeatureID", paramaters[3], "@ID", newFSID, "@GUID", null, "@Date", null, "@StartDate", null, "@EndDate", null, "@Hash", paramaters[11] };

                        // GetFile turns the null values into empty strings, so only module,
                        // feature, ID and hash filter the result. When the feature ID was 0 the
                        // feature filter is empty too, so links for any feature of that store row
                        // can be returned.
                        dt = GetFile(paramaters);
                    }
                }
                conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// This re-adds the stored content under the new module and feature. AddFile's hash lookup
        /// links it to the existing store row, so no new row is made.
        /// </summary>
        public DataTable CopyFile(IFileStoreFile file, RoadsoftModuleType NewModule, int NewFeatureID)
        {
            //ensures the new row will be returned at the end of the method
            DataTable dt = null;

            //create new file, however filestore will have only one entry since file is same
            string tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // A fresh GUID-named folder lets the temporary copy keep the stored file name without
            // clashing with other files.
            Directory.CreateDirectory(tempDir);
            // Path.GetFileName drops any folder part from the stored name, so AddFile records only
            // the bare name.
            string tempFile = Path.Combine(tempDir, Path.GetFileName(file.OriginalFilename));
            try
            {
                // The bytes come from LoadFile, so a file that is missing both locally and in blob
                // storage is copied as the placeholder image.
                File.WriteAllBytes(tempFile, LoadFile(file));
                // The Roadsoft user recorded for the copy is the work crew from the LDC manager's
                // settings. The explicit cast throws if the file's manager is not an
                // LDCPhotoStoreManager.
                using (var ft = AddFile(NewModule, NewFeatureID, tempFile, file.Comment, ((LDCPhotoStoreManager)file.Manager).LDCManager.Settings.WorkCrew))
                    dt = ft;
            }
            finally
            {
                // Only an IOException from removing the folder is ignored. Other errors still
                // reach the caller.
                try { Directory.Delete(tempDir, true); }
                catch (IOException) { }
            }

            return dt;
        }

        /// <summary>
        /// This and the other members that throw NotSupportedException are part of IFileStoreDAL
        /// but are not available in this implementation.
        /// </summary>
        public void DeleteFile(IFileStoreFile fsFile)
        {
            throw new NotSupportedException();
        }

        public void DeleteFromModule(IFileStoreFile fsFile, RoadsoftModuleType module)
        {
            throw new NotSupportedException();
        }

        public int FileStoreReferenceCount(int FSID)
        {
            int ret = 0;

            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();

                using (DbTransaction trans = conn.BeginTransaction())
                {
                    // count(*) returns a single row, so the loop adds once. The count covers link
                    // rows of every status, including deleted ones.
                    using (var dt = Inline.GetDataTable(trans, @"SELECT count(*) as 'Count' from FS_features WHERE FSID = @FSID", new object[] { "@FSID", FSID }))
                        foreach (DataRow row in dt.Rows)
                            ret += int.Parse(row["Count"].ToSafeString());
                }

                conn.Close();
            }

            return ret;
        }

        public void FullDelete(IFileStoreFile fsFile)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<RoadsoftModuleType> GetAllReferencedModules(int FSID)
        {
            List<RoadsoftModuleType> modList = new List<RoadsoftModuleType>();

            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();

                using (DbTransaction trans = conn.BeginTransaction())
                {
                    // Rows of every status are included. Each distinct ModuleID is cast straight
                    // to RoadsoftModuleType.
                    using (var dt = Inline.GetDataTable(trans, @"SELECT DISTINCT ModuleID FROM FS_Features WHERE FSID = @FSID", new object[] { "@FSID", FSID }))
                        foreach (DataRow row in dt.Rows)
                        {
                            int id = int.Parse(row["ModuleID"].ToSafeString());
                            modList.Add((RoadsoftModuleType)id);
                        }
                }

                conn.Close();
            }

            return modList;
        }

        public DataTable GetFile(object[] args)
        {
            DataTable dt;

            // args must alternate name and value and have an even length, or args[i + 1] goes past
            // the end. A null value becomes an empty string, which SQLGET reads as "no filter".
            // The caller's array is changed in place.
            for (int i = 0; i < args.Length; i += 2)
            {
                string s = (string)args[i];
                if (args[i + 1] == null)
                    args[i + 1] = string.Empty;
            }

            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();

                using (DbTransaction trans = conn.BeginTransaction())
                {
                    using (dt = Inline.GetDataTable(trans, SQLGET, args))

                        trans.Commit();
                }

                conn.Close();
            }

            return dt;
        }

        public DataTable GetFiles(object[] args)
        {
            DataTable ft = null;

            for (int i = 0; i < args.Length; i += 2)
            {
                string s = (string)args[i];
                if (args[i + 1] == null)
                    args[i + 1] = string.Empty;
            }

            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();

                using (DbTransaction trans = conn.BeginTransaction())
                {
                    using (var dt = Inline.GetDataTable(trans, SQLGET, args))
                    {
                        ft = dt;
                    }
                }

                conn.Close();
            }

            return ft;
        }

        public byte[] LoadThumbnail(IPhotoStoreFile file)
        {
            StringBuilder sb = new StringBuilder();
            int stat = -1;

            // The cast uses "as", so a manager of another type gives a NullReferenceException
            // here.
            sb.Append(Path.Combine((file.Manager as LDCPhotoStoreManager).LDCManager.FileStoreDirectory, file.Hash));

            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();

                // The status is read inside a transaction that is committed before the image file
                // is opened.
                using (DbTransaction trans = conn.BeginTransaction())
                {
                    //retrieve the photo as a datarow
                    DataRow dr = Inline.GetDataRow(trans, "select status from FS_FileStore WHERE ID = @FSID", new object[] { "@FSID", file.FSID });

                    trans.Commit();

                    stat = int.Parse(dr["Status"].ToSafeString());

                }
                conn.Close();
            }


            if (stat != 0)
                sb.Append(".FSF");
            else
                sb.Append(".FSF");

            //load the image
            using (Image source = Image.FromFile(sb.ToSafeString()))
            using (Image photo = source.GetThumbnailImage(32, 32, null, IntPtr.Zero))
            using (MemoryStream ms = new MemoryStream())
            {
                //save to a memory stream
                photo.Save(ms, photo.RawFormat);

                // ToArray copies the bytes, so the result stays valid after the stream is
                // disposed.
                return ms.ToArray();
            }
        }

        public byte[] LoadFile(IFileStoreFile file)
        {
            StringBuilder sb = new StringBuilder();

            // Local copies are named by content hash plus ".FSF", so every feature that shares a
            // hash reads the same file.
            sb.Append(Path.Combine((file.Manager as LDCPhotoStoreManager).LDCManager.FileStoreDirectory, file.Hash));

            sb.Append(".FSF");

            //if file does not exist (we are possibly not online)
            if (!File.Exists(sb.ToSafeString()))
            {
                // we almost definitely are not connected to cloud service
                if (!CloudServices.SetUpCloudKeyVerificationForLDC)
                    return GetFileNotFound(file);

                // The blob is named by the hash and is downloaded to the local path. Later calls
                // then find the file on disk and do not go to the cloud again.
                if (AzureStorageDocsHelper.CloudHelper.CheckIfBlobExists(AzureStorageDocsHelper.DocBlobContainerClient, file.Hash))
                    AzureStorageDocsHelper.CloudHelper.DownloadFileFromContainer(AzureStorageDocsHelper.DocBlobContainerClient, file.Hash, sb.ToSafeString());
                else //if we don't find it in the blob storage container, put in file not found instead
                    return GetFileNotFound(file);
            }

            // For a file that was already on disk, this is the only read.
            return File.ReadAllBytes(sb.ToSafeString());
        }

        private byte[] GetFileNotFound(IFileStoreFile file)
        {
            // The placeholder is written into the same FileStoreDirectory and is used for every
            // file that cannot be found, whatever its type.
            string fileName = Path.Combine((file.Manager as LDCPhotoStoreManager).LDCManager.FileStoreDirectory, "FILE_NOT_FOUND.jpg");

            // The embedded resource is written to disk only the first time. Later calls read the
            // copy already there.
            if (!File.Exists(fileName))
            {
                FileStream fs1 = new FileStream(fileName, FileMode.Create);
                System.IO.Stream st = Assembly.GetExecutingAssembly().GetManifestResourceStream("VELVATEC.Roadsoft.LDC.Core.Resources.FILE_NOT_FOUND.jpg");
                st.CopyTo(fs1);
                st.Dispose();
                fs1.Dispose();
            }
            return File.ReadAllBytes(fileName);
        }

        public void Save(IFileStoreFile file)
        {
            //Edit Fields in Filestore Table
            //create database connection
            using (DbConnection conn = ConnectionProvider.CreateConnection(true))
            {
                //open connection
                conn.Open();

                // The update is matched on FSID, so every module and feature linked to this store
                // row sees the new hash, name and comment. FS_Features is not touched.
                var paramaters = new object[] { "@Hash", file.Hash, "@OriginalFilename", file.OriginalFilename, "@Comment", file.Comment, "@ID", file.FSID};

                // This update runs on the connection without a transaction, as a single statement.
                Inline.ExecuteNonQuery(conn, @"
                  UPDATE FS_Filestore
                  SET Hash = @Hash,
                     OriginalFilename = @OriginalFilename,
                     Comment = @Comment
                  WHERE ID = @ID", paramaters);

                conn.Close();
            }
        }

        public DataTable GetPhotos(object[] args)
        {
            throw new NotSupportedException();
        }

        public DataTable AddFile(IFileStoreFile file, string userName)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
