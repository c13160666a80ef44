/*
 * Reads sign condition ratings, keyed by inspection, support and sign together, into DataTables,
 * and updates them. Both reads open and close their own connection from ConnectionProvider. Save
 * instead runs on the transaction it is given and never opens a connection. Several ratings can
 * therefore be written and then committed or rolled back together by the caller.
 */
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Reads and updates per-inspection sign condition ratings in SIGN_SignCond.
    /// </summary>
    public class SignConditionDAL : DALBase, ISignConditionDAL
    {
        public SignConditionDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// A rating row is identified by inspection, support and sign together; an empty table
        /// means no rating exists for that combination.
        /// </summary>
        public DataTable GetSignCondition(int inspectionID, int supportID, int signID)
        {
            // Only the two rating columns are returned. The three key values are left out because
            // the caller already supplied them.
            DataTable dt = new DataTable();
            dt.Columns.Add("SignCond", typeof(short));
            dt.Columns.Add("SignPriority", typeof(int));

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "SELECT SignCond, SignPriority FROM SIGN_SignCond WHERE InspectID=@InspectID AND SupportID=@SupportID AND SignID=@SignID";
                    cmd.AddParameterWithValue("@InspectID", inspectionID);
                    cmd.AddParameterWithValue("@SupportID", supportID);
                    cmd.AddParameterWithValue("@SignID", signID);
                    using (DbDataReader dr = cmd.ExecuteReader())
                    {
                        dt.Load(dr);
                    }
                }
                conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Returns every rated sign of one inspection together with its MUTCD code from SIGN.
        /// </summary>
        public DataTable GetSignConditions(int inspectionID)
        {
            // SignID and SupportID are included here because one inspection covers many signs.
            // They let each row be traced back to its sign and support.
            DataTable dt = new DataTable();
            dt.Columns.Add("SignID", typeof(int));
            dt.Columns.Add("SupportID", typeof(int));
            dt.Columns.Add("MUTCD", typeof(string));
            dt.Columns.Add("SignCond", typeof(short));
            dt.Columns.Add("SignPriority", typeof(int));

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // The INNER JOIN drops any rating whose SignID has no row in SIGN. Such a
                    // rating is missing from this list, although GetSignCondition still returns it
                    // when given the full key.
                    cmd.CommandText = @"SELECT SIGN_SignCond.SignID, SIGN_SignCond.SupportID, Sign.MUTCD, SIGN_SignCond.SignCond, SIGN_SignCond.SignPriority
                                       FROM SIGN
                                          INNER JOIN SIGN_SignCond ON SIGN.ID=SIGN_SignCond.SignID
                                       WHERE SIGN_SignCond.InspectID=@InspectID";
                    cmd.AddParameterWithValue("@InspectID", inspectionID);
                    using (DbDataReader dr = cmd.ExecuteReader())
                    {
                        dt.Load(dr);
                    }
                }
                conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Runs inside the caller's transaction, so the caller commits or rolls back and owns the
        /// connection.
        /// </summary>
        public void Save(SignCondition signCondition, DbTransaction transaction)
        {
            // The row is matched on all three keys. If no row has that combination, nothing is
            // updated and nothing is inserted. Condition and Priority are written to the SignCond
            // and SignPriority columns.
            DALRINOR.Common.DB.PCL.DALUtils.DAL.Inline.ExecuteNonQuery(transaction,
            @"UPDATE SIGN_SignCond
               SET [SignCond] = @SignCond ,
                  [SignPriority] = @SignPriority
               WHERE [InspectID] = @InspectID AND [SupportID] = @SupportID AND [SignID] = @SignID",
               "@InspectID", signCondition.InspectionID,
               "@SupportID", signCondition.SupportID,
               "@SignID", signCondition.SignID,
               "@SignCond", signCondition.Condition,
               "@SignPriority", signCondition.Priority);
        }
    }
}
