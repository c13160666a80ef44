/*
 * Loads maintenance records from data-layer tables and lets a bound view edit them in place. Both
 * loaders pass each row to FromRow, which turns database nulls into defaults and labels
 * support-level work. The editable fields live in one MaintenanceData struct. BeginEdit copies it,
 * CancelEdit copies it back, and EndEdit hands the object to the data layer to save. ID, support,
 * sign, code and IsNew are fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// One maintenance activity on a support or on one of its signs (SIGN_Maint). SignID 0 means
    /// the support itself.
    /// </summary>
    public class Maintenance : INotifyPropertyChanged, IEditableObject
    {
        /// <summary>
        /// Shown as the code of a record with SignID 0 and no sign code.
        /// </summary>
        private const string SUPPORT = "Support";

        /// <summary>
        /// A value type, so assigning it to another field copies all six fields at once. That copy
        /// is what BeginEdit and CancelEdit rely on.
        /// </summary>
        private struct MaintenanceData
        {
            internal DateTime Date;
            internal WorkTypeLookupValue Type;
            internal WorkReasonLookupValue Reason;
            internal string Authorization;
            internal string Crew;
            internal string Memo;
        }

        /// <summary>
        /// Returns null when no record has this ID.
        /// </summary>
        public static Maintenance GetMaintenance(int maintenanceID)
        {
            using (DataTable table = DAL.OMDAL.Maintenance.GetMaintenanceItemDT(maintenanceID))
            {
                if (table.Rows.Count == 0)
                    return null;

                DataRow row = table.Rows[0];
                // The single-record lookup takes SupportID from the row. The list loader below
                // takes it from its argument and the ID from the row.
                return FromRow(maintenanceID, (int)row["SupportID"], row);
            }
        }

        /// <summary>
        /// The maintenance records of the support, newest first.
        /// </summary>
        public static IEnumerable<Maintenance> GetMaintenanceList(int supportID)
        {
            var items = new List<Maintenance>();

            using (DataTable table = DAL.OMDAL.Maintenance.GetMaintenanceItemsDT(supportID))
            {
                foreach (DataRow row in table.Rows)
                    items.Add(FromRow((int)row["ID"], supportID, row));
            }

            return items;
        }

        private static Maintenance FromRow(int id, int supportID, DataRow row)
        {
            // A null SignID becomes 0, the value that marks the support itself.
            int signID = row["SignID"] == DBNull.Value ? 0 : (int)row["SignID"];
            string mutcd = row["MUTCD"].ToString();
            // Only a support-level row with an empty code gets the label. A support row that has a
            // code keeps it, and a sign row with an empty code stays empty.
            if (signID == 0 && string.IsNullOrEmpty(mutcd))
                mutcd = SUPPORT;

            // A null WorkDate becomes DateTime.MinValue, and a null WorkType or WorkReason is
            // looked up as ID 0. A null IsNew reads as false. Non-null WorkType and WorkReason
            // values must be boxed shorts, or unboxing throws InvalidCastException.
            return new Maintenance(id, supportID, signID, mutcd,
                row["WorkDate"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["WorkDate"],
                Lookups.WorkTypeLookup.GetByID(row["WorkType"] == DBNull.Value ? 0 : (short)row["WorkType"]),
                Lookups.WorkReasonLookup.GetByID(row["WorkReason"] == DBNull.Value ? 0 : (short)row["WorkReason"]),
                row["WorkAuthorization"].ToString(), row["sCrew"].ToString(), row["Memo"].ToString(),
                row["IsNew"] != DBNull.Value && (bool)row["IsNew"]);
        }

        private readonly int _ID;
        private readonly int _SupportID;
        private readonly int _SignID;
        private readonly string _MUTCD;
        private readonly bool _IsNew;
        private MaintenanceData _Data;
        private MaintenanceData _UndoData;
        private bool _InEdit;

        public Maintenance(int id, int supportID, int signID, string mutcd, DateTime date, WorkTypeLookupValue type,
            WorkReasonLookupValue reason, string authorization, string crew, string memo, bool isNew)
        {
            _ID = id;
            _SupportID = supportID;
            _SignID = signID;
            _MUTCD = mutcd;
            _IsNew = isNew;
            _Data.Date = date;
            _Data.Type = type;
            _Data.Reason = reason;
            _Data.Authorization = authorization;
            _Data.Crew = crew;
            _Data.Memo = memo;
        }

        [Browsable(false)]
        public int ID => _ID;

        [Browsable(false)]
        public int SupportID => _SupportID;

        [Browsable(false)]
        public int SignID => _SignID;

        /// <summary>
        /// The code of the sign worked on, or "Support".
        /// </summary>
        public string MUTCD => _MUTCD;

        /// <summary>
        /// True for a record made on this device; only those may be edited or deleted.
        /// </summary>
        [Browsable(false)]
        public bool IsNew => _IsNew;

        public DateTime Date
        {
            get { return _Data.Date; }
            // Each setter writes and raises PropertyChanged only when the value differs, so
            // assigning the same value raises nothing.
            set { if (_Data.Date != value) { _Data.Date = value; OnPropertyChanged("Date"); } }
        }

        public WorkTypeLookupValue Type
        {
            get { return _Data.Type; }
            set { if (_Data.Type != value) { _Data.Type = value; OnPropertyChanged("Type"); } }
        }

        public WorkReasonLookupValue Reason
        {
            get { return _Data.Reason; }
            set { if (_Data.Reason != value) { _Data.Reason = value; OnPropertyChanged("Reason"); } }
        }

        public string Authorization
        {
            get { return _Data.Authorization; }
            set { if (_Data.Authorization != value) { _Data.Authorization = value; OnPropertyChanged("Authorization"); } }
        }

        public string Crew
        {
            get { return _Data.Crew; }
            set { if (_Data.Crew != value) { _Data.Crew = value; OnPropertyChanged("Crew"); } }
        }

        public string Memo
        {
            get { return _Data.Memo; }
            set { if (_Data.Memo != value) { _Data.Memo = value; OnPropertyChanged("Memo"); } }
        }

        public void Delete()
        {
            // The whole object goes to the data layer, which decides what to remove from it.
            DAL.OMDAL.Maintenance.Delete(this);
        }

        #region IEditableObject

        /// <summary>
        /// Repeated calls keep the first snapshot.
        /// </summary>
        public void BeginEdit()
        {
            if (!_InEdit)
            {
                // The snapshot is taken only on the first call, so nested BeginEdit calls still
                // roll back to the state before the first one.
                _UndoData = _Data;
                _InEdit = true;
            }
        }

        public void CancelEdit()
        {
            if (_InEdit)
            {
                // Restores every editable field at once without raising PropertyChanged, so bound
                // views get no notice of the reverted values.
                _Data = _UndoData;
                _InEdit = false;
            }
        }

        /// <summary>
        /// Saves the edited record.
        /// </summary>
        public void EndEdit()
        {
            if (_InEdit)
            {
                // Outside an edit nothing is saved, even if setters changed fields. If Save
                // throws, _InEdit stays true, so a later CancelEdit still restores the snapshot.
                DAL.OMDAL.Maintenance.Save(this);
                _InEdit = false;
            }
        }

        #endregion

        /// <summary>
        /// Keeps subscribers out of serialized data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
