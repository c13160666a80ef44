using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	/// <summary>
	/// Represents a rating of a data segment.
	/// </summary>
	public class IBR : INotifyPropertyChanged, IEquatable<IBR>, IComparable<IBR>
	{
		/// <summary>
		/// Loads data from a DataTable that has rating information for all segments.
		/// </summary>
		/// <param name="IBRTable">A DataTable that must have the following columns of data with
		///		the corresponding types: ID (int), SegmentID (int), RatingDate (DateTime), WidthRating (byte),
		///		DrainageRating (byte), StructureRating (byte), EditedBy (string), RegionCrew (string),
		///		JALLETECCrew (string), Memo (string)
		///	</param>
		/// <param name="segmentID">The ID of a segment as it is stored in the database.</param>
		/// <returns>A list of Ratings with the specified SegmentID.</returns>
		/// <exception cref="ArgumentException">
		///		<paramref name="IBRTable" /> was missing expectec colunms.
		///	</exception>
		public static BindingList<IBR> GetIBRs(DataTable IBRTable, int segmentID)
		{
			BindingList<IBR> ratings = new BindingList<IBR>();
			// Rows for other segments are skipped, so an unknown segment gives an empty list and
			// never null. The SegmentID cast throws InvalidCastException if that column holds
			// DBNull or is not stored as int.
			IEnumerable<DataRow> rows = IBRTable.AsEnumerable().Where(row => (int)row["SegmentID"] == segmentID);
			foreach (DataRow row in rows)
			{
				// Numeric columns are unboxed directly, so a rating stored as any type other than
				// byte, or a DBNull ID, date or rating, throws InvalidCastException. Only the four
				// text columns go through ToSafeString.
				ratings.Add(new IBR((int)row["ID"], segmentID, (DateTime)row["RatingDate"], (byte)row["WidthRating"],
					(byte)row["DrainageRating"], (byte)row["StructureRating"], row["EditedBy"].ToSafeString(), row["RegionCrew"].ToSafeString(), row["JALLETECCrew"].ToSafeString(), row["Memo"].ToSafeString()));
			}
			return ratings;
		}

		/// <summary>
		/// Gets the latest ratings for the list of segments provided.
		/// </summary>
		/// <param name="segmentIDs">The list of segments for which to get the latest rating.</param>
		/// <returns>The latest rating for each segment given. The order of the ratings in the list is not guaranteed to be this same as the order of segmentIDs</returns>
		public static List<IBR> GetLatestIBRs(List<int> segmentIDs)
		{
			return DAL.OMDAL.IBR.GetLatestIBRs(segmentIDs);
		}

        /// <summary>
        /// A surface is considered paved if its rating type is Pavement or if its surface category is Brick.
        /// </summary>
        /// <param name="surface">The surface to examine.</param>
        /// <returns>True if the surface is paved, false otherwise.</returns>
        public static bool IsPaved(SurfaceSubtype surface)
        {
            // The Description test is an exact, case-sensitive match on "Brick".
            return surface.RatingTypeValue == SurfaceSubtype.RatingType.Pavement ||
                surface.Description == "Brick";
        }


		#region Properties
		/// <value>The ID of the rating as it is stored in the database.</value>
		public int ID { get { return _ID; } }

		/// <value>The ID of the segment as it is stored in the database.</value>
		public int SegmentID { get { return _SegmentID; } }

		/// <value>The date of the rating.</value>
		public DateTime Date { get { return _Date; } set { if (_Date != value) { _Date = value; OnPropertyChanged("Date"); } } }


		/// <value>The width rating for this segment.</value>
		public IBRRatings WidthRating { get { return _WidthRating; } set { if (_WidthRating != value) { _WidthRating = value; OnPropertyChanged("WidthRating"); } } }

		/// <value>The drainage rating for this segment.</value>
		public IBRRatings DrainageRating { get { return _DrainageRating; } set { if (_DrainageRating != value) { _DrainageRating = value; OnPropertyChanged("DrainageRating"); } } }

		/// <value>The structure rating for this segment.</value>
		public IBRRatings StructureRating { get { return _StructureRating; } set { if (_StructureRating != value) { _StructureRating = value; OnPropertyChanged("StructureRating"); } } }

		/// <value>The IBR rating calculated from the other ratings for this segment</value>
		public int IBRNumber { get { return CalculateOverallRating(WidthRating, DrainageRating, StructureRating); } set { } }

		private int _ID;
		private int _SegmentID;
		private DateTime _Date;
		private IBRRatings _WidthRating;
		private IBRRatings _DrainageRating;
		private IBRRatings _StructureRating;
		private string _EditedBy;
		private string _RegionCrew;
		private string _JALLETECCrew;
		private string _Memo;
		/// <summary>
		/// Set by every property setter through OnPropertyChanged and cleared only after a
		/// successful Save.
		/// </summary>
		private bool _DataChanged;

		/// <summary>
		/// Indicates that the rating was deleted.
		/// </summary>
		public static readonly int DELETED_RATING = -1;

		/// <value>Name of the user who last edited this rating. The length must be less than 16 characters.</value>
		public string EditedBy { get { return _EditedBy; } set { if (_EditedBy != value) { _EditedBy = value; OnPropertyChanged("EditedBy"); } } }

		/// <summary>
		/// Crew info for JALLETEC Crews.
		/// </summary>
		public string JALLETECCrew { get { return _JALLETECCrew; } set { if (_JALLETECCrew != value) { _JALLETECCrew = value; OnPropertyChanged("JALLETECCrew"); } } }

		/// <summary>
		/// Memo field.
		/// </summary>
		public string Memo { get { return _Memo; } set { if (_Memo != value) { _Memo = value; OnPropertyChanged("Memo"); } } }

		/// <value>True if the Rating is new, false otherwise.</value>
		public bool IsNew { get { return _ID == 0; } }

		/// <summary>
		/// Crew info for Region Crews.
		/// </summary>
		public string RegionCrew { get { return _RegionCrew; } set { if (_RegionCrew != value) { _RegionCrew = value; OnPropertyChanged("RegionCrew"); } } }
		#endregion


		/// <summary>
		/// Create a new Rating.
		/// </summary>
		/// <param name="segmentID">The ID of the data segment.</param>
		/// <param name="widthRating">The width rating for the new ratings.</param>
		/// <param name="drainageRating">The drainage rating for the new ratings.</param>
		/// <param name="structureRating">The structure rating for the new ratings.</param>
		/// <remarks> The Rating will be saved in the database when Save() is called.
		/// <para>The new Rating is considered new and will be saved the next time Save() is called.</para>
		/// </remarks>
		public IBR(int segmentID, IBRRatings widthRating, IBRRatings drainageRating, IBRRatings structureRating)
			: this(0, segmentID, DateTime.Now, widthRating, drainageRating, structureRating, string.Empty, string.Empty, string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// The bytes are cast to IBRRatings with no range check. A value above 3 is accepted here
		/// but makes CalculateOverallRating throw when IBRNumber is read.
		/// </summary>
		private IBR(int id, int segmentID, DateTime date, byte widthRating, byte drainageRating, byte structureRating, string EditedBy,
			string regionCrew, string jalletecCrew, string Memo)
			: this(id, segmentID, date, (IBRRatings)widthRating, (IBRRatings)drainageRating, (IBRRatings)structureRating, EditedBy, regionCrew, jalletecCrew, Memo)
		{
		}

		/// <param name="id">The ID of the rating as it is stored in the database.</param>
		/// <param name="segmentID">The ID of the data segment this rating is associated with.</param>
		/// <param name="date">The date this rating was recorded.</param>
		/// <param name="widthRating">The width rating in the range 0-3 inclusive</param>
		/// <param name="drainageRating">The drainage rating in the range 0-3 inclusive</param>
		/// <param name="structureRating">The structure rating"</param>
		/// <param name="editedBy">Who created this rating.</param>
		private IBR(int id, int segmentID, DateTime date, IBRRatings widthRating, IBRRatings drainageRating,
			IBRRatings structureRating, string editedBy, string regionCrew, string jalletecCrew, string memo)
		{
			// Fields are assigned directly so no PropertyChanged is raised and _DataChanged stays
			// false. A rating loaded from a table is only written back after a setter actually
			// changes a value.
			_ID = id;
			_SegmentID = segmentID;
			_WidthRating = widthRating;
			_Date = date;
			_DrainageRating = drainageRating;
			_StructureRating = structureRating;
			_EditedBy = editedBy;
			_RegionCrew = regionCrew;
			_JALLETECCrew = jalletecCrew;
			_Memo = memo;
		}

		/// <summary>
		/// Create a new Rating with all ratings set to 0 and the date to the current date.
		/// </summary>
		/// <param name="segmentID">The ID of the data segment this rating will be associated with.</param>
		/// <remarks>
		///		The new Rating is considered new and will be saved to the database the next time Save() is called.
		/// </remarks>
		public IBR(int segmentID)
			: this(0, segmentID, DateTime.Today, (IBRRatings)0, (IBRRatings)0, (IBRRatings)0, string.Empty, string.Empty, string.Empty, string.Empty)
		{
		}
		#region IComparable Members

		/// <summary>
		/// Orders by date only, so two different ratings on the same date compare as 0. A null
		/// argument throws NullReferenceException.
		/// </summary>
		public int CompareTo(IBR rating)
		{
			return _Date.CompareTo(rating.Date);
		}


		#endregion


		/// <summary>
		/// Create a copy of this rating.
		/// </summary>
		/// <returns>A new Rating object with the same ID, SegmentID, Width, Drainage, Structure, Date, EditedBy, crews and Memo</returns>
		public IBR Clone()
		{
			// The clone keeps the same ID, so saving it writes to the same record. _DataChanged is
			// not copied, so the clone saves only if it is new or later changed.
			return new IBR(ID, SegmentID, Date, WidthRating, DrainageRating, StructureRating, EditedBy, RegionCrew, JALLETECCrew, Memo);
		}

		/// <summary>
		/// Deletes the Rating from the database and marks it as deleted.
		/// </summary>
		public void Delete()
		{
			// After deletion the ID becomes -1, so IsNew is false and Save does nothing unless a
			// property is changed afterwards.
			DAL.OMDAL.IBR.Delete(_ID);
			_ID = DELETED_RATING;
		}

		/// <summary>
		/// Saves the Rating if it is new or dirty.
		/// </summary>
		public void Save()
		{
			// Unchanged ratings that already have an ID skip the data layer. A new rating (ID 0)
			// is always saved, even with default values.
			if (!_DataChanged && !IsNew)
				return;

			// The returned ID replaces 0 on first save, so IsNew turns false and later saves
			// update instead of insert.
			_ID = DAL.OMDAL.IBR.Save(this);

			// Cleared only after Save returns. If the data layer throws, the flag stays set and a
			// retry saves again.
			_DataChanged = false;
		}

		/// <summary>
		/// Calculates the IBR rating for the specified ratings.
		/// </summary>
		/// <param name="width">The width rating, can range between 0 and 3.</param>
		/// <param name="drainage">The drainage rating, can range between 0 and 3.</param>
		/// <param name="structure">The structure rating, can range between 0 and 3.</param>
		/// <returns>The IBR rating for this rating</returns>
		public static int CalculateOverallRating(IBRRatings width, IBRRatings drainage, IBRRatings structure)
		{
			// Each rating indexes its own weight table and the three weights are summed. For
			// example, width 2, drainage 1, structure 3 gives 3.41 + 0.21 + 2.48 = 6.10, which
			// rounds to 6. The range is 0 to 9 (4.67 + 1.86 + 2.48 = 9.01). Any rating above 3
			// throws IndexOutOfRangeException. Decimal Math.Round rounds a .5 midpoint to the
			// nearest even number.
			return (int)Math.Round(_WidthWeights[(byte)width] + _DrainageWeights[(byte)drainage] + _StructureWeights[(byte)structure]);
		}

		/// <summary>
		/// Each table needs exactly four entries, one per rating value 0 to 3. Index 0 must stay 0
		/// so an all-zero rating scores 0.
		/// </summary>
		private static readonly decimal[] _WidthWeights = {0, .52M, 3.41M, 4.67M};
		private static readonly decimal[] _DrainageWeights = {0, .21M, 1.46M, 1.86M};
		private static readonly decimal[] _StructureWeights = {0, .28M, 1.46M, 2.48M};

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Keeps subscribers out of serialization of the rating.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
			// Setters call this only after their inequality check, so assigning an equal value
			// neither notifies nor marks the rating changed. The flag is set even when nobody is
			// subscribed.
			_DataChanged = true;
		}

		#endregion

		#region IEquatable<Rating> Members

		public override bool Equals(object obj)
		{
			return Equals(obj as IBR);
		}

		public bool Equals(IBR other)
		{
			// Only the date and the three ratings take part. ID, SegmentID, EditedBy, crews and
			// memo are ignored, and IBRNumber is derived from the three ratings. The GetType test
			// keeps a subclass instance from equalling a base instance.
			return (other != null) &&
				(GetType() == other.GetType()) &&
				(Date == other.Date) &&
				(WidthRating == other.WidthRating) &&
				(DrainageRating == other.DrainageRating) &&
				(StructureRating == other.StructureRating) &&
				(IBRNumber == other.IBRNumber);
		}

		public static bool operator ==(IBR lhs, IBR rhs)
		{
			// The casts to object avoid recursing into this operator when testing for null.
			return (object)lhs == null ? (object)rhs == null : lhs.Equals(rhs);
		}

		public static bool operator !=(IBR lhs, IBR rhs)
		{
			return !(lhs == rhs);
		}

		#endregion

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// The date uses the current culture's short date format.
			return string.Format("{0}: Width: {1}, Drainage: {2}, Structure: {3}, Overall: {4}",
				_Date.ToShortDateString(), (byte)_WidthRating,
				(byte)_DrainageRating, (byte)_StructureRating, IBRNumber);
		}

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Forwards to the public event, so subscribing through the interface or the class shares
		/// one subscriber list.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { this.PropertyChanged += value; }
			remove { this.PropertyChanged -= value; }
		}

		#endregion
	}
}
