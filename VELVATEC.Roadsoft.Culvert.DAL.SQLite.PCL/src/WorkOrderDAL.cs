/*
 * Reads and writes culvert work orders across two tables: CULV_WorkOrder holds each order's
 * details, and CULV_WOCulv links an order to a culvert together with an activity code. Create
 * inserts into both tables, Save updates both, and Delete only flags the order row, which is why
 * each read here filters on IsDeleted=0. GetWorkOrders returns a culvert's orders in a table with
 * fixed column types, and LoadActivities turns that table into WorkOrder objects by casting each
 * cell. Errors from most methods are rethrown as a plain Exception with the original kept as the
 * inner exception.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Entity.Core;
using System.Data.Common;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    /// <summary>
    /// Serves both the work-order interface and the generic asset-activity interface, with
    /// WorkOrder as the activity type, and hands its connection provider to the base constructor.
    /// </summary>
    public class WorkOrderDAL : DALBase, IWorkOrderDAL, IAssetActivityDAL<WorkOrder>
    {
        public WorkOrderDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// Create work order with new list of culvert ids
        /// </summary>
        /// <param name="w"></param>
        /// <returns>Work order ID</returns>
        public int Create(WorkOrder w)
        {
            // The INSERT and the SELECT run as one batch through GetScalar, so last_insert_rowid()
            // reports the row just added on that same connection. Its text is parsed to an int and
            // used as the work order ID. The ID column itself is set to one more than the current
            // largest ID (for example, largest 41 gives 42). IsNew is stored as 1, and both dates
            // are written as text using the DTMFS format.
            try
            {
                //WO data
                int workOrderID = Int32.Parse(Inline.GetScalar(
                            ConnectionProvider,
                          @"INSERT INTO CULV_WorkOrder 
              (ID, UserWorkOrderID, Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, WorkAuthBy, AssignedTo, WorkerComments, IsNew) 
            VALUES((SELECT MAX(ID)+1 FROM CULV_WorkOrder), @UserWorkOrderID, @Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, @WorkAuthBy, @AssignedTo, @WorkerComments, @IsNew); 
               SELECT last_insert_rowid() AS [ID]; ",
                                                        "@Status", w.Status,
                                                        "@Priority", w.Priority,
                                                        "@EnteredDate", w.DateEntered.ToString(DTMFS),
                                                        "@ComplDate", w.DateCompleted.ToString(DTMFS),
                                                        "@ShortDesc", w.DescriptionShort,
                                                        "@Description", w.Description,
                                                        "@WorkAuthBy", w.AuthorizedBy,
                                                        "@AssignedTo", w.AssignedTo,
                                                        "@WorkerComments", w.Comments,
                                                        "@UserWorkOrderID", w.UserWorkOrderID,
                                                        "@IsNew", 1
                                                                        ).ToString());

                // Links the new order to its culvert. The CULV_WOCulv row stores the returned ID
                // as WOItemID, plus the culvert ID and the activity's ID, and every read query in
                // this class joins on these columns.
                Inline.ExecuteNonQuery(ConnectionProvider,
                @"INSERT INTO CULV_WOCulv ( WOItemID, CulvertID, Activity )
                       VALUES (@ID, @CulvertID, @Activity )",
                                   "@ID", (int)workOrderID,
                                   "@CulvertID", w.CulvertID,
                                   "@Activity", w.Activity.ID);

                return workOrderID;
            }
            catch (Exception ex)
            {
                // A failure in either insert is rethrown with this message, with the database
                // exception available as InnerException.
                throw new Exception("Error in Culvert DAL.", ex);
            }
        }

        /// <summary>
        /// This method marks the work order as deleted
        /// </summary>
        public void Delete(WorkOrder workOrder)
        {
            try
            {
                // Soft delete: the row is kept but flagged, and every read query in this class
                // excludes it through IsDeleted=0. The matching CULV_WOCulv link rows are not
                // touched.
                Inline.ExecuteNonQuery(ConnectionProvider, true, "UPDATE CULV_WorkOrder SET [IsDeleted] = '1' WHERE [ID] = @ID",
                                               "@ID", workOrder.ID);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in Culvert DAL.", ex);
            }
        }

        /// <summary>
        /// this method returns the Work Orders that are not deleted and whose status is not 2
        /// </summary>
        public DataTable GetActiveWorkOrders()
        {
            try
            {
                // Joins each order to its culvert links and groups by order ID, so each order
                // appears once even when several culverts are linked. For such a group, SQLite
                // fills CulvertID and Activity from one of the grouped rows. Orders with Status 2,
                // orders flagged deleted, and orders with no link row (dropped by the inner join)
                // are left out. Results come newest EnteredDate first.
                return Inline.GetDataTable(ConnectionProvider, @"SELECT CULV_WorkOrder.ID, CULV_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', CULV_WorkOrder.EnteredDate, CULV_WorkOrder.ComplDate, CULV_WorkOrder.Status, CULV_WorkOrder.woPriority, 
                                          CULV_WorkOrder.ShortDesc, CULV_WorkOrder.Description, CULV_WorkOrder.WorkAuthBy, CULV_WorkOrder.AssignedTo, CULV_WorkOrder.WorkerComments, CULV_WorkOrder.IsUpdated, CULV_WOCulv.CulvertID,
                                          CULV_WOCulv.Activity
                                       FROM CULV_WorkOrder
                                          INNER JOIN CULV_WOCulv ON CULV_WorkOrder.ID = CULV_WOCulv.WOItemID 
                                       WHERE CULV_WorkOrder.IsDeleted=0 AND CULV_WorkOrder.Status<>2
                                       GROUP BY CULV_WorkOrder.ID
                                       ORDER BY EnteredDate DESC");
            }
            catch (Exception ex)
            {
                throw new Exception("Error in Culvert DAL.", ex);
            }
        }

        /// <summary>
        /// This method Gets the Work Order.
        /// </summary>
        /// <param name="id">The ID of the WO to retreive</param>
        /// <param name="culvertID">The ID of the Checked culvert</param>
        /// <returns>a workOrder with the target id</returns>
        public DataTable GetWorkOrder(int id, int culvertID)
        {
            // The columns are declared with fixed types before loading. DataTable.Load then puts
            // the reader's values into these typed columns, matched by name, instead of inferring
            // types from what SQLite returns.
            var returnTable = new DataTable();
            returnTable.Columns.Add("CulvertID", typeof(int));
            returnTable.Columns.Add("UserWorkOrderID", typeof(string));
            returnTable.Columns.Add("Activity", typeof(short));
            returnTable.Columns.Add("EnteredDate", typeof(DateTime));
            returnTable.Columns.Add("ComplDate", typeof(DateTime));
            returnTable.Columns.Add("Status", typeof(short));
            returnTable.Columns.Add("woPriority", typeof(short));
            returnTable.Columns.Add("ShortDesc", typeof(string));
            returnTable.Columns.Add("Description", typeof(string));
            returnTable.Columns.Add("WorkAuthBy", typeof(string));
            returnTable.Columns.Add("AssignedTo", typeof(string));
            returnTable.Columns.Add("WorkerComments", typeof(string));
            returnTable.Columns.Add("IsUpdated", typeof(bool));

            // This read opens its own connection and command directly and has no catch block, so
            // database errors reach the caller unwrapped.
            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Both the order ID and the culvert link must match, and the order must not be
                    // flagged deleted. An unknown ID, a deleted order, or a culvert not linked to
                    // that order gives an empty table that still has the typed columns above.
                    cmd.CommandText = @"SELECT CULV_WOCulv.CulvertID, CULV_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', CULV_WOCulv.Activity, CULV_WorkOrder.EnteredDate, 
                                          CULV_WorkOrder.ComplDate, CULV_WorkOrder.Status, CULV_WorkOrder.woPriority, CULV_WorkOrder.ShortDesc, CULV_WorkOrder.Description, 
                                          CULV_WorkOrder.WorkAuthBy, CULV_WorkOrder.AssignedTo, CULV_WorkOrder.WorkerComments, CULV_WorkOrder.IsUpdated   
                                       FROM CULV_WorkOrder    
                                          INNER JOIN CULV_WOCulv ON CULV_WOCulv.WOItemID = CULV_WorkOrder.ID
                                       WHERE CULV_WorkOrder.ID = @ID AND CULV_WorkOrder.IsDeleted=0 AND CULV_WOCulv.CulvertID = @CulvertID";
                    cmd.AddParameterWithValue("@CulvertID", culvertID);
                    cmd.AddParameterWithValue("@ID", id);
                    using (DbDataReader sqliteData = cmd.ExecuteReader())
                    {
                        returnTable.Load(sqliteData);
                    }
                }
                conn.Close();
            }
            return returnTable;
        }

        /// <summary>
        /// This method Gets all of the Work Orders for the target culvert.
        /// </summary>
        /// <param name="culvertID">The ID of the Checked culvert</param>
        /// <returns>A datatable containing all work orders associated with the target culvert</returns>
        public DataTable GetWorkOrders(int culvertID)
        {
            // LoadActivities relies on these types: it casts ID to int, both dates to DateTime,
            // and Status and woPriority to short. Here Activity is declared as byte.
            var returnTable = new DataTable();
            returnTable.Columns.Add("ID", typeof(int));
            returnTable.Columns.Add("UserWorkOrderID", typeof(string));
            returnTable.Columns.Add("EnteredDate", typeof(DateTime));
            returnTable.Columns.Add("ComplDate", typeof(DateTime));
            returnTable.Columns.Add("Status", typeof(short));
            returnTable.Columns.Add("woPriority", typeof(short));
            returnTable.Columns.Add("ShortDesc", typeof(string));
            returnTable.Columns.Add("Description", typeof(string));
            returnTable.Columns.Add("WorkAuthBy", typeof(string));
            returnTable.Columns.Add("AssignedTo", typeof(string));
            returnTable.Columns.Add("WorkerComments", typeof(string));
            returnTable.Columns.Add("IsUpdated", typeof(bool));
            returnTable.Columns.Add("Activity", typeof(byte));
            try
            {
                using (DbConnection conn = ConnectionProvider.CreateConnection())
                {
                    conn.Open();
                    using (DbCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        // Lists every non-deleted order linked to the culvert, one row per link,
                        // newest EnteredDate first. Status is not filtered, so completed orders
                        // are included, unlike GetActiveWorkOrders.
                        cmd.CommandText = @"SELECT CULV_WorkOrder.ID, CULV_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', CULV_WorkOrder.EnteredDate, 
                                          CULV_WorkOrder.ComplDate, CULV_WorkOrder.Status, CULV_WorkOrder.woPriority, CULV_WorkOrder.ShortDesc, CULV_WorkOrder.Description, 
                                          CULV_WorkOrder.WorkAuthBy, CULV_WorkOrder.AssignedTo, CULV_WorkOrder.WorkerComments, CULV_WorkOrder.IsUpdated, CULV_WOCulv.Activity
                                       FROM CULV_WorkOrder
                                          INNER JOIN CULV_WOCulv ON CULV_WorkOrder.ID = CULV_WOCulv.WOItemID 
                                       WHERE CULV_WOCulv.CulvertID = @CulvertID AND CULV_WorkOrder.IsDeleted=0
                                       ORDER BY EnteredDate DESC";

                        cmd.AddParameterWithValue("@CulvertID", culvertID);
                        using (DbDataReader sqliteData = cmd.ExecuteReader())
                        {
                            returnTable.Load(sqliteData);
                        }
                    }
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors from opening the connection, running the query or loading the table all
                // surface as this wrapped exception.
                throw new Exception("Error in Culvert DAL.", ex);
            }

            return returnTable;
        }

        /// <summary>
        /// Builds one WorkOrder per row returned by GetWorkOrders(assetID), keeping the same
        /// newest-first order. An asset with no orders gives an empty collection, and a failed
        /// query surfaces as the wrapped exception from GetWorkOrders.
        /// </summary>
        public ObservableCollection<WorkOrder> LoadActivities(int assetID)
        {
            var activityTable = GetWorkOrders(assetID);
            var activities = new ObservableCollection<WorkOrder>();
            foreach (DataRow activityRow in activityTable.Rows)
            {
                int id = (int)activityRow["ID"];
                string UserID = activityRow["UserWorkOrderID"].ToString();
                // Activity goes through its text form and byte.Parse before the lookup, so an
                // empty or non-numeric value throws. For example, a stored 3 becomes "3", then the
                // byte 3, which is passed to Lookups.ActivityLookup.GetByID.
                var activityType = Lookups.ActivityLookup.GetByID(byte.Parse(activityRow["Activity"].ToString()));
                DateTime enteredDate = (DateTime)activityRow["EnteredDate"];
                DateTime completedDate = (DateTime)activityRow["ComplDate"];
                short status = (short)activityRow["Status"];
                short priority = (short)activityRow["woPriority"];
                string shortDesc = activityRow["ShortDesc"].ToString();
                string description = activityRow["Description"].ToString();
                string authby = activityRow["WorkAuthBy"].ToString();
                string assignedTo = activityRow["AssignedTo"].ToString();
                string comments = activityRow["WorkerComments"].ToString();
                var isUpdated = false;
                // The guard leaves isUpdated false for a table that has no IsUpdated column.
                if (activityRow.Table.Columns.Contains("IsUpdated"))
                {
                    isUpdated = (bool)activityRow["IsUpdated"];
                }
                // assetID is passed as the culvert ID of every WorkOrder, because GetWorkOrders
                // selected only rows linked to that culvert.
                activities.Add(
                new WorkOrder(
                (int)id,
                assetID,
                UserID,
                activityType,
                enteredDate,
                completedDate,
                (short)status,
                (short)priority,
                shortDesc,
                description,
                authby,
                assignedTo,
                comments,
                isUpdated
                ));
            }
            return activities;
        }
        //used for Events and Construction
        public ObservableCollection<WorkOrder> LoadActivities(int assetID, int subAssetID)
        {
            // Delegates to the single-argument overload, so the returned orders depend only on
            // assetID.
            return LoadActivities(assetID);
        }

        /// <summary>
        /// This method UPDATEs the work order in the roadsoft database
        /// </summary>
        public void Save(WorkOrder workOrder)
        {
            try
            {
                // Overwrites every editable field of the order row and sets IsUpdated to 1.
                // UserWorkOrderID, IsNew and IsDeleted are left as they are. Dates are written as
                // text with the DTMFS format, the same way Create writes them.
                Inline.ExecuteNonQuery(ConnectionProvider, true,
                    @"UPDATE CULV_WorkOrder
             SET [Status] = @Status , 
                 [woPriority] = @Priority , 
                 [EnteredDate] = @EnteredDate , 
                 [ComplDate] = @ComplDate , 
                 [ShortDesc] = @ShortDesc , 
                 [Description] = @Description , 
                 [WorkAuthBy] = @WorkAuthBy , 
                 [AssignedTo] = @AssignedTo , 
                 [WorkerComments] = @WorkerComments,
                 [IsUpdated] = 1
             WHERE [ID] = @ID",
                "@ID", workOrder.ID,
                    "@Status", workOrder.Status,
                    "@Priority", workOrder.Priority,
                    "@EnteredDate", workOrder.DateEntered.ToString(DTMFS),
                    "@ComplDate", workOrder.DateCompleted.ToString(DTMFS),
                    "@ShortDesc", workOrder.DescriptionShort,
                    "@Description", workOrder.Description,
                    "@WorkAuthBy", workOrder.AuthorizedBy,
                    "@AssignedTo", workOrder.AssignedTo,
                    "@WorkerComments", workOrder.Comments
                    );
                // Then updates the link row for this order and culvert pair, storing the
                // activity's ID and flagging the row updated. If no link row exists for that pair,
                // this statement changes nothing.
                Inline.ExecuteNonQuery(ConnectionProvider, true,
                    @"UPDATE CULV_WOCulv
                SET IsUpdated=1,
                    [Activity] = @Activity
                WHERE WOItemID=@ID AND CulvertID=@CulvertID",
                "@Activity", workOrder.Activity.ID,
                "@ID", workOrder.ID,
                "@CulvertID", workOrder.CulvertID);
            }
            catch (Exception ex)
            {
                // A failure in either update is rethrown with this message, with the database
                // exception kept as InnerException.
                throw new Exception("Error in Culvert DAL.", ex);
            }
        }
    }
}
