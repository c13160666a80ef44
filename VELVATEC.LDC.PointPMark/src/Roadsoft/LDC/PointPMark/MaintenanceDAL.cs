/*
 * Reads and writes maintenance records in the PMARK_Maintenance table, each tied to a point mark
 * through PMarkID. The two read methods fill a DataTable whose columns are declared before
 * loading, and LoadActivities turns the list table into Maintenance objects for the asset-activity
 * interface. Create and Save write a record and, in the same call, set IsUpdated=1 on the owning
 * PMARK_Point row, so editing a maintenance record also flags its point mark. Every method works
 * through the ConnectionProvider given to the constructor, except that Create runs its insert and
 * update on one connection taken from OMDAL's provider.
 */
namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Common;
    using DALRINOR.Common.DB.PCL;
    using DALRINOR.Common.Extensions.PCL;
    using DALRINOR.Entity.Core;
    using VELVATEC.Roadsoft.PointPMark.OM;

    public class MaintenanceDAL : DALBase, IMaintenanceDAL, IAssetActivityDAL<Maintenance>
    {
        public MaintenanceDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(Maintenance maintenance)
        {
            // Removes the record by ID alone; the owning point mark's IsUpdated flag is left as it
            // is.
            DALUtils.Inline.ExecuteNonQuery(base.ConnectionProvider, true ,"DELETE FROM PMARK_Maintenance WHERE ID = @ID ", "@ID", maintenance.ID);
        }

        public DataTable GetMaintenance(int maintID)
        {
            // Declaring the columns before Load gives callers the same column names and types even
            // when no row matches the ID.
            var table = new DataTable();
            table.Columns.Add("WorkDate", typeof(DateTime));
            table.Columns.Add("WorkType", typeof(byte));
            table.Columns.Add("Crew", typeof(string));
            table.Columns.Add("Memo", typeof(string));
            table.Columns.Add("IsNew", typeof(bool));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Filters on ID only, so the table comes back empty when no record has that
                    // ID.
                    cmd.CommandText =
                        @"SELECT m.WorkDate, m.WorkType, m.Crew, m.Memo, m.IsNew
                                       FROM PMARK_Maintenance m 
                                       WHERE m.ID = @ID";
                    cmd.AddParameterWithValue("@ID", maintID);

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        table.Load(rdr);
                    }
                }
                connection.Close();
            }
            return table;
        }

        public DataTable GetMaintenanceList(int pmarkID)
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("WorkDate", typeof(DateTime));
            table.Columns.Add("WorkType", typeof(byte));
            table.Columns.Add("Crew", typeof(string));
            table.Columns.Add("Memo", typeof(string));
            table.Columns.Add("IsNew", typeof(bool));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Newest work comes first, and this is also the order in which LoadActivities
                    // adds items to its collection.
                    cmd.CommandText =
                        @"SELECT m.ID, m.WorkDate, m.WorkType, m.Crew, m.Memo, m.IsNew
                                       FROM PMARK_Maintenance m 
                                       WHERE (m.PMarkID = @PMarkID)
                                       ORDER BY m.WorkDate DESC";
                    cmd.AddParameterWithValue("@PMarkID", pmarkID);

                    using (DbDataReader rdr = cmd.ExecuteReader())
                    {
                        table.Load(rdr);
                    }
                }
                connection.Close();
            }
            return table;
        }

        /// Saves the given maintenance in the database 
        public void Save(Maintenance maint)
        {
            // Two statements run in one command. The first changes the record only where both ID
            // and PMarkID match. The second flags the point mark as updated even if the first
            // changed no row. IsNew is not touched, so a record inserted by Create keeps IsNew=1.
            const string QUERY = @"UPDATE PMARK_Maintenance 
                        SET WorkDate=@WorkDate ,
                            WorkType=@WorkType ,
                            Crew=@Crew ,
                            Memo=@Memo
                        WHERE ID = @ID AND PMarkID = @PMarkID;
                        UPDATE PMARK_Point SET IsUpdated=1 WHERE ID = @PMarkID";

            // WorkDate is sent as a yyyy-MM-dd string, so any time of day is dropped, and the work
            // type is stored as its lookup ID.
            DALUtils.Inline.ExecuteNonQuery(
                base.ConnectionProvider, true, 
                QUERY,
                "@ID", maint.ID,
                "@PMarkID", maint.PMarkID,
                "@WorkDate", string.Format("{0:yyyy-MM-dd}", maint.WorkDate),
                "@Crew", maint.Crew,
                "@WorkType", maint.WorkType.ID,
                "@Memo", maint.Memo);
        }

        #region IAssetActivityDAL<Maintenance> Members

        /// <summary>
        /// Loads the maintenances for the asset.
        /// </summary>
        /// <param name="assetID">The asset ID.</param>
        /// <returns>An ObservableCollection of Maintenances</returns>
        public ObservableCollection<Maintenance> LoadActivities(int assetID)
        {
            // The asset ID is used as the point mark ID when filtering maintenance rows.
            DataTable results = GetMaintenanceList(assetID);

            ObservableCollection<Maintenance> collection = new ObservableCollection<Maintenance>();

            foreach (DataRow row in results.Rows)
            {
                int id = (int)row["ID"];
                DateTime dt = (DateTime)row["WorkDate"];
                // DBNull.ToString gives an empty string, so a null Crew or Memo becomes "" rather
                // than null.
                string crew = row["Crew"].ToString();
                byte iWorkType;
                // If the WorkType text does not parse as a byte, iWorkType stays 0, and 0 is the
                // value looked up.
                byte.TryParse(row["WorkType"].ToString(), out iWorkType);
                WorkTypeLookupValue workType = Lookups.WorkTypeLookup.GetByID(iWorkType);
                string memo = row["Memo"].ToString();
                bool isNew = false;
                if (row.Table.Columns.Contains("IsNew"))
                {
                    isNew = (bool)row["IsNew"];
                }
                collection.Add(new Maintenance(id, assetID, dt, crew, workType, memo, isNew));
            }
            return collection;
        }

        /// <summary>
        /// Loads the maintenances for the given asset.
        /// </summary>
        /// <param name="assetID">The asset ID.</param>
        /// <param name="subAssetID"><b>Not Used</b></param>
        /// <returns></returns>
        public ObservableCollection<Maintenance> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        #endregion
        #region IMaintenanceDAL Members

        /// <summary>
        /// Creates the Maintenance in the database.
        /// </summary>
        /// <param name="maintenance">The maintenance.</param>
        public void Create(Maintenance maintenance)
        {
            // A new ID is the largest existing ID plus one; for example, a max of 41 gives ID 42.
            // On an empty table max returns null or DBNull, so maintID stays 0 and the first
            // record gets ID 1.
            object getMaxMaintID = DALUtils.Inline.GetScalar(
                base.ConnectionProvider,
                "Select max(ID) from PMARK_Maintenance");
            int maintID = 0;
            if (getMaxMaintID != null && getMaxMaintID != DBNull.Value)
            {
                maintID = Convert.ToInt32(getMaxMaintID);
            }
            int id = maintID + 1;
            using (DbConnection connection = VELVATEC.Roadsoft.PointPMark.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                connection.Open();
                try
                {
                    // Every record inserted here is written with IsNew=1.
                    DALUtils.Inline.ExecuteNonQuery(
                       connection,
                        @"INSERT INTO PMARK_Maintenance (ID, PMarkID, WorkDate, WorkType, Crew, Memo, IsNew)
                                   VALUES (@ID, @PMarkID, @WorkDate, @WorkType, @Crew, @Memo, 1)",
                        "@ID", id,
                        "@PMarkID", maintenance.PMarkID,
                        "@WorkDate",  string.Format("{0:yyyy-MM-dd}", maintenance.WorkDate),
                        "@WorkType", maintenance.WorkType.ID,
                        "@Crew", maintenance.Crew,
                        "@Memo", maintenance.Memo);
                    // Flags the owning point mark as changed, which matches what Save does after
                    // its update.
                    DALUtils.Inline.ExecuteNonQuery(
                        connection,
                        @"UPDATE PMark_Point SET IsUpdated=1 WHERE PMark_Point.ID = @PMarkID",
                        "@PMarkID", maintenance.PMarkID);
                }
                catch (Exception ex)
                {
                    // A failure in either statement surfaces as a PointMarkOMException carrying
                    // the original as its inner exception; the using block still disposes the
                    // connection even though Close is skipped.
                    throw new PointMarkOMException("Failed inserting Point Pavement Mark Maintenance into the database.", ex);
                }
                connection.Close();
            }
        }

        #endregion 
    }
}
