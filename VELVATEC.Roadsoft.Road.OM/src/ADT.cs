using System;
using System.ComponentModel;
using System.Data;
using static VELVATEC.Roadsoft.Road.OM.DAL;
namespace VELVATEC.Roadsoft.Road.OM {
	/// <summary>
	/// A simple class for holding data about a specific road segment ADT.
	/// </summary>
	public class ADT : INotifyPropertyChanged, IEquatable<ADT>, IComparable<ADT> {
		/// <summary>
		/// ID given to a count after Delete. IsNew is false for it, since IsNew tests for 0.
		/// </summary>
		public static readonly Int32 DELETED_ADT = -1;

		/// <summary>
		/// A flag to denote whether or not a specific count was a majority actual count, or estimated.
		/// We currently include all non-workzone unmetered counting times into the average for that
		/// year and season, this provides an additional determination as to whether or not the
		/// count was taken on a weighted day.
		/// </summary>
		private Boolean _Actual;

		/// <summary>
		/// The raw traffic count for this count date.
		/// </summary>
		private Int32 _Count;

		/// <summary>
		/// A flag that tells whether or not the data within this class has been changed since it was last saved to the database, or loaded from the database.
		/// </summary>
		private Boolean _DataChanged;

		/// <summary>
		/// The date that the ADT was counted.
		/// </summary>
		private DateTime _Date;

		/// <summary>
		/// The primary key for this count in the database.
		/// </summary>
		private Int32 _ID;

		/// <summary>
		/// The segmentID with which these counts are associated.
		/// </summary>
		private Int32 _SegmentID;

		/// <summary>
		/// Returns a BindingList of ADT objects containing all of the ADT counts related to the segment in the given DataTable.
		/// </summary>
		/// <param name="adtTable"></param>
		/// <param name="segmentID"></param>
		/// <returns></returns>
		public static BindingList<ADT> GetADTList(DataTable adtTable, Int32 segmentID) {
			var adtList = new BindingList<ADT>();

			// Only rows of the given segment are kept. An empty table, or one with no match, gives
			// an empty list. A DBNull in any read column throws InvalidCastException when cast.
			foreach(DataRow row in adtTable.AsEnumerable().Where(row => (Int32)row["SegmentID"] == segmentID)) {
				var id = (Int32)row["ID"];
				var adt = (Int32)row["ADT"];
				var adtDate = (DateTime)row["ADT_Date"];
				var actual = (bool)row["Actual"];
				adtList.Add(new ADT(segmentID, id, adt, adtDate, actual));
			}

			return adtList;
		}

		/// <summary>
		/// Generates a new instance of the ADT class.
		/// </summary>
		/// <param name="segmentID"></param>
		/// <param name="id"></param>
		/// <param name="count"></param>
		/// <param name="countDate"></param>
		/// <param name="actual"></param>
		public ADT(Int32 segmentID, Int32 id, Int32 count, DateTime countDate, Boolean actual) {
			this._SegmentID = segmentID;
			this._ID = id;
			this._Count = count;
			this._Date = countDate;
			this._Actual = actual;
		}

		/// <summary>
		/// Generates a new instance of the ADT class for the given SegmentID.
		/// </summary>
		/// <param name="segmentID">ID of the segment over which these ADT Counts were taken</param>
		public ADT(Int32 segmentID) : this(segmentID, 0, 0, DateTime.Today, true) { }

		/// <summary>
		/// Will return a new ADT object created with all of the same values as this ADT object.
		/// </summary>
		/// <returns></returns>
		public ADT Clone() {
			// The clone keeps the same ID and segment, so saving it targets the same stored count.
			// Its DataChanged starts false.
			return new ADT(SegmentID, ID, Count, Date, Actual);
		}

		/// <summary>
		/// Deletes this ADT object from the database and marks it as deleted.
		/// </summary>
		public void Delete() {
			// The database delete runs before the ID is replaced. If it throws, the object keeps
			// its ID.
			OMDAL.ADT.Delete(_ID);
			_ID = DELETED_ADT;
		}

		/// <summary>
		/// Saves the changes to this object to the database.
		/// </summary>
		public void Save() {
			// A new count is written even if unchanged, so a default ADT(segmentID) is still
			// stored once.
			if(!this._DataChanged && !this.IsNew) {
				return;
			}
			// The data layer's return value becomes the ID, which gives a new count its key.
			this._ID = OMDAL.ADT.Save(this);
			this._DataChanged = false;
		}

		#region Properties

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Property definition for the Actual property. Returns true if the ADT was counted on a weighted day, and false if it was an estimated number.
		/// </summary>
		public Boolean Actual {
			get => this._Actual;
			set {
				if(this._Actual != value) {
					this._Actual = value;
					OnPropertyChanged("Actual");
				}
			}
		}

		/// <summary>
		/// Property definition for the Count property.
		/// </summary>
		public Int32 Count {
			get => this._Count;
			set {
				if(this._Count != value) {
					this._Count = value;
					OnPropertyChanged("Count");
				}
			}
		}

		/// <summary>
		/// Property definition for the DataChanged property.
		/// </summary>
		public Boolean DataChanged {
			get => this._DataChanged;
		}

		/// <summary>
		/// Property definition for the CountDate property.
		/// </summary>
		public DateTime Date {
			get => this._Date;
			set {
				if(this._Date != value) {
					this._Date = value;
					OnPropertyChanged("Date");
				}
			}
		}

		/// <summary>
		/// Property definition for the ID property.
		/// </summary>
		public Int32 ID {
			get => this._ID;
		}

		/// <summary>
		/// A flag to determine whether or not this instance of the ADT class has ever been saved to the database, or if it consists only of client-side data.
		/// </summary>
		public Boolean IsNew {
			get => this._ID == 0;
		}

		/// <summary>
		/// Property definition for the SegmentID property.
		/// </summary>
		public Int32 SegmentID {
			get => this._SegmentID;
		}

		#endregion Properties

		protected virtual void OnPropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if(handler != null) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
			// Set after notifying handlers, and set even with no handler attached.
			this._DataChanged = true;
		}

		public override bool Equals(object obj) {
			return this.Equals(obj as ADT);
		}

		public bool Equals(ADT other) {
			// Unlike AADT, every stored field takes part, including ID and SegmentID.
			return (other != null) && this.GetType() == other.GetType()
				&& this.SegmentID == other.SegmentID
				&& this.ID == other.ID
				&& this.Count == other.Count
				&& this.Date == other.Date
				&& this.Actual == other.Actual;
		}

		public static bool operator ==(ADT lhs, ADT rhs) {
			if(lhs is null) {
				return rhs is null;
			} else {
				return lhs.Equals(rhs);
			}
		}

		public static bool operator !=(ADT lhs, ADT rhs) {
			return !(lhs == rhs);
		}

		public override int GetHashCode() {
			unchecked {
				int hash = 17;
				hash = hash * 31 + this.SegmentID;
				hash = hash * 31 + this.ID;
				hash = hash * 31 + this.Count;
				hash = hash * 31 + this.Date.GetHashCode();
				hash = hash * 31 + this.Actual.GetHashCode();
				return hash;
			}
		}

		public override string ToString() {
			return String.Format("ID: {0}, Count: {1}, Date: {2}, Actual: {3}", this._ID, this._Count, this._Date.ToShortDateString(), this._Actual);
		}

		/// <summary>
		/// Orders by Date only. Counts on the same day compare as 0. A null argument throws.
		/// </summary>
		public int CompareTo(ADT adt) {
			return this._Date.CompareTo(adt.Date);
		}
	}
}
