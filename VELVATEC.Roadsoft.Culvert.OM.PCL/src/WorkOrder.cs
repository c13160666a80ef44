using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// A work order for a culvert (CULV_WorkOrder, tied to the culvert and its activity through CULV_WOCulv). New
    /// work orders are inserted by the work order screen; this class edits and deletes stored ones. EndEdit
    /// saves, CancelEdit restores the values held at BeginEdit.
    /// </summary>
    public class WorkOrder : CulvertModelBase, IWorkOrder, IEditableObject
    {
        /// <summary>
        /// Copying this struct by assignment snapshots every editable field at once. BeginEdit and
        /// CancelEdit back up and restore with a single assignment; Activity is copied as a
        /// reference.
        /// </summary>
        private struct WorkOrderData
        {
            internal string UserWorkOrderID;
            internal ActivityLookupValue Activity;
            internal DateTime DateEntered;
            internal DateTime DateCompleted;
            internal StatusWorkOrder Status;
            internal PriorityWorkOrder Priority;
            internal string DescriptionShort;
            internal string Description;
            internal string AuthorizedBy;
            internal string AssignedTo;
            internal string Comments;
        }

        private WorkOrderData _Data;
        /// <summary>
        /// Null when no edit is in progress; CancelEdit then does nothing.
        /// </summary>
        private WorkOrderData? _Backup;

        public WorkOrder(int id, int culvertID, string userWorkOrderID, ActivityLookupValue activity, DateTime dateEntered, DateTime dateCompleted,
            short status, short priority, string descriptionShort, string description, string authorizedBy, string assignedTo, string comments, bool isUpdated)
        {
            ID = id;
            CulvertID = culvertID;
            IsUpdated = isUpdated;
            _Data.UserWorkOrderID = userWorkOrderID;
            _Data.Activity = activity;
            _Data.DateEntered = dateEntered;
            _Data.DateCompleted = dateCompleted;
            // The casts do no range check, so a stored number outside the enum is kept as that
            // number.
            _Data.Status = (StatusWorkOrder)status;
            _Data.Priority = (PriorityWorkOrder)priority;
            _Data.DescriptionShort = descriptionShort;
            _Data.Description = description;
            _Data.AuthorizedBy = authorizedBy;
            _Data.AssignedTo = assignedTo;
            _Data.Comments = comments;
        }

        [Browsable(false)]
        public int ID { get; }

        [Browsable(false)]
        public int CulvertID { get; }

        /// <summary>
        /// True while the work order holds changes not yet exported.
        /// </summary>
        [Browsable(false)]
        public bool IsUpdated { get; private set; }

        [DisplayName("Work Order ID")]
        public string UserWorkOrderID
        {
            get { return _Data.UserWorkOrderID; }
            set { SetValue(ref _Data.UserWorkOrderID, value); }
        }

        public ActivityLookupValue Activity
        {
            get { return _Data.Activity; }
            set { SetValue(ref _Data.Activity, value); }
        }

        [DisplayName("Date Entered")]
        public DateTime DateEntered
        {
            get { return _Data.DateEntered; }
            set { SetValue(ref _Data.DateEntered, value); }
        }

        [DisplayName("Date Completed")]
        public DateTime DateCompleted
        {
            get { return _Data.DateCompleted; }
            set { SetValue(ref _Data.DateCompleted, value); }
        }

        public StatusWorkOrder Status
        {
            get { return _Data.Status; }
            set { SetValue(ref _Data.Status, value); }
        }

        public PriorityWorkOrder Priority
        {
            get { return _Data.Priority; }
            set { SetValue(ref _Data.Priority, value); }
        }

        [DisplayName("Short Description")]
        public string DescriptionShort
        {
            get { return _Data.DescriptionShort; }
            set { SetValue(ref _Data.DescriptionShort, value); }
        }

        public string Description
        {
            get { return _Data.Description; }
            set { SetValue(ref _Data.Description, value); }
        }

        [DisplayName("Authorized By")]
        public string AuthorizedBy
        {
            get { return _Data.AuthorizedBy; }
            set { SetValue(ref _Data.AuthorizedBy, value); }
        }

        [DisplayName("Assigned To")]
        public string AssignedTo
        {
            get { return _Data.AssignedTo; }
            set { SetValue(ref _Data.AssignedTo, value); }
        }

        public string Comments
        {
            get { return _Data.Comments; }
            set { SetValue(ref _Data.Comments, value); }
        }

        public static IList<WorkOrder> GetWorkOrders(int culvertID)
        {
            return DAL.OMDAL.WorkOrder.LoadActivities(culvertID);
        }

        /// <summary>
        /// The stored work order of this culvert, or null when there is none with that ID (or it was deleted).
        /// </summary>
        public static WorkOrder GetWorkOrder(int workOrderID, int culvertID)
        {
            using (DataTable table = DAL.OMDAL.WorkOrder.GetWorkOrder(workOrderID, culvertID))
            {
                // No matching row gives null rather than an exception; only the first row is ever
                // read.
                if (table.Rows.Count == 0)
                    return null;
                DataRow row = table.Rows[0];
                // Column names differ from the property names (EnteredDate, ComplDate, woPriority,
                // WorkAuthBy, WorkerComments); keep this map in step with the query.
                return new WorkOrder(workOrderID, culvertID, row["UserWorkOrderID"].ToSafeString(),
                    Lookups.ActivityLookup.GetByID(row["Activity"].ToValueOrDefault<int>()),
                    row["EnteredDate"].ToValueOrDefault<DateTime>(), row["ComplDate"].ToValueOrDefault<DateTime>(),
                    row["Status"].ToValueOrDefault<short>(), row["woPriority"].ToValueOrDefault<short>(),
                    row["ShortDesc"].ToSafeString(), row["Description"].ToSafeString(), row["WorkAuthBy"].ToSafeString(),
                    row["AssignedTo"].ToSafeString(), row["WorkerComments"].ToSafeString(), row["IsUpdated"].ToValueOrDefault<bool>());
            }
        }

        public void Save()
        {
            DAL.OMDAL.WorkOrder.Save(this);
            // Set only after the save returns, so if Save throws, IsUpdated and DataChanged keep
            // their earlier values.
            IsUpdated = true;
            DataChanged = false;
        }

        public void BeginEdit()
        {
            // A second BeginEdit overwrites the snapshot with the current values, so the earlier
            // state can no longer be restored.
            _Backup = _Data;
        }

        public void CancelEdit()
        {
            if (_Backup.HasValue)
            {
                _Data = _Backup.Value;
                _Backup = null;
                // An empty property name is the INotifyPropertyChanged way of saying every
                // property changed, so bound views reread all fields.
                OnPropertyChanged(string.Empty);
                DataChanged = false;
            }
        }

        public void EndEdit()
        {
            // The backup is dropped before saving, so after a failed Save a CancelEdit no longer
            // restores anything.
            _Backup = null;
            Save();
        }
    }
}
