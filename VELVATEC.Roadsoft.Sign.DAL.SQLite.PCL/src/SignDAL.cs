/*
 * Reads and changes sign records, each tied to a support, in a SQLite database. The read methods
 * open their own connection from the provider and load the results into a DataTable whose columns
 * are declared in advance. GetLastInspectionID and UpdateLastInspectionID instead run on a
 * transaction the caller supplies, so they share its connection and commit or roll back with the
 * caller's other work. Delete and Reorder send one statement per call through the DAL.Inline
 * helpers. Archiving and un-archiving always throw.
 */
using System;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Signs are keyed by the pair of sign ID and support ID. Most queries filter on both.
    /// </summary>
    public class SignDAL : DALBase, VELVATEC.Roadsoft.Sign.PCL.OM.ISignDAL
    {
        /// <summary>
        /// The provider is handed to the base class. Every method that does not take a transaction
        /// creates its connections from it through this.ConnectionProvider.
        /// </summary>
        public SignDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Always throws, so callers must not route archive requests to this class.
        /// </summary>
        public void Archive(int signID, int supportID)
        {
            throw new NotImplementedException("Archiving is not currently supported in the LDC.");
        }

        /// <summary>
        /// Runs six separate statements with no shared transaction, so a failure partway leaves the
        /// earlier deletes applied. Condition, maintenance and work-order rows for the sign are
        /// removed. A sign still flagged IsNew=1 is deleted outright. Any remaining row matching
        /// both IDs is soft-deleted with IsDeleted=1, which hides it from GetSign and GetSigns.
        /// </summary>
        public void Delete(int signID, int supportID)
        {
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM SIGN_SignCond WHERE SignID=@SignID ", "@SignID", signID);
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM [SIGN] WHERE ID=@SignID AND IsNew=1 ", "@SignID", signID);
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM SIGN_Maint WHERE SignID=@SignID ", "@SignID", signID);
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM SIGN_WOSuppSign WHERE SignID=@SignID", "@SignID", signID);
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "DELETE FROM [dbo.SIGNCustomFields] WHERE ID=@SignID ", "@SignID", signID);
            DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "UPDATE SIGN SET IsDeleted=1 WHERE ID=@SignID AND SupportID=@SupportID ", "@SignID", signID, "@SupportID", supportID);
        }

        /// <summary>
        /// The sign's MUTCD code is matched case-insensitively to SIGN_MUTCD, and that row's
        /// FuncCat is looked up in SIGN_CategoryWt. The table has zero rows when the sign, code or
        /// category is missing. Callers should check Rows.Count before reading a weight.
        /// </summary>
        public DataTable GetCategoryWeight(int supportID, int signID)
        {
            var dt = new DataTable();
            // Declaring the column first means the result has a CategWeight column typed Int16
            // even when the query returns nothing.
            dt.Columns.Add("CategWeight", typeof(Int16));
            using (var cn = this.ConnectionProvider.CreateConnection())
            {
                cn.Open();
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT SIGN_CategoryWt.CategWeight
                                       FROM SIGN
                                          INNER JOIN SIGN_MUTCD ON upper(SIGN_MUTCD.Code) = upper(SIGN.MUTCD)
                                          INNER JOIN SIGN_CategoryWt on SIGN_CategoryWt.Code = SIGN_MUTCD.FuncCat
                                       WHERE SIGN.ID = @SignID AND SIGN.SupportID = @SupportID";
                    cmd.AddParameterWithValue("@SupportID", supportID);
                    cmd.AddParameterWithValue("@SignID", signID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                // The using block would also close the connection, so this explicit close only
                // matters when no exception occurs.
                cn.Close();
            }
            return dt;
        }

        /// <summary>
        /// The caller owns the transaction and its connection, which must already be open. Unlike
        /// the other reads, this method neither opens nor closes anything.
        /// </summary>
        public DataTable GetLastInspectionID(int supportID, int signID, DbTransaction transaction)
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Int32));
            dt.Columns.Add("LastInspID", typeof(Int32));
            // The command is bound to the transaction so it runs inside the caller's unit of work
            // and can see that work's uncommitted changes.
            using (var cmd = transaction.Connection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandType = CommandType.Text;
                // The left joins keep the sign row even when it has no inspections. In that case
                // InspecDate is NULL, the row passes the filter and ID comes back as 0 alongside
                // the stored LastInspID. Otherwise only inspections on this sign's latest
                // inspection date remain. Descending order puts the highest inspection ID first
                // when several share that date. Example: inspections 12 and 15 on the latest date
                // give rows 15 then 12.
                cmd.CommandText = @"SELECT COALESCE(SIGN_Inspection.ID, 0) as ID, SIGN.LastInspID
                                    FROM SIGN
                                       LEFT OUTER JOIN SIGN_SignCond ON SIGN_SignCond.SignID = SIGN.ID AND SIGN_SignCond.SupportID = SIGN.SupportID
                                       LEFT OUTER JOIN SIGN_Inspection on SIGN_SignCond.InspectID = SIGN_Inspection.ID
                                    WHERE SIGN.SupportID  = @SupportID AND SIGN.ID = @SignID
                                       AND (InspecDate is NULL OR InspecDate =
                                          (SELECT MAX(InspecDate) AS MaxDate FROM SIGN_Inspection
                                             INNER JOIN SIGN_SignCond ON SIGN_SignCond.InspectID  = SIGN_Inspection.ID
                                           GROUP BY SIGN_Inspection.SupportID, SIGN_SignCond.SignID
                                           HAVING (SIGN_Inspection.SupportID = @SupportID) AND (SIGN_SignCond.SignID = @SignID))  )
                                    ORDER BY SIGN_Inspection.ID desc";
                cmd.AddParameterWithValue("@SupportID", supportID);
                cmd.AddParameterWithValue("@SignID", signID);
                using (var rdr = cmd.ExecuteReader())
                {
                    dt.Load(rdr);
                }
            }

            return dt;
        }

        /// <summary>
        /// Returns null when the sign has no row or its code matches no SIGN_MUTCD entry. If
        /// several rows come back, each one overwrites mutcd and the last row wins.
        /// </summary>
        public VELVATEC.Roadsoft.Sign.PCL.OM.MUTCD GetMUTCD(int signID)
        {
            VELVATEC.Roadsoft.Sign.PCL.OM.MUTCD mutcd = null;
            var dt = new DataTable();
            dt.Columns.Add("MUTCD", typeof(string));
            dt.Columns.Add("MUTCDDesc", typeof(string));
            using (var cn = this.ConnectionProvider.CreateConnection())
            {
                cn.Open();
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The description is aliased MUTCDDescription. The loop reads that name, and
                    // DataTable.Load adds it as a new column because the pre-declared columns use
                    // other names.
                    cmd.CommandText = @"SELECT s.MUTCD, m.Description as [MUTCDDescription]
                                       FROM SIGN s
                                          INNER JOIN SIGN_MUTCD m ON upper(m.Code) = upper(s.MUTCD)
                                       WHERE s.ID = @SignID ";
                    cmd.AddParameterWithValue("@SignID", signID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                        foreach (DataRow row in dt.Rows)
                        {
                            var mutcdCode = row["MUTCD"].ToString();
                            var mutcdDescription = row["MUTCDDescription"].ToString();
                            mutcd = new VELVATEC.Roadsoft.Sign.PCL.OM.MUTCD(mutcdCode, mutcdDescription);
                        }
                    }
                }
                cn.Close();
            }
            return mutcd;
        }

        /// <summary>
        /// Loads one non-deleted sign with its MUTCD attributes and the owning city or township.
        /// Load matches result columns to the declared ones by name, so the SQL aliases must match
        /// the names added here.
        /// </summary>
        public DataTable GetSign(int signID, int supportID)
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Int32));
            dt.Columns.Add("SupportID", typeof(Int32));
            dt.Columns.Add("UserInvNo", typeof(string));
            dt.Columns.Add("DirFaces", typeof(Int16));
            dt.Columns.Add("BottomHt", typeof(string));
            dt.Columns.Add("SubstrMat", typeof(Int16));
            dt.Columns.Add("BackgrdMat", typeof(Int16));
            dt.Columns.Add("LegendMat", typeof(Int16));
            dt.Columns.Add("MMUTCD", typeof(string));
            dt.Columns.Add("MUTCDDescription", typeof(string));
            dt.Columns.Add("sDesc", typeof(string));
            dt.Columns.Add("sSize", typeof(string));
            dt.Columns.Add("RetReflect", typeof(Int16));
            dt.Columns.Add("SightDist", typeof(string));
            dt.Columns.Add("Memo", typeof(string));
            dt.Columns.Add("PayCode", typeof(Int32));
            dt.Columns.Add("Height", typeof(Int16));
            dt.Columns.Add("Width", typeof(Int16));
            dt.Columns.Add("SizeUnit", typeof(Int16));
            dt.Columns.Add("SignType", typeof(byte));
            dt.Columns.Add("FuncCat", typeof(byte));
            dt.Columns.Add("SignImage", typeof(object));
            dt.Columns.Add("BackgrdRetroType", typeof(Int16));
            dt.Columns.Add("BackgrdProduct", typeof(Int16));
            dt.Columns.Add("BackgrdLotNo", typeof(string));
            dt.Columns.Add("LegendRetroType", typeof(Int16));
            dt.Columns.Add("LegendProduct", typeof(Int16));
            dt.Columns.Add("LegendLotNo", typeof(string));
            dt.Columns.Add("DateInst", typeof(DateTime));
            dt.Columns.Add("OriginalDateInst", typeof(DateTime));
            dt.Columns.Add("BackgroundColor", typeof(byte));
            dt.Columns.Add("LegendColor", typeof(byte));
            dt.Columns.Add("AuxColor1", typeof(byte));
            dt.Columns.Add("AuxColor2", typeof(byte));
            dt.Columns.Add("BoldSymbol", typeof(bool));
            dt.Columns.Add("SheetShape", typeof(byte));
            dt.Columns.Add("RSfaces", typeof(Int16));
            dt.Columns.Add("Ordering", typeof(int));
            dt.Columns.Add("CityTwp", typeof(string));  
            dt.Columns.Add("TCONumber", typeof(string));
            using (var cn = this.ConnectionProvider.CreateConnection())
            {
                cn.Open();
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Codes are compared after TRIM and upper, so " r1-1" matches "R1-1". Because
                    // the joins to SIGN_MUTCD, SIGN_Support and FWSegMst are inner joins, a sign
                    // missing any of those rows returns an empty table. The ownership join is a
                    // left join, and IFNULL turns a missing match into 'Other'.
                    cmd.CommandText = @"SELECT s.ID, s.SupportID, s.UserInvNo, s.DirFaces, s.BottomHt, s.SubstrMat, s.BackgrdMat, s.LegendMat, s.MUTCD as [MMUTCD],
                                          m.Description as [MUTCDDescription], s.sDesc, s.sSize, s.RetReflect, s.SightDist, s.Memo, s.PayCode,
                                          s.Height, s.Width, s.SizeUnit, m.SignType, m.FuncCat, CASE WHEN SignImage IS NULL THEN CAST(SignImage AS IMAGE) ELSE SignImage END AS SignImage, 
                                          s.BackgrdRetroType, s.BackgrdProduct, s.BackgrdLotNo, s.LegendRetroType, s.LegendProduct, s.LegendLotNo, s.DateInst, s.OriginalDateInst,
                                          m.BackgroundColor, m.LegendColor, m.AuxColor1, m.AuxColor2, m.BoldSymbol, m.SheetShape, s.RSfaces, s.[Ordering], 
                                          IFNULL(owner.Description,'Other') as CityTwp, s.TCONumber
	                                    FROM [SIGN] s
		                                    INNER JOIN SIGN_MUTCD m ON upper(TRIM(s.MUTCD))=upper(TRIM(m.Code))
                                          INNER JOIN SIGN_Support ON s.SupportID = SIGN_Support.ID
                                          INNER JOIN FWSegMst ON SIGN_Support.FWSegID = FWSegMst.FWSegID
                                          LEFT JOIN zlkROAD_Ownership owner ON FWSegMst.CityTwpL = owner.code
	                                    WHERE s.ID=@ID AND s.SupportID=@SupportID AND s.IsDeleted=0";
                    cmd.AddParameterWithValue("@ID", signID);
                    cmd.AddParameterWithValue("@SupportID", supportID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cn.Close();
            }

            return dt;
        }

        /// <summary>
        /// Returns every non-deleted sign on the support, sorted by ID and not by the Ordering
        /// column. Callers that need display order must sort on Ordering themselves. A support with
        /// no signs yields an empty table that still has all the declared columns.
        /// </summary>
        public DataTable GetSigns(int supportID)
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Int32));
            dt.Columns.Add("SupportID", typeof(Int32));
            dt.Columns.Add("MMUTCD", typeof(string));
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("SignType", typeof(byte));
            dt.Columns.Add("FuncCat", typeof(byte));
            dt.Columns.Add("SignImage", typeof(object));
            dt.Columns.Add("BackgroundColor", typeof(byte));
            dt.Columns.Add("LegendColor", typeof(byte));
            dt.Columns.Add("AuxColor1", typeof(byte));
            dt.Columns.Add("AuxColor2", typeof(byte));
            dt.Columns.Add("BoldSymbol", typeof(bool));
            dt.Columns.Add("SheetShape", typeof(byte));
            dt.Columns.Add("Ordering", typeof(Int32));
            using (var cn = this.ConnectionProvider.CreateConnection())
            {
                cn.Open();
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The code match ignores case and surrounding spaces, as in GetSign. A sign
                    // whose code has no SIGN_MUTCD entry is left out of the list.
                    cmd.CommandText = @"SELECT [SIGN].ID, [Sign].SupportID, [Sign].MUTCD AS 'MMUTCD', SIGN_MUTCD.Description, SIGN_MUTCD.SignType, 
                                          SIGN_MUTCD.FuncCat, CASE WHEN SignImage IS NULL THEN CAST(SignImage AS IMAGE) ELSE SignImage END AS SignImage, 
                                          SIGN_MUTCD.BackgroundColor, SIGN_MUTCD.LegendColor, 
                                          SIGN_MUTCD.AuxColor1, SIGN_MUTCD.AuxColor2, SIGN_MUTCD.BoldSymbol, SIGN_MUTCD.SheetShape, [SIGN].Ordering
                                       FROM SIGN INNER JOIN [SIGN_MUTCD] ON upper(TRIM(SIGN.MUTCD))=upper(TRIM(SIGN_MUTCD.Code))
                                       WHERE [SupportID]=@SupportID AND IsDeleted=0 
                                       ORDER BY ID";
                    cmd.AddParameterWithValue("@SupportID", supportID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                cn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Both branches set IsUpdated=1 on every row they change. The ordering argument is used
        /// only when signID is given.
        /// </summary>
        public void Reorder(int supportID, int ordering = 0, int? signID = null)
        {
            // With a sign ID, the sign swaps positions with the other sign on the same support
            // that holds the target ordering. Example: sign 7 has Ordering 3 and sign 9 has
            // Ordering 1. Calling with ordering 1 and signID 7 first gives sign 9 the value 3,
            // then gives sign 7 the value 1.
            if (signID.HasValue)
            {
                // Reads the moving sign's current ordering before anything is written, because the
                // next update hands that value to the other sign.
                int oldMaxOrdering = int.Parse(DAL.Inline.GetScalar(this.ConnectionProvider, true, "SELECT Ordering FROM [Sign] WHERE SupportID=@SupportID AND ID=@SignID", "@SupportID", supportID, "@SignID", signID).ToString());
                object swapOrderSignID = DAL.Inline.GetScalar(this.ConnectionProvider, true, "SELECT ID FROM [Sign] WHERE SupportID=@SupportID AND Ordering=@Ordering AND ID!=@SignID", "@SupportID", supportID, "@Ordering", ordering, "@SignID", signID);
                // Uses the ID found by the previous query, so the other sign must be updated
                // before the moving sign takes the target value. Otherwise the lookup would find
                // nothing to swap.
                DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "UPDATE [SIGN] SET [Ordering] = @Ordering , IsUpdated=1 WHERE ID = @SignID AND SupportID = @SupportID", "@Ordering", oldMaxOrdering, "@SignID", swapOrderSignID, "@SupportID", supportID);
                DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "UPDATE [SIGN] SET [Ordering] = @Ordering, IsUpdated=1 WHERE ID = @SignID AND SupportID = @SupportID", "@Ordering", ordering, "@SignID", signID, "@SupportID", supportID);
            }
            else
            {
                // Without a sign ID, every sign on the support with a nonzero ordering moves up by
                // 2, for example 1, 2, 5 become 3, 4, 7. Rows at 0 stay where they are.
                DAL.Inline.ExecuteNonQuery(this.ConnectionProvider, true, "UPDATE [SIGN] SET [Ordering] = [Ordering]+2, IsUpdated=1 WHERE SupportID = @SupportID And Ordering <> 0", "@SupportID", supportID);
            }
        }

        /// <summary>
        /// Always throws, matching Archive.
        /// </summary>
        public void UnArchive(int signID, int supportID)
        {
            throw new NotImplementedException("Un-Archiving is not currently supported in the LDC.");
        }

        /// <summary>
        /// Stores the given inspection ID as the sign's LastInspID within the caller's transaction,
        /// so the change commits or rolls back with the inspection that produced it. Signs that do
        /// not match both IDs are left untouched.
        /// </summary>
        public void UpdateLastInspectionID(int inspectionID, int supportID, int signID, DbTransaction transaction)
        {
            DAL.Inline.ExecuteNonQuery(transaction, @"UPDATE [SIGN]
            SET [LastInspID] = @LastInspID
	         WHERE [SIGN].ID = @SignID AND [SIGN].SupportID = @SupportID", "@LastInspID", inspectionID, "@SupportID", supportID, "@SignID", signID);
        }
    }
}
