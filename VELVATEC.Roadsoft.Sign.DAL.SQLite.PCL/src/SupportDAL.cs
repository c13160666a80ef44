/*
 * Reads and changes sign-support rows in the local SQLite store through connections from the
 * injected provider. Each read method builds a DataTable with fixed, typed columns, runs one
 * parameterized SELECT and lets DataTable.Load fill it by column name, so callers get the same
 * shape even when no row matches. Delete clears the listed dependent tables before it removes or
 * flags the support itself. GetLastInspectionID and UpdateLastInspectionID run on a transaction
 * the caller passes in, so they can share one unit of work with the code that writes the
 * inspection.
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
    public class SupportDAL : DALBase, ISupportDAL
    {
        public SupportDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        { }

        /// <summary>
        /// Always throws, so archive requests cannot be served by this class.
        /// </summary>
        public void Archive(int supportID)
        {
            throw new NotImplementedException("Archiving is not currently supported in the LDC.");
        }

        /// <summary>
        /// Removes a support and the rows keyed to it, with child tables first.
        /// </summary>
        public void Delete(int supportID)
        {
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_WOSuppSign WHERE SupportID=@SupportID ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_SignCond WHERE SupportID=@SupportID ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_Inspection WHERE SupportID=@SupportID ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_Retro WHERE SupportID=@SupportID ", "@SupportID", supportID);
            // The sign custom fields must go before the SIGN rows, because this subquery finds the
            // sign IDs through SIGN and would match nothing once they are deleted.
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM [dbo.SIGNCustomFields] WHERE ID IN (Select ID FROM [SIGN] WHERE SupportID=@SupportID) ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM [SIGN] WHERE SupportID=@SupportID ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_Maint WHERE SupportID=@SupportID ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM [dbo.SIGN_SupportCustomFields] WHERE ID=@SupportID ", "@SupportID", supportID);
            // A support with IsNew=1 is deleted outright, while one with IsNew=0 only gets
            // IsDeleted=1, which hides it from GetSupport and GetSupports. A support whose IsNew
            // is 0 or 1 is touched by exactly one of these two statements.
            Inline.ExecuteNonQuery(ConnectionProvider, true, "DELETE FROM SIGN_Support WHERE ID=@SupportID AND IsNew=1 ", "@SupportID", supportID);
            Inline.ExecuteNonQuery(ConnectionProvider, true, "UPDATE SIGN_Support SET IsDeleted=1 WHERE ID=@SupportID AND IsNew=0 ", "@SupportID", supportID);
        }

        /// <summary>
        /// Returns the ID of the support's newest inspection next to the LastInspID stored on the
        /// support, so a caller can compare them before calling UpdateLastInspectionID. The command
        /// runs on transaction.Connection, so the transaction must not be null and its connection
        /// must be open.
        /// </summary>
        public System.Data.DataTable GetLastInspectionID(int supportID, System.Data.Common.DbTransaction transaction)
        {
            DataTable data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("LastInspID", typeof(int));

            using (var cmd = (transaction.Connection.CreateCommand()))
            {
                cmd.Transaction = transaction;
                cmd.CommandType = System.Data.CommandType.Text;
                // The left join keeps the support when it has no inspections, and COALESCE then
                // gives ID 0. Otherwise only inspections whose InspecDate is null or equals the
                // support's latest date remain, and the descending order puts the highest such ID
                // first; for example, inspections 5 and 9 on the latest date give rows 9 and then
                // 5. An unknown support gives an empty table.
                cmd.CommandText = @"SELECT COALESCE(SIGN_Inspection.ID,0) as ID, SIGN_Support.LastInspID 
                                    FROM SIGN_Support
                                       LEFT OUTER JOIN SIGN_Inspection on SIGN_Inspection.SupportID = SIGN_Support.ID
                                    WHERE SIGN_Support.ID = @SupportID
                                       AND (InspecDate is NULL  OR
                                          InspecDate = (SELECT MAX(InspecDate) AS MaxDate FROM SIGN_Inspection
                                                         GROUP BY SupportID HAVING (SupportID = @SupportID)) )
                                    ORDER BY SIGN_Inspection.ID desc";
                cmd.AddParameterWithValue("@SupportID", supportID);

                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
            }
            return data;
        }

        /// <summary>
        /// Returns the largest category weight among the support's signs, matching sign codes to
        /// SIGN_MUTCD codes without regard to case.
        /// </summary>
        public short GetMaxFunctionCategory(int supportID)
        {
            object x = Inline.GetScalar(ConnectionProvider, true, @"SELECT max(SIGN_CategoryWt.CategWeight) MaxWeight
	         FROM SIGN_MUTCD
	            INNER JOIN SIGN ON upper(SIGN_MUTCD.Code) = upper(SIGN.MUTCD)
               INNER JOIN SIGN_CategoryWt on SIGN_CategoryWt.Code = SIGN_MUTCD.FuncCat
            WHERE SIGN.SupportID = @SupportID", "@SupportID", supportID);

            short retValue = 0;
            // The scalar is parsed as text, so a NULL maximum (for a support with no signs) stays
            // 0. A value that is not a whole number within short range also gives 0.
            short.TryParse(System.Convert.ToString(x), out retValue);
            return retValue;
        }

        /// <summary>
        /// Returns the display row for one support that is not soft-deleted.
        /// </summary>
        public System.Data.DataTable GetSupport(int supportID)
        {
            DataTable data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("PRNo", typeof(int));
            data.Columns.Add("FWSegID", typeof(int));
            data.Columns.Add("MP", typeof(decimal));
            data.Columns.Add("UID", typeof(int));
            data.Columns.Add("RefMiles", typeof(decimal));
            data.Columns.Add("PtID", typeof(string));
            data.Columns.Add("IntName", typeof(string));
            data.Columns.Add("RSside", typeof(short));
            data.Columns.Add("signsMUTCD", typeof(string));
            data.Columns.Add("signsMUTCDDesc", typeof(string));
            data.Columns.Add("PRName", typeof(string));
            data.Columns.Add("RSStatus", typeof(short));
            data.Columns.Add("InspStatus", typeof(short));
            data.Columns.Add("MeasuredStatus", typeof(short));
            data.Columns.Add("CityTwp", typeof(string));


            using (var connection = ConnectionProvider.CreateConnection())
            using (var cmd = (connection.CreateCommand()))
            {
                connection.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                // A missing FWIntersection, FWPRNames or FWSegMst match removes the row because
                // those joins are inner joins. TTK_Sign_FEA is left-joined, so UID, InspStatus and
                // MeasuredStatus may be null, and a missing ownership code reads as 'Other'.
                cmd.CommandText = @"SELECT SIGN_Support.ID, SIGN_Support.PRNo, SIGN_Support.FWSegID, SIGN_Support.MP, s.UID, SIGN_Support.RefMiles, SIGN_Support.PtID, 
                        FWIntersection.Name as [IntName], SIGN_Support.RSside, signsMUTCD, signsMUTCDDesc, FWPRNames.Name as PRName, SIGN_Support.RSStatus, 
                        s.InspStatus, s.MeasuredStatus, IFNULL(zlkROAD_Ownership.Description, 'Other') as CityTwp
	                  FROM SIGN_Support 
		                  INNER JOIN FWIntersection ON SIGN_Support.PtID=FWIntersection.PtID AND SIGN_Support.PRNo=FWIntersection.PRNo
			               LEFT JOIN TTK_Sign_FEA s ON SIGN_Support.ID=s.ID
                        INNER JOIN FWPRNames ON SIGN_Support.PRNo=FWPRNames.PRNo
                        INNER JOIN FWSegMst ON SIGN_Support.FWSegID = FWSegMst.FWSegID
                        LEFT JOIN zlkROAD_Ownership ON FWSegMst.CityTwpL = zlkROAD_Ownership.code
	                  WHERE SIGN_Support.ID=@ID AND IsDeleted=0 ";
                cmd.AddParameterWithValue("@ID", supportID);

                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
                connection.Close();
            }

            return data;
        }

        /// <summary>
        /// Lists the non-deleted supports on route prno, sorted by MP in ascending order.
        /// </summary>
        public System.Data.DataTable GetSupports(int prno)
        {
            DataTable data = new DataTable();
            data.Columns.Add("ID", typeof(int));
            data.Columns.Add("MP", typeof(decimal));

            using (var connection = ConnectionProvider.CreateConnection())
            using (var cmd = (connection.CreateCommand()))
            {
                connection.Open();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT ID, MP FROM SIGN_Support WHERE PRNo=@PRNo AND IsDeleted=0 ORDER BY MP";
                cmd.AddParameterWithValue("@PRNo", prno);

                using (var reader = cmd.ExecuteReader())
                {
                    data.Load(reader);
                }
                connection.Close();
            }

            return data;
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public void ReorderSigns(int supportID)
        {
            throw new NotImplementedException();
        }

        public void UnArchive(int supportID)
        {
            throw new NotImplementedException("Un-Archiving is not currently supported in the LDC.");
        }

        /// <summary>
        /// Writes inspectionID into the support's LastInspID on the caller's transaction. A
        /// supportID with no row updates nothing.
        /// </summary>
        public void UpdateLastInspectionID(int inspectionID, int supportID, System.Data.Common.DbTransaction transaction)
        {
            Inline.ExecuteNonQuery(transaction, @"UPDATE SIGN_Support 
            SET [LastInspID] = @LastInspID
	         WHERE [SIGN_Support].ID = @SupportID", "@LastInspID", inspectionID, "@SupportID", supportID);
        }
    }
}
