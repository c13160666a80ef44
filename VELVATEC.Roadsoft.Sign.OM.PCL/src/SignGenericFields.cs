/*
 * Holds the four lookup-backed generic values of one sign on a support and moves them between the
 * database and a bindable object. GetGenericFields reads a row of short IDs through
 * DAL.OMDAL.SignGenericFields, and the constructor turns each ID into a lookup value. Setters
 * raise PropertyChanged and mark the data as changed, and Save writes through the same DAL only
 * when a change was marked. BeginEdit, CancelEdit and EndEdit keep a snapshot of the four values
 * so that an edit can be rolled back or committed.
 */
using DALRINOR.Common.DB.PCL;
using System;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SignGenericFields : INotifyPropertyChanged, IEquatable<SignGenericFields>
    {
        #region Private Variables
        private int _SignID;
        private int _SupportID;

        /// <summary>
        /// The four values sit in a struct so that one assignment copies all of them at once;
        /// BeginEdit and CancelEdit rely on this to snapshot and restore the set.
        /// </summary>
        private struct SignGenericData
        {
            internal SignGeneric1LookupValue Generic1;
            internal SignGeneric2LookupValue Generic2;
            internal SignGeneric3LookupValue Generic3;
            internal SignGeneric4LookupValue Generic4;
        }
        private SignGenericData _GenericData;
        private SignGenericData _UndoData;
        /// <summary>
        /// _inedit stops a second BeginEdit from overwriting the snapshot. _DataChanged is set by
        /// OnPropertyChanged and decides whether Save calls the DAL.
        /// </summary>
        private bool _inedit;
        private bool _DataChanged;
        #endregion

        #region Static Functions
        public static SignGenericFields GetGenericFields(int SignID, int SupportID)
        {
            SignGenericFields sg = null;

            int Generic1 = 0;
            int Generic2 = 0;
            int Generic3 = 0;
            int Generic4 = 0;

            using(DataTable dt = DAL.OMDAL.SignGenericFields.GetGenericFields(SignID, SupportID))
            {
                // If several rows come back, the last one wins. If none do, all four IDs stay 0
                // and the constructor looks up ID 0 in each lookup.
                foreach (DataRow dr in dt.Rows)
                {
                    // The unboxing casts need each column to hold a boxed Int16; a DBNull or a
                    // boxed int throws InvalidCastException. A stored 3 is widened to int 3 for
                    // GetByID.
                    Generic1 = (Int16)dr["Generic1"];
                    Generic2 = (Int16)dr["Generic2"];
                    Generic3 = (Int16)dr["Generic3"];
                    Generic4 = (Int16)dr["Generic4"];
                }

                sg = new SignGenericFields(SignID, SupportID, Generic1, Generic2, Generic3, Generic4);
            }

            return sg;
        }
        #endregion

        public int SignID { get { return this._SignID; } }
        public int SupportID { get { return this._SupportID; } }

        public SignGeneric1LookupValue Generic1 { 
            get {
                return _GenericData.Generic1;
            }
            set {
                // The test uses != as the lookup type defines it. Only when that reports a
                // difference is the field replaced and OnPropertyChanged called, which also sets
                // _DataChanged.
                if (_GenericData.Generic1 != value)
                {
                    _GenericData.Generic1 = value;
                    OnPropertyChanged("Generic1");
                }
            }
        }
        public SignGeneric2LookupValue Generic2 { 
            get {
                return _GenericData.Generic2;
            }
            set {
                if (_GenericData.Generic2 != value)
                {
                    _GenericData.Generic2 = value;
                    OnPropertyChanged("Generic2");
                }
            }
        }
        public SignGeneric3LookupValue Generic3 { 
            get {
                return _GenericData.Generic3;
            }
            set {
                if (_GenericData.Generic3 != value)
                {
                    _GenericData.Generic3 = value;
                    OnPropertyChanged("Generic3");
                }
            }
        }
        public SignGeneric4LookupValue Generic4 { 
            get {
                return _GenericData.Generic4;
            }
            set {
                if (_GenericData.Generic4 != value)
                {
                    _GenericData.Generic4 = value;
                    OnPropertyChanged("Generic4");
                }
            }
        }

        /// <summary>
        /// Each ID is resolved through its static lookup here, so the object holds whatever GetByID
        /// returns for that ID. Construction leaves _DataChanged false.
        /// </summary>
        public SignGenericFields(int SignID, int SupportID, int SignGeneric1, int SignGeneric2, int SignGeneric3, int SignGeneric4)
        {
            _SignID = SignID;
            _SupportID = SupportID;

            _GenericData.Generic1 = Lookups.SignGeneric1Lookup.GetByID(SignGeneric1);
            _GenericData.Generic2 = Lookups.SignGeneric2Lookup.GetByID(SignGeneric2);
            _GenericData.Generic3 = Lookups.SignGeneric3Lookup.GetByID(SignGeneric3);
            _GenericData.Generic4 = Lookups.SignGeneric4Lookup.GetByID(SignGeneric4);
        }

        #region Operational Functions

        public void Save()
        {
            if (this._DataChanged)
            {
                // Save the data to the database
                DAL.OMDAL.SignGenericFields.Save(this);
            }
            // The flag is cleared whether or not the DAL was called, so a second Save straight
            // after the first does nothing.
            this._DataChanged = false;
        }

        public void BeginEdit()
        {
            if (!_inedit)
            {
                // Struct assignment copies the four references, so later setters replace fields of
                // _GenericData without touching the snapshot.
                _UndoData = this._GenericData;
                _inedit = true;
            }
        }

        public void CancelEdit()
        {
            if (_inedit)
            {
                // Restoring the struct bypasses the setters. No PropertyChanged is raised and
                // _DataChanged keeps its value, so a Save after CancelEdit still calls the DAL if
                // a setter ran during the edit.
                this._GenericData = _UndoData;
                _inedit = false;
            }
        }

        public void EndEdit()
        {
            if (_inedit)
            {
                // Save runs before the snapshot is dropped. If the DAL throws, _inedit stays true
                // and CancelEdit can still restore the values.
                Save();

                _UndoData = new SignGenericData();
                _inedit = false;
            }
        }

        #endregion

        #region INotifyPropertyChanged

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        // This method is called by the Set accessor of each property.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Notify the INotifyPropertyChanged propires
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            this._DataChanged = true;
        }

        #endregion

        #region IEquatable implementation

        public override bool Equals(object obj)
        {
            return Equals(obj as SignGenericFields);
        }

        public bool Equals(SignGenericFields other)
        {
            // Only the four lookup IDs are compared; SignID and SupportID are ignored, so objects
            // for different signs that both hold IDs 1, 2, 3, 4 are equal. The other != null test
            // goes through the overloaded operators and returns false for null without looping.
            return
                other != null &&
                Generic1.ID == other.Generic1.ID &&
                Generic2.ID == other.Generic2.ID &&
                Generic3.ID == other.Generic3.ID &&
                Generic4.ID == other.Generic4.ID;
        }

        /// <summary>
        /// A null left side is settled here, and a null right side reaches Equals, which returns
        /// false.
        /// </summary>
        public static bool operator ==(SignGenericFields lhs, SignGenericFields rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                // null == null | true
                return Object.ReferenceEquals(rhs, null);
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(SignGenericFields lhs, SignGenericFields rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(
                "SignGeneric1: {0}, SignGeneric2: {1}, SignGeneric3: {2}, SignGeneric4: {3}", 
                Generic1.Description, 
                Generic2.Description, 
                Generic3.Description, 
                Generic4.Description);
        }
        #endregion
    }
}
