using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// This class provides the edit action for an IBR structure only rating.
    /// </summary>
    public class IBRPreset : INotifyPropertyChanged, IEquatable<IBRPreset>, IComparable<IBRPreset>
    {
        /// <summary>
		/// Loads data from a DataTable that has rating information.
		/// </summary>
		/// <param name="orTable">A DataTable that must have the following columns of data with
		///		the corresponding types: ID (int), RatingDate (DateTime), StructureRating (byte),
        ///   EditedBy (string)
		///	</param>
		/// <param name="segmentID">The ID of a segment as it is stored in the database.</param>
		/// <returns>A list of Ratings for all rows, each assigned the specified SegmentID.</returns>
		/// <exception cref="ArgumentException">
		///		<paramref name="orTable" /> was missing expectec colunms.
		///	</exception>
        public static List<IBRPreset> GetIBRPresets(DataTable orTable, int segmentID)
        {
            List<IBRPreset> ratings = new List<IBRPreset>();
            // Every row is taken with no SegmentID filter, and each rating is stamped with the
            // given segmentID. An empty table gives an empty list.
            foreach (DataRow row in orTable.Rows)
            {
                // Unlike IBR.GetIBRs, EditedBy is cast directly, so a DBNull EditedBy throws
                // InvalidCastException. A StructureRating not stored as byte throws the same way.
                ratings.Add(new IBRPreset((int)row["ID"], segmentID, (DateTime)row["RatingDate"],
                    (byte)row["StructureRating"], (string)row["EditedBy"]));
            }
            return ratings;
        }

        #region Properties
        /// <value>The ID of the rating as it is stored in the database.</value>
        public int ID { get { return _ID; } }

        /// <value>The ID of the segment as it is stored in the database.</value>
        public int SegmentID { get { return _SegmentID; } }

        /// <value>The date of the rating.</value>
        public DateTime Date { get { return _Date; } set { if (_Date != value) { _Date = value; OnPropertyChanged("Date"); } } }

        /// <value>The structure rating for this segment.</value>
        public IBRRatings StructureRating { get { return _StructureRating; } set { if (_StructureRating != value) { _StructureRating = value; OnPropertyChanged("StructureRating"); } } }

        private int _ID;
        private int _SegmentID;
        private DateTime _Date;
        private IBRRatings _StructureRating;
        private string _EditedBy;
        private bool _DataChanged;

        /// <summary>
        /// Indicates that the rating was deleted.
        /// </summary>
        public static readonly int DELETED_RATING = -1;

        public string EditedBy { get { return _EditedBy; } set { if (_EditedBy != value) { _EditedBy = value; OnPropertyChanged("EditedBy"); } } }

        /// <value>True if the Rating is new, false otherwise.</value>
        public bool IsNew { get { return _ID == 0; } }
        #endregion

        /// <param name="id">The ID of the rating as it is stored in the database.</param>
        /// <param name="segmentID">The ID of the data segment this rating is associated with.</param>
        /// <param name="date">The date this rating was recorded.</param>
        /// <param name="editedBy">Who created this rating.</param>
        private IBRPreset(int id, int segmentID, DateTime date, byte structureRating, string EditedBy)
            : this(id, segmentID, date, (IBRRatings)structureRating, EditedBy)
        {
        }

        /// <param name="id">The ID of the rating as it is stored in the database.</param>
        /// <param name="segmentID">The ID of the data segment this rating is associated with.</param>
        /// <param name="date">The date this rating was recorded.</param>
        /// <param name="structureRating">The structure rating in the range 0-3 inclusive</param>
        /// <param name="editedBy">Who created this rating.</param>
        private IBRPreset(int id, int segmentID, DateTime date, IBRRatings structureRating, string editedBy)
        {
            // Direct assignment raises no PropertyChanged and leaves _DataChanged false, so a
            // loaded preset saves only after a real change.
            _ID = id;
            _SegmentID = segmentID;
            _Date = date;
            _StructureRating = structureRating;
            _EditedBy = editedBy;
        }

        /// <summary>
        /// Create a new IBROnly with the structure rating set to 0 and the date to the current date.
        /// </summary>
        /// <param name="segmentID">The ID of the data segment this rating will be associated with.</param>
        /// <remarks>
        ///		The new Rating is considered new and will be saved to the database the next time Save() is called.
        /// </remarks>
        public IBRPreset(int segmentID)
            : this(0, segmentID, DateTime.Today, (IBRRatings)0, "")
        {
        }
        #region IComparable Members

        public int CompareTo(IBRPreset rating)
        {
            // Orders by date only, and a null argument throws NullReferenceException.
            return _Date.CompareTo(rating.Date);
        }


        #endregion


        /// <summary>
        /// Create a copy of this rating.
        /// </summary>
        /// <returns>A new IBROnly object with the same ID, SegmentID, Structure, Date and EditedBy</returns>
        public IBRPreset Clone()
        {
            // The clone keeps the ID, so saving it updates the same record, and it starts with
            // _DataChanged false.
            return new IBRPreset(ID, SegmentID, Date, StructureRating, EditedBy);
        }

        /// <summary>
        /// Deletes the Rating from the database and marks it as deleted.
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.IBRPreset.Delete(_ID);
            // With ID -1 the preset is no longer new, so Save skips it unless a property changes
            // later.
            _ID = DELETED_RATING;
        }

        /// <summary>
        /// Saves the Rating if it is new or dirty.
        /// </summary>
        public void Save()
        {
            // A new preset (ID 0) is always saved, and an existing one only after a setter changed
            // a value.
            if (!_DataChanged && !IsNew)
                return;

            _ID = DAL.OMDAL.IBRPreset.Save(this);
            // Runs only after Save returns, so a throwing save leaves the preset marked changed.
            _DataChanged = false;
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
            // Reached only after a setter's inequality check, so equal assignments do not mark the
            // preset changed.
            _DataChanged = true;
        }

        #endregion

        #region IEquatable<Rating> Members

        public override bool Equals(object obj)
        {
            return Equals(obj as IBRPreset);
        }

        public bool Equals(IBRPreset other)
        {
            // Only date and structure rating are compared. ID, SegmentID and EditedBy do not
            // affect equality.
            return (other != null) &&
                (GetType() == other.GetType()) &&
                (Date == other.Date) &&
                (StructureRating == other.StructureRating);
        }

        public static bool operator ==(IBRPreset lhs, IBRPreset rhs)
        {
            // The casts to object keep the null test from calling this operator again.
            return (object)lhs == null ? (object)rhs == null : lhs.Equals(rhs);
        }

        public static bool operator !=(IBRPreset lhs, IBRPreset rhs)
        {
            return !(lhs == rhs);
        }

        #endregion

        public override int GetHashCode()
        {
            return unchecked(_Date.GetHashCode() * 31 + _StructureRating.GetHashCode());
        }

        public override string ToString()
        {
            // The date is formatted with the current culture's short date pattern.
            return string.Format("{0}: Structure: {1}, Set by: {2}",
                _Date.ToShortDateString(), (byte)_StructureRating, _EditedBy);
        }

        #region INotifyPropertyChanged Members

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { this.PropertyChanged += value; }
            remove { this.PropertyChanged -= value; }
        }

        #endregion
    }
}
