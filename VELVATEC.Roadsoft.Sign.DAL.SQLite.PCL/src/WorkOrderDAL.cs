/*
 * Reads and writes work orders in the SQLite table SIGN_WorkOrder, and their links to signs and
 * supports in SIGN_WOSuppSign. Create inserts an order row and returns its new ID. CreateAssets
 * then adds link rows for that ID. Save updates the order row and then replaces that support's
 * links through UpdateAssets. Deletion is soft: IsDeleted is set to 1, and all three readers
 * filter on IsDeleted=0. LoadActivities reads the orders for one support through GetWorkOrders and
 * builds a WorkOrder from each row. Dates are stored as strings formatted with DTMFS.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

using static DALRINOR.Common.DB.PCL.DALUtils;

using DataRow = System.Data.DataRow;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Holds no state of its own. Every call reaches the database through the connection provider
    /// given to the base class.
    /// </summary>
    public class WorkOrderDAL : DALBase, IWorkOrderDAL, IDAL
    {
        #region Constructors

        public WorkOrderDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The new ID is computed inside the insert as MAX(ID)+1, so if the highest existing ID is
        /// 41 the row gets 42. The second statement returns last_insert_rowid(), which GetScalar
        /// hands back and which is parsed from its text. Every created row gets IsNew = 1. No link
        /// rows are written here; CreateAssets takes the returned ID.
        /// </summary>
        public int Create(WorkOrder w)
        {
            int ret = Int32.Parse(Inline.GetScalar(ConnectionProvider,
                                         @"INSERT INTO SIGN_WorkOrder (ID, UserWorkOrderID, Status, woPriority, EnteredDate, ComplDate, ShortDesc, Description, WorkAuthBy, AssignedTo, WorkerComments, IsNew) 
               VALUES((SELECT MAX(ID)+1 FROM SIGN_WorkOrder), @UserWorkOrderID, @Status, @Priority, @EnteredDate, @ComplDate, @ShortDesc, @Description, @WorkAuthBy, @AssignedTo, @WorkerComments, @IsNew); 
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
               )
               .ToString());
            return ret;
        }

        /// <summary>
        /// Each asset whose work type ID is nonzero gets one link row with its own SignID and
        /// SupportID. Assets with work type ID 0 are skipped, so an empty list, or one whose types
        /// are all 0, inserts nothing. Each row is a separate statement.
        /// </summary>
        public void CreateAssets(IList<WorkOrderAsset> workOrderAssets, int id, int supportID)
        {
            foreach (WorkOrderAsset woa in workOrderAssets)
            {
                if (woa.WorkType.ID != 0)
                {
                    string sqlInsertWOA = @"INSERT INTO SIGN_WOSuppSign (WOItemID, SignID, SupportID, WorkType) 
                                                VALUES(@WorkOrderID, @SignID, @SupportID, @WorkType); ";

                    Inline.ExecuteNonQuery(this.ConnectionProvider, sqlInsertWOA,
                        "@WorkOrderID", id, "@SignID", woa.SignID, "@SupportID", woa.SupportID, "@WorkType", woa.WorkType.ID);
                }
            }
        }

        /// <summary>
        /// Only the IsDeleted flag changes. The row and its SIGN_WOSuppSign links remain, and the
        /// readers hide the order because they filter on IsDeleted=0.
        /// </summary>
        public void Delete(WorkOrder workOrder)
        {
            Inline.ExecuteNonQuery(this.ConnectionProvider, true,
                "UPDATE SIGN_WorkOrder SET [IsDeleted] = '1' WHERE [ID] = @ID",
                                   "@ID", workOrder.ID);
        }

        /// <summary>
        /// The inner join leaves out orders that have no link rows. GROUP BY ID turns an order
        /// linked to several signs or supports into a single row, so SupportID comes from just one
        /// of its links. Deleted orders and orders with Status 2 are excluded, and the newest
        /// entered come first.
        /// </summary>
        public DataTable GetActiveWorkOrders()
        {
            return Inline.GetDataTable(this.ConnectionProvider, @"SELECT SIGN_WorkOrder.ID, SIGN_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', SIGN_WorkOrder.EnteredDate, SIGN_WorkOrder.ComplDate, SIGN_WorkOrder.Status, SIGN_WorkOrder.woPriority, 
                  SIGN_WorkOrder.ShortDesc, SIGN_WorkOrder.Description, SIGN_WorkOrder.WorkAuthBy, SIGN_WorkOrder.AssignedTo, SIGN_WorkOrder.WorkerComments, SIGN_WorkOrder.IsUpdated, SIGN_WOSuppSign.SupportID
               FROM SIGN_WorkOrder
                  INNER JOIN SIGN_WOSuppSign ON SIGN_WorkOrder.ID = SIGN_WOSuppSign.WOItemID 
               WHERE SIGN_WorkOrder.IsDeleted=0 AND SIGN_WorkOrder.Status<>2
               GROUP BY SIGN_WorkOrder.ID
               ORDER BY EnteredDate DESC");
        }

        /// <summary>
        /// Needs no link row, since there is no join. It returns an empty table when the ID does
        /// not exist or the order is soft-deleted.
        /// </summary>
        public DataTable GetWorkOrder(int id)
        {
            // The columns are declared with their types before loading. Code that reads these rows
            // casts straight to int, DateTime, short and bool.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("UserWorkOrderID", typeof(string));
            dt.Columns.Add("EnteredDate", typeof(DateTime));
            dt.Columns.Add("ComplDate", typeof(DateTime));
            dt.Columns.Add("Status", typeof(short));
            dt.Columns.Add("woPriority", typeof(short));
            dt.Columns.Add("ShortDesc", typeof(string));
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("WorkAuthBy", typeof(string));
            dt.Columns.Add("AssignedTo", typeof(string));
            dt.Columns.Add("WorkerComments", typeof(string));
            dt.Columns.Add("IsUpdated", typeof(bool));

            // Each call opens its own connection, and the using block disposes it even if the
            // reader throws.
            using (var conn = this.ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT SIGN_WorkOrder.ID, SIGN_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', SIGN_WorkOrder.EnteredDate, SIGN_WorkOrder.ComplDate, SIGN_WorkOrder.Status, SIGN_WorkOrder.woPriority, 
                                          SIGN_WorkOrder.ShortDesc, SIGN_WorkOrder.Description, SIGN_WorkOrder.WorkAuthBy, SIGN_WorkOrder.AssignedTo, SIGN_WorkOrder.WorkerComments, SIGN_WorkOrder.IsUpdated   
                                       FROM SIGN_WorkOrder
                                       WHERE SIGN_WorkOrder.ID = @ID AND SIGN_WorkOrder.IsDeleted=0";

                    cmd.AddParameterWithValue("@ID", id);

                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }

                conn.Close();
            }

            return dt;
        }

        /// <summary>
        /// Matches orders through any link row on the given support. GROUP BY ID makes an order
        /// with three signs on that support appear once. Unlike GetActiveWorkOrders, every status
        /// is included; deleted orders are still left out. The newest entered come first.
        /// </summary>
        public DataTable GetWorkOrders(int supportID)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("UserWorkOrderID", typeof(string));
            dt.Columns.Add("EnteredDate", typeof(DateTime));
            dt.Columns.Add("ComplDate", typeof(DateTime));
            dt.Columns.Add("Status", typeof(short));
            dt.Columns.Add("woPriority", typeof(short));
            dt.Columns.Add("ShortDesc", typeof(string));
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("WorkAuthBy", typeof(string));
            dt.Columns.Add("AssignedTo", typeof(string));
            dt.Columns.Add("WorkerComments", typeof(string));
            dt.Columns.Add("IsUpdated", typeof(bool));

            using (var conn = this.ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT SIGN_WorkOrder.ID, SIGN_WorkOrder.UserWorkOrderID AS 'UserWorkOrderID', SIGN_WorkOrder.EnteredDate, SIGN_WorkOrder.ComplDate, SIGN_WorkOrder.Status, SIGN_WorkOrder.woPriority, 
                                          SIGN_WorkOrder.ShortDesc, SIGN_WorkOrder.Description, SIGN_WorkOrder.WorkAuthBy, SIGN_WorkOrder.AssignedTo, SIGN_WorkOrder.WorkerComments, SIGN_WorkOrder.IsUpdated
                                       FROM SIGN_WorkOrder
                                          INNER JOIN SIGN_WOSuppSign ON SIGN_WorkOrder.ID = SIGN_WOSuppSign.WOItemID 
                                       WHERE SIGN_WOSuppSign.SupportID=@SupportID AND SIGN_WorkOrder.IsDeleted=0
                                       GROUP BY SIGN_WorkOrder.ID
                                       ORDER BY EnteredDate DESC";

                    cmd.AddParameterWithValue("@SupportID", supportID);

                    using (IDataReader rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }

                conn.Close();
            }

            return dt;
        }

        /// <summary>
        /// Replaces the order's links on the support whose assets were loaded: its existing rows
        /// are deleted first, then the given list is inserted again, so assets left out of the list
        /// are unlinked; the links on the order's other supports stay.
        /// </summary>
        private void UpdateAssets(IList<WorkOrderAsset> workOrderAssets, int id, int supportID)
        {
            string sqlDeleteWOA = @"DELETE FROM SIGN_WOSuppSign WHERE WOItemID=@WorkOrderID AND SupportID=@SupportID";

            Inline.ExecuteNonQuery(this.ConnectionProvider, sqlDeleteWOA, "@WorkOrderID", id, "@SupportID", supportID);

            // Each re-inserted row takes its SupportID from the asset itself, not from the
            // supportID argument.
            CreateAssets(workOrderAssets, id, 0);
        }

        #endregion Methods

        #region IDAL members

        /// <summary>
        /// assetID is used as the support ID for the query and stored on every WorkOrder built.
        /// Rows keep the query's newest-first order. The text columns use ToString, so a NULL
        /// becomes an empty string. A NULL date, status or priority makes its cast throw an
        /// InvalidCastException and stops the load.
        /// </summary>
        public ObservableCollection<WorkOrder> LoadActivities(int assetID)
        {
            DataTable dt = this.GetWorkOrders(assetID);

            ObservableCollection<WorkOrder> workOrders = new ObservableCollection<WorkOrder>();

            foreach (DataRow dr in dt.Rows)
            {
                int id = (int)dr["ID"];
                string userWorkOrderID = dr["UserWorkOrderID"].ToString();
                DateTime enteredDate = (DateTime)dr["EnteredDate"];
                DateTime completedDate = (DateTime)dr["ComplDate"];
                short status = (short)dr["Status"];
                short priority = (short)dr["woPriority"];
                string shortDesc = dr["ShortDesc"].ToString();
                string description = dr["Description"].ToString();
                string authBy = dr["WorkAuthBy"].ToString();
                string assignedTo = dr["AssignedTo"].ToString();
                string comments = dr["WorkerComments"].ToString();
                bool isUpdated = false;
                if(dr.Table.Columns.Contains("IsUpdated"))
                {
                    isUpdated = (bool)dr["IsUpdated"];
                }

                workOrders.Add(new WorkOrder(id, userWorkOrderID, enteredDate, completedDate, status, priority, shortDesc, description, authBy, assignedTo, comments, isUpdated, assetID));
            }

            return workOrders;
        }

        /// <summary>
        /// subAssetID plays no part, so this gives the same list as the one-argument overload.
        /// </summary>
        public ObservableCollection<WorkOrder> LoadActivities(int assetID, int subAssetID)
        {
            return this.LoadActivities(assetID);
        }

        /// <summary>
        /// The SET list writes the editable fields and sets IsUpdated to 1. It leaves
        /// UserWorkOrderID and IsNew as they are, so an edited order keeps the IsNew value it was
        /// created with.
        /// </summary>
        public void Save(WorkOrder workOrder)
        {
            Inline.ExecuteNonQuery(this.ConnectionProvider, true, @"UPDATE SIGN_WorkOrder
             SET [Status] = @Status , 
                 [woPriority] = @Priority , 
                 [EnteredDate] = @EnteredDate , 
                 [ComplDate] = @ComplDate , 
                 [ShortDesc] = @ShortDesc , 
                 [Description] = @Description , 
                 [WorkAuthBy] = @WorkAuthBy , 
                 [AssignedTo] = @AssignedTo , 
                 [WorkerComments] = @WorkerComments , 
                 [IsUpdated] = '1'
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
                                   "@WorkerComments", workOrder.Comments,
                                   "@UserWorkOrderID", workOrder.UserWorkOrderID
            );

            // Runs after the row update. It deletes the order's links on workOrder.SupportID and
            // re-inserts the current asset list. Assets dropped from the list lose their link, and
            // links on other supports stay.
            UpdateAssets(workOrder.WorkOrderAssets, workOrder.ID, workOrder.SupportID);
        }

        #endregion IDAL members
    }
}
