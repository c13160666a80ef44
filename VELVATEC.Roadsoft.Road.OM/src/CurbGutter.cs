/*
 * Models the curb and gutter on one side of a road segment as six editable values: a type, reveal
 * and configuration taken from lookup lists, a year built, a good/fair/poor rating and the year of
 * that rating. The constructor turns raw database IDs and codes into lookup values and clamps both
 * years. It writes the fields directly, so no change events fire while it builds. After that, each
 * setter raises PropertyChanged only when the value really changes, and a change of rating also
 * stamps the rating year with the current year. Attributes on the properties give each column's
 * order and kind, and hidden helper properties supply the choices for the lookup and enum columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Shared;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class CurbGutter : INotifyPropertyChanged, IEquatable<CurbGutter>
    {
        private CurbGutterConfigurationLookupValue _Configuration;
        private GoodFairPoorRating _Rating;
        private Int16 _RatingYear;
        private CurbGutterRevealLookupValue _Reveal;
        private CurbGutterTypeLookupValue _Type;
        private Int16 _YearBuilt;

        /// <summary>
        /// Both arguments must be non-null. Each value goes through the target's public setters, so
        /// the target raises PropertyChanged once for every value that differs and stays silent for
        /// equal ones.
        /// </summary>
        public static void CopyValues(CurbGutter from, CurbGutter to) {
            if (from == null) {
                throw new ArgumentNullException("from", "Parameter 'from' can not be null.");
            }
            if (to == null) {
                throw new ArgumentNullException("to", "Parameter 'to' can not be null.");
            }

            to.Type = from.Type;
            to.Reveal = from.Reveal;
            to.Configuration = from.Configuration;
            to.YearBuilt = from.YearBuilt;
            // Rating must be assigned before RatingYear: the Rating setter stamps the current
            // year, and the next line overwrites it with the source's year. Swapping the two lines
            // would leave the current year on the target whenever the ratings differ.
            to.Rating = from.Rating;
            to.RatingYear = from.RatingYear;
        }

        /// <summary>
        /// Display Order runs 1 to 6 across Type, Reveal, Configuration, Year Built, Rating and
        /// Rating Year, fixing their column order; LookupProperty names the sibling property that
        /// supplies the column's choices.
        /// </summary>
        [DisplayName("Configuration")]
        [Description("")]
        [Display(Order = 3)]
        [View(ViewType.LookupColumn)]
        [LookupProperty("CurbGutterConfigurationLookup")]
        public CurbGutterConfigurationLookupValue Configuration {
            get { return _Configuration; }
            set {
                if (_Configuration != value) { _Configuration = value; OnPropertyChanged("Configuration"); }
            }
        }

        /// <summary>
        /// Hidden with Browsable(false). It returns the shared configuration lookup list, the same
        /// list the constructor uses to map a stored ID to its value.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LookupValue> CurbGutterConfigurationLookup
        {
            get { return Lookups.CurbGutterConfigurationLookup; }
        }

        [DisplayName("Rating")]
        [Description("")]
        [Display(Order = 5)]
        [View(ViewType.EnumColumn)]
        [LookupProperty("GoodFairPoorRatings")]
        public GoodFairPoorRating Rating {
            get { return _Rating; }
            // Setting the same rating again does nothing, so the rating year is left alone.
            set {
                if (_Rating != value) {
                    _Rating = value;
                    OnPropertyChanged("Rating");
                    // A real rating change goes on to set RatingYear through its setter, so
                    // listeners get a Rating event followed by a RatingYear event.
                    RatingYear = (short)DateTime.Now.Year;
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<GoodFairPoorRating> GoodFairPoorRatings
        {
            get {
                // Enumerates lazily, yielding every GoodFairPoorRating member on each read, in the
                // order Enum.GetValues returns them, which is sorted by their numeric values.
                foreach (GoodFairPoorRating value in Enum.GetValues(typeof(GoodFairPoorRating)))
                {
                    yield return value;
                }
            }
        }


        [DisplayName("Rating Year")]
        [Display(Order = 6)]
        [View(ViewType.TextBoxColumn)]
        [Range(0, 2099)]
        public Int16 RatingYear
        {
            get { return _RatingYear; }
            set {
                if (_RatingYear != value) {
                    _RatingYear = value;
                    OnPropertyChanged("RatingYear");
                }
            }
        }

        [Browsable(false)]
        public string RatingYearString
        {
            get { return RatingYear.ToString(); }
            set
            {
                short result = 0;
                // Text that is not a valid short, such as "abc" or "40000" (above 32767), is
                // silently ignored and RatingYear keeps its old value. Valid text goes through the
                // setter and raises its event.
                if (!short.TryParse(value, out result))
                    return;
                else RatingYear = result;
            }
        }


        [DisplayName("Curb Reveal")]
        [Description("")]
        [Display(Order = 2)]
        [View(ViewType.LookupColumn)]
        [LookupProperty("CurbGutterRevealLookup")]
        public CurbGutterRevealLookupValue Reveal {
            get { return _Reveal; }
            set {
                if (_Reveal != value) { _Reveal = value; OnPropertyChanged("Reveal"); }
            }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> CurbGutterRevealLookup
        {
            get { return Lookups.CurbGutterRevealLookup; }
        }

        [DisplayName("Type")]
        [Description("")]
        [Display(Order = 1)]
        [View(ViewType.LookupColumn)]
        [LookupProperty("CurbGutterTypeLookup")]
        public CurbGutterTypeLookupValue Type {
            get { return _Type; }
            set {
                if (_Type != value) { _Type = value; OnPropertyChanged("Type"); }
            }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> CurbGutterTypeLookup
        {
            get { return Lookups.CurbGutterTypeLookup; }
        }

        [DisplayName("Year Built")]
        [Display(Order = 4)]
        [View(ViewType.TextBoxColumn)]
        [Range(0, 2099)]
        public Int16 YearBuilt
        {
            get { return _YearBuilt; }
            set {
                if (_YearBuilt != value) {
                    _YearBuilt = value;
                    OnPropertyChanged("YearBuilt");
                }
            }
        }

        [Browsable(false)]
        public string YearBuiltString
        {
            get { return YearBuilt.ToString(); }
            set
            {
                short result = 0;
                // Same parse rule as RatingYearString: input that does not parse leaves YearBuilt
                // unchanged.
                if (!short.TryParse(value, out result))
                    return;
                else YearBuilt = result;
            }
        }


        /// <summary>
        /// The type, config and reveal arguments are lookup IDs, each resolved with GetByID on the
        /// matching lookup list. The rating byte is cast straight to the enum.
        /// </summary>
        public CurbGutter(byte type, byte rating, Int16 ratingYear, Int16 config, Int16 yearBuilt, Int16 reveal)
        {
            _Configuration = Lookups.CurbGutterConfigurationLookup.GetByID(config);
            _Rating = (GoodFairPoorRating) rating;
            _RatingYear = ratingYear;
            // Clamps to the range from 1900 to the current year, so a stored 0 becomes 1900 and a
            // future year becomes this year. The RatingYear setter has no such clamp.
            if (_RatingYear < 1900) _RatingYear = 1900;
            else if (_RatingYear > DateTime.Now.Year) _RatingYear = (short)DateTime.Now.Year;
            _Reveal = Lookups.CurbGutterRevealLookup.GetByID(reveal);
            _Type = Lookups.CurbGutterTypeLookup.GetByID(type);
            _YearBuilt = yearBuilt;
            // YearBuilt gets the same clamp, from 1900 to the current year, as the rating year.
            if (_YearBuilt < 1900) _YearBuilt = 1900;
            else if (_YearBuilt > DateTime.Now.Year) _YearBuilt = (short)DateTime.Now.Year;
        }


        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first stops a subscriber that unsubscribes between
            // the null test and the call from causing a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CurbGutter);
        }

        public bool Equals(CurbGutter other)
        {
            if (other == null) return false;
            // Equal means the same runtime type plus the same lookup IDs, rating and years. Lookup
            // values are compared by ID rather than by reference, so separately loaded lookup
            // objects with equal IDs still match.
            return GetType() == other.GetType() &&
                Configuration.ID == other.Configuration.ID &&
                Rating == other.Rating &&
                RatingYear == other.RatingYear &&
                Reveal.ID == other.Reveal.ID &&
                Type.ID == other.Type.ID &&
                YearBuilt == other.YearBuilt;
        }

        public static bool operator ==(CurbGutter lhs, CurbGutter rhs)
        {
            // The casts to object keep this operator from calling itself. Two nulls are equal, a
            // null and a non-null are not, and otherwise Equals decides.
            if ((object)lhs == null)
                return (object)rhs == null;

            return lhs.Equals(rhs);
        }
        public static bool operator !=(CurbGutter lhs, CurbGutter rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        public override string ToString() {
			// Only the type's description appears here; CurbGutters.ToString builds its two-line
			// text from this.
			return string.Format("Type: {0}", _Type.Description );
		}
    }
}
