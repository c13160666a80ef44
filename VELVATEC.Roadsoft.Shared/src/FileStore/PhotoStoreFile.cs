/*
 * Extends a file-store record with photo details read from the same data row: an FSID, an album
 * ID, the date taken, a geographic location and an optional thumbnail. Load parses these columns
 * after the base load. The thumbnail comes from the file-store data layer either at load time or
 * on the first read of Thumbnail. Location changes are relayed as a Location property change,
 * equality is by FSID, and the two image methods decode the stored bytes.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Shared;
using static VELVATEC.Roadsoft.Shared.DALShared;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	public class PhotoStoreFile : FileStoreFile, IPhotoStoreFile
	{
		private int _AlbumID;
		private DateTime _DateTaken;
		private int _FSID;
		private Coordinate2D _Location;
		private byte[] _Thumbnail;

		/// <summary>
		/// Both shorter constructors pass true for delayLoadFile.
		/// </summary>
		protected PhotoStoreFile(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager)
			: this(connectionProvider, psManager, null, true)
		{
		}
		internal PhotoStoreFile(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager, DataRow row)
			: this(connectionProvider, psManager, row, true)
		{
		}
		protected internal PhotoStoreFile(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager, DataRow row, bool delayLoadFile)
			: base(connectionProvider, psManager, row, delayLoadFile)
		{
		}

		public int AlbumID { [DebuggerStepThrough]get { return _AlbumID; } }
		public DateTime DateTaken { [DebuggerStepThrough]get { return _DateTaken; } set { if (_DateTaken != value) { _DateTaken = value; OnPropertyChanged("DateTaken"); } } }
		/// <summary>
		/// Checks the field without triggering a load, so it stays false until the thumbnail has
		/// been read or set.
		/// </summary>
		public bool HasThumbnail { get { return (_Thumbnail != null); } }
		public Coordinate2D Location { [DebuggerStepThrough]get { return _Location; } }
		/// <summary>
		/// A null thumbnail triggers LoadThumbnailFromDB on read. If that still yields null, each
		/// later read tries again.
		/// </summary>
		public virtual byte[] Thumbnail
		{
			get
			{
				if (_Thumbnail == null)
				{
					LoadThumbnailFromDB();
				}
				return _Thumbnail;
			}
			protected internal set
			{
				// This is a reference comparison, so assigning a different array with the same
				// bytes still raises the change event.
				if (_Thumbnail != value)
				{
					_Thumbnail = value;
					OnPropertyChanged("Thumbnail");
				}
			}
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PhotoStoreFile);
		}
		/// <summary>
		/// Two files are equal when their FSID values match.
		/// </summary>
		public bool Equals(PhotoStoreFile other)
		{
			return other != null
				&& this._FSID == other._FSID;
		}
		public PhotoStoreAlbum GetAlbum()
		{
			throw new NotImplementedException("CODEME");
		}
		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		protected override void Load(DataRow row, bool dontLoadFile)
		{
			base.Load(row, dontLoadFile);

			// The IDs are parsed from the column text, so DBNull or non-numeric text throws
			// FormatException.
			_FSID = int.Parse(row["FSID"].ToString());
			_AlbumID = int.Parse(row["AlbumID"].ToString());

			var dateText = row["DateTaken"].ToSafeString();
			// Parsed with the current culture's rules, so the accepted text format depends on the
			// machine's settings.
			_DateTaken = DateTime.Parse(dateText);

			var lat = (double)row["Latitude"];
			var lon = (double)row["Longitude"];
			// Longitude is passed first, then latitude, which is the reverse of the order the
			// columns are read.
			_Location = new Coordinate2D(lon, lat);
			// Changes inside the location object are relayed as a Location change on this file.
			_Location.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_Location_PropertyChanged);

			// When loading is not deferred, the thumbnail is fetched at once and is present before
			// its first access.
			if (!dontLoadFile)
			{
				LoadThumbnailFromDB();
			}
		}
		protected virtual void LoadThumbnailFromDB()
		{
			// Assigns through the Thumbnail setter, so a loaded thumbnail raises a Thumbnail
			// change.
			Thumbnail = OMDAL.FileStoreDal.LoadThumbnail(this);
		}
		public Image ToImage()
		{
			Image img = null;
			// The stream stays open for the lifetime of the image, as Image.FromStream requires.
			var ms = new MemoryStream(this.File);
			ms.Seek(0, SeekOrigin.Begin);
			img = Image.FromStream(ms);
			return img;
		}
		[DebuggerStepThrough]
		public override string ToString()
		{
			// The date appears as an abbreviated month, a two-digit day and a four-digit year.
			return string.Format("{0}(FSID{1}) : {2}(FeatID{3}) Taken {4} AlbumID{5} Geo{6} {7}", OriginalFilename, FSID,
				Module, FeatureID, DateTaken.ToString("MMM dd yyyy"), AlbumID, this.Location, AuditData);
		}
		public Image ToThumbnailImage()
		{
			Image img = null;
			// The stream stays open for the lifetime of the image, as Image.FromStream requires.
			var ms = new MemoryStream(this.Thumbnail);
			ms.Seek(0, SeekOrigin.Begin);
			img = Image.FromStream(ms);
			return img;
		}
		[DebuggerStepThrough]
		public static bool operator ==(PhotoStoreFile lhs, PhotoStoreFile rhs)
		{
			if ((object)lhs == null)
				return (object)rhs == null;
			return lhs.Equals(rhs);
		}
		[DebuggerStepThrough]
		public static bool operator !=(PhotoStoreFile lhs, PhotoStoreFile rhs)
		{
			return !(lhs == rhs);
		}

		void _Location_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Location");
		}
	}
}
