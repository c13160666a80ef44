/*
 * Hands out FileStoreFile objects for stored files and sends every add, copy, delete and save
 * through FileStoreDal, then raises FileAdded, FileDeleted or FileModified. Lookups build a flat
 * name/value argument array with MakeFSGetFileArgs and turn the returned DataRows into
 * FileStoreFile objects whose bytes load on demand. A single-file lookup by ID or GUID throws when
 * nothing matches. The hash and existence checks wrap the same lookup in a HushHelper on
 * _GetByHashSync, so a miss comes back as null. No notifications go out while FileOpEventHushSync
 * is hushed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.PCL.Security;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	public partial class FileStoreManager
	{
		//********************************************************************
		//       MEMBER DATA
		//********************************************************************
		private IDBConnectionProvider _ConnectionProvider = null;
		/// <summary>
		/// Supplies the user name that AddFile records with each new file.
		/// </summary>
		private RSUserInfo _UserInfo = null;

		/// <summary>
		/// FileAdded fires after AddFile and CopyFile; FileDeleted after DeleteFile, FullDelete and
		/// DeleteFromModule; FileModified after Save.
		/// </summary>
		public event FileStoreEventHandler FileAdded = null;
		public event FileStoreEventHandler FileDeleted = null;
		public event FileStoreEventHandler FileModified = null;
		//********************************************************************
		//       MEMBER FUNCTIONS
		//********************************************************************
		protected void OnFileOperations(FileStoreActionType action, IFileStoreFile fsFile)
		{
			// While FileOpEventHushSync is hushed, no event is raised for any action.
			if (this.FileOpEventHushSync.IsKeyHushed())
			{
				return;
			}

			FileStoreEventHandler handler = null;
			// Action values other than Add, Delete and Update leave handler null, so nothing is
			// raised.
			switch (action)
			{
				case FileStoreActionType.Add:
					handler = FileAdded;
					break;
				case FileStoreActionType.Delete:
					handler = FileDeleted;
					break;
				case FileStoreActionType.Update:
					handler = FileModified;
					break;
			}

			if (handler != null)
			{
				FileStoreEventArgs e = new FileStoreEventArgs(action, fsFile);
				handler(this, e);
			}

			return;
		}
		/// <summary>
		/// Hush key checked by GetFile(Object[]); the hash and existence lookups hold it so that a
		/// missing row returns null instead of throwing.
		/// </summary>
		private Object _GetByHashSync = new Object();
		protected Object FileOpEventHushSync = new Object();

		/// <summary>
		/// Both arguments are required; they are kept for the life of the manager, and the
		/// connection provider is passed to every FileStoreFile it builds.
		/// </summary>
		public FileStoreManager(IDBConnectionProvider connectionProvider, RSUserInfo userInfo)
		{
			if (connectionProvider == null)
			{
				throw new ArgumentNullException("connectionProvider", "Parameter 'connectionProvider' can not be null.");
			}

			if (userInfo == null)
			{
				throw new ArgumentNullException("userInfo", "Parameter 'userInfo' can not be null.");
			}

			this._ConnectionProvider = connectionProvider;
			this._UserInfo = userInfo;
		}

		protected static FileStoreFile MakeFile(IDBConnectionProvider connectionProvider, FileStoreManager fsManager, DataRow row, Boolean delayLoadFile)
		{
			return new FileStoreFile(connectionProvider, fsManager, row, delayLoadFile);
		}

		public IDBConnectionProvider ConnectionProvider
		{
			get { return this._ConnectionProvider; }
		}

		public RSUserInfo UserInfo
		{
			get { return this._UserInfo; }
		}

		public virtual IFileStoreFile AddFile(RoadsoftModuleType module, String fileName)
		{
			// Uses feature ID 0, the value of FileStoreFile.EmptyFeatureID, and an empty comment.
			return AddFile(module, 0, fileName, "");
		}

		public virtual IFileStoreFile AddFile(RoadsoftModuleType module, Int32 featureID, String fileName, String comment)
		{
			// An empty name is also reported as ArgumentNullException.
			if (fileName.IsNullOrEmpty())
			{
				throw new ArgumentNullException("fileName", "Parameter 'fileName' can not be null.");
			}

			if (!File.Exists(fileName))
			{
				throw new FileNotFoundException(fileName);
			}

			IFileStoreFile file = null;


			// Only the first row of the FileStoreDal result is used. The new object is built with
			// delayed loading, so its bytes are read from the database on the first access to
			// File.
			file = new FileStoreFile(ConnectionProvider, this, FileStoreDal.AddFile(module, featureID, fileName, comment, UserInfo.UserName).Rows[0]);
			OnFileOperations(FileStoreActionType.Add, file);

			return file;
		}

		public virtual void DeleteFile(Int32 fsID)
		{
			// GetFile throws FileStoreException when no row matches, so deleting an unknown ID
			// fails before anything reaches FileStoreDal.
			FileStoreFile file = (FileStoreFile)GetFile(fsID);

			DeleteFile(file);
		}

		public virtual void DeleteFile(Guid fsGuid)
		{
			FileStoreFile file = (FileStoreFile)GetFile(fsGuid);

			DeleteFile(file);
		}

		public virtual void DeleteFile(IFileStoreFile fsFile)
		{
			// FileDeleted is raised only after FileStoreDal.DeleteFile returns; an exception from
			// it skips the event.
			FileStoreDal.DeleteFile(fsFile);
			OnFileOperations(FileStoreActionType.Delete, fsFile);
		}
		public virtual void FullDelete(IFileStoreFile fsFile)
		{
			if (fsFile == null)
			{
				throw new ArgumentNullException("fsFile", "Parameter 'fsFile' can not be null.");
			}
			FileStoreDal.FullDelete(fsFile);
			OnFileOperations(FileStoreActionType.Delete, fsFile);
		}

		public virtual void DeleteFromModule(IFileStoreFile fsFile, RoadsoftModuleType module)
		{
			if (fsFile == null)
			{
				throw new ArgumentNullException("fsFile", "Parameter 'fsFile' can not be null.");
			}
			FileStoreDal.DeleteFromModule(fsFile, module);
			OnFileOperations(FileStoreActionType.Delete, fsFile);
		}

		public virtual IFileStoreFile GetFile(Int32 fsID)
		{
			// Only @ID is set; every other filter stays null.
			Object[] args = MakeFSGetFileArgs(null, null, fsID, null, null, null, null, null);
			return GetFile(args);
		}

		public virtual IFileStoreFile GetFile(Guid fsGuid)
		{
			Object[] args = MakeFSGetFileArgs(null, null, null, fsGuid, null, null, null, null);
			return GetFile(args);
		}

		public virtual IFileStoreFile GetFile(String hash)
		{
			return GetFile(hash, true);
		}
		public virtual IFileStoreFile GetFile(String hash, Boolean dontThrowOnMismatch)
		{
			if (hash.IsNullOrEmpty())
			{
				throw new ArgumentNullException("hash", "Parameter 'hash' can not be null/empty-string.");
			}

			Object[] args = MakeFSGetFileArgs(null, null, null, null, null, null, null, hash);
			IFileStoreFile file = null;
			// Holding _GetByHashSync makes an unmatched hash return null instead of throwing.
			using (new HushHelper(this._GetByHashSync))
			{
				file = GetFile(args);
			}
			return file;
		}

		public FileStoreFile GetFile(Object[] args)
		{
			DataTable fileData = FileStoreDal.GetFile(args);
            // A miss throws unless _GetByHashSync is hushed. Several matches are not an error;
            // only the first row is used.
            if (fileData.Rows.Count <= 0)
            {
                if (_GetByHashSync.IsKeyHushed())
                {
                    return null;
                }

				// Null arguments print as "null", so a GUID lookup reads
				// "@ModuleID,null,@FeatureID,null,@ID,null,@GUID,<guid>,..." in the message.
				var arstr = args.Select(param => (param == null) ? "null" : param.ToString()).ToArray();
				String str = String.Join(",", arstr);

                throw new FileStoreException("No rows returns from FS_GetFile for args: " + str);
            }

			// Uses the three-argument constructor, so the bytes are not loaded yet.
			return new FileStoreFile(this.ConnectionProvider, this, fileData.Rows[0]);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(DateTime date)
		{
			Object[] args = MakeFSGetFileArgs(null, null, null, null, date, null, null, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(DateTime startDate, DateTime endDate)
		{
			Object[] args = MakeFSGetFileArgs(null, null, null, null, null, startDate, endDate, null);
			return (GetFiles(args));
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(RoadsoftModuleType module)
		{
			// The module is passed by its ID value, not as the RoadsoftModuleType object.
			Object[] args = MakeFSGetFileArgs(module.ID, null, null, null, null, null, null, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(RoadsoftModuleType module, DateTime date)
		{
			Object[] args = MakeFSGetFileArgs(module.ID, null, null, null, date, null, null, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(RoadsoftModuleType module, DateTime startDate, DateTime endDate)
		{
			Object[] args = MakeFSGetFileArgs(module.ID, null, null, null, null, startDate, endDate, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(RoadsoftModuleType module, Int32 featureID)
		{
			Object[] args = MakeFSGetFileArgs(module.ID, featureID, null, null, null, null, null, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(RoadsoftModuleType module, Int32 featureID, DateTime date)
		{
			Object[] args = MakeFSGetFileArgs(module.ID, featureID, null, null, date, null, null, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(RoadsoftModuleType module, Int32 featureID, DateTime startDate, DateTime endDate)
		{
			Object[] args = MakeFSGetFileArgs(module.ID, featureID, null, null, null, startDate, endDate, null);
			return GetFiles(args);
		}

		public virtual IEnumerable<IFileStoreFile> GetFiles(Int32 FSID)
		{
			Object[] args = MakeFSGetFileArgs(null, null, FSID, null, null, null, null, null);
			return GetFiles(args);
		}

		private IEnumerable<FileStoreFile> GetFiles(object[] args)
		{
			List<FileStoreFile> list = null;
			// The whole list is built while the table is open, because the table is disposed
			// before return; each file defers loading its bytes.
			using (DataTable table = FileStoreDal.GetFiles(args))
			{
				list = new List<FileStoreFile>(table.Rows.Count);
				foreach (DataRow row in table.Rows)
				{
					FileStoreFile file = new FileStoreFile(this.ConnectionProvider, this, row);
					list.Add(file);
				}
			}
			return list;
		}

		public DataTable GetLargeFiles(Int64 bytes)
		{
			// Passes the size limit as @maximumDataSize to FileStoreDal.GetPhotos and returns the
			// raw table instead of FileStoreFile objects.
			Object[] args = new object[] { "@maximumDataSize", bytes };

			return (FileStoreDal.GetPhotos(args));
		}

		public virtual Boolean ContainsFile(String fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName", "Parameter 'fileName' can not be null.");
			}

			FileStoreFile file = null;
			return ContainsFile(fileName, out file);
		}

		public virtual Boolean ContainsFile(String fileName, out FileStoreFile fsFile)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName", "Parameter 'fileName' can not be null.");
			}

			// The lookup is by the string Security.CreateHashString derives from the file on disk,
			// matched through the @Hash filter, not by the file's name.
			String hash = Security.CreateHashString(new FileInfo(fileName));
			return ContainsFileHash(hash, out fsFile);
		}

		public virtual Boolean ContainsFile(Int32 FSID, Int32 FeatureID, RoadsoftModuleType moduleID, out FileStoreFile fsFile)
		{
			// Module, feature and ID must all match; the hush turns a miss into false instead of
			// an exception.
			Object[] args = MakeFSGetFileArgs(moduleID.ID, FeatureID, FSID, null, null, null, null, null);
			using (new HushHelper(this._GetByHashSync))
			{
				fsFile = GetFile(args);
			}
			return (fsFile != null);
		}

		public virtual Boolean ContainsFileHash(String hash)
		{
			FileStoreFile file = null;
			return ContainsFileHash(hash, out file);
		}

		public virtual Boolean ContainsFileHash(String hash, out FileStoreFile fsFile)
		{
			// A null or empty hash is rejected before any query runs.
			if (hash.IsNullOrEmpty())
			{
				throw new ArgumentNullException("hash", "Parameter 'hash' can not be null.");
			}

			Object[] args = MakeFSGetFileArgs(null, null, null, null, null, null, null, hash);
			using (new HushHelper(this._GetByHashSync))
			{
				fsFile = GetFile(args);
			}
			return (fsFile != null);
		}

		public virtual IFileStoreFile CopyFile(IFileStoreFile file, RoadsoftModuleType NewModule, Int32 NewFeatureID)
		{
			IFileStoreFile newfile = null;
			// FileStoreDal.CopyFile returns the new record's row; the copy gets its own object and
			// raises FileAdded, not FileModified.
			newfile = new FileStoreFile(ConnectionProvider, this, FileStoreDal.CopyFile(file, NewModule, NewFeatureID).Rows[0]);

			OnFileOperations(FileStoreActionType.Add, newfile);
			return newfile;

		}

		public virtual IEnumerable<String> ExcludeExistingFiles(IEnumerable<String> fileNames)
		{
			if (fileNames == null)
			{
				throw new ArgumentNullException("fileNames", "Parameter 'fileNames' can not be null.");
			}

			// Collects the names that are already stored, skipping null or empty names and paths
			// not present on disk; each remaining name costs one ContainsFile lookup.
			List<String> existing = new List<String>();
			foreach (String name in fileNames)
			{
				if (!name.IsNullOrEmpty())
				{
					if (File.Exists(name))
					{
						if (ContainsFile(name))
						{
							existing.Add(name);
						}
					}
				}
			}

			return existing;
		}

		private Object[] MakeFSGetFileArgs(Object moduleID, Object featureID, Object id, Object guid, Object date, Object startDate, Object endDate, Object hash)
		{
			// Yields 16 entries alternating parameter name and value in a fixed order. For
			// example, GetFile(42) gives "@ModuleID", null, "@FeatureID", null, "@ID", 42, and
			// null for every remaining value.
			return new Object[] {
				"@ModuleID", moduleID,
				"@FeatureID", featureID,
				"@ID", id,
				"@GUID", guid,
				"@Date", date,
				"@StartDate", startDate,
				"@EndDate", endDate,
				"@Hash", hash
			};
		}

		public virtual void Save(FileStoreFile file)
		{
			// FileModified is raised only after FileStoreDal.Save returns.
			FileStoreDal.Save(file);
			OnFileOperations(FileStoreActionType.Update, file);
		}
	}
}
