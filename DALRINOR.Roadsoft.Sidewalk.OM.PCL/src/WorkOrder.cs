using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// A work order; the sidewalks it covers are its items ([dbo.Sidewalk_WOSidewalk], keyed by the work order's ID).
    /// </summary>
    [Table("Sidewalk_WorkOrder", "dbo", TableAttribute.InheritanceRule.NoInheritance, IsDataCollectEditable = true)]
    [DisplayName("Work Order")]
    public class WorkOrder : SidewalkActivity<WorkOrder>
    {
        /// <summary>
        /// Every item query is built from this name; item rows are keyed by WOItemID, which holds
        /// this work order's ID.
        /// </summary>
        private const string ITEMS_TABLE = "[dbo.Sidewalk_WOSidewalk]";

        private int _Status;
        private int _Priority;
        private DateTime _EnteredDate = DateTime.Today;
        private DateTime _ComplDate = DateTime.Today;
        private string _Description;
        private string _AssignedTo;
        private string _WorkerComments;
        private string _UserWorkOrderID;
        private int _WorkReasonID;
        private int _WorkAuthID;
        /// <summary>
        /// Null until WoItems is first read; SaveItems returns early while it is still null, so
        /// items that were never read are never rewritten.
        /// </summary>
        private List<WorkOrderItem> _WoItems;

        /// <summary>
        /// App.OM may be null, so the set passed on may be null; LoadItems checks DBSet for null
        /// before querying.
        /// </summary>
        public WorkOrder() : base(App.OM?.WorkOrderDBSet)
        {
        }

        [Column("Status", SqlDbType.SmallInt)]
        public int Status { get => _Status; set { _Status = value; OnPropertyChanged(); } }

        [Column("woPriority", SqlDbType.SmallInt)]
        public int Priority { get => _Priority; set { _Priority = value; OnPropertyChanged(); } }

        [DisplayName("Entered")]
        [Column("EnteredDate", SqlDbType.SmallDateTime)]
        public DateTime EnteredDate { get => _EnteredDate; set { _EnteredDate = value; OnPropertyChanged(); } }

        [DisplayName("Completed")]
        [Column("ComplDate", SqlDbType.SmallDateTime)]
        public DateTime ComplDate { get => _ComplDate; set { _ComplDate = value; OnPropertyChanged(); } }

        [Column("Description", SqlDbType.Text)]
        public string Description { get => _Description; set { _Description = value; OnPropertyChanged(); } }

        [DisplayName("Assigned To")]
        [Column("AssignedTo", SqlDbType.VarChar, 50)]
        public string AssignedTo { get => _AssignedTo; set { _AssignedTo = value; OnPropertyChanged(); } }

        [DisplayName("Worker Comments")]
        [Column("WorkerComments", SqlDbType.Text)]
        public string WorkerComments { get => _WorkerComments; set { _WorkerComments = value; OnPropertyChanged(); } }

        [DisplayName("Work Order ID")]
        [Column("UserWorkOrderID", SqlDbType.VarChar, 25)]
        public string UserWorkOrderID { get => _UserWorkOrderID; set { _UserWorkOrderID = value; OnPropertyChanged(); } }

        [DisplayName("Reason")]
        [Column("WorkReasonID", SqlDbType.TinyInt)]
        public int WorkReasonID { get => _WorkReasonID; set { _WorkReasonID = value; OnPropertyChanged(); } }

        [DisplayName("Authorization")]
        [Column("WorkAuthID", SqlDbType.TinyInt)]
        public int WorkAuthID { get => _WorkAuthID; set { _WorkAuthID = value; OnPropertyChanged(); } }

        /// <summary>
        /// The sidewalks the work order covers, read from the database on first use.
        /// </summary>
        [Browsable(false)]
        public List<WorkOrderItem> WoItems => _WoItems ?? (_WoItems = LoadItems());

        /// <summary>
        /// The item of the sidewalk the work order is edited for (its first item; made when there is none).
        /// </summary>
        [Browsable(false)]
        public WorkOrderItem WorkOrderItem
        {
            get
            {
                // Reading this property on a work order with no items adds an empty item
                // (SidewalkID 0). IsValid does not count that item, and SaveItems never writes it.
                if (WoItems.Count == 0)
                    WoItems.Add(new WorkOrderItem());
                return WoItems[0];
            }
        }

        public override string DisplayValue => EnteredDate.ToShortDateString() + " " + Description;

        /// <summary>
        /// associationID is taken as the sidewalk the new work order covers; reading WorkOrderItem
        /// creates the first item to hold it.
        /// </summary>
        public override WorkOrder DefaultModel(int associationID)
        {
            var model = new WorkOrder();
            model.WorkOrderItem.SidewalkID = associationID;
            model.DatabaseStateInitialized();
            return model;
        }

        /// <summary>
        /// Most recently entered first.
        /// </summary>
        public override IEnumerable<WorkOrder> DefaultOrder(IEnumerable<WorkOrder> items) => items.OrderByDescending(w => w.EnteredDate);

        public override bool IsValid(out string reason)
        {
            // At least one item must name a sidewalk (ID > 0); the placeholder that WorkOrderItem
            // adds does not count.
            bool valid = WoItems.Any(i => i.SidewalkID > 0);
            reason = valid ? string.Empty : "The work order covers no sidewalk.";
            return valid;
        }

        public override void Save()
        {
            // The work order row is written first, then its items, which are keyed by its ID.
            base.Save();
            SaveItems();
        }

        public override void Delete()
        {
            base.Delete();
            // Item rows are flagged as deleted and updated rather than removed.
            DALUtils.Inline.ExecuteNonQuery(DBSet.ConnectionProvider, "UPDATE " + ITEMS_TABLE + " SET IsDeleted=1, IsUpdated=1 WHERE WOItemID=@id", "@id", ID);
        }

        private List<WorkOrderItem> LoadItems()
        {
            var items = new List<WorkOrderItem>();
            // An unsaved work order (ID <= 0), or one with no set, has no stored items, so an
            // empty list is returned without a query.
            if (ID <= 0 || DBSet == null)
                return items;
            var table = DALUtils.Inline.GetDataTable(DBSet.ConnectionProvider,
                "SELECT SidewalkID, Activity FROM " + ITEMS_TABLE + " WHERE WOItemID=@id AND IFNULL(IsDeleted,0)<>1", "@id", ID);
            foreach (DataRow row in table.Rows)
                items.Add(new WorkOrderItem { SidewalkID = Convert.ToInt32(row["SidewalkID"]), Activity = Convert.ToInt32(row["Activity"]) });
            return items;
        }

        /// <summary>
        /// Writes the items: existing rows are updated, new ones inserted, rows of sidewalks no longer covered marked deleted.
        /// </summary>
        private void SaveItems()
        {
            // If the items were never loaded, there is nothing to write.
            if (_WoItems == null)
                return;
            var provider = DBSet.ConnectionProvider;
            // Items with no sidewalk (ID 0) are dropped, including the placeholder that
            // WorkOrderItem adds.
            var kept = _WoItems.Where(i => i.SidewalkID > 0).ToList();
            // This query has no IsDeleted filter, so a sidewalk that was removed earlier and is
            // added again is revived by the UPDATE (IsDeleted=0) rather than inserted a second
            // time.
            var stored = DALUtils.Inline.GetDataTable(provider, "SELECT SidewalkID FROM " + ITEMS_TABLE + " WHERE WOItemID=@id", "@id", ID)
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["SidewalkID"])).ToList();
            foreach (var item in kept)
            {
                // Example: stored {3, 5} and kept {5, 7}: 5 is updated, 7 is inserted, and 3 is
                // flagged as deleted below.
                if (stored.Contains(item.SidewalkID))
                    DALUtils.Inline.ExecuteNonQuery(provider, "UPDATE " + ITEMS_TABLE + " SET Activity=@activity, IsDeleted=0, IsUpdated=1 WHERE WOItemID=@id AND SidewalkID=@sidewalk",
                        "@activity", item.Activity, "@id", ID, "@sidewalk", item.SidewalkID);
                else
                    DALUtils.Inline.ExecuteNonQuery(provider, "INSERT INTO " + ITEMS_TABLE + " (WOItemID, SidewalkID, Activity, IsDeleted, IsUpdated, IsNew) VALUES (@id, @sidewalk, @activity, 0, 1, 1)",
                        "@id", ID, "@sidewalk", item.SidewalkID, "@activity", item.Activity);
            }
            // Every stored row whose sidewalk is no longer kept is flagged, including rows that
            // were already flagged.
            foreach (var gone in stored.Where(s => kept.All(i => i.SidewalkID != s)))
                DALUtils.Inline.ExecuteNonQuery(provider, "UPDATE " + ITEMS_TABLE + " SET IsDeleted=1, IsUpdated=1 WHERE WOItemID=@id AND SidewalkID=@sidewalk", "@id", ID, "@sidewalk", gone);
        }
    }

    /// <summary>
    /// A sidewalk a work order covers, with the activity to do there.
    /// </summary>
    public class WorkOrderItem
    {
        /// <summary>
        /// 0 means no sidewalk; items with 0 are neither valid nor saved.
        /// </summary>
        public int SidewalkID { get; set; }
        public int Activity { get; set; }
    }
}
