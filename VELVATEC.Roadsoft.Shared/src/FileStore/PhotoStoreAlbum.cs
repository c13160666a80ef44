/*
 * Represents one photo album read from a database row, with static helpers that check, create,
 * list and fetch albums through PS_GetPhotoAlbum and PS_AddPhotoAlbum. The private constructor is
 * called only by GetAlbum, which passes a single returned row. The album's photos are filled
 * lazily by its PhotoStoreManager on the first read of Photos, and enumeration, GetBoundingExtent
 * and the converter's summary all read through that property. Changes to Name, Description and the
 * audit data raise PropertyChanged, and equality is by album ID.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;

using static VELVATEC.Common.DB.DALUtils;
using static VELVATEC.Roadsoft.Shared.DALShared;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System.Runtime.CompilerServices;
using System.Collections;
using VELVATEC.Tatuk;
using System.Data;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	/// <summary>
	/// The attribute makes property grids use PhotoStoreAlbumConverter, so the album shows as an
	/// expandable ID and photo-count summary.
	/// </summary>
	[TypeConverter(typeof(PhotoStoreAlbumConverter))]
	public class PhotoStoreAlbum : IEnumerable<PhotoStoreFile>, INotifyPropertyChanged
	{
		public const int EmptyPhotoAlbumID = 0;
		public readonly Guid EmptyPhotoAlbumGUID = new Guid("05A6FF54-E239-4BF5-82AE-2D0CFF083225");

		/// <summary>
		/// Returns true when PS_GetPhotoAlbum yields at least one row for the name. A null or empty
		/// name returns false without a query, while a null provider throws.
		/// </summary>
		public static bool AlbumExists(IDBConnectionProvider connectionProvider, string albumName)
		{
			if (connectionProvider == null)
				throw new ArgumentNullException("connectionProvider", "Parameter 'connectionProvider' can not be null.");
			if (albumName.IsNullOrEmpty())
				return false;

			var exists = false;
			using (var dt = Procs.GetDataTable(connectionProvider, "PS_GetPhotoAlbum", "@Name", albumName))
			{
				exists = (dt.Rows.Count > 0);
			}
			return exists;
		}

		/// <summary>
		/// Builds the info from the first row that PS_AddPhotoAlbum returns, so an empty result
		/// throws from the row indexer. An empty name throws ArgumentNullException just as a null
		/// one does.
		/// </summary>
		public static PhotoStoreAlbumInfo CreateAlbum(PhotoStoreManager psManager, string name, string description)
		{
			if (psManager == null)
				throw new ArgumentNullException("psManager", "Parameter 'psManager' can not be null.");
			if (name.IsNullOrEmpty())
				throw new ArgumentNullException("name", "Parameter 'name' can not be null.");

			var paramList = new object[]
            {
                "@Name",        name,
                "@Description", description,
                "@RSUser",      psManager.UserInfo.UserName,
                "@WinUser",     Environment.UserDomainName + "\\" + Environment.UserName
            };

			PhotoStoreAlbumInfo info = null;
			using (var dt = Procs.GetDataTable(psManager.ConnectionProvider, "PS_AddPhotoAlbum", paramList))
			{
				info = new PhotoStoreAlbumInfo(dt.Rows[0]);
			}
			return info;
		}
		public static PhotoStoreAlbum GetAlbum(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager,
			PhotoStoreAlbumInfo albumInfo)
		{
			return GetAlbum(connectionProvider, psManager, albumInfo.ID, null);
		}
		public static PhotoStoreAlbum GetAlbum(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager,
			int albumID)
		{
			return GetAlbum(connectionProvider, psManager, albumID, null);
		}
		public static PhotoStoreAlbum GetAlbum(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager,
			string albumName)
		{
			return GetAlbum(connectionProvider, psManager, null, albumName);
		}
		/// <summary>
		/// Shared worker for the three overloads. The given psManager becomes the album's manager
		/// and is what later fills its photos.
		/// </summary>
		public static PhotoStoreAlbum GetAlbum(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager,
			int? albumID, string albumName)
		{
			if (connectionProvider == null)
				throw new ArgumentNullException("connectionProvider", "Parameter 'connectionProvider' can not be null.");
			if (psManager == null)
				throw new ArgumentNullException("psManager", "Parameter 'psManager' can not be null.");

			// A missing ID maps to the cache key -1, so a lookup by name alone checks the cache
			// under -1 and not by name.
			var searchID = albumID ?? -1;
			var album = (PhotoStoreAlbum)null;
			// A cached album is returned as is, with no query, so psManager and albumName have no
			// effect on that path.
			if (_SingletonAlbums.ContainsKey(searchID))
			{
				album = _SingletonAlbums[searchID];
			}
			else
			{
				var paramList = new object[]
                {
                    "@ID",      albumID ?? (object)null,
                    "@Name",    albumName,
                };
				using (var dt = Procs.GetDataTable(connectionProvider, "PS_GetPhotoAlbum", paramList))
				{
					// Exactly one row is required. For example, a name that matches two albums, or
					// no album at all, raises PhotoStoreException with the row count in its
					// message.
					if (dt.Rows.Count != 1)
						throw new PhotoStoreException(dt.Rows.Count.ToString() +
							" fetched when calling PS_GetPhotoAlbum. Only 1 row was expected.");

					album = new PhotoStoreAlbum(dt.Rows[0], psManager);
				}
			}
			return album;
		}

		/// <summary>
		/// Calls PS_GetPhotoAlbum with no parameters and turns each returned row into one info. The
		/// list is filled before the table is disposed.
		/// </summary>
		public static IEnumerable<PhotoStoreAlbumInfo> GetAlbumInfos(IDBConnectionProvider connectionProvider)
		{
			if (connectionProvider == null)
				throw new ArgumentNullException("connectionProvider", "Parameter 'connectionProvider' can not be null.");

			var infos = new List<PhotoStoreAlbumInfo>();
			using (var dt = Procs.GetDataTable(connectionProvider, "PS_GetPhotoAlbum", (object[])null))
			{
				foreach (DataRow row in dt.Rows)
				{
					var info = new PhotoStoreAlbumInfo(row);
					infos.Add(info);
				}
			}
			return infos;
		}

		/// <summary>
		/// Cache keyed by album ID, with -1 used for lookups by name alone; GetAlbum reads it
		/// before querying.
		/// </summary>
		private static readonly Dictionary<int, PhotoStoreAlbum> _SingletonAlbums = new Dictionary<int, PhotoStoreAlbum>();

		/// <summary>
		/// The manager must be set before Photos is read, because PopulatePhotos delegates to it.
		/// Changes to the audit data are forwarded as a PropertyChanged event for AuditData.
		/// </summary>
		private PhotoStoreAlbum(DataRow row, PhotoStoreManager psManager)
		{
			if (row == null)
				throw new ArgumentNullException("row", "Parameter 'row' can not be null.");
			if (psManager == null)
				throw new ArgumentNullException("psManager", "Parameter 'psManager' can not be null.");
			_PhotoStoreManager = psManager;
			_AuditData = new SimpleAuditData();
			_AuditData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_AuditData_PropertyChanged);
			Load(row);
		}

		void _AuditData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("AuditData");
		}

		private int _ID;
		public int ID { [DebuggerStepThrough]get { return _ID; } }
		private readonly SimpleAuditData _AuditData;
		public SimpleAuditData AuditData { [DebuggerStepThrough]get { return _AuditData; } }
		private string _Description;
		/// <summary>
		/// Setters raise PropertyChanged only when the new value differs from the stored one.
		/// </summary>
		public string Description { [DebuggerStepThrough]get { return _Description; } set { if (_Description != value) { _Description = value; OnPropertyChanged("Description"); } } }
		private Guid _GUID;
		public Guid GUID { [DebuggerStepThrough]get { return _GUID; } }
		private string _Name;
		public string Name { [DebuggerStepThrough]get { return _Name; } set { if (_Name != value) { _Name = value; OnPropertyChanged("Name"); } } }
		private DALRINOR.Common.WinForms.BindingLists.SortableBindingList<PhotoStoreFile> _Photos;
		/// <summary>
		/// The first read creates the list and asks the manager to fill it, so enumeration,
		/// GetBoundingExtent and the converter summary can all trigger PopulateAlbum.
		/// </summary>
		public DALRINOR.Common.WinForms.BindingLists.SortableBindingList<PhotoStoreFile> Photos { [DebuggerStepThrough]get { if (_Photos == null) { PopulatePhotos(); } return _Photos; } }
		private PhotoStoreManager _PhotoStoreManager;
		public PhotoStoreManager PhotoStoreManager { [DebuggerStepThrough]get { return _PhotoStoreManager; } set { if (_PhotoStoreManager != value) { _PhotoStoreManager = value; } } }
		public void AddPhoto(PhotoStoreFile psFile)
		{
			throw new NotImplementedException("You need to update the PS_PhotoStore table.");
		}
		public Extent GetBoundingExtent()
		{
			return PhotoStoreManager.GetBoundingExtent(this.Photos);
		}
		private void Load(DataRow row)
		{
			// The direct casts throw if the column holds DBNull or another type. Description goes
			// through ToSafeString instead of a cast.
			this._ID = (int)row["ID"];
			this._GUID = (Guid)row["GUID"];
			this._Name = (string)row["Name"];
			this._Description = row["Description"].ToSafeString();
		}
		private void PopulatePhotos()
		{
			// The list is assigned before PopulateAlbum runs, so any read of Photos during
			// population sees this list and does not start another population.
			_Photos = new SortableBindingList<PhotoStoreFile>();
			this.PhotoStoreManager.PopulateAlbum(this);
		}
		public void RemovePhoto(PhotoStoreFile psFile)
		{
			throw new NotImplementedException("You need to update the PS_PhotoStore table.");
		}

        [field:NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the handler to a local keeps a subscriber that detaches between the null
			// check and the call from causing a null invocation.
			var ev = PropertyChanged;
			if (ev != null)
			{
				ev(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public override bool Equals(object obj)
		{
			return Equals(obj as PhotoStoreAlbum);
		}
		/// <summary>
		/// Two albums are equal when their IDs match, whatever their names or descriptions.
		/// </summary>
		public bool Equals(PhotoStoreAlbum other)
		{
			return (other != null)
				&& this._ID == other._ID;
		}

		[DebuggerStepThrough]
		public static bool operator ==(PhotoStoreAlbum lhs, PhotoStoreAlbum rhs)
		{
			// Casting to object compares references, so the null check does not recurse into this
			// operator.
			if ((object)lhs == null)
				return (object)rhs == null;
			return lhs.Equals(rhs);
		}
		[DebuggerStepThrough]
		public static bool operator !=(PhotoStoreAlbum lhs, PhotoStoreAlbum rhs)
		{
			return !(lhs == rhs);
		}
		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		[DebuggerStepThrough]
		public override string ToString()
		{
			// For example, an album with ID 12 gives "Photo Album ID#12".
			return "Photo Album ID#" + _ID.ToString();
		}

		#region IEnumerable<PhotoStoreFile> Members

		public IEnumerator<PhotoStoreFile> GetEnumerator()
		{
			return this.Photos.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.Photos.GetEnumerator();
		}

		#endregion
	}

	/// <summary>
	/// Converts photo albums for display in the properties window.
	/// </summary>
	public class PhotoStoreAlbumConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Indicates whether the album can be converted to the given type.
		/// </summary>
		/// <param name="context">context</param>
		/// <param name="destinationType">The destination type</param>
		/// <returns>if we can convert the type</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// The album type itself is reported as a supported target. String targets fall through
			// to the base class, which accepts them.
			if (destinationType == typeof(PhotoStoreAlbum))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts an album to a summary string for the properties window.
		/// </summary>
		/// <param name="context">context</param>
		/// <param name="culture">Culture info</param>
		/// <param name="value">The value</param>
		/// <param name="destinationType">convert to type</param>
		/// <returns>Converted object.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.String) && value is PhotoStoreAlbum)
			{
				var album = (PhotoStoreAlbum)value;
				// Reading Photos here fills an album that is not yet loaded. For example, ID 7
				// with three photos gives "AlbumID: 7, 3 Photos".
				return string.Format("AlbumID: {0}, {1} Photos", album.ID, album.Photos.Count);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Indicates whether the given type can be converted from.
		/// </summary>
		/// <param name="context">context</param>
		/// <param name="sourceType">Source type</param>
		/// <returns>True if we can convert</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(System.String))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}
	}
}
