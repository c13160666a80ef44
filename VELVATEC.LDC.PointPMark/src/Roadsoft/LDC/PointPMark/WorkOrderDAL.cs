/*
 * Reads and writes point marking work orders in SQLite through inline SQL. Each order is a
 * PMARK_WorkOrder row tied to a marking by a PMARK_WOPMark link row, which also holds the
 * activity. Create inserts the order and its link in one transaction; Save rewrites both and flags
 * them updated; Delete only sets flags. The Get methods all extend the shared SELECT, so they
 * return the same columns. The LoadActivities overloads go through WorkOrder.GetWorkOrders instead
 * of these queries.
 */
namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using DALRINOR.Common.DB.PCL;
    using DALRINOR.Common.Extensions.PCL;
    using DALRINOR.Entity.Core;
    using VELVATEC.Roadsoft.PointPMark.OM;

    /// <summary>
    /// Work orders of point markings: PMARK_WorkOrder holds the order, PMARK_WOPMark links it to a marking with the
    /// activity. Deleting only sets IsDeleted (the row still has to reach the office), so every read skips deleted orders.
    /// </summary>
    public class WorkOrderDAL : DALBase, IWorkOrderDAL
    {
        /// <summary>
        /// Ends with an open WHERE and a trailing space, so callers append "AND ..." clauses
        /// directly. The inner join means an order with no live link row is never returned.
        /// </summary>
        private const string SELECT = @"SELECT w.ID, l.PointMarkID, w.UserWorkOrderID, l.Activity, w.EnteredDate, w.ComplDate, w.Status, w.woPriority,
                                               w.ShortDesc, w.Description, w.WorkAuthBy, w.AssignedTo, w.WorkerComments, w.IsUpdated
                                        FROM PMARK_WorkOrder w
                                          INNER JOIN PMARK_WOPMark l ON l.WOItemID = w.ID
                                        WHERE w.IsDeleted = 0 AND l.IsDeleted = 0 ";

        public WorkOrderDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public int Create(WorkOrder workOrder)
        {
            using (var connection = ConnectionProvider.CreateConnection(true))
            {
                connection.Open();
                // The order row and its link are committed together; if either insert fails,
                // neither stays.
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // last_insert_rowid() is read on the same connection right after the
                        // insert, so it yields the new order's ID. SQLite returns it as a 64-bit
                        // value, which Convert.ToInt32 narrows.
                        int id = Convert.ToInt32(DALUtils.Inline.GetScalar(transaction,
                            @"INSERT INTO PMARK_WorkOrder (Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, WorkAuthBy, AssignedTo, WorkerComments, UserWorkOrderID)
                              VALUES (@Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, @WorkAuthBy, @AssignedTo, @WorkerComments, @UserWorkOrderID);
                              SELECT last_insert_rowid()",
                            "@Status", workOrder.Status,
                            "@Priority", workOrder.Priority,
                            "@EnteredDate", workOrder.DateEntered.ToString(DTMFS),
                            "@ComplDate", workOrder.DateCompleted.ToString(DTMFS),
                            "@ShortDesc", workOrder.DescriptionShort,
                            "@Description", workOrder.Description,
                            "@WorkAuthBy", workOrder.AuthorizedBy,
                            "@AssignedTo", workOrder.AssignedTo,
                            "@WorkerComments", workOrder.Comments,
                            "@UserWorkOrderID", workOrder.UserWorkOrderID));
                        // The link row uses the ID just read. The same statement flags the marking
                        // itself IsUpdated.
                        DALUtils.Inline.ExecuteNonQuery(transaction,
                            @"INSERT INTO PMARK_WOPMark (WOItemID, PointMarkID, Activity) VALUES (@ID, @PointMarkID, @Activity);
                              UPDATE PMARK_Point SET IsUpdated=1 WHERE ID = @PointMarkID",
                            "@ID", id,
                            "@PointMarkID", workOrder.PointMarkID,
                            "@Activity", workOrder.Activity.ID);
                        transaction.Commit();
                        return id;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        // The original exception is kept as the inner exception.
                        throw new PointMarkOMException("Error saving work order.", ex);
                    }
                }
            }
        }

        public void Delete(WorkOrder workOrder)
        {
            // Every link of the order is flagged, not just one marking's, so the order drops out
            // of all markings' lists at once.
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"UPDATE PMARK_WorkOrder SET IsDeleted=1 WHERE ID = @ID;
                  UPDATE PMARK_WOPMark SET IsDeleted=1 WHERE WOItemID = @ID",
                "@ID", workOrder.ID);
        }

        public DataTable GetWorkOrder(int workOrderID, int culvertID)
        {
            // Both the order ID and the marking must match. An order asked for through a marking
            // it is not linked to gives an empty table.
            return DALUtils.Inline.GetDataTable(ConnectionProvider, SELECT + "AND w.ID = @ID AND l.PointMarkID = @PointMarkID",
                "@ID", workOrderID, "@PointMarkID", culvertID);
        }

        public DataTable GetWorkOrders(int culvertID)
        {
            // Newest entered order first.
            return DALUtils.Inline.GetDataTable(ConnectionProvider, SELECT + "AND l.PointMarkID = @PointMarkID ORDER BY w.EnteredDate DESC",
                "@PointMarkID", culvertID);
        }

        public DataTable GetActiveWorkOrders()
        {
            // Without GROUP BY, an order linked to two markings would come back twice, once per
            // link. With it there is one row per order, and SQLite takes PointMarkID and Activity
            // from one of that order's link rows.
            return DALUtils.Inline.GetDataTable(ConnectionProvider, SELECT + "AND w.Status <> @Completed GROUP BY w.ID ORDER BY w.EnteredDate DESC",
                "@Completed", StatusWorkOrder.Completed);
        }

        /// <summary>
        /// Saves the order and the activity of its link to the marking; the order, the link and the marking are flagged updated.
        /// </summary>
        public void Save(WorkOrder workOrder)
        {
            // The order row changes for every marking that shares it. The activity changes only on
            // this marking's link, so other markings' links keep their own activity.
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"UPDATE PMARK_WorkOrder
                  SET Status=@Status, woPriority=@Priority, EnteredDate=@EnteredDate, ComplDate=@ComplDate, ShortDesc=@ShortDesc,
                      Description=@Description, WorkAuthBy=@WorkAuthBy, AssignedTo=@AssignedTo, WorkerComments=@WorkerComments,
                      UserWorkOrderID=@UserWorkOrderID, IsUpdated=1
                  WHERE ID = @ID;
                  UPDATE PMARK_WOPMark SET Activity=@Activity, IsUpdated=1 WHERE WOItemID = @ID AND PointMarkID = @PointMarkID;
                  UPDATE PMARK_Point SET IsUpdated=1 WHERE ID = @PointMarkID",
                "@ID", workOrder.ID,
                "@PointMarkID", workOrder.PointMarkID,
                "@Status", workOrder.Status,
                "@Priority", workOrder.Priority,
                "@EnteredDate", workOrder.DateEntered.ToString(DTMFS),
                "@ComplDate", workOrder.DateCompleted.ToString(DTMFS),
                "@ShortDesc", workOrder.DescriptionShort,
                "@Description", workOrder.Description,
                "@WorkAuthBy", workOrder.AuthorizedBy,
                "@AssignedTo", workOrder.AssignedTo,
                "@WorkerComments", workOrder.Comments,
                "@UserWorkOrderID", workOrder.UserWorkOrderID,
                "@Activity", workOrder.Activity.ID);
        }

        public ObservableCollection<WorkOrder> LoadActivities(int assetID)
        {
            // Builds a new collection on every call, so callers never share one instance.
            return new ObservableCollection<WorkOrder>(WorkOrder.GetWorkOrders(assetID));
        }

        public ObservableCollection<WorkOrder> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }
    }
}
