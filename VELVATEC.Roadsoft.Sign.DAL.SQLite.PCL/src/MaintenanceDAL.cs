/*
 * Reads and writes sign maintenance records in SIGN_Maint, and updates the SIGN and SIGN_Support
 * rows those records belong to. The methods ending in DT run queries into DataTables with declared
 * column types. GetMaintenanceItem and GetMaintenanceItems turn those rows into Maintenance
 * objects, resolving the work type and reason IDs through Lookups. Writes go through the DAL
 * helper's ExecuteNonQuery and GetScalar as named parameter/value pairs, and dates are stored as
 * text formatted with DTMFS. CloneMaintenanceForWorkOrderAssets reads its source record through
 * GetMaintenanceItem before copying it to the other supports of a work order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using static VELVATEC.Roadsoft.Sign.PCL.OM.DAL;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
	/// <summary>
	/// Data access layer for the Maintenance class.
	/// </summary>
	public class MaintenanceDAL: DALBase, IMaintenanceDAL
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MaintenanceDAL"/> class.
		/// </summary>
		/// <param name="connectionProvider">The connection provider.</param>
		public MaintenanceDAL(IDBConnectionProvider connectionProvider)
		 : base(connectionProvider)
		{
		}
		#region IMaintenanceDAL Members

		
		/// <summary>
		/// Copies one existing maintenance record to every support/sign line of the work order
		/// except the given location. Reason, authorization and date come from the source record,
		/// the work type from each work-order line, and the crew from the order's AssignedTo.
		/// </summary>
		public void CloneMaintenanceForWorkOrderAssets(int maintenanceID, int workOrderId, int locationID)
		{
            // GetMaintenanceItem throws SignModuleException unless exactly one SIGN_Maint row has
            // this ID, so nothing is inserted for a missing source record.
            Maintenance maintenance = GetMaintenanceItem(maintenanceID, locationID);
			// Excluding locationID keeps the support that already has the record from getting a
			// duplicate. The memo joins work order number, description and authorizer with
			// carriage returns; a missing description or authorizer is treated as empty text.
			DAL.ExecuteNonQuery( ConnectionProvider,
							   "INSERT INTO SIGN_Maint (SupportID, SignID, WorkType, WorkReason, WorkAuthorization, WorkDate, sCrew, Memo) " +
                                "SELECT swss.SupportID, swss.SignID, swss.WorkType, @MaintenanceReason, @MaintenanceAuthorization, @SignCompletionDate, swo.AssignedTo, " +
                                        "'Work Order: ' || swo.UserWorkOrderID|| CHAR(13) ||'Description: '||IFNULL(swo.ShortDesc, '') || CHAR(13) || 'Authorized By: ' || IFNULL(swo.WorkAuthBy, '')" +
                                   " FROM SIGN_WorkOrder AS swo" +
                                       " INNER JOIN SIGN_WOSuppSign AS swss ON swss.WOItemID = swo.ID" +
                                   " WHERE swo.ID=@ClosedWorkOrderID AND swss.SupportID<>@SupportID; ",
                               "@MaintenanceReason", maintenance.Reason.ID,
                               "@MaintenanceAuthorization", maintenance.Authorization,
                               "@SignCompletionDate", maintenance.Date.ToString(DTMFS),
                               "@ClosedWorkOrderID", workOrderId,
                               "@SupportID", locationID);
		}

        /// <summary>
        /// Delegates unchanged to the inspection data access reached through OMDAL.
        /// </summary>
        public void CloneInspectionForWorkOrderAssets(int inspectionID, int workOrderID, int supportID)
        {
            OMDAL.Inspection.CloneInspectionForWorkOrderAssets(inspectionID, workOrderID, supportID);
        }

        /// <summary>
        /// Creates the specified maintenance work related to the sign work order.
        /// </summary>
        /// <param name="maintenance">A maintenance object containing information about sign work order.</param>
        /// <param name="supportID">a support id.</param>
        /// <param name="signID">a sign id.</param>
        /// <param name="workTypeID">a work type id.</param>
        public int Create(Maintenance maintenance, int supportID, int signID, int workTypeID)
        {
            // For work types 1 and 5, update the installation date 
            // to reflect the same as the date of the maintenance.
            if (workTypeID == 1 || workTypeID == 5)
            {
                // A positive signID means the work was on a sign, so only that sign's install date
                // changes, and only if the sign sits on the given support. Zero or a negative
                // value means the work order was for the support itself.
                if (signID > 0)
                {
                    DAL.ExecuteNonQuery(ConnectionProvider,
                                   "UPDATE SIGN SET DateInst = @WorkDate, IsUpdated=1 WHERE ID = @SignID AND SupportID = @SupportID ",
                                   "@SupportID", supportID,
                                   "@SignID", signID,
                                   "@WorkDate", maintenance.Date.ToString(DTMFS));
                }
                else // support work order
                {
                    DAL.ExecuteNonQuery(ConnectionProvider,
                                   "UPDATE SIGN_Support SET DateInst = @WorkDate, IsUpdated=1 WHERE ID = @SupportID ",
                                   "@SupportID", supportID,
                                   "@WorkDate", maintenance.Date.ToString(DTMFS));
                }
            }
            else
            {
                // Other work types leave install dates alone but still flag the support and every
                // sign on it as updated. Both statements share the single @SupportID parameter.
                DAL.ExecuteNonQuery(ConnectionProvider,
                                    "UPDATE SIGN_Support SET IsUpdated=1 WHERE ID = @SupportID;\r\n"+
                                    " UPDATE SIGN SET IsUpdated=1 WHERE SupportID = @SupportID ",
                                   "@SupportID", supportID);
            }

            // The insert and last_insert_rowid() run as one command text so the id is read on the
            // same connection that did the insert. The stored WorkType is the workTypeID argument,
            // not maintenance.Type.
            long maintID = DAL
                        .GetScalar( ConnectionProvider, true,
                               "INSERT INTO SIGN_Maint \r\n" +
                               "  (SupportID, SignID, WorkDate, WorkType, WorkReason, WorkAuthorization, sCrew, Memo) \r\n" +
                               "VALUES(@SupportID, @SignID, @WorkDate, @WorkType, @WorkReason, @WorkAuth, @sCrew, @Memo);\r\n" +
                               "SELECT last_insert_rowid() AS [ID]; ",
                               "@SupportID", supportID,
                               "@SignID", signID,
							   "@WorkDate", maintenance.Date.ToString(DTMFS),
							   "@WorkType", workTypeID,
							   "@WorkReason", maintenance.Reason.ID,
							   "@WorkAuth", maintenance.Authorization,
							   "@sCrew", maintenance.Crew,
							   "@Memo", maintenance.Memo)
						.ToValueOrDefault<long>();

            // The long id is narrowed through its text form. An id above int.MaxValue, say
            // 3000000000, fails TryParse, and the method then returns 0.
            int maintenanceId = 0;
            int.TryParse(maintID.ToString(), out maintenanceId);

            return maintenanceId;
		}

		/// <summary>
		/// Deletes the specified maintenance work which is related to the sign work order.
		/// </summary>
		/// <param name="maintenance">A maintenance object containing information about maintenance items.</param>
		public void Delete(Maintenance maintenance)
		{
			// Only maintenance.ID is used; the other fields of the object play no part in the
			// delete.
			DAL.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_Maint WHERE ID=@ID", "@ID", maintenance.ID);
		}

		/// <summary>
		/// Gets Datatable object containing the information for the maintenance items.
		/// </summary>
		/// <param name="maintID">a maintenance id.</param>
		public DataTable GetMaintenanceItemDT(int maintID)
		{
			// WorkType and WorkReason are declared short because GetMaintenanceItem unboxes them
			// as (short) before widening. Changing a column type here makes those casts throw
			// InvalidCastException.
			DataTable maintTable = new DataTable();
			maintTable.Columns.Add("SupportID", typeof(int));
			maintTable.Columns.Add("SignID", typeof(int));
			maintTable.Columns.Add("WorkDate", typeof(DateTime));
			maintTable.Columns.Add("WorkType", typeof(short));
			maintTable.Columns.Add("WorkReason", typeof(short));
			maintTable.Columns.Add("WorkAuthorization", typeof(string));
			maintTable.Columns.Add("sCrew", typeof(string));
			maintTable.Columns.Add("Memo", typeof(string));
			maintTable.Columns.Add("MUTCD", typeof(string));
			maintTable.Columns.Add("IsNew", typeof(bool));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
					// The LEFT OUTER JOIN keeps records with no matching sign on the same support,
					// such as support-level work, and MUTCD is NULL for them.
					comm.CommandText = "SELECT SIGN_Maint.SupportID, SIGN_Maint.SignID, SIGN_Maint.WorkDate, SIGN_Maint.WorkType, SIGN_Maint.WorkReason,\r\n" +
									   "                              SIGN_Maint.WorkAuthorization, SIGN_Maint.sCrew, SIGN_Maint.Memo, SIGN.MUTCD, SIGN_Maint.IsNew\r\n" +
									   "                           FROM SIGN_Maint LEFT OUTER JOIN\r\n" +
									   "                              SIGN ON SIGN_Maint.SignID = SIGN.ID AND SIGN_Maint.SupportID = SIGN.SupportID\r\n" +
									   "                           WHERE (SIGN_Maint.ID = @ID)";
					comm.AddParameterWithValue("@ID", maintID);
					using (DbDataReader reader = comm.ExecuteReader())
					{
						maintTable.Load(reader);
					}
				}
				conn.Close();
			}

			return maintTable;
		}

		/// <summary>
		/// Gets Maintenance object containing the information for the maintenance items.
		/// </summary>
		/// <param name="maintID">a maintenance id.</param>
		/// <param name="assetID">a location id.</param>
		public Maintenance GetMaintenanceItem(int maintID, int assetID)
		{
			DataTable maintTable = GetMaintenanceItemDT(maintID);

			// Both an unknown ID (0 rows) and a duplicated one (2 or more rows) end here; the
			// message carries the actual count.
			if (maintTable.Rows.Count != 1)
			{
				throw new SignModuleException(maintTable.Rows.Count + " rows returns when 1 was expected.");
			}

			DataRow row = maintTable.Rows[0];

			// These are direct casts, so a NULL SupportID or SignID (DBNull) would throw here
			// rather than becoming 0.
			int supportID = (int)row["SupportID"];
			int signID = (int)row["SignID"];
			// DBNull.ToString() returns an empty string, so any record with no joined sign gets
			// the sign type "Support", whatever its SignID.
			string signType = row["MUTCD"].ToString();
			if (signType.IsNullOrEmpty()) signType = "Support";

			// set data
			DateTime workDate = (DateTime)row["WorkDate"];
			// The boxed value is a short, so it must be unboxed as short first and then widened to
			// int for the lookup; a direct (int) cast would throw.
			WorkTypeLookupValue workType = Lookups.WorkTypeLookup.GetByID((int)(short)row["WorkType"]);
			WorkReasonLookupValue workReason = Lookups.WorkReasonLookup.GetByID((int)(short)row["WorkReason"]);;
			string workAuth = row["WorkAuthorization"].ToString();
			string sCrew = row["sCrew"].ToString();
			string memo = row["Memo"].ToString();
			bool isNew = false;
			if (row.Table.Columns.Contains("IsNew"))
			{
				isNew = (bool)row["IsNew"];
			}

			Maintenance maintenance = new Maintenance(maintID,  supportID, signID,  signType, 
														workDate, workType , workReason, workAuth, 
														sCrew, memo, isNew);
			
			// All values have already been copied into locals and the Maintenance object, so the
			// table can be released.
			maintTable.Dispose();

			return maintenance;
		}

		/// <summary>
		/// Gets All of the maintenance items for a specific location.
		/// </summary>
		/// <param name="supportID">A support ID.</param>
		/// <returns>A list of maintenance items for the location.</returns>
		public List<Maintenance> GetMaintenanceItems(int supportID)
		{
			List<Maintenance> result = new List<Maintenance>();
			// These rows carry no SupportID column, so every Maintenance built below takes
			// supportID from the argument.
			DataTable maintTable = GetMaintenanceItemsDT(supportID);
			
			// Rows arrive with the newest WorkDate first and then by SignID, and the list keeps
			// that order.
			foreach (DataRow row in maintTable.Rows)
			{
				int maintID = (int)row["ID"];
				int signID = (int)row["SignID"];
				string signType = row["MUTCD"].ToString();
				// This rule is stricter than GetMaintenanceItem: "Support" is used only when
				// SignID is 0 and no sign joined. For example, a record with SignID 7 whose sign
				// row is gone keeps an empty sign type.
				if (signID == 0 && signType.IsNullOrEmpty()) signType = "Support";

				DateTime workDate = (DateTime)row["WorkDate"];
                WorkTypeLookupValue workType = Lookups.WorkTypeLookup.GetByID((int)(short)row["WorkType"]);
                WorkReasonLookupValue workReason = Lookups.WorkReasonLookup.GetByID((int)(short)row["WorkReason"]);
				string workAuth = row["WorkAuthorization"].ToString();
				string sCrew = row["sCrew"].ToString();
				string memo = row["Memo"].ToString();

				bool isNew = false;
				if (row.Table.Columns.Contains("IsNew"))
				{
					isNew = (bool)row["IsNew"];
				}

				Maintenance maintenance = new Maintenance(maintID, supportID, signID, signType, 
															workDate,  workType, workReason, workAuth, 
															sCrew, memo, isNew);
				result.Add(maintenance);
			}
			maintTable.Dispose();

			return result;
		}

		/// <summary>
		/// Gets a Datatable object containing the maintenance items.
		/// </summary>
		/// <param name="supportID">a support id.</param>
		public DataTable GetMaintenanceItemsDT(int supportID)
		{
			// Same shape as GetMaintenanceItemDT but with ID in place of SupportID, since all rows
			// here share one support.
			DataTable maintTable = new DataTable();
			maintTable.Columns.Add("ID", typeof(int));
			maintTable.Columns.Add("SignID", typeof(int));
			maintTable.Columns.Add("WorkDate", typeof(DateTime));
			maintTable.Columns.Add("WorkType", typeof(short));
			maintTable.Columns.Add("WorkReason", typeof(short));
			maintTable.Columns.Add("WorkAuthorization", typeof(string));
			maintTable.Columns.Add("sCrew", typeof(string));
			maintTable.Columns.Add("Memo", typeof(string));
			maintTable.Columns.Add("MUTCD", typeof(string));
			maintTable.Columns.Add("IsNew", typeof(bool));

			using (DbConnection conn = ConnectionProvider.CreateConnection())
			{
				conn.Open();
				using (DbCommand comm = conn.CreateCommand())
				{
					comm.CommandType = CommandType.Text;
					comm.CommandText = "SELECT SIGN_Maint.ID, SIGN_Maint.SignID, SIGN_Maint.WorkDate, SIGN_Maint.WorkType, SIGN_Maint.WorkReason,\r\n" +
									   "                              SIGN_Maint.WorkAuthorization, SIGN_Maint.sCrew, SIGN_Maint.Memo, Sign.MUTCD, SIGN_Maint.IsNew\r\n" +
									   "                           FROM SIGN_Maint LEFT OUTER JOIN\r\n" +
									   "                              SIGN ON SIGN_Maint.SignID = SIGN.ID AND SIGN_Maint.SupportID = SIGN.SupportID\r\n" +
									   "                           WHERE (SIGN_Maint.SupportID = @SupportID)\r\n" +
									   "                           ORDER BY SIGN_Maint.WorkDate DESC, SIGN_Maint.SignID";
					comm.AddParameterWithValue("@SupportID", supportID);
					using (DbDataReader reader = comm.ExecuteReader())
					{
						maintTable.Load(reader);
					}
				}
				conn.Close();
			}

			return maintTable;
		}


		/// <summary>
		/// Saves the specified maintenance.
		/// </summary>
		/// <param name="maintenance">a maintenance object.</param>
		public void Save(Maintenance maintenance)
		{
			// Only the work fields are rewritten; SupportID and SignID stay as created. WorkType
			// comes from maintenance.Type.ID here, whereas Create takes it as a separate argument.
			// Unlike Create, this does not touch install dates or IsUpdated flags on SIGN or
			// SIGN_Support.
			DAL.ExecuteNonQuery(ConnectionProvider, true,
							   "UPDATE SIGN_Maint\r\n" +
							   "            SET [WorkDate] = @WorkDate,\r\n" +
							   "                [WorkType] = @WorkType,\r\n" +
							   "                [WorkReason] = @WorkReason,\r\n" +
							   "                [WorkAuthorization] = @WorkAuth,\r\n" +
							   "                [sCrew] = @sCrew,\r\n" +
							   "                [Memo] = @Memo\r\n" +
							   "            WHERE [ID] = @ID",
							   "@ID", maintenance.ID,
							   "@WorkDate", maintenance.Date.ToString(DTMFS),
							   "@WorkType", maintenance.Type.ID,
							   "@WorkReason", maintenance.Reason.ID,
							   "@WorkAuth", maintenance.Authorization,
							   "@sCrew", maintenance.Crew,
							   "@Memo", maintenance.Memo);
		}

		#endregion
	}
}
