/*
 * Loads retro control groups from the data layer as editable objects and writes edits back through
 * it. The static getters turn DataTable rows into instances. Property setters raise
 * PropertyChanged only when a value actually changes. BeginEdit, CancelEdit and EndEdit snapshot,
 * restore or persist the editable fields, which are held together in one struct. ID stays fixed
 * and is the only basis for equality and hashing, so two instances loaded separately for the same
 * ID compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class RetroControlGroup : INotifyPropertyChanged, IEditableObject
    {
        /// <summary>
        /// Holds every editable field in one value type so that a single assignment copies them
        /// all; BeginEdit and CancelEdit rely on this copy to snapshot and restore.
        /// </summary>
        private struct RetroControlGroupData
        {
            internal string Description;
            internal RetroCondition Condition;
            internal string Memo;
        }

        private int _ID;
        private RetroControlGroupData _RetroControlGroupData;
        /// <summary>
        /// Snapshot taken by BeginEdit; it only means something while _Inedit is true.
        /// </summary>
        private RetroControlGroupData _UndoData;
        private bool _Inedit;

        /// <summary>
        /// Returns null when the data layer yields no rows. If it yields several, each replaces the
        /// last, so the final row wins. The ID passed in is used rather than one read from the row.
        /// </summary>
        public static RetroControlGroup GetRetroControlGroup(int retroControlGroupID)
        {
            RetroControlGroup retroControlGroup = null;

            using (var dtRetroControlGroup = DAL.OMDAL.RetroControlGroup.GetRetroControlGroup(retroControlGroupID))
            {
                foreach (DataRow dr in dtRetroControlGroup.Rows)
                {
                    // ToString means a DBNull description or memo does not throw here.
                    var description = dr["Description"].ToString();
                    // Unboxing must match the stored type exactly: the column has to hold a byte,
                    // which is then converted to the enum. Any other stored type, or DBNull,
                    // throws InvalidCastException.
                    var condition = (RetroCondition)(byte)dr["Condition"];
                    var memo = dr["Memo"].ToString();
                    retroControlGroup = new RetroControlGroup(retroControlGroupID, description, condition, memo);
                }
            }
            return retroControlGroup;
        }

        /// <summary>
        /// Builds one instance per row in row order; an empty table gives an empty list, never
        /// null.
        /// </summary>
        public static List<RetroControlGroup> GetRetroControlGroups()
        {
            var retroControlGroups = new List<RetroControlGroup>();

            using (var dtRetroControlGroup = DAL.OMDAL.RetroControlGroup.GetRetroControlGroups())
            {
                foreach (DataRow dr in dtRetroControlGroup.Rows)
                {
                    var retroControlGroupID = (int)dr["ID"];
                    var description = dr["Description"].ToString();
                    var condition = (RetroCondition)(byte)dr["Condition"];
                    var memo = dr["Memo"].ToString();
                    retroControlGroups.Add(new RetroControlGroup(retroControlGroupID, description, condition, memo));
                }
            }
            return retroControlGroups;
        }

        public RetroControlGroup(int retroControlGroupID, string description, RetroCondition condition, string memo)
        {
            _ID = retroControlGroupID;
            _RetroControlGroupData.Description = description;
            _RetroControlGroupData.Condition = condition;
            _RetroControlGroupData.Memo = memo;
        }

        public RetroCondition Condition
        {
            [DebuggerStepThrough]
            get { return _RetroControlGroupData.Condition; }
            set
            {
                // Enum values compare by value, so assigning the current condition raises nothing.
                if (_RetroControlGroupData.Condition != value)
                {
                    _RetroControlGroupData.Condition = value;
                    OnPropertyChanged("Condition");
                }
            }
        }

        public string Description
        {
            [DebuggerStepThrough]
            get { return _RetroControlGroupData.Description; }
            set
            {
                // String comparison here is by content, so assigning equal text raises no
                // PropertyChanged.
                if (_RetroControlGroupData.Description != value)
                {
                    _RetroControlGroupData.Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [Browsable(false)]
        public int ID
        {
            [DebuggerStepThrough]
            get { return _ID; }
        }

        public string Memo
        {
            [DebuggerStepThrough]
            get { return _RetroControlGroupData.Memo; }
            set
            {
                if (_RetroControlGroupData.Memo != value)
                {
                    _RetroControlGroupData.Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        /// <summary>
        /// Reports true whenever the data-layer call returns without throwing; the instance itself
        /// is left unchanged.
        /// </summary>
        public bool Delete()
        {
            DAL.OMDAL.RetroControlGroup.Delete(_ID);
            return true;
        }

        /// <summary>
        /// A null count from the data layer counts as unused. For example, a count of 0 gives false
        /// and a count of 3 gives true.
        /// </summary>
        public bool IsGroupUsed()
        {
            int? assigned = DAL.OMDAL.RetroControlGroup.SignsAssigned(ID);
            if (assigned.HasValue && assigned.Value >= 1)
                return true;
            return false;
        }

        private void Save()
        {
            DAL.OMDAL.RetroControlGroup.Save(this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RetroControlGroup);
        }

        /// <summary>
        /// Matches on ID alone, so differing descriptions or memos do not matter. The != here goes
        /// through the overloaded operator, which bottoms out in Object.ReferenceEquals, so the
        /// calls end.
        /// </summary>
        public bool Equals(RetroControlGroup other)
        {
            return (other != null) && (_ID == other._ID);
        }

        public bool Equals(int other)
        {
            return (other != null) && (_ID == other);
        }

        public static bool operator ==(RetroControlGroup lhs, RetroControlGroup rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }
                // Only the left side is null.
                return false;
            }
            // A null right side reaches Equals with null and yields false.
            return lhs.Equals(rhs);
        }

        public static bool operator !=(RetroControlGroup lhs, RetroControlGroup rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Hashing on ID alone matches Equals, so equal instances land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return _ID.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("{0}", _RetroControlGroupData.Description);
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the handler first means an unsubscribe between the null check and the call
        /// cannot cause a NullReferenceException.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IEditableObject Members

        /// <summary>
        /// A repeated call while already editing keeps the first snapshot, so CancelEdit returns to
        /// the state before the first BeginEdit.
        /// </summary>
        public void BeginEdit()
        {
            if (!_Inedit)
            {
                _UndoData = _RetroControlGroupData;
                _Inedit = true;
            }
        }

        /// <summary>
        /// Restores the fields without raising PropertyChanged, so bound views are not told the
        /// values reverted.
        /// </summary>
        public void CancelEdit()
        {
            if (_Inedit)
            {
                _RetroControlGroupData = _UndoData;
                _Inedit = false;
            }
        }

        /// <summary>
        /// Persists through Save before leaving edit mode. If Save throws, _Inedit stays true and
        /// the snapshot is kept, so CancelEdit can still roll back.
        /// </summary>
        public void EndEdit()
        {
            if (_Inedit)
            {
                Save();
                _UndoData = new RetroControlGroupData();
                _Inedit = false;
            }
        }
        #endregion
    }
}
