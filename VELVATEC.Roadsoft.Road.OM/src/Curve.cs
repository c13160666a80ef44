/*
 * Holds one pavement deterioration curve's parameters and raises PropertyChanged when a property
 * setter changes a value, so bound views can follow edits. The ID constructor asks the data layer
 * for the stored curve and copies its fields across. Save and Delete pass the curve or its ID to
 * the same data layer. Equality, the == and != operators and the hash code all rest on the ID
 * alone, so curves can be matched by ID in lists, sets and dictionaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
	/// <summary>
	/// Couples a rating with its RSL value. As a struct it is copied on assignment, so editing a
	/// list element in place needs it read, changed and stored back.
	/// </summary>
	public struct RatingRSLPair {
		public int RSL;
		public byte Rating;

		/// <summary>
		/// Arguments come in RSL-then-rating order, the reverse of the struct's name, so new
		/// RatingRSLPair(20, 8) gives RSL 20 and Rating 8.
		/// </summary>
		public RatingRSLPair(int rsl, byte rating) {
			RSL = rsl;
			Rating = rating;
		}
	}

    /// <summary>
    /// A pavement deterioration curve. The ID constructor fills it from the data layer, while the
    /// parameterless one leaves every field at its default.
    /// </summary>
    public class Curve : INotifyPropertyChanged
    {
        private short _CriticalDistressPoint;
        private byte _CurveModel;
        private byte _SuggestedModel;
        private string  _Description;
        private Int16 _ID;
        private Int16 _RatingScale;
        private Int16 _NumPoints;
        private CurveDetail _CurveDetail;
        private List<RatingRSLPair> _RSLRatingMap;

        private double _Alpha;
        private double _DSL;
        private double _CriticalDistressPointPrime;

        private List<double[]> _ModelCurves;
        private List<double[]> _ModelCurvePopt;

        public Curve(Int16 curveID) {
            _ID = curveID;
            // Load replaces _ID with the ID of the loaded record.
            Load(curveID);
        }
        public Curve(){ }

        public List<RatingRSLPair> RSLRatingMap {
			get { return _RSLRatingMap; }
			// List setters compare references. Mutating the current list in place, or assigning
			// the same list, raises no notification.
			set { if (_RSLRatingMap != value) { _RSLRatingMap = value; OnPropertyChanged("RSLRatingMap"); } }
		}
        public byte SuggestedModel {
            get { return _SuggestedModel; }
            set {
                if (_SuggestedModel != value) {
                    _SuggestedModel = value;
                    OnPropertyChanged("SuggestedModel");
                }
            }
        }
        public List<double[]> ModelCurves {
            get { return _ModelCurves; }
            set { if (_ModelCurves != value) { _ModelCurves = value; OnPropertyChanged("ModelCurves"); } }
        }
        public List<double[]> ModelCurvePopt {
            get { return _ModelCurvePopt; }
            set { if (_ModelCurvePopt != value) { _ModelCurvePopt = value; OnPropertyChanged("ModelCurvePopt"); } }
        }
        public Int16 CriticalDistressPoint {
            get { return _CriticalDistressPoint; }
            set { if (_CriticalDistressPoint != value) { _CriticalDistressPoint = value; OnPropertyChanged("CriticalDistressPoint"); } }
        }
		
        /// <summary>
        /// Doubles are compared with !=, and NaN never equals itself, so assigning NaN raises Alpha
        /// on every set; the same holds for DSL and CriticalDistressPointPrime.
        /// </summary>
        public double Alpha {
            get { return _Alpha; }
            set { if (_Alpha != value) { _Alpha = value; OnPropertyChanged("Alpha"); } }
        }
        public double DSL {
            get { return _DSL; }
            set { if (_DSL != value) { _DSL = value; OnPropertyChanged("DSL"); } }
        }
        public double CriticalDistressPointPrime {
            get { return _CriticalDistressPointPrime; }
            set { if (_CriticalDistressPointPrime != value) { _CriticalDistressPointPrime = value; OnPropertyChanged("CriticalDistressPointPrime"); } }
        }

        public byte CurveModel {
            get { return _CurveModel; }
            set { if (_CurveModel != value) { _CurveModel = value; OnPropertyChanged("CurveModel"); } }
        }
        /// <summary>
        /// Browsable(false) keeps the nested detail object out of property grids.
        /// </summary>
        [Browsable(false)]
        public CurveDetail  CurveDetail {
            get { return _CurveDetail; }
            set { if (_CurveDetail != value) { _CurveDetail = value; OnPropertyChanged("CurveDetail"); } }
        }
        public string Description {
            get { return _Description; }
            set { if (_Description != value) { _Description = value; OnPropertyChanged("Description"); } }
        }
        public Int16 ID {
            get { return _ID; }
            set { if (_ID != value) { _ID = value; OnPropertyChanged("ID"); } }
        }
        public Int16 RatingScale {
            get { return _RatingScale; }
            set { if (_RatingScale != value) { _RatingScale = value; OnPropertyChanged("RatingScale"); } }
        }

		/// <summary>
		/// Static, so the list can be read without loading any curve.
		/// </summary>
		public static System.Data.DataTable GetCurveList() {
			return DAL.OMDAL.Curve.GetCurveList();
		}

        /// <summary>
        /// SuggestedModel, ModelCurves and ModelCurvePopt are not copied here, so after the ID
        /// constructor they keep their defaults.
        /// </summary>
        private void Load(Int16 curveID) {
			Curve curve = DAL.OMDAL.Curve.Load(curveID);
            // Fields are assigned directly, so loading raises no PropertyChanged.
            _ID = curve.ID;
            _Description = curve.Description;
            _CriticalDistressPoint = curve.CriticalDistressPoint;
            _CurveModel = curve.CurveModel;
            _RatingScale = curve.RatingScale;
            // The detail object and the rating map are reference types, so this curve shares them
            // with the one the data layer returned instead of holding copies.
            _CurveDetail = curve.CurveDetail;
            _RSLRatingMap = curve.RSLRatingMap;
            _Alpha = curve.Alpha;
            _DSL = curve.DSL;
            _CriticalDistressPointPrime = curve._CriticalDistressPointPrime;
        }

        /// <summary>
        /// Deletes by the current _ID. The object stays usable in memory afterwards, and its ID is
        /// unchanged.
        /// </summary>
        public void Delete() {
            DAL.OMDAL.Curve.Delete(this._ID);
        }

        public void Save() {
            // Passes the whole object, so every property set at the time of the call is available
            // to the data layer.
            DAL.OMDAL.Curve.Save(this);
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for any object that is not a Curve, and the typed Equals
            // then returns false.
            return Equals(obj as Curve);
        }

        public bool Equals(Curve other)
        {
            if (other == null) return false;
            // Identity is the ID alone. Two curves with the same ID are equal even if every other
            // field differs.
            return GetType() == other.GetType() && this._ID == other._ID;
        }

        /// <summary>
        /// Both operands are cast to object so the null checks do not call this operator again,
        /// which would recurse without end.
        /// </summary>
        public static bool operator ==(Curve lhs, Curve rhs)
        {
            if ((object)lhs == null)
                return (object)rhs == null;

            return lhs.Equals(rhs);
        }
        public static bool operator !=(Curve lhs, Curve rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// The hash comes from the ID, matching Equals. Changing ID while the curve is a dictionary
        /// key or set member leaves it stored under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return _ID.GetHashCode();
        }

        public override string ToString()
        {
            // A null Description is shown as an empty string, so list controls never display null.
            return this._Description ?? string.Empty;

        }

        /// <summary>
        /// The event's backing field is kept out of serialization, so subscribers are not
        /// serialized with the curve.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local first means a handler removed between the null check and the call
            // cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null) 
                handler(this, new PropertyChangedEventArgs(propertyName)); 
        }
    }
}
