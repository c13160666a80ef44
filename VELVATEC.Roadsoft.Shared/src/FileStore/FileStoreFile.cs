/*
 * Wraps one FileStore record as a bindable object. The constructor checks its collaborators and
 * fills fields from a DataRow, and the file bytes come from FileStoreDal either right away or on
 * the first read of File. The Comment, FeatureID, File, Module and OriginalFilename setters raise
 * PropertyChanged only when the value changes, and changes to the audit data are re-raised as
 * "AuditData". Saving is handed back to the owning FileStoreManager, and reference queries go to
 * FileStoreDal by FSID. Equality rests on FSID plus IsDeleted, and WriteFile copies the bytes out
 * to disk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL.Security;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	/// <summary>
	/// Represents a file stored in the FileStore.
	/// </summary>
	public partial class FileStoreFile : System.ComponentModel.INotifyPropertyChanged, IFileStoreFile
	{
		//********************************************************************
		//       MEMBER DATA
		//********************************************************************
		public const Int32 EmptyFeatureID = 0;

		/// <summary>
		/// Created and subscribed in the constructor, so later audit changes surface from this
		/// object as "AuditData"; Load fills it from the row's Added* columns.
		/// </summary>
		private readonly SimpleAuditData _AuditData = null;
		private readonly IDBConnectionProvider _ConnectionProvider = null;
		/// <summary>
		/// The owner that Save hands this object back to; also exposed through Manager.
		/// </summary>
		private readonly FileStoreManager _Manager = null;

		private string _Comment = null;
		private int _FeatureID = 0;
		/// <summary>
		/// Null means the bytes have not been fetched yet; both the File getter and WaitingOnLoad
		/// key off this.
		/// </summary>
		private byte[] _File = null;
		private int _FSID = 0;
		private Guid _GUID = Guid.Empty;
		private string _Hash = null;
		/// <summary>
		/// Cache for FileIcon, filled on first access and reused after that.
		/// </summary>
		private Icon _Icon = null;
		private bool _IsDeleted = false;
		private RoadsoftModuleType _Module;
		private string _OriginalFilename = null;

		/// <summary>
		/// Keeps subscribed delegates out of serialized state.
		/// </summary>
		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		//********************************************************************
		//       MEMBER FUNCTIONS
		//********************************************************************
		protected FileStoreFile(IDBConnectionProvider connectionProvider, FileStoreManager fsManager) :
			this(connectionProvider, fsManager, null)
		{
			return;
		}

		protected internal FileStoreFile(IDBConnectionProvider connectionProvider, FileStoreManager fsManager, DataRow row) :
			this(connectionProvider, fsManager, row, true)
		{
			return;
		}

		/// <summary>
		/// Every chained constructor ends here. The row must be non-null, and delayLoadFile true
		/// (the default from the three-argument form) leaves _File null until File is first read.
		/// </summary>
		protected internal FileStoreFile(IDBConnectionProvider connectionProvider, FileStoreManager fsManager, DataRow row, bool delayLoadFile)
		{
			if (connectionProvider == null)
			{
				throw new ArgumentNullException("connectionProvider", "Parameter 'connectionProvider' can not be null.");
			}

			if (fsManager == null)
			{
				throw new ArgumentNullException("fsManager", "Parameter 'fsManager' can not be null.");
			}

			if (row == null)
			{
				throw new ArgumentNullException("row", "Parameter 'row' can not be null.");
			}
			//**
			// Save references
			//**
			this._ConnectionProvider = connectionProvider;
			this._Manager = fsManager;
			//**
			// Initialize members.
			//**
			this._AuditData = new SimpleAuditData();
			_AuditData.PropertyChanged += _AuditData_PropertyChanged;
			//**
			// Load from row
			//**
			if (row != null)
			{
				Load(row, delayLoadFile);
			}
			return;
		}

		public SimpleAuditData AuditData
		{
			get { return this._AuditData; }
		}

		public string Comment
		{
			get { return this._Comment; }
			set
			{
				if (_Comment != value)
				{
					this._Comment = value;

					OnPropertyChanged("Comment");
				}
			}
		}

		public int FeatureID
		{
			get { return this._FeatureID; }
			set
			{
				if (_FeatureID != value)
				{
					this._FeatureID = value;

					OnPropertyChanged("FeatureID");
				}
			}
		}

		public virtual byte[] File
		{
			get
			{
				// Lazy fetch: the first read with no bytes calls LoadFileFromDB, which stores
				// through the setter; if the database gives back null, every later read tries
				// again.
				if (_File == null)
				{
					LoadFileFromDB();
				}
				return this._File;
			}
			set
			{
				// Compares array references, so assigning a different array with equal contents
				// still raises "File".
				if (this._File != value)
				{
					this._File = value;

					OnPropertyChanged("File");
				}
			}
		}

		public Icon FileIcon
		{
			get
			{
				if (_Icon != null) return _Icon;

				Icon fileIcon = SystemIcons.WinLogo;

				// Icon.ExtractAssociatedIcon needs a path that exists, so an empty temp file with
				// the same extension is created. For example, "report.pdf" gives "<temp>\<new
				// guid>.pdf" and the icon associated with .pdf.
				FileInfo info = new FileInfo(OriginalFilename);
				string tempFolder = Path.GetTempPath();
				string tempFilename = Guid.NewGuid() + info.Extension;
				tempFilename = Path.Combine(tempFolder, tempFilename);

				if (System.IO.File.Exists(tempFilename))
				{
					System.IO.File.Delete(tempFilename);
				}
				using (System.IO.File.Create(tempFilename)) { }

				fileIcon = Icon.ExtractAssociatedIcon(tempFilename);
				_Icon = fileIcon;
				return fileIcon;
			}
		}

		public Int32 FSID
		{
			get { return this._FSID; }
		}

		public Guid GUID
		{
			get { return this._GUID; }
		}

		public string Hash
		{
			get { return this._Hash; }
			set { _Hash = value; }
		}

		public Boolean IsDeleted
		{
			get { return this._IsDeleted; }
			set
			{
				if (this._IsDeleted != value)
				{
					this._IsDeleted = value;
				}
			}
		}

		public FileStoreManager Manager
		{
			get { return this._Manager; }
		}

		public RoadsoftModuleType Module
		{
			get { return this._Module; }
			set
			{
				if (this._Module != value)
				{
					this._Module = value;

					OnPropertyChanged("Module");
				}
			}
		}

		public string OriginalFilename
		{
			get { return this._OriginalFilename; }
			set
			{
				if (this._OriginalFilename != value)
				{
					this._OriginalFilename = value;

					OnPropertyChanged("OriginalFilename");
				}
			}
		}

		/// <summary>
		/// True until the bytes are in memory; reading it does not start a load.
		/// </summary>
		public Boolean WaitingOnLoad
		{
			get { return this._File == null; }
		}

		protected IDBConnectionProvider ConnectionProvider
		{
			get { return this._ConnectionProvider; }
		}

		public void AbortLoad()
		{
		}

		public override Boolean Equals(Object obj)
		{
			return Equals(obj as FileStoreFile);
		}

		/// <summary>
		/// Two objects with FSID 7 are unequal if only one has IsDeleted set, yet GetHashCode gives
		/// both the same value, which the hashing contract allows.
		/// </summary>
		public Boolean Equals(FileStoreFile other)
		{
			return ((Object)other != null) && ((this.FSID == other.FSID) && (this.IsDeleted == other.IsDeleted));
		}

		public virtual int FileStoreReferenceCount()
		{
			return FileStoreDal.FileStoreReferenceCount(this.FSID);
		}

		public virtual IEnumerable<RoadsoftModuleType> GetAllReferencedModules()
		{
			return FileStoreDal.GetAllReferencedModules(this.FSID);
		}

		/// <summary>
		/// Uses FSID alone, so objects that are equal under Equals always share a hash code.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return this._FSID.GetHashCode();
		}

		protected virtual void Load(DataRow row, Boolean delayLoadFile)
		{
			if (row == null)
			{
				throw new ArgumentNullException("row", "Parameter 'row' can not be null.");
			}
			//**
			// Load data from row
			//**
			this._GUID = (Guid)(((row["GUID"] != null) && !(row["GUID"].ToSafeString().IsEmpty())) ? Guid.Parse(row["Guid"].ToSafeString()) : Guid.Empty);
			// Int32.Parse throws FormatException unless FSID, ModuleID and FeatureID hold integer
			// text.
			this._FSID = Int32.Parse(row["FSID"].ToSafeString());
			// Module, FeatureID and OriginalFilename go through their setters and may raise
			// PropertyChanged; GUID, FSID, Hash and Comment are written straight to fields without
			// any notification.
			this.Module = (RoadsoftModuleType)Int32.Parse(row["ModuleID"].ToSafeString());
			this.FeatureID = Int32.Parse(row["FeatureID"].ToSafeString());
			this.OriginalFilename = row["OriginalFilename"].ToSafeString();
            this._Hash = row["Hash"].ToSafeString();
            this._Comment = row["Comment"].ToSafeString();

			// Eager mode: the bytes are pulled now, so WaitingOnLoad is already false on return
			// when the database supplies data.
			if (!delayLoadFile)
			{
				LoadFileFromDB();
			}
			//**
			// Audit data
			//**
			this._AuditData.Load(row, AuditAction.Added, "AddedDate", "AddedByRSUser", "AddedByUser");
			return;
		}

		protected virtual void LoadFileFromDB()
		{
			// Assigns through the File setter so that listeners see a "File" change.
			File = FileStoreDal.LoadFile(this);
			return;
		}

		public void Save()
		{
			// Manager.Save persists through FileStoreDal and then raises FileModified.
			this.Manager.Save(this);
			return;
		}

		public override string ToString()
		{
			// Example: "a.pdf(FSID7) : <module>(FeatID3) " followed by the audit data's string
			// form.
			return (this._OriginalFilename + "(FSID" + this._FSID + ") : " +
				this._Module + "(FeatID" + this._FeatureID + ") " +
				this._AuditData
				);
		}

		public virtual String WriteFile(String path)
		{
			return WriteFile(path, false);
		}

		/// <param name="overwriteExisting">If overwrite existing and destination
		/// file exists, the existing file is deleted; otherwise it is kept.</param>
		/// <returns>The fully qualified path the file was written to, or of the existing file kept</returns>
		public virtual String WriteFile(String path, Boolean overwriteExisting)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path", "Parameter 'path' can not be null.");
			}

			// A directory target gets OriginalFilename appended: "C:\out" with "a.pdf" becomes
			// "C:\out\a.pdf".
			if (path.IsDirectory())
			{
				path = Path.Combine(path, this.OriginalFilename);
			}

			// With overwriteExisting false, an existing file is left untouched and its path is
			// returned, so the return value alone does not show whether anything was written.
			if (System.IO.File.Exists(path) && !overwriteExisting)
			{
				return path;
			}

			if (System.IO.File.Exists(path) && overwriteExisting)
			{
				System.IO.File.Delete(path);
			}
			System.IO.File.WriteAllBytes(path, this.File);

			return path;
		}

		public static Boolean operator ==(FileStoreFile lhs, FileStoreFile rhs)
		{
			// Casts to Object so the null tests do not recurse into this operator; two nulls are
			// equal, and null against non-null is not.
			return ((Object)lhs == null) ? ((Object)rhs == null) : lhs.Equals(rhs);
		}

		public static Boolean operator !=(FileStoreFile lhs, FileStoreFile rhs)
		{
			return !(lhs == rhs);
		}
		//********************************************************************
		//       HANDLER FUNCTIONS/SLOTS
		//********************************************************************
		private void _AuditData_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				OnPropertyChanged("AuditData");
			}
			catch (Exception ex)
			{
				// Exceptions thrown by this object's PropertyChanged subscribers are shown through
				// DisplayException instead of propagating back into the audit data.
				ex.DisplayException();
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copies the delegate first, so a handler removed on another thread between the check
			// and the call cannot cause a null invocation.
			var onPropertyChanged = PropertyChanged;
			if (onPropertyChanged != null)
				onPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
