/*
 * Holds one dated set of base, drain and ride ratings for a road segment and tracks whether it has
 * unsaved edits. GetOtherRatings builds instances from the rows of a DataTable that match one
 * segment, while the public constructor makes a new, unsaved rating. Property setters raise
 * PropertyChanged and set a dirty flag. Save uses that flag and the ID to decide whether to write
 * through the data layer, which returns the stored ID. Delete removes the record and marks the
 * instance with DELETED_RATING.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using System.Data;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// Summary description for OtherRating.
    /// </summary>
    public class OtherRating : INotifyPropertyChanged, IEquatable<OtherRating>, IComparable<OtherRating>
    {

        /// <summary>
        /// ID given to an instance after Delete; because it is not zero, IsNew is false afterwards.
        /// </summary>
        public static readonly int DELETED_RATING = -1;
        #region Static Table Loaders
        /// <summary>
        /// Scans every row and keeps those whose SegmentID matches, so the table may hold ratings
        /// for many segments. Each column is unboxed to the exact type used here (int, DateTime,
        /// byte), and a column stored as another type throws InvalidCastException. Ratings are
        /// added in table order; nothing is sorted.
        /// </summary>
        public static BindingList<OtherRating> GetOtherRatings(DataTable orTable, int segmentID)
        {
            BindingList<OtherRating> ratings = new BindingList<OtherRating>();

            foreach (DataRow row in orTable.AsEnumerable().Where(row => (int)row["SegmentID"] == segmentID))
            {
                // The byte overload of the constructor casts each byte to BaseDrainRideRatings,
                // and instances built here start with the dirty flag clear.
                ratings.Add(new OtherRating((int)row["ID"], segmentID, (DateTime)row["RatingDate"],
                    (byte)row["BaseRating"], (byte)row["DrainRating"], (byte)row["RideRating"]));
            }

            return ratings;
        }
        #endregion

        #region Public Properties
        public BaseDrainRideRatings BaseRating
        {
            [DebuggerStepThrough]
            get
            {
                return this._BaseRating;
            }
            set
            {
                // Assigning the current value does nothing, so it neither raises PropertyChanged
                // nor marks the rating as changed; the other rating setters follow the same rule.
                if (this._BaseRating != value)
                {
                    this._BaseRating = value;

                    this.OnPropertyChanged("BaseRating");

                }
            }
        }

        public DateTime Date
        {
            [DebuggerStepThrough]
            get
            {
                return this._Date;
            }
            set
            {
                if (this._Date != value)
                {
                    this._Date = value;

                    this.OnPropertyChanged("Date");

                }
            }
        }

        public BaseDrainRideRatings DrainRating
        {
            [DebuggerStepThrough]
            get
            {
                return this._DrainRating;
            }
            set
            {
                if (this._DrainRating != value)
                {
                    this._DrainRating = value;

                    this.OnPropertyChanged("DrainRating");

                }
            }
        }

        public int ID
        {
            [DebuggerStepThrough]
            get
            {
                return this._ID;
            }
        }

        public bool IsNew
        {
            [DebuggerStepThrough]
            get
            {
                // Zero is the ID the public constructor gives; Save replaces it with the data
                // layer's ID.
                return this._ID == 0;
            }
        }


        public BaseDrainRideRatings RideRating
        {
            [DebuggerStepThrough]
            get
            {
                return this._RideRating;
            }
            set
            {
                if (this._RideRating != value)
                {
                    this._RideRating = value;

                    this.OnPropertyChanged("RideRating");

                }
            }
        }

        public int SegmentID
        {
            [DebuggerStepThrough]
            get
            {
                return this._SegmentID;
            }
        }
        #endregion

        #region Private Variables

        private BaseDrainRideRatings _BaseRating;
        private DateTime _Date;
        private BaseDrainRideRatings _DrainRating;
        private int _ID;
        private BaseDrainRideRatings _RideRating;
        private int _SegmentID;

        #endregion
        #region Constructors

    /// <summary>
        /// Constructor
        /// </summary>
        private OtherRating(int id, int segmentID, DateTime date, byte baseRating,
                          byte drainRating, byte rideRating)
            : this(id, segmentID, date, (BaseDrainRideRatings)baseRating, (BaseDrainRideRatings)drainRating, (BaseDrainRideRatings)rideRating)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        private OtherRating(int id, int segmentID, DateTime date,
                           BaseDrainRideRatings baseRating,
                            BaseDrainRideRatings drainRating,
                            BaseDrainRideRatings rideRating)
        {
            // Fields are set directly rather than through the properties, so construction never
            // raises PropertyChanged or sets _DataChanged.
            this._ID = id;
            this._SegmentID = segmentID;

            this._BaseRating = baseRating;
            this._Date = date;
            this._DrainRating = drainRating;
            this._RideRating = rideRating;
        }

        /// <summary>
        /// A new rating starts with ID 0, today's date and None for all three ratings.
        /// </summary>
        public OtherRating(int segmentID)
            : this(0, segmentID, DateTime.Today,
            BaseDrainRideRatings.None, BaseDrainRideRatings.None, BaseDrainRideRatings.None)
        { }
        #endregion

        #region Public Methods

        /// <summary>
        /// Orders by date only, so sorting gives chronological order; two ratings on the same date
        /// compare as 0 whatever their values. A null argument throws NullReferenceException.
        /// </summary>
        public int CompareTo(OtherRating rating)
        {
            return this._Date.CompareTo(rating.Date);
        }

        /// <summary>
        /// The copy keeps the same ID and SegmentID and starts with a clear dirty flag even if this
        /// instance has unsaved edits, so Save on an unedited copy of a stored rating does nothing.
        /// </summary>
        public OtherRating Clone()
        {
            return new OtherRating(this.ID,
                                   this.SegmentID,
                                   this.Date,
                                   this.BaseRating,
                                  this.DrainRating,
                                  this.RideRating);
        }

        public void Delete()
        {
            // The record is removed first; the ID is overwritten only after the call returns, so a
            // throwing delete leaves the ID as it was.
            DAL.OMDAL.OtherRating.Delete(this._ID);
            this._ID = DELETED_RATING;
        }

        public void Save()
        {
            // Skips only when nothing changed and the rating already has an ID; a new rating (ID
            // 0) is always written, even if no value was edited.
            if (!this._DataChanged && !IsNew) { return; }

            // The returned ID turns a new rating into an existing one for later IsNew checks.
            this._ID = DAL.OMDAL.OtherRating.Save(this);

            // Reached only after a successful write, so a throwing save leaves the edits marked as
            // pending.
            this._DataChanged = false;
        }
        #endregion

        #region INotifyPropertyChanged Implementation

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (!(handler == null))
            {
                handler(this, new PropertyChangedEventArgs(propertyName));

            }


            // Set after subscribers run; this is what makes every property change count as an
            // unsaved edit for Save.
            this._DataChanged = true;
        }
        #endregion


        #region IEquatable Implementation
        private bool _DataChanged = false;

        public override bool Equals(object obj)
        {
            return Equals(obj as OtherRating);
        }

        /// <summary>
        /// Returns true if date, base, drain and ride are all equal
        /// </summary>
        public bool Equals(OtherRating other)
        {
            //If other is null or is of a different type return false
            if ((other == null) || (this.GetType() != other.GetType()))
            {
                return false;
            }
            //We know this and other are both of this type and other is not null
            else
            {
                // ID and SegmentID are not compared, so ratings for different segments are equal
                // when their date and three values match.
                if ((Date == other.Date) && (BaseRating == other.BaseRating) &&
                (DrainRating == other.DrainRating) && (RideRating == other.RideRating))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// == override
        /// </summary>
        public static bool operator ==(OtherRating lhs, OtherRating rhs)
        {
            // Casting to object makes these reference checks and avoids calling this operator
            // again; two nulls are equal, and a null on only one side is unequal.
            if (((object)lhs) == null)
            {
                return (((object)rhs) == null);
            }
            else
            {
                return lhs.Equals(rhs);
            }
        }

        /// <summary>
        /// != override
        /// </summary>
        public static bool operator !=(OtherRating lhs, OtherRating rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        public override string ToString()
        {
            // The enums are cast to short so their numbers print, e.g. ratings 5, 3 and 4 give
            // "<short date>: Base: 5, Drain: 3, Ride: 4"; the date text follows the current
            // culture.
            return string.Format("{0}: Base: {1}, Drain: {2}, Ride: {3}", this._Date.ToShortDateString(),
              (short)this._BaseRating, (short)this._DrainRating, (short)this._RideRating);
        }

    }

}
