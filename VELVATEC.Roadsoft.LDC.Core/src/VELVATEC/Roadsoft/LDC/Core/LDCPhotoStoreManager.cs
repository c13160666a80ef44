using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.PCL.Security;
using DALRINOR.Common.PCL.UtilityTypes;
using DALRINOR.Common.Utils;
using ExifLibrary;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.FileStore;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Core
{
	/// <summary>
	/// Photo and document store kept in the local LDC database. Files are rows in FS_FileStore,
	/// their links to module features are rows in FS_Features, and photos add a PS_PhotoStore row
	/// keyed by the same FSID. A Status of 2 marks a row as deleted and hides it from lookups.
	/// </summary>
	public class LDCPhotoStoreManager : PhotoStoreManager
	{
		private readonly LDCManager _LDCManager;
		private readonly object _GetByHashSync = new object();

		public LDCPhotoStoreManager(LDCManager ldCman) : base(ldCman.ConnectionInfo, new RSUserInfo())
		{
			_LDCManager = ldCman;
		}
		protected static LDCFileStoreFile MakeFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager fsManager, DataRow row, bool delayLoadFile)
		{
			return new LDCFileStoreFile(connectionProvider, fsManager, row, delayLoadFile);
		}

		protected static LDCPhotoStoreFile MakePhoto(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager psManager, DataRow row, bool delayLoadFile)
		{
			return new LDCPhotoStoreFile(connectionProvider, psManager, row, delayLoadFile);
		}

		public LDCManager LDCManager
		{
			get { return _LDCManager; }
		}

		#region PSManager implementation
		/// <summary>
		/// Adds a photo to the file store (no feature attributes)
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns>A PhotoStorePhoto object.</returns>
		public override IPhotoStoreFile AddPhoto(RoadsoftModuleType module, string fileName)
		{
			return AddPhoto(module, 0, fileName);
		}

		public override IPhotoStoreFile AddPhoto(RoadsoftModuleType module, int featureID, string fileName)
		{
			return AddPhoto(module, featureID, 0, fileName, "");
		}

		/// <summary>
		/// Adds the specified photo to the photo store.
		/// </summary>
		/// <param name="featureID">The Roadsoft feature ID that this photo belongs to.</param>
		/// <param name="albumID">The album id you want to associate this photo with.</param>
		/// <param name="fileName">The full file name of the photo you want to add to the photo store.</param>
		/// <returns>A PhotoStorePhoto object.</returns>
		public override IPhotoStoreFile AddPhoto(RoadsoftModuleType module, int featureID, int albumID, string fileName, string comment)
		{
			// The file must exist and have an extension in ImageExtensions, compared without
			// regard to case. Otherwise the photo is rejected before any bytes are read.
			if (StringExtensions.IsNullOrEmpty(fileName))
				throw new ArgumentNullException("fileName", "Parameter 'fileName' can not be null.");

			if (!File.Exists(fileName))
				throw new FileNotFoundException(fileName);

			// verify that the file is an image file
			var ext = Path.GetExtension(fileName);
			if (!ImageExtensions.Contains(ext, new CaselessStringComparer()))
				throw new ArgumentException("'" + fileName + "' doesn't appear to be a supported image type.");

			var originalFilename = Path.GetFileName(fileName);
			var fileBytes = File.ReadAllBytes(fileName);
			// Images larger than 250,000 bytes are resized before they are stored. For example, a
			// 1,200,000-byte photo is shrunk by SharedUtils.ResizeImageFilesize and saved again in
			// its original format.
			long maxImageSize = 250000L;

			// Check and see if the image is bigger than maxImageSize,
			// if so we need to downsample the image so that it's max size is 250,000 bytes.
			if (fileBytes.Length > maxImageSize)
			{
				// Image.FromFile keeps the file locked until the image is disposed below. The
				// format is read first because the resized image returned by the helper does not
				// keep it.
				Image img = Image.FromFile(fileName);
				var imgFormat = img.RawFormat; // need to cache the raw format as RoadsoftUtils.ResizeImageFilesize() always messes it up
				img = SharedUtils.ResizeImageFilesize(img, maxImageSize);							

				// re-read the fileBytes as the full size image as it got resized
				using (MemoryStream ms = new MemoryStream())
				{
					img.Save(ms, imgFormat);
					fileBytes = ms.ToArray();
				}

				img.Dispose(); // need to dispose of the Image

				// note: we don't re-save the image as the new size because we don't know what file naming conventions
				// users follow and to be honest it shouldn't matter.
			}

			// The EXIF thumbnail, date and GPS position are read from the file on disk. The file
			// is never overwritten, so these values always come from the original, unresized
			// image.
			var exifImage = ImageFile.FromFile(fileName);
			var thumbnailBytes = GetThumbnail(exifImage, fileName);
			var dateTaken = GetImageDate(fileName, exifImage);
			double latitude, longitude;
			GetImageLocation(exifImage, out latitude, out longitude);

			return AddPhoto(module, featureID, dateTaken, albumID, latitude, longitude, originalFilename, thumbnailBytes, fileBytes, comment, fileName);
		}

		/// <summary>
		/// Registers the file through AddFile, then adds the PS_PhotoStore row for that FSID if it
		/// is not already there. The returned photo carries the bytes passed in, so the caller gets
		/// them without a second read.
		/// </summary>
		private LDCPhotoStoreFile AddPhoto(RoadsoftModuleType module, int featureID, DateTime dateTaken, int albumID, double latitude, double longitude,
			string originalFilename, byte[] thumbnailBytes, byte[] fileBytes, string comment, string fileName)
		{
			// Parameters are laid out as name/value pairs, so each value sits at an odd index. The
			// code below reads them by position: 1 is ModuleID, 3 FeatureID, 5 DateTaken, 7
			// AlbumID, 9 Latitude, 11 Longitude, 19 Hash and 23 Thumbnail. Reordering or inserting
			// a pair shifts every one of those indexes.
			var args = new object[] {
							"@ModuleID", module.ID,
							"@FeatureID", featureID,
							"@DateTaken", dateTaken,
							"@AlbumID", albumID,
							"@Latitude", latitude,
							"@Longitude", longitude,
							"@RSUser", _LDCManager.Settings.WorkCrew,
							"@WinUser", Environment.UserDomainName + "\\" + Environment.UserName,
							"@OriginalFilename", originalFilename,
							"@Hash", Security.CreateHashString(fileBytes),
							"@Photo", fileBytes,
							"@Thumbnail", thumbnailBytes,
							"@Comment", comment,
							"@GUID", default(Guid)
			};

			// A feature ID of 0 means the photo has no feature. Nulling slot 3 makes the lookup
			// after the insert match any feature, because the query treats a null filter as "any"
			// through COALESCE.
			if (featureID == 0)
				args[3] = null;

			LDCPhotoStoreFile psFile = null;
			int FSID = -1;
			// Takes the same lock as the lookup by hash, so a file being registered and a lookup
			// by its hash do not run at the same time.
			using (new HushHelper(_GetByHashSync))
			{
				FSID = this.AddFile(module, featureID, fileName, comment).FSID;
			}

			var triggerFileStoreChange = false;
			using (var conn = _LDCManager.ConnectionInfo.CreateConnection(true))
			{
				conn.Open();
				using (var trans = conn.BeginTransaction())
				{
					try
					{
						//Insert into PS_PhotoStore where FSID is not already there (This now containst the new one)
						int val = int.Parse((DALUtils.Inline.GetScalar(trans, @"SELECT CASE WHEN EXISTS (SELECT FSID FROM PS_PhotoStore WHERE FSID = @FSID) THEN
                                (SELECT FSID FROM PS_PhotoStore WHERE FSID = @FSID) ELSE (SELECT 0) END", "@FSID", FSID)).ToSafeString());
						if (val == 0)
						{
							DALUtils.Inline.ExecuteNonQuery(trans, "insert into PS_PhotoStore (FSID, AlbumID, DateTaken, QueryDateTaken, Latitude, Longitude, Thumbnail) VALUES (@NewID, @AlbumID, @DateTaken, datetime('now'), @Latitude, @Longitude, @Thumbnail)", "@NewID", FSID, "@AlbumID", args[7], "@DateTaken", args[5], "@Latitude", args[9], "@Longitude", args[11], "@Thumbnail", args[23]);
							// The Add event is raised only when a new photo row was written, not
							// when an existing FSID was reused.
							triggerFileStoreChange = true;
						}

					}
					catch (Exception ex)
					{
						CommonUtils.DisplayException(ex);
					}
					finally
					{
						// The commit runs even after an exception, which the catch has only
						// displayed. Any statements that succeeded before the failure are kept.
						trans.Commit();
						//Iverify the file was registered and add file bytes.
						var photoArgs = MakePSGetPhotoArgs(args[1], FSID, null, (int?)args[3], args[19], null, null, null, (int?)args[7]);
						// GetPhoto reads Rows[0], so it throws if no live row matches these
						// filters.
						psFile = GetPhoto(photoArgs);
						psFile.File = fileBytes; //This is to save bandwith
					}
				}
				conn.Close();
			}

			if (triggerFileStoreChange)
			{
				// notify anybody subscribed to the FileOperations event about the add/adding.
				OnFileOperations(PhotoStoreActionType.Add, psFile);
			}

			return psFile;
		}

		/// <summary>
		/// Adds a new document to the file store (no feature attributes)
		/// </summary>
		/// <param name="fileName">The file to add to the file store.</param>
		public override IFileStoreFile AddFile(RoadsoftModuleType module, string fileName)
		{
			return AddFile(module, 0, fileName, "");
		}

		/// <summary>
		/// Adds a new document to the file store.
		/// </summary>
		/// <param name="fileName">The file to add to the file store.</param>
		/// <param name="comment"></param>
		public override IFileStoreFile AddFile(RoadsoftModuleType module, int featureID, string fileName, string comment)
		{
			if (StringExtensions.IsNullOrEmpty(fileName))
				throw new ArgumentNullException("fileName", "Parameter 'fileName' can not be null.");

			if (!File.Exists(fileName))
				throw new FileNotFoundException(fileName);

			var originalFilename = Path.GetFileName(fileName);
			var fileInfo = new FileInfo(fileName);
			var fileBytes = File.ReadAllBytes(fileName);
			long maxImageSize = 250000L;

			// Check and see if the image is bigger than maxImageSize,
			// if so we need to downsample the image so that it's max size is 250,000 bytes.
			if (ImageExtensions.Contains(fileInfo.Extension, new CaselessStringComparer()) && fileBytes.Length > maxImageSize)
			{
				Image img = Image.FromFile(fileName);
				var imgFormat = img.RawFormat; // need to cache the raw format as RoadsoftUtils.ResizeImageFilesize() always messes it up
				img = SharedUtils.ResizeImageFilesize(img, maxImageSize);

				// re-read the fileBytes as the full size image as it got resized
				using (MemoryStream ms = new MemoryStream())
				{
                    img.Save(ms, imgFormat);
					fileBytes = ms.ToArray();
				}
				img.Dispose(); // need to dispose of the Image

				// note: we don't re-save the image as the new size because we don't know what file naming conventions
				// users follow and to be honest it shouldn't matter.
			}

			// The data layer receives the path, not the resized bytes. The resized bytes are
			// attached only to the returned object in File.
			using (DataTable results = DALShared.OMDAL.FileStoreDal.AddFile(module, featureID, fileName, comment, _LDCManager.Settings.WorkCrew))
			{
				// Rows[0] is the row the data layer returns for the new file.
				var file = new LDCFileStoreFile(_LDCManager.ConnectionInfo, this, results.Rows[0]) { File = fileBytes };

				// notify anybody subscribed to the FileOperations event about the add/adding.
				OnFileOperations(FileStoreActionType.Add, file);

				return file;
			}
		}

		/// <summary>
		/// Gets the specified file based on its file store ID, it will include its bytes and should be used
		/// sparingly to download large images.
		/// </summary>
		/// <param name="fsID"></param>
		/// <returns></returns>
		public override IFileStoreFile GetFile(int fsID)
		{
			var args = MakeFSGetFileArgs(null, null, fsID, null, null, null, null, null);
			return GetFile(args);
		}

		public IFileStoreFile GetFile(int fsid, RoadsoftModuleType moduleID, int featureID)
		{
			var args = MakeFSGetFileArgs((int)moduleID, featureID, fsid, null, null, null, null, null);
			return GetFile(args);
		}

		/// <summary>
		/// Gets the specified file based on its file store GUID, it will include its bytes and should be used
		/// sparingly to download large images.
		/// </summary>
		/// <param name="fsGuid"></param>
		/// <returns></returns>
		public override IFileStoreFile GetFile(Guid fsGuid)
		{
			var args = MakeFSGetFileArgs(null, null, null, fsGuid, null, null, null, null);
			return GetFile(args);
		}

		/// <summary>
		/// Gets a file given the SHA256 hash string for the file.
		/// </summary>
		/// <param name="hash">The SHA256 hashed string to verify the retrieved file bytes against. If doesn't work, will throw an exception.</param>
		/// <returns></returns>
		public override IFileStoreFile GetFile(string hash)
		{
			return this.GetFile(hash, true);
		}

		/// <summary>
		/// Gets a file given the SHA256 hash string for the file.
		/// </summary>
		/// <param name="hash">The SHA256 hashed string to verify the retrieved file bytes against. If doesn't work, will throw an exception.</param>
		/// <param name="dontThrowOnMismatch">if the specified file doesn't verify against the specified hash string, if this value is true
		/// then a null value will be returned instead of raising an exception, other wise, a HashMismatchException will be raised.</param>
		/// <returns></returns>
		public override IFileStoreFile GetFile(string hash, bool dontThrowOnMismatch)
		{
			// An empty hash is rejected, because a null filter would match every file.
			if (hash.IsNullOrEmpty())
				throw new ArgumentNullException("hash", "Parameter 'hash' can not be null/empty-string.");

			var args = MakeFSGetFileArgs(null, null, null, null, null, null, null, hash);

			LDCFileStoreFile photo = null;
			using (new HushHelper(_GetByHashSync))
			{
				photo = GetFile(args);
			}
			return photo;
		}

		/// <summary>
		/// Rows[0] throws when nothing matches. The file is built with delayed loading, so its
		/// bytes are not read here.
		/// </summary>
		private LDCFileStoreFile GetFile(object[] args)
		{
			return MakeFile(ConnectionProvider, this, DALShared.OMDAL.FileStoreDal.GetFile(args).Rows[0], true);
		}

		/// <summary>
		/// Gets the sub-set of [PS_FileStore] which satisfy the given query criteria, it will include its bytes and should be used
		/// sparingly to download large images..
		/// </summary>
		/// <param name="module">The module type to retrieve records for; if null, then ALL modules will be queried.</param>
		/// <returns></returns>
		public IEnumerable<LDCDocStoreFile> GetFiles(RoadsoftModuleType module)
		{
			var args = MakeFSGetFileArgs((int)module, null, null, null, null, null, null, null);
			return GetFiles(args);
		}

		/// <summary>
		/// Gets the sub-set of PS_FileStore which satisfy the given query criteria, it will include its bytes and should be used
		/// sparingly to download large images..
		/// </summary>
		/// <param name="module">The module type to retrieve records for; if null, then ALL modules will be queried.</param>
		/// <param name="featureID">The Roadsoft feature ID (for the indicated module) to retrieve data for.</param>
		/// <returns></returns>
		public IEnumerable<LDCDocStoreFile> GetFiles(RoadsoftModuleType module, int featureID)
		{
			var args = MakeFSGetFileArgs((int?)module.ID, featureID, null, null, null, null, null, null);
			return GetFiles(args);
		}

		/// <summary>
		/// Every matching row becomes a delay-loaded file, and an empty result gives an empty list.
		/// </summary>
		private IEnumerable<LDCFileStoreFile> GetFiles(object[] args)
		{
			List<LDCFileStoreFile> files = null;

			using (DataTable results = DALShared.OMDAL.FileStoreDal.GetFiles(args))
			{
				files = new List<LDCFileStoreFile>(results.Rows.Count);
				foreach (DataRow dr in results.Rows)
				{
					LDCFileStoreFile photo = MakeFile(ConnectionProvider, this, dr, true);
					files.Add(photo);
				}
			}

			return files;
		}

		public override IPhotoStoreFile GetPhoto(PhotoStoreIDQueryType queryType, int id)
		{
			object[] args = null;

			if (queryType == PhotoStoreIDQueryType.FSID)
				args = MakePSGetPhotoArgs(null, id, null, null, null, null, null, null, null);
			else
				throw new PhotoStoreException("Unknown " + typeof(PhotoStoreIDQueryType).Name + " value encountered: '" + queryType.ToString() + "'");

			return GetPhoto(args);
		}

		public IPhotoStoreFile GetPhoto(int fsid, RoadsoftModuleType moduleID, int featureID)
		{
			var args = MakePSGetPhotoArgs(moduleID.ID, fsid, null, featureID, null, null, null, null, null);
			return GetPhoto(args);
		}

		public override IPhotoStoreFile GetPhoto(Guid fsGuid)
		{
			var args = MakePSGetPhotoArgs(null, null, null, fsGuid, null, null, null, null, null);
			return GetPhoto(args);
		}

		/// <summary>
		/// Every null parameter in the query below acts as "match anything" through COALESCE. Rows
		/// with Status 2 in either FS_FileStore or FS_Features are left out.
		/// </summary>
		private LDCPhotoStoreFile GetPhoto(object[] args)
		{
			LDCPhotoStoreFile photo = null;

			using (var conn = _LDCManager.ConnectionInfo.CreateConnection(true))
			{
				conn.Open();
				using (var trans = conn.BeginTransaction())
				{
					using (DataTable results = DALUtils.Inline.GetDataTable(trans,
						@"
	                    SELECT 
		                    feat.[FSID] AS 'FSID',  
		                    feat.[ModuleID] as 'ModuleID', 
		                    feat.[FeatureID] as 'FeatureID', 
		                    fs.[OriginalFilename] as 'OriginalFilename', 
		                    fs.[Hash] as 'Hash',
		                    ps.[AlbumID] as 'AlbumID', 
		                    ps.[DateTaken] as 'DateTaken', 
		                    ps.[Latitude] as 'Latitude', 
		                    ps.[Longitude] as 'Longitude', 
		                    fs.[AddedDate] as 'AddedDate', 
		                    fs.[AddedByRSUser] as 'AddedByRSUser', 
		                    fs.[AddedByuser] as 'AddedByuser',
		                    fs.[Comment] as 'Comment',
                            null as 'GUID'
		                    FROM [FS_FileStore] AS fs
			                    INNER JOIN [PS_PhotoStore] AS ps ON fs.ID = ps.FSID
			                    INNER JOIN [FS_Features] AS feat ON ps.FSID = feat.FSID
		                    WHERE feat.[ModuleID] = COALESCE(@ModuleID, feat.[ModuleID])
			                    AND feat.[FSID] = COALESCE(@FSID, feat.[FSID])
			                    AND feat.[FeatureID] = COALESCE(@FeatureID, feat.[FeatureID])
                             	AND fs.[Hash] = COALESCE(@Hash, fs.[Hash])
			                    AND fs.[AddedDate] = COALESCE(@Date, fs.[AddedDate])
			                    AND (fs.[AddedDate] >= COALESCE(@StartDate, fs.[AddedDate])
				                    AND fs.[AddedDate] <= COALESCE(@EndDate, fs.[AddedDate]))
			                    AND ps.[AlbumID] = COALESCE(@AlbumID, ps.[AlbumID])
                                AND fs.[Status] <> 2 AND feat.[Status] <> 2",
						args))
					{
						// Only reads are made in this transaction, so the commit does not change
						// any data.
						trans.Commit();
						// Only the first matching row is used, and an empty result throws.
						photo = MakePhoto(ConnectionProvider, this, results.Rows[0], true);
					}
				}
				conn.Close();
			}
			return photo;
		}

		public override void DeleteFile(int fsID)
		{
			var fileDet = (LDCFileStoreFile)GetFile(fsID);
			DeleteFile((IFileStoreFile)fileDet);
		}

		public override void DeleteFile(Guid fsGuid)
		{
			var fileDet = (LDCFileStoreFile)GetFile(fsGuid);
			DeleteFile((IFileStoreFile)fileDet);
		}

		/// <summary>
		/// Deletes the file fsFile from the [FileStore].  Note that this will also delete all references for "file"
		/// in other tables.  If the file has any reference in [PS_PhotoStore], then the file will be deleted from its
		/// [FS_Features] table and if there are no other rows in [FS_Features] for that given file, the file will be
		/// deleted from the [FS_FileStore] as well as from disk somewhere.
		/// </summary>
		/// <param name="fsFile">The IFileStoreFile to delete.  If not found, this method won't do anything.</param>
		public override void DeleteFile(IFileStoreFile fsFile)
		{
			if (fsFile == null)
				throw new ArgumentNullException("fsFile", "Parameter 'fsFile' can not be null.");

			var hasDeleted = false;
			using (DbConnection conn = _LDCManager.ConnectionInfo.CreateConnection(true))
			{
				conn.Open();
				using (DbTransaction trans = conn.BeginTransaction())
				{
					try
					{
						// check if the FSID exists twice?
						var isFSIDDuped = int.Parse((DALUtils.Inline.GetScalar(trans, @"SELECT CASE WHEN EXISTS (SELECT status FROM FS_Features WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID) THEN
                                      (SELECT status+1 FROM FS_Features WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID) ELSE (SELECT 0) END", "@FSID", fsFile.FSID, "@ModuleID", fsFile.Module.ID, "@FeatureID", fsFile.FeatureID)).ToSafeString()
						);

						// if the fsID exists only once, then set the status to "marked for deletion" or if fsID exists twice, delded, update set to 2 (deleted).
						if (isFSIDDuped == 1)
						{
							DALUtils.Inline.ExecuteNonQuery(trans, "UPDATE FS_Features SET Status = 2 WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID", "@FSID", fsFile.FSID, "@ModuleID", fsFile.Module.ID, "@FeatureID", fsFile.FeatureID);
							hasDeleted = true;
						}
						else if (isFSIDDuped == 2)
						{
							DALUtils.Inline.ExecuteNonQuery(trans, "DELETE FROM FS_Features WHERE FSID = @FSID AND ModuleID = @ModuleID AND FeatureID = @FeatureID", "@FSID", fsFile.FSID, "@ModuleID", fsFile.Module.ID, "@FeatureID", fsFile.FeatureID);
							hasDeleted = true;
						}

						//Now check is there are any features left?
						var val = int.Parse((DALUtils.Inline.GetScalar(trans, @"SELECT count(*) FROM FS_Features WHERE FSID = @FSID AND Status <> 2", "@FSID", fsFile.FSID)).ToSafeString());
						if (val == 0)
						{
							//Finally if no features left, delete it!
							var val2 = int.Parse((DALUtils.Inline.GetScalar(trans, "SELECT status FROM FS_FileStore WHERE ID = @FSID", "@FSID", fsFile.FSID)).ToSafeString());
							if (val2 == 0)
							{
								DALUtils.Inline.ExecuteNonQuery(trans, @"UPDATE FS_FileStore SET Status = 2 WHERE ID = @FSID", "@FSID", fsFile.FSID);
								hasDeleted = true;
							}
							else if ((val2 == 1)) {
								//Remove from files
								DALUtils.Inline.ExecuteNonQuery(trans, @"DELETE FROM FS_FileStore WHERE ID = @FSID", "@FSID", fsFile.FSID);
								//Delete storage copy
								var files = new List<string>(System.IO.Directory.GetFiles(Path.Combine(_LDCManager.FileStoreDirectory), String.Concat(fsFile.Hash, "*")));
								files.ForEach(storedFile => File.Delete(Path.Combine(_LDCManager.FileStoreDirectory, storedFile)));
								hasDeleted = true;
							}
						}
					}
					catch (Exception ex)
					{
						CommonUtils.DisplayException(ex);
					}
					finally
					{
						// The commit runs even after a caught exception, keeping whatever
						// statements already succeeded.
						trans.Commit();
					}
				}
				conn.Close();
			}

			// The event is raised only when a row was changed or removed.
			if (hasDeleted)
			{
				// notify anybody subscribed to the FileOperations event about the delete/deletion.
				OnFileOperations(FileStoreActionType.Delete, fsFile);
			}
		}

		/// <summary>
		/// Nothing is changed inside this transaction, but the Delete event is always raised.
		/// </summary>
		public override void FullDelete(IFileStoreFile fsFile)
		{
			if (fsFile == null)
				throw new ArgumentNullException("fsFile", "Parameter 'fsFile' can not be null.");

			using (DbConnection conn = _LDCManager.ConnectionInfo.CreateConnection(true))
			{
				conn.Open();
				using (DbTransaction trans = conn.BeginTransaction())
				{
					try
					{
					}
					finally
					{
						trans.Commit();
					}
				}
				conn.Close();
			}

			// notify anybody subscribed to the FileOperations event about the delete/deletion.
			OnFileOperations(FileStoreActionType.Delete, fsFile);
		}

		/// <summary>
		/// Removes the linking of a Document file store file from a module's central feature management (e.g. linking table)
		/// </summary>
		/// <param name="fsFile"></param>
		public override void DeleteFromModule(IFileStoreFile fsFile, RoadsoftModuleType module)
		{
			// Check parameters
			if (fsFile == null)
				throw new ArgumentNullException("fsFile", "Parameter 'fsFile' can not be null.");

			using (DbConnection conn = _LDCManager.ConnectionInfo.CreateConnection(true))
			{
				conn.Open();
				using (DbTransaction trans = conn.BeginTransaction())
				{
					try
					{

					}
					finally
					{
						trans.Commit();
					}
				}
				conn.Close();
			}

			// notify anybody subscribed to the FileOperations event about the delete/deletion.
			OnFileOperations(FileStoreActionType.Delete, fsFile);
		}

		/// <summary>
		/// Deletes a photo from the [PS_PhotoStore] table, note that this only removes the photo reference from the database
		/// and doesn't remove references to this file anywhere else in the database.
		/// </summary>
		/// <param name="id">The fsid of the photo to delete.</param>
		public override void DeletePhoto(PhotoStoreIDQueryType queryType, int id)
		{
			var psFile = (LDCPhotoStoreFile)GetPhoto(queryType, id);
			DeletePhoto(psFile);
		}

		public override void DeletePhoto(Guid fsGuid)
		{
			var psFile = (LDCPhotoStoreFile)GetPhoto(fsGuid);
			DeletePhoto(psFile);
		}

		/// <summary>
		/// Deletes the file and its feature link first, then removes the PS_PhotoStore row only
		/// when no live feature links remain.
		/// </summary>
		public override void DeletePhoto(IPhotoStoreFile psFile)
		{
			var hasDeleted = false;

			// The file deletion runs inside the hush on FileOpEventHushSync, and this method
			// raises its own photo Delete event afterwards.
			using (new HushHelper(FileOpEventHushSync))
			{
				DeleteFile((IFileStoreFile)psFile);
			}

			using (DbConnection conn = _LDCManager.ConnectionInfo.CreateConnection(true))
			{
				conn.Open();
				using (DbTransaction trans = conn.BeginTransaction())
				{
					try
					{
						// Returns -1 when there is no photo row, 0 when there is no matching file
						// row, and otherwise FS_FileStore Status+1. So 1 means Status 0 and 3
						// means Status 2.
						var val = int.Parse((DALUtils.Inline.GetScalar(trans, @"SELECT CASE WHEN EXISTS 
                            (SELECT FSID FROM ps_PhotoStore WHERE FSID = @FSID) 
                            THEN
                                (SELECT CASE WHEN EXISTS
                                        (SELECT status FROM ps_photoStore INNER JOIN fs_filestore ON fs_filestore.id = ps_photostore.fsid WHERE FSID = @FSID)
                                    THEN (SELECT status+1 FROM ps_photoStore INNER JOIN fs_filestore ON fs_filestore.id = ps_photostore.fsid WHERE FSID = @FSID)
                                    ELSE (SELECT 0)
                                    END)
                            ELSE (SELECT -1) END", "@FSID", psFile.FSID)).ToSafeString()
						);

						//Photo is staged for deletion, has been deleted, or photo doesn't exist.
						if (val == 0 || val == 1 || val == 3) 
						{
							//Make sure no fsfeature's exist, any fs feature could be a copy of the fs_photostore so should not be deleted....
							var valFeat = int.Parse((DALUtils.Inline.GetScalar(trans, @"SELECT count(*) FROM FS_Features WHERE Status <> 2 AND FSID = @FSID", "@FSID", psFile.FSID)).ToSafeString());
							// A live feature link may still be using this photo row, so the row is
							// kept while any link remains.
							if (valFeat == 0)
							{
								DALUtils.Inline.ExecuteNonQuery(trans, "DELETE FROM PS_PhotoStore WHERE FSID = @FSID", "@FSID", psFile.FSID);
								hasDeleted = true;
							}
						}
					}
					catch (Exception ex)
					{
						CommonUtils.DisplayException(ex);
					}
					finally
					{
						trans.Commit();
					}
				}
				conn.Close();
			}

			if (hasDeleted)
			{
				// notify anybody subscribed to the FileOperations event about the delete/deletion.
				OnFileOperations(PhotoStoreActionType.Delete, psFile);
			}
		}
        
		/// <summary>
		/// Validates the query type for demoting a PS record; no record is changed and null is returned.
		/// </summary>
		/// <param name="queryType"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		/// <exception cref="PhotoStoreException"></exception>
		public override IPhotoStoreFile DemotePhoto(PhotoStoreIDQueryType queryType, int id)
		{
			if (queryType == PhotoStoreIDQueryType.FSID)
				MakePSDemoteFileArgs(id);
			else
				throw new PhotoStoreException("Unknown " + typeof(PhotoStoreIDQueryType).Name + " value encountered: '" + queryType.ToString() + "'");

			return this.DemotePhoto();
		}

		private LDCPhotoStoreFile DemotePhoto()
		{
			return null;
		}

		private object[] MakePSDemoteFileArgs(object fsid)
		{
			var result = new object[]
			{
				"@FSID", fsid
			};
			return result;
		}

		#endregion

		#region private functions

		/// <summary>
		/// Builds name/value pairs for the file lookups. Every value except ModuleID turns null
		/// into DBNull.
		/// </summary>
		private object[] MakeFSGetFileArgs(int? moduleID, object featureID, object id, object guid, object date, object startDate, object endDate, object hash)
		{
			var result = new object[]
			{
				"@ModuleID", moduleID,
				"@FeatureID", featureID ?? DBNull.Value,
				"@ID", id ?? DBNull.Value,
				"@GUID", guid ?? DBNull.Value,
				"@Date", date ?? DBNull.Value,
				"@StartDate", startDate ?? DBNull.Value,
				"@EndDate", endDate ?? DBNull.Value,
				"@Hash", hash ?? DBNull.Value
			};

			return result;
		}

		/// <summary>
		/// Builds name/value pairs for the photo lookups. Only the optional filters from GUID
		/// onward turn null into DBNull.
		/// </summary>
		private object[] MakePSGetPhotoArgs(object moduleID, object fsid, object guid, object featureID, object hash, object date, object startDateTaken, object endDateTaken, object albumID)
		{
			object[] result = new object[]
				{
					"@ModuleID", moduleID,
					"@FSID", fsid,
					"@GUID", (guid == null ? DBNull.Value : guid),
					"@FeatureID", featureID,
					"@Hash", (hash == null ? DBNull.Value : hash),
					"@Date", (date == null ? DBNull.Value : date),
					"@StartDate", (startDateTaken == null ? DBNull.Value : startDateTaken),
					"@EndDate", (endDateTaken == null ? DBNull.Value : endDateTaken),
					"@AlbumID", (albumID == null ? DBNull.Value : albumID)
				};

			return result;
		}

		private object[] MakePSGetPhotoArgs(PhotoStoreDateQueryType dateQueryType, object date, object startDate, object endDate, object moduleID, object featureID, object fsid, object guid, object albumID)
		{
			object[] result = null;

			// DateTaken and AsOfDate produce the same arguments, and any other value throws.
			switch (dateQueryType)
			{
				case PhotoStoreDateQueryType.DateTaken:
					result = MakePSGetPhotoArgs(moduleID, fsid, guid, featureID, null, date, startDate, endDate, albumID);
					break;
				case PhotoStoreDateQueryType.AsOfDate:
					result = MakePSGetPhotoArgs(moduleID, fsid, guid, featureID, null, date, startDate, endDate, albumID);
					break;
				default:
					throw new PhotoStoreException("Unknown " + dateQueryType.GetType().Name + " value encountered: '" + dateQueryType.ToString() + "'");
			}

			return result;
		}
		#endregion
	}
}
