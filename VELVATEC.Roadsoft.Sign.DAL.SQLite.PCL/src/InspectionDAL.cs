using System;
using System.Data;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using System.Data.Common;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL {
    public class InspectionDAL : DALBase, IInspectionDAL {
        public InspectionDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        
        /// <summary>
        /// Deletes the specified inspection and sign condition information.
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        public void Delete(Inspection inspection, DbTransaction transaction) {
            // The sign condition rows are removed too, because a leftover row keyed on this
            // InspectID would be picked up by a later inspection that reuses the ID.
            DALUtils.Inline.ExecuteNonQuery(transaction, "DELETE FROM SIGN_Inspection WHERE ID=@ID", "@ID", inspection.ID);
            //We need to delete the sign condition - if we leave it, it will automatically link when a new inspection is created - so InspectID (DB) gets populated with the previous inspection record.
            DALUtils.Inline.ExecuteNonQuery(transaction, " DELETE FROM SIGN_SignCond WHERE (InspectID = @InspectID AND SupportID = @SupportID)", "@InspectID", inspection.ID, "@SupportID", inspection.SupportID);
        }

        public DataTable GetInspections(int supportID) {
            DataTable itemss = new DataTable();
            itemss.Columns.Add("ID",typeof(int));
            itemss.Columns.Add("InspecDate", typeof(DateTime));
            itemss.Columns.Add("SuppCond", typeof(short));
            itemss.Columns.Add("Obstruct", typeof(short));
            itemss.Columns.Add("sInspectors", typeof(string));
            itemss.Columns.Add("bNightInsp", typeof(bool));
            itemss.Columns.Add("Memo",typeof(string));
            itemss.Columns.Add("SuppPriority", typeof(int));
            itemss.Columns.Add("ObstrPriority", typeof(int));
            itemss.Columns.Add("IsNew", typeof(bool));
            using (DbConnection cn = this.ConnectionProvider.CreateConnection()) {
                cn.Open();
                using (DbCommand cm = cn.CreateCommand()) {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = @"SELECT ID, InspecDate, SuppCond, Obstruct, sInspectors, bNightInsp, Memo, SuppPriority, ObstrPriority, IsNew
                                       FROM SIGN_Inspection
                                       WHERE [SupportID]=@SupportID
                                       ORDER BY InspecDate Desc";
                    cm.AddParameterWithValue("@SupportID", supportID);
                    using (DbDataReader reader = cm.ExecuteReader()) {
                        itemss.Load(reader);
                    }
                }
                cn.Close();
            }
            return itemss;
        }

        /// <summary>
        /// Ordered by date and then ID so that inspections sharing a date still come back in a
        /// fixed, repeatable order. Runs on the caller's transaction so rows it has not yet
        /// committed are visible.
        /// </summary>
        public DataTable GetOldestFirst(int supportID, DbTransaction transaction)
        {
            DataTable data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("SuppCond", typeof(short));
            data.Columns.Add("Obstruct", typeof(short));
            data.Columns.Add("SuppPriority", typeof(int));
            data.Columns.Add("ObstrPriority", typeof(int));

            using (DbCommand cm = transaction.Connection.CreateCommand())
            {
                cm.Transaction = transaction;
                cm.CommandType = CommandType.Text;
                cm.CommandText = @"SELECT ID, SuppCond, Obstruct, SuppPriority, ObstrPriority
		                              FROM SIGN_Inspection
		                              WHERE SupportID = @SupportID
		                              ORDER BY InspecDate, ID";
                cm.AddParameterWithValue("@SupportID", supportID);
                using (DbDataReader reader = cm.ExecuteReader())
                {
                    data.Load(reader);
                }
            }
            return data;

        }

        public DataTable GetInspection(int inspectionID) {
            DataTable itemss = new DataTable();
            itemss.Columns.Add("SupportID", typeof(int));
            itemss.Columns.Add("InspecDate", typeof(DateTime));
            itemss.Columns.Add("SuppCond", typeof(short));
            itemss.Columns.Add("Obstruct", typeof(short));
            itemss.Columns.Add("sInspectors", typeof(string));
            itemss.Columns.Add("bNightInsp", typeof(bool));
            itemss.Columns.Add("Memo", typeof(string));
            itemss.Columns.Add("SuppPriority", typeof(int));
            itemss.Columns.Add("ObstrPriority", typeof(int));
            itemss.Columns.Add("IsNew",typeof(bool));
            using (DbConnection cn = this.ConnectionProvider.CreateConnection()) {
                cn.Open();
                using (DbCommand cm = cn.CreateCommand()) {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = @"SELECT SupportID, InspecDate, SuppCond, Obstruct, sInspectors, bNightInsp, Memo, SuppPriority, ObstrPriority, IsNew
                                       FROM SIGN_Inspection
                                       WHERE [ID]=@ID";
                    cm.AddParameterWithValue("@ID", inspectionID);
                    using (DbDataReader reader = cm.ExecuteReader()) {
                        itemss.Load(reader);
                    }
                }
                cn.Close();
            }
            return itemss;
        }

        /// <summary>
        /// Gets the most recent inspection belonging to the specified support ID.
        /// </summary>
        /// <param name="supportID">The support ID.</param>
        /// <returns>Returns a row belonging to the most recent inspection.</returns>
        public DataTable GetLastInspection(int supportID) {
            DataTable data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("InspecDate", typeof(DateTime));
            data.Columns.Add("SuppCond", typeof(short));
            data.Columns.Add("Obstruct", typeof(short));
            data.Columns.Add("sInspectors", typeof(string));
            data.Columns.Add("bNightInsp", typeof(bool));
            data.Columns.Add("Memo", typeof(string));
            data.Columns.Add("SuppPriority", typeof(int));
            data.Columns.Add("ObstrPriority", typeof(int));
            data.Columns.Add("IsNew", typeof(bool));

            using (DbConnection cn = this.ConnectionProvider.CreateConnection()) {
                cn.Open();
                using (DbCommand cm = cn.CreateCommand()) {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = @"SELECT s.ID, s.InspecDate, s.SuppCond, s.Obstruct, s.sInspectors, s.bNightInsp, s.Memo, s.SuppPriority, s.ObstrPriority, s.IsNew 
                                       FROM SIGN_Inspection s 
                                       WHERE s.SupportID=@SupportID AND s.IsNew=1 
                                       ORDER BY InspecDate DESC ";
                    cm.AddParameterWithValue("@SupportID", supportID);
                    using (DbDataReader reader = cm.ExecuteReader()) {
                        data.Load(reader);
                    }
                }
                cn.Close();
            }

            return data;
        }

        /// <summary>
        /// Converts a given condition to the corresponding weight or priority
        /// based on the sign type.
        /// </summary>
        /// <param name="condition">The support condition to convert to priority.</param>
        /// <param name="signType">The sign type that is used to determine the priority conversion.</param>
        /// <returns>Returns the priority of the support condition based on the sign type.</returns>
        public short PriorityConvert(Condition condition, byte signType) {
            // A code with no weight row gives the default of 0. The Int64 result goes through text
            // into Int16, and a weight outside the short range also ends up as 0 because TryParse
            // fails.
            Int64 ret = DALUtils.Inline.GetScalar(this.ConnectionProvider, true, "SELECT SIGN_CondWt.CondWeight as Wt from SIGN_CondWt WHERE SIGN_CondWt.Code = @ConvertFrom", "@ConvertFrom", (short)condition).ToValueOrDefault<Int64>();
            short wt = 0;
            Int16.TryParse(ret.ToString(), out wt);
            return wt;
        }

        /// <summary>
        /// Converts a given obstruction to the corresponding weight or priority
        /// based on the sign type.
        /// </summary>
        /// <param name="obstruction">The obstruction to convert to priority.</param>
        /// <param name="signType">The sign type that is used to determine the priority conversion.</param>
        /// <returns>Returns the priority of the obstruction based on the sign type.</returns>
        public short PriorityConvert(Obstruction obstruction, byte signType) {
            Int64 ret = DALUtils.Inline.GetScalar(this.ConnectionProvider, true, "SELECT SIGN_ObstrWt.ObstrWeight as Wt from SIGN_ObstrWt WHERE SIGN_ObstrWt.Code = @ConvertFrom", "@ConvertFrom", (short)obstruction).ToValueOrDefault<Int64>();
            short wt = 0;
            Int16.TryParse(ret.ToString(), out wt);
            return wt;
        }

        /// <summary>
        /// Converts a given value to the corresponding weight or priority
        /// based on the sign type.
        /// </summary>
        /// <param name="conditionOrObstruction">The obstruction/support condition to convert to priority.</param>
        /// <param name="signType">The sign type that is used to determine the priority conversion.</param>
        /// <returns>Returns the priority of the support condition/obstruction based on the sign type.</returns>
        public short PriorityConvert(short conditionOrObstruction, byte signType) {
            Int64 ret;

            // A sign type of 3 reads obstruction weights and every other value reads condition
            // weights, so the caller must pass 3 for an obstruction code.
            if (signType == 3) { //obstructions
                ret = DALUtils.Inline.GetScalar(this.ConnectionProvider, true, $"SELECT SIGN_ObstrWt.ObstrWeight as Wt from SIGN_ObstrWt WHERE SIGN_ObstrWt.Code = @ConvertFrom", "@ConvertFrom", conditionOrObstruction).ToValueOrDefault<Int64>();
            } else {
                ret = DALUtils.Inline.GetScalar(this.ConnectionProvider, true, $"SELECT SIGN_CondWt.CondWeight as Wt from SIGN_CondWt WHERE SIGN_CondWt.Code = @ConvertFrom", "@ConvertFrom", conditionOrObstruction).ToValueOrDefault<Int64>();
            }
            short wt = 0;
            Int16.TryParse(ret.ToString(), out wt);
            return wt;
        }

        /// <summary>
        /// Converts a given value to the corresponding weight or priority
        /// based on the sign type.
        /// </summary>
        /// <param name="conditionOrObstruction">The obstruction/support condition to convert to priority.</param>
        /// <param name="signType">The sign type that is used to determine the priority conversion.</param>
        /// <returns>Returns the priority of the support condition/obstruction based on the sign type.</returns>
        public short PriorityConvert(short conditionOrObstruction, byte signType, DbTransaction transaction) {
            Int64 ret;

            if (signType == 3) { //obstructions
                ret = DALUtils.Inline.GetScalar(transaction, $"SELECT SIGN_ObstrWt.ObstrWeight as Wt from SIGN_ObstrWt WHERE SIGN_ObstrWt.Code = @ConvertFrom", "@ConvertFrom", conditionOrObstruction).ToValueOrDefault<Int64>();
            } else {
                ret = DALUtils.Inline.GetScalar(transaction, $"SELECT SIGN_CondWt.CondWeight as Wt from SIGN_CondWt WHERE SIGN_CondWt.Code = @ConvertFrom", "@ConvertFrom", conditionOrObstruction).ToValueOrDefault<Int64>();
            }
            short wt = 0;
            Int16.TryParse(ret.ToString(), out wt);
            return wt;
        }


        /// <summary>
        /// Saves the the specified inspection information.
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        public void Save(Inspection inspection, DbTransaction transaction) {
            if (inspection == null) {
                throw new ArgumentNullException("inspection", "Parameter 'inspection' can not be null.");
            }
            // IsNew and SupportID are not written, so saving never moves an inspection to another
            // support and never changes its IsNew flag.
            DALUtils.Inline.ExecuteNonQuery(transaction, @"UPDATE SIGN_Inspection
            SET [InspecDate] = @InspecDate ,
                [SuppCond] = @SuppCond ,
                [Obstruct] = @Obstruct ,
                [sInspectors] = @sInspectors ,
                [bNightInsp] = @bNightInsp ,
                [Memo] = @Memo ,
                [SuppPriority] = @SuppPriority ,
                [ObstrPriority] = @ObstrPriority
            WHERE [ID] = @ID", "@ID", inspection.ID,
                                                                                            "@InspecDate", inspection.Date.ToString(DTMFS),
                                                                                            "@SuppCond", inspection.SupportCondition,
                                                                                            "@Obstruct", inspection.Obstruction,
                                                                                            "@sInspectors", inspection.Inspectors,
                                                                                            "@bNightInsp", inspection.IsNightInspection,
                                                                                            "@Memo", inspection.Memo,
                                                                                            "@SuppPriority", inspection.SupportPriority,
                                                                                            "@ObstrPriority", inspection.ObstructionPriority);
        }

        /// <summary>
        /// Clones the inspection for work order assets for the provided work order and support id.
        /// </summary>
        /// <param name="inspectionID">The inspection id that should be cloned for each work order item.</param>
        /// <param name="workOrderId">The work order id that should be used to find the work order items.</param>
        /// <param name="supportID">The support id of the inspection being worked on.</param>
        public void CloneInspectionForWorkOrderAssets(int inspectionID, int workOrderId, int supportID) {
            // Runs as a single multi-statement batch on its own connection inside an explicit
            // transaction. Any failure is wrapped in SignModuleException.
            Inspection inspection = Inspection.GetInspection(inspectionID);
            try {
                // Each other support on the work order gets one copy, with the work order's
                // AssignedTo as inspector and an empty memo; the source support is excluded. The
                // new IDs are then found again as those above the highest ID before the insert, so
                // no existing inspection, the source included, is collected.
                // Each sign on those supports gets condition '1' weighted by its MUTCD category.
                // Signs with no MUTCD or category match are left out by the inner joins.
                DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider,
                    @"BEGIN TRANSACTION;

              CREATE TEMP TABLE _InspectionIDs(ID INTEGER PRIMARY KEY);
              CREATE TEMP TABLE _LastInspectionID AS SELECT COALESCE(MAX(ID), 0) AS ID FROM SIGN_Inspection;
               INSERT INTO SIGN_Inspection (InspecDate, ObstrPriority, Obstruct, SuppCond, SuppPriority, SupportID, bNightInsp, sInspectors, Memo)
             SELECT @InspecDate, @ObstrPriority, @Obstruct, @SuppCond, @SuppPriority, swss.SupportID, @NightInsp, swo.AssignedTo, ''
             FROM SIGN_WorkOrder AS swo
                 INNER JOIN SIGN_WOSuppSign AS swss ON swss.WOItemID = swo.ID
             WHERE @ClosedWorkOrderID=swo.ID AND swss.SupportID<>@SupportID GROUP BY swss.SupportID;

            INSERT INTO _InspectionIDs SELECT SIGN_Inspection.ID FROM SIGN_Inspection 
               WHERE SIGN_Inspection.ID > (SELECT ID FROM _LastInspectionID) AND InspecDate=@InspecDate AND SIGN_Inspection.SupportID IN (SELECT swss.SupportID FROM SIGN_WorkOrder AS swo
                 INNER JOIN SIGN_WOSuppSign AS swss ON swss.WOItemID = swo.ID
             WHERE @ClosedWorkOrderID=swo.ID GROUP BY swss.SupportID);

            INSERT INTO SIGN_SignCond (InspectID, SignCond, SignID, SignPriority, SupportID)
                SELECT ids.ID, '1', SIGN.ID, SIGN_CategoryWt.CategWeight, si.SupportID
                   FROM _InspectionIDs AS ids
                    INNER JOIN SIGN_Inspection AS si ON ids.ID = si.ID
                    INNER JOIN SIGN ON SIGN.SupportID = si.SupportID
                    INNER JOIN SIGN_MUTCD ON SIGN_MUTCD.Code = SIGN.MUTCD
                    INNER JOIN SIGN_CategoryWt ON SIGN_CategoryWt.Code = SIGN_MUTCD.FuncCat;

            COMMIT TRANSACTION;", "@ObstrPriority", inspection.ObstructionPriority, "@Obstruct", inspection.Obstruction, "@InspecDate", inspection.Date.ToString(DTMFS), "@ClosedWorkOrderID", workOrderId, "@SupportID", supportID, "@SuppCond", inspection.SupportCondition, "@SuppPriority", inspection.SupportPriority, "@NightInsp", inspection.IsNightInspection);
            } catch (Exception ex) {
                throw new SignModuleException("Failed to clone inspection for work order assets.", ex);
            }
        }

        /// <summary>
        /// Sets the priorities.
        /// </summary>
        /// <param name="inspectionId">The inspection id.</param>
        /// <param name="conditionPriority">The condition priority.</param>
        /// <param name="obstrutionPriority">The obstruction priority.</param>
        /// <param name="transaction"></param>
        public void SetPriorities(int inspectionId, int? conditionPriority, int? obstrutionPriority, System.Data.Common.DbTransaction transaction = null) {
            // A null priority keeps the stored value through COALESCE. For example, passing (5,
            // null) changes only SuppPriority to 5.
            DALUtils.Inline.ExecuteNonQuery(transaction, @"UPDATE SIGN_Inspection
		         SET [SuppPriority] = COALESCE(@supportPriority, [SuppPriority]),
			         [ObstrPriority] = COALESCE(@obstructionPriority, [ObstrPriority])
		         WHERE [ID] = @inspectionID", "@inspectionID", inspectionId, "@supportPriority", conditionPriority,"@obstructionPriority", obstrutionPriority);
        }


        /// <summary>
        /// Creates the specified inspection record.
        /// </summary>
        /// <param name="i">The inspection record.</param>
        /// <returns>Returns the inspection ID generated from creating the inspection record.</returns>
        public int Create(Inspection i) {
            // Priorities always start at 0 here and are expected to be set afterwards, for example
            // through SetPriorities.
            object[] param = { "@InspecDate", i.Date.ToString(DTMFS),
                               "@SupportID", i.SupportID,
                               "@SuppCond", i.SupportCondition,
                               "@Obstruct", i.Obstruction,
                               "@sInspectors", i.Inspectors,
                               "@bNightInsp", i.IsNightInspection,
                               "@Memo", i.Memo,
                               "@SuppPriority", 0,
                               "@ObstrPriority", 0
            };

            // last_insert_rowid is per connection, so it has to run in the same batch as the
            // INSERT to return this row's ID.
            Int64 inspectionID = (Int64)DALUtils.Inline.GetScalar(this.ConnectionProvider, @"INSERT INTO SIGN_Inspection ( InspecDate, SupportID, SuppCond, Obstruct, sInspectors, bNightInsp, Memo, SuppPriority, ObstrPriority )
                                 VALUES (@InspecDate, @SupportID, @SuppCond, @Obstruct, @sInspectors, @bNightInsp, @Memo, @SuppPriority, @ObstrPriority);
                       SELECT last_insert_rowid() AS [ID]", param);

            // Each sign condition runs on its own connection with no shared transaction, so a
            // failure part way through leaves the inspection row and the earlier signs already
            // saved. Each sign's LastInspID is pointed at the new inspection and the sign is
            // marked as updated.
            foreach (var sign in i.SignConditions) {
                DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider, @"INSERT INTO SIGN_SignCond ( InspectID, SignID, SupportID, SignCond, SignPriority )
                                                VALUES (@InspectID, @SignID, @SupportID, @SignCond, @SignPriority)", "@InspectID", inspectionID,
                                                                                                                     "@SignID", sign.SignID,
                                                                                                                     "@SupportID", sign.SupportID,
                                                                                                                     "@SignCond", sign.Condition,
                                                                                                                     "@SignPriority", sign.Priority);

                DALUtils.Inline.ExecuteNonQuery(this.ConnectionProvider, @"UPDATE SIGN SET [LastInspID] = @LastInspID, IsUpdated=1
                                   WHERE SIGN.ID = @SignID AND SIGN.SupportID = @SupportID", "@LastInspID", inspectionID,
                                                                                              "@SignID", sign.SignID,
                                                                                              "@SupportID", sign.SupportID);
            }
            
            // SQLite returns the row ID as Int64. The cast assumes it fits in an int.
            return (int)inspectionID;
        }
    }
}
