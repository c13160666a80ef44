using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// A work order for one or more supports (SIGN_WorkOrder), seen from one of its supports.
    /// </summary>
    public class WorkOrder : INotifyPropertyChanged, IEditableObject
    {
        /// <summary>
        /// A struct so that assigning it copies every field; BeginEdit and CancelEdit depend on
        /// that copy to snapshot and restore. The members are strings, enums and dates, so a
        /// field-by-field copy is a full copy.
        /// </summary>
        private struct WorkOrderData
        {
            internal string UserWorkOrderID;
            internal StatusWorkOrder Status;
            internal PriorityWorkOrder Priority;
            internal DateTime DateEntered;
            internal DateTime DateCompleted;
            internal string DescriptionShort;
            internal string Description;
            internal string Comments;
            internal string AssignedTo;
            internal string AuthorizedBy;
        }

        /// <summary>
        /// Returns null when the work order does not exist or was deleted.
        /// </summary>
        public static WorkOrder GetWorkOrder(int workOrderID, int supportID)
        {
            using (DataTable table = DAL.OMDAL.WorkOrder.GetWorkOrder(workOrderID))
            {
                if (table.Rows.Count == 0)
                    return null;

                return FromRow(table.Rows[0], workOrderID, supportID);
            }
        }

        /// <summary>
        /// The work orders that are not deleted and list the support, newest first.
        /// </summary>
        public static List<WorkOrder> GetWorkOrders(int supportID)
        {
            var workOrders = new List<WorkOrder>();
            using (DataTable table = DAL.OMDAL.WorkOrder.GetWorkOrders(supportID))
            {
                foreach (DataRow row in table.Rows)
                    workOrders.Add(FromRow(row, (int)row["ID"], supportID));
            }
            return workOrders;
        }

        private static WorkOrder FromRow(DataRow row, int workOrderID, int supportID)
        {
            // DBNull dates become DateTime.MinValue, and a DBNull Status or Priority becomes 0.
            // DBNull text becomes an empty string, and a DBNull IsUpdated becomes false. The
            // (short) casts unbox, so those columns must hold Int16 values or an
            // InvalidCastException is thrown.
            return new WorkOrder(workOrderID, row["UserWorkOrderID"].ToString(),
                row["EnteredDate"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["EnteredDate"],
                row["ComplDate"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["ComplDate"],
                row["Status"] == DBNull.Value ? (short)0 : (short)row["Status"],
                row["woPriority"] == DBNull.Value ? (short)0 : (short)row["woPriority"],
                row["ShortDesc"].ToString(), row["Description"].ToString(), row["WorkAuthBy"].ToString(),
                row["AssignedTo"].ToString(), row["WorkerComments"].ToString(),
                row["IsUpdated"] != DBNull.Value && (bool)row["IsUpdated"], supportID);
        }

        /// <summary>
        /// ID, support and IsUpdated sit outside WorkOrderData, so CancelEdit never touches them.
        /// </summary>
        private readonly int _ID;
        private readonly int _SupportID;
        private readonly bool _IsUpdated;
        private WorkOrderData _Data;
        private WorkOrderData _UndoData;
        private bool _InEdit;
        private IList<WorkOrderAsset> _WorkOrderAssets;

        public WorkOrder(int id, string userWorkOrderID, DateTime dateEntered, DateTime dateCompleted, short status, short priority,
            string descriptionShort, string description, string authorizedBy, string assignedTo, string comments, bool isUpdated, int supportID)
        {
            _ID = id;
            _SupportID = supportID;
            _IsUpdated = isUpdated;
            _Data.UserWorkOrderID = userWorkOrderID;
            _Data.DateEntered = dateEntered;
            _Data.DateCompleted = dateCompleted;
            // A cast from short to an enum does not check the value; numbers with no enum member
            // are kept as they are.
            _Data.Status = (StatusWorkOrder)status;
            _Data.Priority = (PriorityWorkOrder)priority;
            _Data.DescriptionShort = descriptionShort;
            _Data.Description = description;
            _Data.AuthorizedBy = authorizedBy;
            _Data.AssignedTo = assignedTo;
            _Data.Comments = comments;
        }

        [Browsable(false)]
        public int ID => _ID;

        [Browsable(false)]
        public int SupportID => _SupportID;

        /// <summary>
        /// True once the order was changed on this device.
        /// </summary>
        [Browsable(false)]
        public bool IsUpdated => _IsUpdated;

        public string UserWorkOrderID
        {
            get { return _Data.UserWorkOrderID; }
            // PropertyChanged is raised only on a real change; strings compare by value.
            set { if (_Data.UserWorkOrderID != value) { _Data.UserWorkOrderID = value; OnPropertyChanged("UserWorkOrderID"); } }
        }

        public StatusWorkOrder Status
        {
            get { return _Data.Status; }
            set { if (_Data.Status != value) { _Data.Status = value; OnPropertyChanged("Status"); } }
        }

        public PriorityWorkOrder Priority
        {
            get { return _Data.Priority; }
            set { if (_Data.Priority != value) { _Data.Priority = value; OnPropertyChanged("Priority"); } }
        }

        public DateTime DateEntered
        {
            get { return _Data.DateEntered; }
            set { if (_Data.DateEntered != value) { _Data.DateEntered = value; OnPropertyChanged("DateEntered"); } }
        }

        public DateTime DateCompleted
        {
            get { return _Data.DateCompleted; }
            set { if (_Data.DateCompleted != value) { _Data.DateCompleted = value; OnPropertyChanged("DateCompleted"); } }
        }

        public string DescriptionShort
        {
            get { return _Data.DescriptionShort; }
            set { if (_Data.DescriptionShort != value) { _Data.DescriptionShort = value; OnPropertyChanged("DescriptionShort"); } }
        }

        public string Description
        {
            get { return _Data.Description; }
            set { if (_Data.Description != value) { _Data.Description = value; OnPropertyChanged("Description"); } }
        }

        public string Comments
        {
            get { return _Data.Comments; }
            set { if (_Data.Comments != value) { _Data.Comments = value; OnPropertyChanged("Comments"); } }
        }

        public string AssignedTo
        {
            get { return _Data.AssignedTo; }
            set { if (_Data.AssignedTo != value) { _Data.AssignedTo = value; OnPropertyChanged("AssignedTo"); } }
        }

        public string AuthorizedBy
        {
            get { return _Data.AuthorizedBy; }
            set { if (_Data.AuthorizedBy != value) { _Data.AuthorizedBy = value; OnPropertyChanged("AuthorizedBy"); } }
        }

        /// <summary>
        /// The work asked for on this support and its signs, loaded on first read.
        /// </summary>
        [Browsable(false)]
        public IList<WorkOrderAsset> WorkOrderAssets
        {
            get
            {
                // Loaded once, then cached for the object's lifetime. Later reads return the same
                // list, even after EndEdit.
                if (_WorkOrderAssets == null)
                {
                    var assets = new List<WorkOrderAsset>();
                    using (DataTable table = DAL.OMDAL.WorkOrderAsset.GetWorkOrderAssets(_ID, _SupportID))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // A DBNull WorkType is looked up as 0.
                            assets.Add(new WorkOrderAsset((int)row["SupportID"], (int)row["SignID"],
                                Lookups.WorkTypeLookup.GetByID(row["WorkType"] == DBNull.Value ? 0 : (short)row["WorkType"])));
                        }
                    }
                    _WorkOrderAssets = assets;
                }
                return _WorkOrderAssets;
            }
        }

        #region IEditableObject

        /// <summary>
        /// Repeated calls keep the first snapshot.
        /// </summary>
        public void BeginEdit()
        {
            if (!_InEdit)
            {
                // Struct copy: later property sets change _Data only, and _UndoData keeps the
                // values from the first BeginEdit.
                _UndoData = _Data;
                _InEdit = true;
            }
        }

        public void CancelEdit()
        {
            if (_InEdit)
            {
                // The values are restored without raising PropertyChanged, so bound views are not
                // told that they went back.
                _Data = _UndoData;
                _InEdit = false;
            }
        }

        /// <summary>
        /// Saves the order and rewrites its assets.
        /// </summary>
        public void EndEdit()
        {
            if (_InEdit)
            {
                // Save runs before the edit is closed. If it throws, _InEdit stays true and
                // CancelEdit can still restore the snapshot.
                DAL.OMDAL.WorkOrder.Save(this);
                _InEdit = false;
            }
        }

        #endregion

        /// <summary>
        /// If the object is serialized, its subscribers are not serialized with it.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
