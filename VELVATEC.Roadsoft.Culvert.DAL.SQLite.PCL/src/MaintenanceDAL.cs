/*
 * Reads and writes culvert maintenance records in the CULV_Maint table through a connection
 * provider given at construction. Reads fill a DataTable whose columns are declared before
 * loading. LoadActivities turns those rows into Maintenance objects by resolving the activity,
 * activity type and authorization byte codes through the Lookups tables. Maintenance IDs are
 * numbered per culvert, so every delete, single read and update matches on both ID and CulvertID.
 * Create runs its insert and the culvert's IsUpdated change in one transaction, while Delete and
 * Save each send a single statement through Inline.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Entity.Core;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
	public class MaintenanceDAL : DALBase, IMaintenanceDAL
	{
		/// <summary>
		/// The provider goes to DALBase, and each method reads it back through ConnectionProvider
		/// to open its own connection.
		/// </summary>
		public MaintenanceDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

	    /// <summary>
	    /// Removes one row; a row with the same ID under a different culvert is left alone because
	    /// CulvertID is part of the filter. Parameters are a flat array of alternating names and
	    /// values.
	    /// </summary>
	    public void Delete(Maintenance maintenance)
	    {
	        Inline
	            .ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM CULV_Maint WHERE ID = @ID AND CulvertID = @CulvertID",
	                new object[] { "@ID", maintenance.ID, "@CulvertID", maintenance.CulvertID });
	    }

	    /// <summary>
	    /// Returns all maintenance rows for one culvert, newest MaintDate first; a culvert with no
	    /// rows yields an empty table that still has the columns below.
	    /// </summary>
	    public DataTable GetMaintenanceItems(int culvertID)
		{
			var table = new DataTable();
			// Columns are declared up front so Load fills them with these .NET types, which
			// LoadActivities relies on when it casts each field to int, DateTime, byte or bool.
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("CulvertID", typeof(int));
			table.Columns.Add("MaintDate", typeof(DateTime));
			table.Columns.Add("Activity", typeof(byte));
			table.Columns.Add("ActType", typeof(byte));
			table.Columns.Add("Authorizat", typeof(byte));
			table.Columns.Add("Memo", typeof(string));
            table.Columns.Add("IsNew", typeof(bool));
            try
                {
                    using (var connection = ConnectionProvider.CreateConnection())
                    {
                        connection.Open();

                        using (var command = connection.CreateCommand())
                        {
                            command.CommandType = CommandType.Text;
                            command.CommandText = @"SELECT CULV_Maint.ID, CULV_Maint.CulvertID, CULV_Maint.MaintDate, CULV_Maint.Activity, CULV_Maint.ActType,
                                          CULV_Maint.Authorizat, CULV_Maint.Memo, CULV_Maint.IsNew
                                       FROM CULV_Maint 
                                       WHERE (CULV_Maint.CulvertID = @CulvertID)
                                       ORDER BY CULV_Maint.MaintDate DESC";

                            command.AddParameterWithValue("@CulvertID", culvertID);

                            using (var reader = command.ExecuteReader())
                            {
                                table.Load(reader);
                            }
                        }

                        connection.Close();
                    }
                }
                catch (Exception e)
                {
                    // Any failure while opening, querying or loading is rethrown as a plain
                    // Exception, so the provider's own error is reachable only through
                    // InnerException.
                    throw new Exception("Error in Culvert DAL.", e);
                }

            return table;
		}

		/// <summary>
		/// Fetches one record by culvert and maintenance ID, without ID and CulvertID columns since
		/// the caller already has both. A miss gives an empty table, and no row count is checked.
		/// Unlike GetMaintenanceItems, errors here propagate without wrapping.
		/// </summary>
		public DataTable GetMaintenanceItem(int culvertID, int maintID)
		{
			var table = new DataTable();
			table.Columns.Add("MaintDate", typeof(DateTime));
			table.Columns.Add("Activity", typeof(byte));
			table.Columns.Add("ActType", typeof(byte));
			table.Columns.Add("Authorizat", typeof(byte));
			table.Columns.Add("Memo", typeof(string));
            table.Columns.Add("IsNew", typeof(bool));
			using (var connection = ConnectionProvider.CreateConnection())
			{
				connection.Open();

				using (var command = connection.CreateCommand())
				{
					command.CommandType = CommandType.Text;
					command.CommandText = @"SELECT CULV_Maint.MaintDate, CULV_Maint.Activity, CULV_Maint.ActType,
                                              CULV_Maint.Authorizat, CULV_Maint.Memo, CULV_Maint.IsNew
                                       FROM CULV_Maint 
                                       WHERE CULV_Maint.ID = @ID AND CULV_Maint.CulvertID = @CulvertID";

					command.AddParameterWithValue("@ID", maintID);
					command.AddParameterWithValue("@CulvertID", culvertID);

					using (var reader = command.ExecuteReader())
					{
						table.Load(reader);
					}
				}

				connection.Close();
			}

			return table;
		}

        public ObservableCollection<Maintenance> LoadActivities(int assetID)
        {
            // Rows keep the newest-first order of GetMaintenanceItems; a DBNull Memo becomes an
            // empty string through ToString.
            var aDataTable = GetMaintenanceItems(assetID);
            var maintenanceItems = new ObservableCollection<Maintenance>();
            foreach (DataRow aRow in aDataTable.Rows)
            {
                int maintenanceId = (int)aRow["ID"];
                int culvertId = (int)aRow["CulvertID"];
                DateTime maintenanceDate = (DateTime)aRow["MaintDate"];
                ActivityLookupValue activity = Lookups.ActivityLookup.GetByID((byte)aRow["Activity"]);                    
                ActivityTypeLookupValue activityType = Lookups.ActivityTypeLookup.GetByID((byte)aRow["ActType"]);
                WorkAuthorizationLookupValue authorization = Lookups.WorkAuthorizationLookup.GetByID((byte)aRow["Authorizat"]);
                string memo = aRow["Memo"].ToString();
                bool isNew = false;

                // GetMaintenanceItems always declares IsNew, so this test passes for its tables;
                // isNew stays false only when the column is absent.
                if (aRow.Table.Columns.Contains("IsNew"))
                    isNew = (bool) aRow["IsNew"];
                var m = new Maintenance(maintenanceId, culvertId, maintenanceDate, activity, activityType, authorization, "", memo, isNew);

                maintenanceItems.Add(m);
            }

            return maintenanceItems;
        }

        public ObservableCollection<Maintenance> LoadActivities(int assetID, int subAssetID)
        {
            // The sub-asset ID is ignored, so the result is the same as the single-argument
            // overload.
            return LoadActivities(assetID);
        }

	    /// <summary>
	    /// Inserts a new record and returns its ID, or -1 if the returned scalar does not parse as
	    /// an int.
	    /// </summary>
	    public int Create(Maintenance maintenance)
	    {
            int id = -1;
	        using (var connection = ConnectionProvider.CreateConnection(true))
	        {
	            connection.Open();
	            // The insert, its ID query and the culvert flag update share one transaction, so a
	            // failure in any of them leaves none applied.
	            using (var trans = connection.BeginTransaction())
	            {
	                try
	                {
                        // The new ID is one more than the highest ID already stored for this
                        // culvert, or 1 when it has none: with IDs 1, 2 and 5 the new row gets 6.
                        // The trailing SELECT reads MAX(ID) for the same culvert inside the
                        // transaction, which is the row just inserted. IsNew is written as the
                        // literal 1, and the date as a DTMFS-formatted string.
                        var result = Inline
                            .GetScalar(trans, @"INSERT INTO CULV_Maint (ID, CulvertID, MaintDate, Activity, ActType, Authorizat, Memo, IsNew )
                                       VALUES((SELECT coalesce(MAX(ID) + 1, 1) as newid FROM CULV_Maint WHERE CulvertID = @CulvertID), @CulvertID, @MaintDate, @Activity, @ActivityType, @Authorization, @Memo, 1);
                       SELECT coalesce(MAX(ID), 1) as [ID] FROM CULV_Maint WHERE CulvertID = @CulvertID; ",
                                new object[]
                                {
                                    "@CulvertID", maintenance.CulvertID,
                                    "@MaintDate", maintenance.Date.ToString(DTMFS),
                                    "@Activity", maintenance.Activity.ID,
                                    "@ActivityType", maintenance.ActivityType.ID,
                                    "@Authorization", maintenance.Authorization.ID,
                                    "@Memo", maintenance.Memo
                                });

	                    // Marks the parent Culvert row as updated in the same transaction as the
	                    // insert.
	                    Inline
	                        .ExecuteNonQuery(trans, "UPDATE Culvert SET IsUpdated=1 WHERE Culvert.ID = @CulvertID",
	                            new object[] {"@CulvertID", maintenance.CulvertID});

	                    trans.Commit();
	                    // Parsing happens after Commit, so a non-numeric scalar leaves id at -1
	                    // while the row stays committed.
	                    int.TryParse(result.ToString(), out id);

	                }
	                catch (Exception ex)
	                {
	                    // Undoes both statements, then rethrows as CulvertOMException with the
	                    // cause inside.
	                    trans.Rollback();
	                    throw new CulvertOMException("Error saving maintenance. Culvert Maintenance not saved.", ex);
	                }
	                connection.Close();
                }
	        }

            return id;

	    }

        /// <summary>
        /// Overwrites the date, activity codes, authorization and memo of the row matched by ID and
        /// CulvertID. IsNew and the Culvert IsUpdated flag are not touched, and no transaction is
        /// opened.
        /// </summary>
        public void Save(Maintenance maintenance)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE CULV_Maint
            SET [MaintDate] = @MaintDate ,
                [Activity] = @Activity ,
                [ActType] = @ActType ,
                [Authorizat] = @Authorizat ,
                [Memo] = @Memo
            WHERE [ID] = @ID AND CulvertID = @CulvertID",
                new object[]
                {
                    "@ID", maintenance.ID,
                    "@CulvertID", maintenance.CulvertID,
                    "@MaintDate", maintenance.Date.ToString(DTMFS),
                    "@Activity", maintenance.Activity.ID,
                    "@ActType", maintenance.ActivityType.ID,
                    "@Authorizat", maintenance.Authorization.ID,
                    "@Memo", maintenance.Memo
                });
        }
    }
}
