using System;
using System.ComponentModel;

using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
	/// <summary>
	/// This class holds the AADT measures for road, and handles the saving and
	/// loading of that data based on how it is set up in the database.  The usage
	/// of this class is dependent on whether or not the AADT Data is saved in the
	/// local segment table, or in a related year-by-year table.
	/// </summary>
	public class AADT : INotifyPropertyChanged {
		/// <summary>
		/// The raw number of vehicles traveling the road.
		/// </summary>
		private int _AADT;

		/// <summary>
		/// AADT data from external sources can be overwritten by internal data. This flag denotes whether or not the counts/years were set by T-Count Mod.
		/// </summary>
		private bool _AADTFromTCountModule;

		/// <summary>
		/// The year that the AADT data corresponds to.
		/// </summary>
		private short _AADTYear;

		/// <summary>
		/// Source of the AADT
		/// </summary>
		private string _Source;

		/// <summary>
		/// This flag is set if a property changed event was fired, and is false
		/// after the data has been saved to the database.
		/// </summary>
		public bool DataChanged { get; private set; }

		public int Count {
			get => _AADT;
			set {
				if(_AADT != value) {
					_AADT = value;
					OnPropertyChanged("Count");
				}
			}
		}
		/// <summary>
		/// Set only by the constructor. Edits through Count or Year do not clear it.
		/// </summary>
		public bool AADTFromTCountModule {
			get => _AADTFromTCountModule;
		}

		public short Year {
			get => _AADTYear;
			set {
				if(_AADTYear != value) {
					_AADTYear = value;
					OnPropertyChanged("Year");
				}
			}
		}

		public string Source {
			get => _Source;
			set {
				if(_Source != value) {
					_Source = value;
					OnPropertyChanged("Source");
				}
			}
		}

		/// <summary>
		/// Does not raise PropertyChanged, so a freshly built instance has DataChanged false and
		/// Save writes nothing.
		/// </summary>
		public AADT(int aadt, short aadtYear, bool aadtFromTCountModule, string source) {
			this._AADT = aadt;
			this._AADTYear = aadtYear;
			this._AADTFromTCountModule = aadtFromTCountModule;
			this._Source = source;
		}

		/// <summary>
		/// Writes only when a property changed since construction or the last Save. The flag is
		/// cleared either way.
		/// </summary>
		public void Save(int segmentID) {
			if(DataChanged) {
				OMDAL.Segment.SaveAADT(segmentID, this);
			}

			DataChanged = false;
		}

		[field: System.NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
			if(handler != null) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
			// The flag is set even when no handler is attached.
			this.DataChanged = true;
		}

		public override bool Equals(object obj) {
			return this.Equals(obj as AADT);
		}

		/// <summary>
		/// Only Count and Year take part. Two counts with different Source or module flags compare
		/// equal.
		/// </summary>
		public bool Equals(AADT other) {
			return other != null
				&& (this.GetType() == other.GetType())
				&& (this.Count == other.Count)
				&& (this.Year == other.Year);
		}

		public static bool operator ==(AADT lhs, AADT rhs) {
			if(lhs is null) {
				return rhs is null;
			} else {
				return lhs.Equals(rhs);
			}
		}

		public static bool operator !=(AADT lhs, AADT rhs) {
			return !(lhs == rhs);
		}

		public override int GetHashCode() {
			return unchecked((_AADT * 397) ^ _AADTYear);
		}

		public override string ToString() {
			return String.Format("AADT: {0} ({1})", this._AADT, this._AADTYear);
		}
	}
}
