using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// A work order for a guardrail (GRAIL_WorkOrder, linked through GRAIL_WOGrail, which holds the activity).
    /// Edits made between <see cref="BeginEdit"/> and <see cref="EndEdit"/> are saved at the end, or undone by
    /// <see cref="CancelEdit"/>.
    /// </summary>
    public class WorkOrder : INotifyPropertyChanged, IEditableObject
    {
        /// <summary>
        /// A struct, so assigning _Data to _Backup copies every field in one step and restoring it
        /// undoes all edits at once. Strings and the lookup value are references, so the backup
        /// holds the old objects rather than copies of them.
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
        private WorkOrderData _Backup;
        /// <summary>
        /// True between BeginEdit and EndEdit or CancelEdit.
        /// </summary>
        private bool _InEdit;

        public WorkOrder(int id, int guardrailID, string userWorkOrderID, ActivityLookupValue activity, DateTime dateEntered,
            DateTime dateCompleted, short status, short priority, string descriptionShort, string description, string authorizedBy,
            string assignedTo, string comments, bool isUpdated)
        {
            ID = id;
            GuardrailID = guardrailID;
            IsUpdated = isUpdated;
            _Data.UserWorkOrderID = userWorkOrderID;
            _Data.Activity = activity;
            _Data.DateEntered = dateEntered;
            _Data.DateCompleted = dateCompleted;
            // The shorts from the table are cast without checking; an undefined code stays a plain
            // number.
            _Data.Status = (StatusWorkOrder)status;
            _Data.Priority = (PriorityWorkOrder)priority;
            _Data.DescriptionShort = descriptionShort;
            _Data.Description = description;
            _Data.AuthorizedBy = authorizedBy;
            _Data.AssignedTo = assignedTo;
            _Data.Comments = comments;
        }

        /// <summary>
        /// The work order of the guardrail with this ID, or null when there is none (or it was deleted).
        /// </summary>
        public static WorkOrder GetWorkOrder(int id, int guardrailID)
        {
            using (DataTable table = DAL.OMDAL.WorkOrder.GetWorkOrder(id, guardrailID))
            {
                return table.Rows.Count == 0 ? null : FromRow(table.Rows[0]);
            }
        }

        /// <summary>
        /// The work orders of a guardrail, newest first.
        /// </summary>
        public static IEnumerable<WorkOrder> GetWorkOrders(int guardrailID)
        {
            using (DataTable table = DAL.OMDAL.WorkOrder.GetWorkOrders(guardrailID))
            {
                // ToList runs the query inside the using block; a deferred Select would read the
                // rows after the table is disposed.
                return table.Rows.Cast<DataRow>().Select(FromRow).ToList();
            }
        }

        private static WorkOrder FromRow(DataRow row)
        {
            // An activity code with no lookup entry falls back to the entry with ID 0.
            ActivityLookupValue activity = Lookups.ActivityLookup.GetByID(row["Activity"].ToValueOrDefault<int>())
                ?? Lookups.ActivityLookup.GetByID(0);
            return new WorkOrder(row["ID"].ToValueOrDefault<int>(), row["GrailID"].ToValueOrDefault<int>(),
                row["UserWorkOrderID"].ToSafeString(), activity, row["EnteredDate"].ToValueOrDefault<DateTime>(),
                row["ComplDate"].ToValueOrDefault<DateTime>(), row["Status"].ToValueOrDefault<short>(),
                row["woPriority"].ToValueOrDefault<short>(), row["ShortDesc"].ToSafeString(), row["Description"].ToSafeString(),
                row["WorkAuthBy"].ToSafeString(), row["AssignedTo"].ToSafeString(), row["WorkerComments"].ToSafeString(),
                row["IsUpdated"].ToValueOrDefault<bool>());
        }

        public int ID { get; }

        public int GuardrailID { get; }

        /// <summary>
        /// True once the order has been changed in the field (GRAIL_WorkOrder.IsUpdated).
        /// </summary>
        public bool IsUpdated { get; private set; }

        public string UserWorkOrderID { get => _Data.UserWorkOrderID; set => Set(ref _Data.UserWorkOrderID, value); }

        public ActivityLookupValue Activity { get => _Data.Activity; set => Set(ref _Data.Activity, value); }

        public DateTime DateEntered { get => _Data.DateEntered; set => Set(ref _Data.DateEntered, value); }

        public DateTime DateCompleted { get => _Data.DateCompleted; set => Set(ref _Data.DateCompleted, value); }

        public StatusWorkOrder Status { get => _Data.Status; set => Set(ref _Data.Status, value); }

        public PriorityWorkOrder Priority { get => _Data.Priority; set => Set(ref _Data.Priority, value); }

        public string DescriptionShort { get => _Data.DescriptionShort; set => Set(ref _Data.DescriptionShort, value); }

        public string Description { get => _Data.Description; set => Set(ref _Data.Description, value); }

        public string AuthorizedBy { get => _Data.AuthorizedBy; set => Set(ref _Data.AuthorizedBy, value); }

        public string AssignedTo { get => _Data.AssignedTo; set => Set(ref _Data.AssignedTo, value); }

        public string Comments { get => _Data.Comments; set => Set(ref _Data.Comments, value); }

        public void BeginEdit()
        {
            // A repeated BeginEdit is ignored so the backup keeps the values from before the first
            // call.
            if (_InEdit)
                return;
            _Backup = _Data;
            _InEdit = true;
        }

        public void CancelEdit()
        {
            if (!_InEdit)
                return;
            _Data = _Backup;
            _InEdit = false;
            // Restoring the struct bypasses Set, so one event with an empty name tells listeners
            // that every property may have changed.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Saves the order (and its activity on the guardrail link), which flags both as updated.
        /// </summary>
        public void EndEdit()
        {
            // Properties set outside an edit stay in memory only; EndEdit saves nothing unless
            // BeginEdit came first.
            if (!_InEdit)
                return;
            // If Save throws, the order stays in edit and IsUpdated keeps its value, so CancelEdit
            // can still restore the backup.
            DAL.OMDAL.WorkOrder.Save(this);
            // No PropertyChanged is raised for IsUpdated.
            IsUpdated = true;
            _InEdit = false;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
