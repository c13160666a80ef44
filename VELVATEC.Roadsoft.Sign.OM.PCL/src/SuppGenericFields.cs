/*
 * Holds the four lookup-backed generic values of one sign support and moves them between the
 * database and a bindable object. GetGenericFields reads a row of short IDs through
 * DAL.OMDAL.SuppGenericFields, and the constructor resolves each ID to a lookup value. Setters
 * raise PropertyChanged and mark a change, which Save needs before it calls the DAL. BeginEdit,
 * CancelEdit and EndEdit snapshot the four values so that an edit can be undone or committed.
 */
using DALRINOR.Common.DB.PCL;
using System;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SuppGenericFields : INotifyPropertyChanged, IEquatable<SuppGenericFields>
    {
        #region Private Variables
        private int _SuppID;

        /// <summary>
        /// Keeping the four values in one struct lets a single assignment copy or restore the whole
        /// set, which is what BeginEdit and CancelEdit do.
        /// </summary>
        private struct SuppGenericData
        {
            internal SuppGeneric1LookupValue Generic1;
            internal SuppGeneric2LookupValue Generic2;
            internal SuppGeneric3LookupValue Generic3;
            internal SuppGeneric4LookupValue Generic4;
        }
        private SuppGenericData _GenericData;
        private SuppGenericData _UndoData;
        /// <summary>
        /// _inedit keeps a repeated BeginEdit from replacing the snapshot. _DataChanged is raised
        /// by OnPropertyChanged and read by Save.
        /// </summary>
        private bool _inedit;
        private bool _DataChanged;
        #endregion

        #region Static Functions
        public static SuppGenericFields GetGenericFields(int SuppID)
        {
            SuppGenericFields sg = null;

            int Generic1 = 0;
            int Generic2 = 0;
            int Generic3 = 0;
            int Generic4 = 0;

            using(DataTable dt = DAL.OMDAL.SuppGenericFields.GetGenericFields(SuppID))
            {
                // With several rows the last row's IDs are kept. With no rows all four stay 0, so
                // the constructor asks each lookup for ID 0.
                foreach (DataRow dr in dt.Rows)
                {
                    // Each column must hold a boxed Int16 for these unboxing casts; a DBNull or a
                    // boxed int throws InvalidCastException. A stored 7 becomes int 7 before
                    // lookup.
                    Generic1 = (Int16)dr["Generic1"];
                    Generic2 = (Int16)dr["Generic2"];
                    Generic3 = (Int16)dr["Generic3"];
                    Generic4 = (Int16)dr["Generic4"];
                }

                sg = new SuppGenericFields(SuppID, Generic1, Generic2, Generic3, Generic4);
            }

            return sg;
        }
        #endregion

        public int SupportID { get { return _SuppID; } }

        public SuppGeneric1LookupValue Generic1 { 
            get {
                return _GenericData.Generic1;
            }
            set {
                // The check uses != as the lookup type defines it. Only a reported difference
                // stores the value and calls OnPropertyChanged, which also sets _DataChanged.
                if (_GenericData.Generic1 != value)
                {
                    _GenericData.Generic1 = value;
                    OnPropertyChanged("Generic1");
                }
            }
        }
        public SuppGeneric2LookupValue Generic2 { 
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
        public SuppGeneric3LookupValue Generic3 { 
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
        public SuppGeneric4LookupValue Generic4 { 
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
        /// IDs are resolved through the static lookups at construction, so the fields hold what
        /// GetByID returns. _DataChanged starts false.
        /// </summary>
        public SuppGenericFields(int SuppID, int SuppGeneric1, int SuppGeneric2, int SuppGeneric3, int SuppGeneric4)
        {
            _SuppID = SuppID;

            _GenericData.Generic1 = Lookups.SuppGeneric1Lookup.GetByID(SuppGeneric1);
            _GenericData.Generic2 = Lookups.SuppGeneric2Lookup.GetByID(SuppGeneric2);
            _GenericData.Generic3 = Lookups.SuppGeneric3Lookup.GetByID(SuppGeneric3);
            _GenericData.Generic4 = Lookups.SuppGeneric4Lookup.GetByID(SuppGeneric4);
        }

        #region Operational Functions

        public void Save()
        {
            if (this._DataChanged)
            {
                // Save the data to the database
                DAL.OMDAL.SuppGenericFields.Save(this);
            }
            // Cleared whether or not the DAL ran, so calling Save twice in a row writes at most
            // once.
            this._DataChanged = false;
        }

        public void BeginEdit()
        {
            if (!_inedit)
            {
                // Copying the struct copies its four references, so setters that replace fields of
                // _GenericData leave the snapshot as it was.
                _UndoData = this._GenericData;
                _inedit = true;
            }
        }

        public void CancelEdit()
        {
            if (_inedit)
            {
                // This restore skips the setters. No PropertyChanged fires and _DataChanged is
                // unchanged, so a Save after CancelEdit still writes if a setter ran during the
                // edit.
                this._GenericData = _UndoData;
                _inedit = false;
            }
        }

        public void EndEdit()
        {
            if (_inedit)
            {
                // If the DAL throws here, the next two lines are skipped, so _inedit stays true
                // and the snapshot remains for CancelEdit.
                Save();

                _UndoData = new SuppGenericData();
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
            return Equals(obj as SuppGenericFields);
        }

        public bool Equals(SuppGenericFields other)
        {
            // Equality looks only at the four lookup IDs and ignores SupportID, so two supports
            // both holding IDs 1, 2, 3, 4 compare equal. The other != null test runs through the
            // overloaded operators and yields false for null without recursing.
            return
                other != null &&
                Generic1.ID == other.Generic1.ID &&
                Generic2.ID == other.Generic2.ID &&
                Generic3.ID == other.Generic3.ID &&
                Generic4.ID == other.Generic4.ID;
        }

        /// <summary>
        /// Handles a null left side directly; a null right side is passed to Equals, which returns
        /// false.
        /// </summary>
        public static bool operator ==(SuppGenericFields lhs, SuppGenericFields rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                // null == null | true
                return Object.ReferenceEquals(rhs, null);
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(SuppGenericFields lhs, SuppGenericFields rhs)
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
                "SuppGeneric1: {0}, SuppGeneric2: {1}, SuppGeneric3: {2}, SuppGeneric4: {3}", 
                Generic1.Description, 
                Generic2.Description, 
                Generic3.Description, 
                Generic4.Description);
        }
        #endregion
    }
}
