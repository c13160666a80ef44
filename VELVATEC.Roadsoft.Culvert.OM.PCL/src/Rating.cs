using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// A condition rating of a culvert (CULV_Ratings, keyed by ID and CulvertID). New ratings are inserted by the
    /// rating screen; this class edits and deletes stored ones. EndEdit saves, CancelEdit restores the values
    /// held at BeginEdit.
    /// </summary>
    public class Rating : CulvertModelBase, IRating, IEditableObject
    {
        /// <summary>
        /// The editable values sit in one struct so BeginEdit can copy them all in a single
        /// assignment and CancelEdit can put them all back in one.
        /// </summary>
        private struct RatingData
        {
            internal DateTime Date;
            internal CulvertChannelWaterwayRatings CulvertRating;
            internal CulvertChannelWaterwayRatings ChannelRating;
            internal CulvertChannelWaterwayRatings WaterwayRating;
            internal string Memo;
            internal string Inspector;
        }

        private RatingData _Data;
        /// <summary>
        /// Null when no edit is in progress, so CancelEdit without a BeginEdit changes nothing.
        /// </summary>
        private RatingData? _Backup;

        public Rating(int id, int culvertID, DateTime date, CulvertChannelWaterwayRatings culvertRating, CulvertChannelWaterwayRatings channelRating,
            CulvertChannelWaterwayRatings waterwayRating, string memo, bool isNew, string inspector)
        {
            ID = id;
            CulvertID = culvertID;
            IsNew = isNew;
            _Data.Date = date;
            _Data.CulvertRating = culvertRating;
            _Data.ChannelRating = channelRating;
            _Data.WaterwayRating = waterwayRating;
            _Data.Memo = memo;
            _Data.Inspector = inspector;
        }

        [Browsable(false)]
        public int ID { get; }

        [Browsable(false)]
        public int CulvertID { get; }

        /// <summary>
        /// True until the rating has been exported; only new ratings may be edited or deleted in the field.
        /// </summary>
        [Browsable(false)]
        public bool IsNew { get; }

        public DateTime Date
        {
            get { return _Data.Date; }
            set { SetValue(ref _Data.Date, value); }
        }

        [DisplayName("Culvert Rating")]
        public CulvertChannelWaterwayRatings CulvertRating
        {
            get { return _Data.CulvertRating; }
            set { SetValue(ref _Data.CulvertRating, value); }
        }

        [DisplayName("Channel Rating")]
        public CulvertChannelWaterwayRatings ChannelRating
        {
            get { return _Data.ChannelRating; }
            set { SetValue(ref _Data.ChannelRating, value); }
        }

        [DisplayName("Waterway Rating")]
        public CulvertChannelWaterwayRatings WaterwayRating
        {
            get { return _Data.WaterwayRating; }
            set { SetValue(ref _Data.WaterwayRating, value); }
        }

        public string Memo
        {
            get { return _Data.Memo; }
            set { SetValue(ref _Data.Memo, value); }
        }

        public string Inspector
        {
            get { return _Data.Inspector; }
            set { SetValue(ref _Data.Inspector, value); }
        }

        public static ObservableCollection<Rating> GetRatings(int culvertID)
        {
            return DAL.OMDAL.Rating.LoadActivities(culvertID);
        }

        /// <summary>
        /// The stored rating, or null when the culvert has no rating with that ID.
        /// </summary>
        public static Rating GetRating(int culvertID, int ratingID)
        {
            using (DataTable table = DAL.OMDAL.Rating.GetRating(culvertID, ratingID))
            {
                // A culvert with no rating of that ID gives null, not an empty Rating.
                if (table.Rows.Count == 0)
                    return null;
                DataRow row = table.Rows[0];
                return new Rating(ratingID, culvertID, row["RateDate"].ToValueOrDefault<DateTime>(),
                    row["Rating"].ToValueOrDefault<CulvertChannelWaterwayRatings>(),
                    row["ChnnlRatng"].ToValueOrDefault<CulvertChannelWaterwayRatings>(),
                    row["WatrwayRtg"].ToValueOrDefault<CulvertChannelWaterwayRatings>(),
                    row["Memo"].ToSafeString(), row["IsNew"].ToValueOrDefault<bool>(), row["Inspector"].ToSafeString());
            }
        }

        public void Save()
        {
            DAL.OMDAL.Rating.Save(this);
            // Cleared only after the data layer returns; if Save throws, DataChanged stays set.
            DataChanged = false;
        }

        public void Delete()
        {
            DAL.OMDAL.Rating.Delete(this);
        }

        public void BeginEdit()
        {
            // The struct assignment copies the values, so later setter calls on _Data leave the
            // backup untouched. A second BeginEdit overwrites the backup with the current values.
            _Backup = _Data;
        }

        public void CancelEdit()
        {
            if (_Backup.HasValue)
            {
                _Data = _Backup.Value;
                _Backup = null;
                // The fields were restored directly, past the setters, so an empty name tells
                // bindings that every property may have changed.
                OnPropertyChanged(string.Empty);
                DataChanged = false;
            }
        }

        public void EndEdit()
        {
            // The backup is dropped before saving, so a later CancelEdit cannot roll back saved
            // values. If Save throws, the backup is already gone.
            _Backup = null;
            Save();
        }
    }
}
