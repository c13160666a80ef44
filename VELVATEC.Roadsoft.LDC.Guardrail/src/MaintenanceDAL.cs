/*
 * Reads and writes guardrail maintenance records in GRAIL_Maintenance and turns them into
 * Maintenance objects whose work type, reason and authorization are resolved through lookup
 * tables. Writes also set IsUpdated=1 on the owning GRAIL row, so maintenance changes mark their
 * guardrail as changed. Reads, updates and deletes match a row on both ID and GrailID, while
 * Create assigns the next ID as one above the current maximum. LoadActivities takes its rows, and
 * their newest-first order, from GetMaintenanceList.
 */
using System;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class MaintenanceDAL : DALRINOR.Common.DB.PCL.DALBase, IMaintenanceDAL, DALRINOR.Entity.Core.IAssetActivityDAL<Maintenance>
    {
        public MaintenanceDAL(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IMaintenanceDAL Members

        /// <summary>
        /// Deletes only when ID and GrailID both match, then flags the guardrail in the same
        /// command text.
        /// </summary>
        public void Delete(Maintenance maintenance)
        {
            DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true,
                                                    @"DELETE FROM GRAIL_Maintenance WHERE ID = @ID AND GrailID = @GrailID;
            UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID;",
                "@ID", maintenance.ID, "@GrailID", maintenance.GuardrailID);
        }

        /// <summary>
        /// Returns the single matching record, or an empty table with these columns when none
        /// matches. ID and GrailID are not among its columns.
        /// </summary>
        public System.Data.DataTable GetMaintenance(int maintID, int grailID)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("WorkDate", Type.GetType("System.DateTime"));
            table.Columns.Add("WorkType", Type.GetType("System.Int16"));
            table.Columns.Add("WorkReason", Type.GetType("System.Int16"));
            table.Columns.Add("WorkAuth", Type.GetType("System.Int16"));
            table.Columns.Add("Crew", Type.GetType("System.String"));
            table.Columns.Add("Memo", Type.GetType("System.String"));
            table.Columns.Add("IsNew", Type.GetType("System.Boolean"));

            using (var openConn = ConnectionProvider.CreateConnection())
            {
                openConn.Open();
                using (var comm = openConn.CreateCommand())
                {
                    comm.CommandType = System.Data.CommandType.Text;
                    comm.CommandText = @"SELECT m.WorkDate, m.WorkType, m.WorkReason,
                                              m.WorkAuth, m.Crew, m.Memo, m.IsNew
                                       FROM GRAIL_Maintenance m 
                                       WHERE m.ID = @ID AND m.GrailID = @GrailID";
                    comm.AddParameterWithValue("@ID", maintID);
                    comm.AddParameterWithValue("@GrailID", grailID);

                    using (var reader = comm.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
                openConn.Close();
            }

            return table;
        }

        /// <summary>
        /// Lists all maintenance rows of one guardrail, newest WorkDate first. LoadActivities turns
        /// the Int16 code columns declared here into lookup values.
        /// </summary>
        public System.Data.DataTable GetMaintenanceList(int grailID)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("ID", Type.GetType("System.Int32"));
            table.Columns.Add("GrailID", Type.GetType("System.Int32"));
            table.Columns.Add("WorkDate", Type.GetType("System.DateTime"));
            table.Columns.Add("WorkType", Type.GetType("System.Int16"));
            table.Columns.Add("WorkReason", Type.GetType("System.Int16"));
            table.Columns.Add("WorkAuth", Type.GetType("System.Int16"));
            table.Columns.Add("Crew", Type.GetType("System.String"));
            table.Columns.Add("Memo", Type.GetType("System.String"));
            table.Columns.Add("IsNew", Type.GetType("System.Boolean"));

            using (var openConn = ConnectionProvider.CreateConnection())
            {
                openConn.Open();
                using (var comm = openConn.CreateCommand())
                {
                    comm.CommandType = System.Data.CommandType.Text;
                    comm.CommandText = @"SELECT m.ID, m.GrailID, m.WorkDate, m.WorkType, m.WorkReason, m.WorkAuth, 
                                       m.Crew, m.Memo, m.IsNew
                                       FROM GRAIL_Maintenance m 
                                       WHERE (m.GrailID = @GrailID)
                                       ORDER BY m.WorkDate DESC";
                    comm.AddParameterWithValue("@GrailID", grailID);

                    using (var reader = comm.ExecuteReader())
                    {
                        table.Load(reader);
                    }
                }
                openConn.Close();
            }

            return table;
        }

        /// <summary>
        /// Saves the lookup values by their ID, so WorkType, WorkReason and WorkAuth must be
        /// non-null. Otherwise building the parameter list throws NullReferenceException before any
        /// SQL runs. WorkDate is passed as a DateTime here, unlike Create, which formats it as
        /// text. IsNew is left as it is.
        /// </summary>
        public void Save(Maintenance maintenance)
        {
            DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE GRAIL_Maintenance
            SET [WorkDate] = @WorkDate ,
                [WorkType] = @WorkType ,
                [WorkReason] = @WorkReason ,
                [WorkAuth] = @WorkAuth ,
                [Crew] = @Crew ,
                [Memo] = @Memo
            WHERE [ID] = @ID AND GrailID = @GrailID;
            UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID;",
                                  "@ID", maintenance.ID, "@GrailID", maintenance.GuardrailID,
                                  "@WorkDate", maintenance.WorkDate,
                                  "@WorkType", maintenance.WorkType.ID,
                                  "@WorkReason", maintenance.WorkReason.ID,
                                  "@WorkAuth", maintenance.WorkAuth.ID,
                                  "@Crew", maintenance.Crew,
                                  "@Memo", maintenance.Memo);
        }

        #endregion

        #region IAssetActivityDAL Members
        /// <summary>
        /// Each code column is parsed with ToString and byte.TryParse, so a NULL or a value outside
        /// 0–255 becomes 0 before the lookup. For example, a WorkType of 3 gives GetByID(3), while
        /// a NULL gives GetByID(0). ID, WorkDate and IsNew are cast directly and throw
        /// InvalidCastException if NULL.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Maintenance> LoadActivities(int assetID)
        {
            System.Data.DataTable table = GetMaintenanceList(assetID);

            System.Collections.ObjectModel.ObservableCollection<Maintenance> activities = new System.Collections.ObjectModel.ObservableCollection<Maintenance>();
            foreach (System.Data.DataRow row in table.Rows)
            {
                int maintID = (int)row["ID"];
                DateTime maintDate = (DateTime)row["WorkDate"];
                string crew = row["Crew"].ToString();
                byte b;
                byte.TryParse(row["WorkType"].ToString(), out b);
                WorkTypeLookupValue workType = Lookups.WorkTypeLookup.GetByID((int)b);
                byte.TryParse(row["WorkReason"].ToString(), out b);
                WorkReasonLookupValue workReason = Lookups.WorkReasonLookup.GetByID((int)b);
                byte.TryParse(row["WorkAuth"].ToString(), out b);
                WorkAuthorizationLookupValue workAuth = Lookups.WorkAuthorizationLookup.GetByID((int)b);
                string memo = row["Memo"].ToString();

                bool isNew = false;
                if (row.Table.Columns.Contains("IsNew"))
                {
                    isNew = (bool)row["IsNew"];
                }

                activities.Add(new Maintenance(maintID, assetID, maintDate, crew, workType, workReason, workAuth, memo, isNew));
            }

            return activities;
        }

        /// <summary>
        /// subAssetID is ignored, and all records for the asset are returned.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Maintenance> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion

        #region IMaintenanceDAL Members


        /// <summary>
        /// Inserts with an ID one above max(ID), or 1 when the table is empty and max returns NULL;
        /// for example, a maximum of 17 gives 18. IsNew is written as 1, and the guardrail is
        /// flagged afterward on the same connection. The maintenance object's ID is not updated
        /// with the assigned value.
        /// </summary>
        public void Create(Maintenance maintenance)
        {
            object idobj = DALRINOR.Common.DB.PCL.DALUtils.Inline.GetScalar(ConnectionProvider, "Select max(ID) from GRAIL_Maintenance");

            int id = 0;
            if (idobj != null && idobj != DBNull.Value)
            {
                id = Convert.ToInt32(idobj);
            }

            id++;
            // The insert uses the static OMDAL.ConnectionProvider, while the max(ID) lookup above
            // used this instance's provider.
            using (var conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                try
                {
                    // WorkDate is sent as a yyyy-MM-dd string, so any time of day is dropped from
                    // what is stored. Save, by contrast, binds the full DateTime.
                    DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(conn, @"INSERT INTO GRAIL_Maintenance (ID, GrailID, WorkDate, WorkType, WorkReason, WorkAuth, Crew, Memo, IsNew)
                                   VALUES (@ID, @GrailID, @WorkDate, @WorkType, @WorkReason, @WorkAuth, @Crew, @Memo, 1)",
                        "@ID", id,
                        "@GrailID", maintenance.GuardrailID,
                        "@WorkDate", string.Format("{0:yyyy-MM-dd}",maintenance.WorkDate),
                        "@WorkType", maintenance.WorkType.ID,
                        "@WorkReason", maintenance.WorkReason.ID,
                        "@WorkAuth", maintenance.WorkAuth.ID,
                        "@Crew", maintenance.Crew, "@Memo", maintenance.Memo);

                    DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(conn, @"UPDATE GRAIL SET IsUpdated=1 WHERE Grail.ID = @GrailID",
                                      "@GrailID", maintenance.GuardrailID);

                }
                catch (Exception e)
                {
                    // A failure from either statement is wrapped, with the original kept as the
                    // inner exception. The using block still disposes the connection although
                    // Close below is skipped.
                    throw new VELVATEC.Roadsoft.Guardrail.OM.GuardrailOMException("Failed inserting Guardrail Maintenance into the database.", e);
                }
                conn.Close();
            }
        }
        #endregion
    }
}
