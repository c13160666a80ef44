/*
 * Stores each work order as a header row in GRAIL_WorkOrder, linked to a guardrail through a
 * GRAIL_WOGrail row that holds GrailID and the activity. Every read joins the two tables and skips
 * headers with IsDeleted set. LoadActivities and GetActiveWorkOrders map rows to WorkOrder objects
 * through PopulateWorkOrders, which resolves the activity through the activity lookup. Create
 * inserts the header, the link row and the Grail update flag in one transaction and marks the
 * order IsNew. Delete uses that flag to choose between removing the rows and only flagging them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Core;
using VELVATEC.Roadsoft.Guardrail.OM;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class WorkOrderDAL : DALRINOR.Common.DB.PCL.DALBase, IWorkOrderDAL, IAssetActivityDAL<WorkOrder>
    {
        public WorkOrderDAL(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider) :
            base(connectionProvider)
        {
        }

        #region IWorkOrderDAL Members

        /// <summary>
        /// First sets IsDeleted on the header, which hides it from every read in this class.
        /// Headers still marked IsNew, as Create leaves them, are then removed outright, along with
        /// their link to this guardrail; any other order keeps only the flag. The two commands run
        /// separately, so if the second fails, the header has already been flagged.
        /// </summary>
        public void Delete(WorkOrder workOrder)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE GRAIL_WorkOrder SET IsDeleted=1 WHERE ID=@ID",
                "@ID", workOrder.ID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM GRAIL_WOGrail WHERE IsNew = 1 AND WOItemID = @ID AND GrailID = @GrailID;
              DELETE FROM GRAIL_WorkOrder WHERE IsNew = 1 AND ID = @ID ",
                "@ID", workOrder.ID, "@GrailID", workOrder.GuardrailID);
        }

        /// <summary>
        /// Returns the order only as it is linked to the given guardrail. A deleted order, an
        /// unknown ID or an order linked only to other guardrails yields an empty table.
        /// </summary>
        public DataTable GetWorkOrder(int id, int grailID)
        {
            // The same schema is declared in GetWorkOrders and GetActiveWorkOrdersDataTable.
            // PopulateWorkOrders unboxes ID, EnteredDate, Status, woPriority and IsUpdated
            // directly, so it depends on these declared types.
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof (int));
            dt.Columns.Add("GrailID", typeof (int));
            dt.Columns.Add("UserWorkOrderID", typeof (string));
            dt.Columns.Add("Activity", typeof (short));
            dt.Columns.Add("EnteredDate", typeof (DateTime));
            dt.Columns.Add("ComplDate", typeof (DateTime));
            dt.Columns.Add("Status", typeof (short));
            dt.Columns.Add("woPriority", typeof (short));
            dt.Columns.Add("ShortDesc", typeof (string));
            dt.Columns.Add("Description", typeof (string));
            dt.Columns.Add("WorkAuthBy", typeof (string));
            dt.Columns.Add("AssignedTo", typeof (string));
            dt.Columns.Add("WorkerComments", typeof (string));
            dt.Columns.Add("IsUpdated", typeof (bool));
            using (var cnn = ConnectionProvider.CreateConnection())
            {
                cnn.Open();
                using (var cmd = cnn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT GRAIL_WorkOrder.ID, GRAIL_WOGrail.GrailID, GRAIL_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', GRAIL_WOGrail.Activity, GRAIL_WorkOrder.EnteredDate, 
                                          GRAIL_WorkOrder.ComplDate, GRAIL_WorkOrder.Status, GRAIL_WorkOrder.woPriority, GRAIL_WorkOrder.ShortDesc, GRAIL_WorkOrder.Description, 
                                          GRAIL_WorkOrder.WorkAuthBy, GRAIL_WorkOrder.AssignedTo, GRAIL_WorkOrder.WorkerComments, GRAIL_WorkOrder.IsUpdated   
                                       FROM GRAIL_WorkOrder    
                                          INNER JOIN GRAIL_WOGrail ON GRAIL_WOGrail.WOItemID = GRAIL_WorkOrder.ID
                                       WHERE GRAIL_WorkOrder.ID = @ID AND GRAIL_WorkOrder.IsDeleted=0 AND GRAIL_WOGrail.GrailID = @GrailID";
                    cmd.AddParameterWithValue("@GrailID", grailID);
                    cmd.AddParameterWithValue("@ID", id);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cnn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Lists every non-deleted order linked to one guardrail, newest EnteredDate first. An
        /// order appears once for each link row it has to this guardrail.
        /// </summary>
        public DataTable GetWorkOrders(int grailID)
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof (int));
            dt.Columns.Add("GrailID", typeof (int));
            dt.Columns.Add("UserWorkOrderID", typeof (string));
            dt.Columns.Add("Activity", typeof (short));
            dt.Columns.Add("EnteredDate", typeof (DateTime));
            dt.Columns.Add("ComplDate", typeof (DateTime));
            dt.Columns.Add("Status", typeof (short));
            dt.Columns.Add("woPriority", typeof (short));
            dt.Columns.Add("ShortDesc", typeof (string));
            dt.Columns.Add("Description", typeof (string));
            dt.Columns.Add("WorkAuthBy", typeof (string));
            dt.Columns.Add("AssignedTo", typeof (string));
            dt.Columns.Add("WorkerComments", typeof (string));
            dt.Columns.Add("IsUpdated", typeof (bool));
            using (var cnn = ConnectionProvider.CreateConnection())
            {
                cnn.Open();
                using (var cmd = cnn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT GRAIL_WorkOrder.ID, GRAIL_WOGrail.GrailID, GRAIL_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', GRAIL_WOGrail.Activity, GRAIL_WorkOrder.EnteredDate, 
                                          GRAIL_WorkOrder.ComplDate, GRAIL_WorkOrder.Status, GRAIL_WorkOrder.woPriority, GRAIL_WorkOrder.ShortDesc, GRAIL_WorkOrder.Description, 
                                          GRAIL_WorkOrder.WorkAuthBy, GRAIL_WorkOrder.AssignedTo, GRAIL_WorkOrder.WorkerComments, GRAIL_WorkOrder.IsUpdated
                                       FROM GRAIL_WorkOrder
                                          INNER JOIN GRAIL_WOGrail ON GRAIL_WorkOrder.ID = GRAIL_WOGrail.WOItemID 
                                       WHERE GRAIL_WOGrail.GrailID = @GrailID AND GRAIL_WorkOrder.IsDeleted=0
                                       ORDER BY EnteredDate DESC";
                    cmd.AddParameterWithValue("@GrailID", grailID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cnn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Updates the header fields and sets IsUpdated, then updates the link row's activity;
        /// UserWorkOrderID is not changed. The two commands run separately, so if the second fails,
        /// the header update stays in place. Dates are passed here as DateTime values, whereas
        /// Create formats them as yyyy-MM-dd strings.
        /// </summary>
        public void Save(WorkOrder workOrder)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE GRAIL_WorkOrder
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
                "@ID", workOrder.ID, "@Status", workOrder.Status,
                "@Priority", workOrder.Priority, "@EnteredDate", workOrder.DateEntered,
                "@ComplDate", workOrder.DateCompleted, "@ShortDesc", workOrder.DescriptionShort,
                "@Description", workOrder.Description, "@WorkAuthBy", workOrder.AuthorizedBy,
                "@AssignedTo", workOrder.AssignedTo, "@WorkerComments", workOrder.Comments);
            // Only the link for this order and this guardrail is changed, so the same order's
            // links to other guardrails keep their activity and flag.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE GRAIL_WOGrail
             SET IsUpdated=1,
                 [Activity] = @Activity
             WHERE WOItemID=@ID AND GrailID=@GrailID",
                "@Activity", workOrder.Activity.ID, "@ID", workOrder.ID, "@GrailID", workOrder.GuardrailID);
        }
        
        #endregion

        #region IAssetActivityDAL<WorkOrder> Members

        /// <summary>
        /// GetWorkOrders runs the query at once, and the ObservableCollection constructor then
        /// enumerates PopulateWorkOrders, so every row is mapped before returning.
        /// </summary>
        public ObservableCollection<WorkOrder> LoadActivities(int assetID)
        {
            var collection = GetWorkOrders(assetID);
            return new ObservableCollection<WorkOrder>(PopulateWorkOrders(collection));
        }

        /// <summary>
        /// subAssetID is ignored; orders are loaded per guardrail only.
        /// </summary>
        public ObservableCollection<WorkOrder> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion

        #region IWorkOrderDAL Members

        /// <summary>
        /// The query runs when this method is called, but the returned sequence maps rows lazily as
        /// the caller enumerates it.
        /// </summary>
        public IEnumerable<WorkOrder> GetActiveWorkOrders()
        {
            var workOrders = GetActiveWorkOrdersDataTable();
            return PopulateWorkOrders(workOrders);
        }

        /// <summary>
        /// Unlike GetWorkOrders, there is no guardrail filter. Rows come from every guardrail,
        /// newest first, excluding status 2 and deleted headers.
        /// </summary>
        private DataTable GetActiveWorkOrdersDataTable()
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof (int));
            dt.Columns.Add("GrailID", typeof (int));
            dt.Columns.Add("UserWorkOrderID", typeof (string));
            dt.Columns.Add("Activity", typeof (short));
            dt.Columns.Add("EnteredDate", typeof (DateTime));
            dt.Columns.Add("ComplDate", typeof (DateTime));
            dt.Columns.Add("Status", typeof (short));
            dt.Columns.Add("woPriority", typeof (short));
            dt.Columns.Add("ShortDesc", typeof (string));
            dt.Columns.Add("Description", typeof (string));
            dt.Columns.Add("WorkAuthBy", typeof (string));
            dt.Columns.Add("AssignedTo", typeof (string));
            dt.Columns.Add("WorkerComments", typeof (string));
            dt.Columns.Add("IsUpdated", typeof (bool));

            using (var cnn = ConnectionProvider.CreateConnection())
            {
                cnn.Open();
                using (var cmd = cnn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The join yields one row per link, so an order linked to two guardrails
                    // appears twice, once with each GrailID.
                    cmd.CommandText = @"SELECT GRAIL_WorkOrder.ID, GRAIL_WOGrail.GrailID, GRAIL_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', GRAIL_WOGrail.Activity, GRAIL_WorkOrder.EnteredDate, 
                                          GRAIL_WorkOrder.ComplDate, GRAIL_WorkOrder.Status, GRAIL_WorkOrder.woPriority, GRAIL_WorkOrder.ShortDesc, GRAIL_WorkOrder.Description, 
                                          GRAIL_WorkOrder.WorkAuthBy, GRAIL_WorkOrder.AssignedTo, GRAIL_WorkOrder.WorkerComments, GRAIL_WorkOrder.IsUpdated
                                       FROM GRAIL_WorkOrder
                                          INNER JOIN GRAIL_WOGrail ON GRAIL_WorkOrder.ID = GRAIL_WOGrail.WOItemID 
                                       WHERE GRAIL_WorkOrder.Status<>2 AND GRAIL_WorkOrder.IsDeleted=0
                                       ORDER BY EnteredDate DESC";
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cnn.Close();
            }
            return dt;
        }

        #endregion

        /// <summary>
        /// Maps each joined row to a WorkOrder, lazily and one per row. Both tables built in this
        /// class carry every column read here.
        /// </summary>
        private IEnumerable<WorkOrder> PopulateWorkOrders(DataTable workOrders)
        {
            foreach (DataRow dr in workOrders.Rows)
            {
                var id = (int) dr["ID"];
                // GrailID is parsed from its text, which works whatever numeric type the column
                // holds.
                var grailID = int.Parse(dr["GrailID"].ToString());
                var userWorkOrderID = dr["UserWorkOrderID"].ToString();
                // EnteredDate is unboxed directly, so unlike ComplDate it must be non-NULL.
                var dateEntered = (DateTime) dr["EnteredDate"];
                // A NULL ComplDate (an order not yet completed) is read as DateTime.MinValue.
                var dateCompleted = dr["ComplDate"] == DBNull.Value
                    ? DateTime.MinValue
                    : (DateTime) dr["ComplDate"];
                var status = (short) dr["Status"];
                var priority = (short) dr["woPriority"];
                var descriptionShort = dr["ShortDesc"].ToString();
                var description = dr["Description"].ToString();
                var workorderAuth = dr["WorkAuthBy"].ToString();
                var assignedTo = dr["AssignedTo"].ToString();
                var comments = dr["WorkerComments"].ToString();
                // Activity is read as text and parsed as a byte, so its value must fall within 0
                // to 255 before it reaches the lookup.
                ActivityLookupValue activity = Lookups.ActivityLookup.GetByID(
                    byte.Parse(dr["Activity"].ToString()));

                // IsUpdated is read only when the table has that column and otherwise defaults to
                // false. Both tables built here declare it, and a NULL value there would make the
                // cast throw.
                bool B = false;
                if (dr.Table.Columns.Contains("IsUpdated"))
                    B = (bool) dr["IsUpdated"];
                yield return new WorkOrder(id, grailID, userWorkOrderID, activity, dateEntered, dateCompleted, status,
                    priority, descriptionShort, description, workorderAuth,
                    assignedTo, comments, B);
            }
        }

        #region IWorkOrderDAL Members

        /// <summary>
        /// Inserts the header with IsUpdated and IsNew set to 1, reads back the new ID, links the
        /// order to its guardrail with the activity, and flags the parent Grail row. All of this
        /// runs in one transaction on a connection from the static OMDAL provider.
        /// </summary>
        public void Create(WorkOrder workOrder)
        {
            using (var cnn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cnn.Open();
                using (var tx = cnn.BeginTransaction())
                {
                    long id;
                    try
                    {
                        // The cast to long expects the 64-bit rowid that last_insert_rowid()
                        // returns for the insert just made on this connection. Dates are written
                        // as yyyy-MM-dd text, which drops the time of day. An unset DateCompleted
                        // of DateTime.MinValue is stored as that date's string, not as NULL.
                        id = (long)Inline.GetScalar(tx, @"INSERT INTO GRAIL_WorkOrder (Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, WorkAuthBy, AssignedTo, WorkerComments, UserWorkOrderID, IsUpdated, IsNew)
                           VALUES(@Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, @WorkAuthBy, @AssignedTo, @WorkerComments, @UserWorkOrderID, 1, 1);
                       SELECT last_insert_rowid() AS [ID]",
                            "@Status", workOrder.Status, "@Priority", workOrder.Priority,
                            "@EnteredDate", string.Format("{0:yyyy-MM-dd}", workOrder.DateEntered), "@ComplDate", string.Format("{0:yyyy-MM-dd}", workOrder.DateCompleted),
                            "@ShortDesc", workOrder.DescriptionShort, "@Description", workOrder.Description,
                            "@WorkAuthBy", workOrder.AuthorizedBy, "@AssignedTo", workOrder.AssignedTo,
                            "@WorkerComments", workOrder.Comments, "@UserWorkOrderID", workOrder.UserWorkOrderID);

                        // The link row uses the new id, so it must follow the header insert inside
                        // the same transaction.
                        Inline.ExecuteNonQuery(tx, "INSERT INTO GRAIL_WOGrail (WOItemID, GrailID, Activity)  VALUES (@ID, @GrailID, @Activity)",
                                               "@ID", id, "@GrailID", workOrder.GuardrailID,
                                               "@Activity", workOrder.Activity.ID);
                        // Marks the guardrail itself as updated, as the material writes also do.
                        Inline.ExecuteNonQuery(tx, "UPDATE GRAIL SET IsUpdated=1 WHERE GRAIL.ID = @GrailID", "@GrailID", workOrder.GuardrailID);
                        tx.Commit();
                    }
                    catch (Exception ex)
                    {
                        id = 0;
                        // On any failure, all three statements roll back together, and the error
                        // is rethrown as a GuardrailOMException with the original error inside.
                        tx.Rollback();
                        throw new GuardrailOMException(
                            "Error saving work order.", ex);
                    }
                    cnn.Close();
                }
            }
        }

        #endregion
    }
}
