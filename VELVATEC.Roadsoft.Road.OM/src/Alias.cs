using System;
using System.Collections.Generic;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using DALRINOR.Common.DB.PCL;
using System.Data;
using System.ComponentModel;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Road.OM {
	/// <summary>
	/// Alternative name for a road segment. FullName is built from prefix, name, type and suffix
	/// whenever one of them changes.
	/// </summary>
	public class Alias : LookupValue, INotifyPropertyChanged, IEquatable<Alias> {
		/// <summary>
		/// ID of an alias not yet in the database. The parameterless constructor uses it.
		/// </summary>
		public static readonly Int32 NEW_ID = -1;

		/// <summary>
		/// The directional prefix, if any, of the road name.
		/// </summary>
		private String _DirectionPrefix;

		private String _DirectionSuffix;
		private String _FullName;
		private Boolean _IsDefault;
		private Boolean _IsUser;
		private String _Name;
		private String _Type;

		/// <summary>
		/// A flag that tells whether or not the data within this class has been changed since it was last saved to the database, or loaded from the database.
		/// </summary>
		private Boolean _DataChanged;

		/// <summary>
		/// Given a segmentID, loads all aliases attached to the segment and returns them in a list.
		/// </summary>
		/// <param name="segmentID"></param>
		/// <returns>A complete listing of all aliases associated with that segment.</returns>
		public static IEnumerable<Alias> GetAliases(Int32 segmentID) {
			var aliases = new List<Alias>();

			// The table from the data layer names the user flag column "IsUser". The two overloads
			// below read it as "UserDefined" from a table passed by the caller.
			using(DataTable aliasTable = OMDAL.Alias.GetAliases(segmentID)) {
				foreach(DataRow row in aliasTable.Rows) {
					var id = (Int32)row["ID"];
					var pDir = row["PDir"].ToString();
					var sDir = row["SDir"].ToString();
					var name = row["Name"].ToString();
					var type = row["Type"].ToString();
					var fullName = row["FullName"].ToString();
					var isDefault = (Boolean)row["IsDefault"];
					var isUser = (Boolean)row["IsUser"];
					aliases.Add(new Alias(id, pDir, sDir, name, type, fullName, isDefault, isUser));
				}
			}

			return aliases;
		}

		/// <summary>
		/// This function returns all aliases for all segments within the provided alias table.
		/// </summary>
		/// <param name="aliasTable"></param>
		/// <returns></returns>
		public static List<Alias> GetAliases(DataTable aliasTable) {
			var aliases = new List<Alias>();
			foreach(DataRow row in aliasTable.Rows) {
				var id = (Int32)row["ID"];
				var pDir = row["PDir"].ToString();
				var sDir = row["SDir"].ToString();
				var name = row["Name"].ToString();
				var type = row["Type"].ToString();
				var fullName = row["FullName"].ToString();
				var isDefault = (Boolean)row["IsDefault"];
				// The passed table must have a "UserDefined" column, not "IsUser".
				var isUser = (Boolean)row["UserDefined"];
				aliases.Add(new Alias(id, pDir, sDir, name, type, fullName, isDefault, isUser));
			}
			return aliases;
		}

		/// <summary>
		/// This function returns all aliases for the given segment ID within the provided alias table.
		/// </summary>
		/// <param name="aliasTable"></param>
		/// <param name="segmentID"></param>
		/// <returns></returns>
		public static List<Alias> GetAliases(DataTable aliasTable, int segmentID) {
			var aliases = new List<Alias>();

			// Only rows of the given segment are kept. Unlike the overload above, this one filters
			// by SegmentID.
			foreach(DataRow row in aliasTable.AsEnumerable().Where(row => (Int32)row["SegmentID"] == segmentID)) {
				var id = (Int32)row["ID"];
				var pDir = row["PDir"].ToString();
				var sDir = row["SDir"].ToString();
				var name = row["Name"].ToString();
				var type = row["Type"].ToString();
				var fullName = row["FullName"].ToString();
				var isDefault = (Boolean)row["IsDefault"];
				var isUser = (Boolean)row["UserDefined"];
				aliases.Add(new Alias(id, pDir, sDir, name, type, fullName, isDefault, isUser));
			}
			return aliases;
		}
		/// <summary>
		/// Initializes a new instance of the Alias class.
		/// </summary>
		/// <param name="id">The ID of this alias in the database.</param>
		/// <param name="segmentID">The ID of the segment this alias object refers to.</param>
		public Alias(Int32 id, Int32 segmentID) : base(id, string.Empty) {
			// Throws RoadOMException unless the data layer returns exactly one row.
			Load(id, segmentID);
		}

		/// <summary>
		/// Initializes a new instance of the Alias class containing all the specified information.
		/// </summary>
		/// <param name="id">The ID of this object in the database.</param>
		/// <param name="directionPrefix">The directional prefix, if any, added to the display name.</param>
		/// <param name="directionSuffix">The directional suffix, if any, added to the display name.</param>
		/// <param name="name">The name of the road represented by this object.</param>
		/// <param name="type">The type of this road, i.e. 'St', 'Rd', 'Rt', 'Dr', etc, represented by this object.</param>
		/// <param name="fullName">The full display name of this object.</param>
		/// <param name="isDefault">Whether or not this alias is the default alias for the road it belongs to.</param>
		/// <param name="isUser">A flag indicating whether or not this alias was user-created.</param>
		public Alias(Int32 id, String directionPrefix, String directionSuffix, String name, String type, String fullName, Boolean isDefault, Boolean isUser) : base(id, fullName) {
			this._DirectionPrefix = directionPrefix;
			this._DirectionSuffix = directionSuffix;
			this._FullName = fullName;
			this._IsDefault = isDefault;
			this._IsUser = isUser;
			this._Name = name;
			this._Type = type;
		}

		/// <summary>
		/// Initializes a new instance of the Alias class.
		/// </summary>
		public Alias() : this(NEW_ID, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, false, true) { }

		#region Properties

		/// <summary>
		/// Property definition for the DataChanged property.
		/// </summary>
		public Boolean DataChanged {
			get => this._DataChanged;
		}
		/// <summary>
		/// Property definition for the DirectionPrefix property.
		/// </summary>
		public String DirectionPrefix {
			get => this._DirectionPrefix;
			set {
				if(this._DirectionPrefix != value) {
					this._DirectionPrefix = value;
					// FullName is rebuilt before notifying, so handlers already see the new full
					// name.
					UpdateFullName();
					OnPropertyChanged("DirectionPrefix");
				}
			}
		}

		/// <summary>
		/// Property definition for the DirectionSuffix property.
		/// </summary>
		public String DirectionSuffix {
			get => this._DirectionSuffix;
			set {
				if(this._DirectionSuffix != value) {
					this._DirectionSuffix = value;
					UpdateFullName();
					OnPropertyChanged("DirectionSuffix");
				}
			}
		}

		/// <summary>
		/// Property definition for the FullName property.
		/// </summary>
		public new String FullName {
			get => this._FullName;
			// FullName is derived only. Setting it through this type always throws.
			set { throw new System.InvalidOperationException("FullName is not settable."); }
		}

		/// <summary>
		/// Property definition for the IsDefault property.
		/// </summary>
		public Boolean IsDefault {
			get => this._IsDefault;
			set {
				if(this._IsDefault != value) {
					this._IsDefault = value;
					OnPropertyChanged("IsDefault");
				}
			}
		}

		/// <summary>
		/// Property definition for the Name property.
		/// </summary>
		public String Name {
			get => this._Name;
			set {
				if(this._Name != value) {
					this._Name = value;
					UpdateFullName();
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Property definition for the Type property.
		/// </summary>
		public String Type {
			get => this._Type;
			set {
				if(this._Type != value) {
					this._Type = value;
					UpdateFullName();
					OnPropertyChanged("Type");
				}
			}
		}

		/// <summary>
		/// Property definition for the UserDefined property.
		/// </summary>
		public Boolean UserDefined {
			get => this._IsUser;
			set {
				if(this._IsUser != value) {
					this._IsUser = value;
					OnPropertyChanged("UserDefined");
				}
			}
		}

		#endregion Properties

		/// <summary>
		/// Returns a clone of this instance of the Alias class.
		/// </summary>
		/// <returns>A clone of this Alias object.</returns>
		public Alias Clone() {
			return new Alias(ID, this._DirectionPrefix, this._DirectionSuffix, this._Name, this._Type, this._FullName, this._IsDefault, this._IsUser);
		}

		/// <summary>
		/// Loads data into this instance of the Alias class from the database.
		/// </summary>
		/// <param name="id">The ID of this object in the database.</param>
		/// <param name="segmentID">The ID of the segment this alias object refers to.</param>
		private void Load(Int32 id, Int32 segmentID) {
			using(DataTable aliasTable = OMDAL.Alias.GetAlias(id, segmentID)) {
				// Zero rows and duplicate rows are both errors. For example, 2 rows gives "2 rows
				// returned when 1 was expected."
				if(aliasTable.Rows.Count != 1) {
					throw new RoadOMException(aliasTable.Rows.Count.ToString() + " rows returned when 1 was expected.");
				}

				DataRow row = aliasTable.Rows[0];
				this._DirectionPrefix = row["PDir"].ToString();
				this._DirectionSuffix = row["SDir"].ToString();
				this._Name = row["Name"].ToString();
				this._Type = row["Type"].ToString();
				this._FullName = row["FullName"].ToString();
				this._IsDefault = (Boolean)row["IsDefault"];
				this._IsUser = (Boolean)row["IsUser"];
				// Description mirrors FullName here. The other constructor passes fullName to the
				// base instead.
				this.Description = this._FullName;
			}
		}

		/// <summary>
		/// Save all data to the database.
		/// </summary>
		/// <param name="segmentID"></param>
		/// <remarks></remarks>
		public void Save(Int32 segmentID) {
			// Writes only after a property change. A new Alias() that was never edited is not
			// saved.
			if(this._DataChanged) {
				// The data layer's return value replaces ID, turning NEW_ID into the stored key.
				this.ID = OMDAL.Alias.Save(this, segmentID);
				this._DataChanged = false;
			}
		}

		private void UpdateFullName() {
			// Empty parts are skipped and the trailing space is trimmed. Prefix "N", name "Main",
			// type "St" and no suffix give "N Main St". All empty gives "".
			this._FullName = ((String.IsNullOrEmpty(this._DirectionPrefix) ? String.Empty : this._DirectionPrefix + " ") +
																			(String.IsNullOrEmpty(this._Name) ? String.Empty : this._Name + " ") +
																	(String.IsNullOrEmpty(this._Type) ? String.Empty : this._Type + " ") +
																	(String.IsNullOrEmpty(this._DirectionSuffix) ? String.Empty : this._DirectionSuffix)).Trim();
		}

		public override bool Equals(object obj) {
			return this.Equals(obj as Alias);
		}

		public bool Equals(Alias other) {
			// Names are compared case-insensitively. IsDefault and UserDefined do not take part,
			// so "main st" and "Main St" with different default flags are equal.
			return other != null && this.GetType() == other.GetType()
				&& this.ID == other.ID
				&& this.DirectionPrefix.EqualsIgnoreCase(other.DirectionPrefix)
				&& this.DirectionSuffix.EqualsIgnoreCase(other.DirectionSuffix)
				&& this.FullName.EqualsIgnoreCase(other.FullName)
				&& this.Name.EqualsIgnoreCase(other.Name)
				&& this.Type.EqualsIgnoreCase(other.Type);
		}

		public static bool operator ==(Alias lhs, Alias rhs) {
			if(lhs is null) {
				return rhs is null;
			} else {
				return lhs.Equals(rhs);
			}
		}

		public static bool operator !=(Alias lhs, Alias rhs) {
			return !(lhs == rhs);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return $"{ID}: {Description}, Default: {this._IsDefault}";
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if(handler != null) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
			this._DataChanged = true;
		}
	}
}
