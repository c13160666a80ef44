/*
 * Wraps one stored culvert maintenance entry, keeping its editable values together in a private
 * struct so that an edit session can be saved and restored with a single copy. GetMaintenance and
 * GetMaintenanceList build entries through DAL.OMDAL.Maintenance, and the setters change the
 * struct through SetValue. BeginEdit copies the struct, CancelEdit copies it back and clears
 * DataChanged, and EndEdit drops the copy and saves. ID, CulvertID and IsNew sit outside the
 * struct, so an edit session never touches them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// A maintenance activity done on a culvert (CULV_Maint, keyed by ID and CulvertID). New entries are inserted
    /// by the maintenance screen; this class edits and deletes stored ones. EndEdit saves, CancelEdit restores the
    /// values held at BeginEdit.
    /// </summary>
    public class Maintenance : CulvertModelBase, IMaintenance, IEditableObject
    {
        /// <summary>
        /// Assigning this struct copies every field, which is what lets BeginEdit take its snapshot
        /// in one line. The lookup values and strings inside are copied as references.
        /// </summary>
        private struct MaintenanceData
        {
            internal DateTime Date;
            internal ActivityLookupValue Activity;
            internal ActivityTypeLookupValue ActivityType;
            internal WorkAuthorizationLookupValue Authorization;
            internal string Crew;
            internal string Memo;
        }

        private MaintenanceData _Data;
        /// <summary>
        /// Null when no edit session is open, which lets CancelEdit do nothing when BeginEdit was
        /// never called.
        /// </summary>
        private MaintenanceData? _Backup;

        /// <summary>
        /// Fills the struct directly rather than through the property setters, so SetValue does not
        /// run while the entry is being built.
        /// </summary>
        public Maintenance(int id, int culvertID, DateTime date, ActivityLookupValue activity, ActivityTypeLookupValue activityType,
            WorkAuthorizationLookupValue authorization, string crew, string memo, bool isNew)
        {
            ID = id;
            CulvertID = culvertID;
            IsNew = isNew;
            _Data.Date = date;
            _Data.Activity = activity;
            _Data.ActivityType = activityType;
            _Data.Authorization = authorization;
            _Data.Crew = crew;
            _Data.Memo = memo;
        }

        [Browsable(false)]
        public int ID { get; }

        [Browsable(false)]
        public int CulvertID { get; }

        [Browsable(false)]
        public bool IsNew { get; }

        public DateTime Date
        {
            get { return _Data.Date; }
            set { SetValue(ref _Data.Date, value); }
        }

        public ActivityLookupValue Activity
        {
            get { return _Data.Activity; }
            set { SetValue(ref _Data.Activity, value); }
        }

        [DisplayName("Activity Type")]
        public ActivityTypeLookupValue ActivityType
        {
            get { return _Data.ActivityType; }
            set { SetValue(ref _Data.ActivityType, value); }
        }

        public WorkAuthorizationLookupValue Authorization
        {
            get { return _Data.Authorization; }
            set { SetValue(ref _Data.Authorization, value); }
        }

        /// <summary>
        /// Crew names are not stored in CULV_Maint; the value lives only with this object.
        /// </summary>
        public string Crew
        {
            get { return _Data.Crew; }
            set { SetValue(ref _Data.Crew, value); }
        }

        public string Memo
        {
            get { return _Data.Memo; }
            set { SetValue(ref _Data.Memo, value); }
        }

        public static IEnumerable<Maintenance> GetMaintenanceList(int culvertID)
        {
            return DAL.OMDAL.Maintenance.LoadActivities(culvertID);
        }

        /// <summary>
        /// The stored entry, or null when the culvert has no maintenance entry with that ID.
        /// </summary>
        public static Maintenance GetMaintenance(int culvertID, int maintenanceID)
        {
            using (DataTable table = DAL.OMDAL.Maintenance.GetMaintenanceItem(culvertID, maintenanceID))
            {
                if (table.Rows.Count == 0)
                    return null;
                DataRow row = table.Rows[0];
                // Only the first row is read. Crew is always passed as an empty string because no
                // column supplies it, and the three lookup IDs are resolved through the shared
                // Lookups caches.
                return new Maintenance(maintenanceID, culvertID, row["MaintDate"].ToValueOrDefault<DateTime>(),
                    Lookups.ActivityLookup.GetByID(row["Activity"].ToValueOrDefault<int>()),
                    Lookups.ActivityTypeLookup.GetByID(row["ActType"].ToValueOrDefault<int>()),
                    Lookups.WorkAuthorizationLookup.GetByID(row["Authorizat"].ToValueOrDefault<int>()),
                    "", row["Memo"].ToSafeString(), row["IsNew"].ToValueOrDefault<bool>());
            }
        }

        public void Save()
        {
            DAL.OMDAL.Maintenance.Save(this);
            // Cleared only after the DAL save returns, so a save that throws leaves the entry
            // still marked changed.
            DataChanged = false;
        }

        public void Delete()
        {
            DAL.OMDAL.Maintenance.Delete(this);
        }

        public void BeginEdit()
        {
            // A second BeginEdit before the session ends overwrites the snapshot with whatever
            // values are current at that moment.
            _Backup = _Data;
        }

        public void CancelEdit()
        {
            if (_Backup.HasValue)
            {
                _Data = _Backup.Value;
                _Backup = null;
                // An empty property name tells listeners that every property may have changed,
                // since all struct fields were replaced at once.
                OnPropertyChanged(string.Empty);
                DataChanged = false;
            }
        }

        public void EndEdit()
        {
            // The snapshot is dropped before saving, so if Save throws, CancelEdit can no longer
            // restore the values from before the edit.
            _Backup = null;
            Save();
        }
    }
}
