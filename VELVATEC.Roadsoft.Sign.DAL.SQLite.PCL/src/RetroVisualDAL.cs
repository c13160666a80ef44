/*
 * Fetches visual inspection rows into a DataTable with a fixed schema, and writes edits back with
 * one UPDATE keyed on the row ID. Each method gets its own connection or command from
 * ConnectionProvider, and nothing is shared between calls.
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
    /// Reads and updates nighttime visual inspections in SIGN_RetroVisual.
    /// </summary>
    public class RetroVisualDAL : DALBase, IRetroVisualDAL
    {
        public RetroVisualDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Filters on the inspection's own ID and returns RetroID instead of ID, so callers already
        /// hold the ID they asked for.
        /// </summary>
        public DataTable GetRetroVisual(int retroVisualID)
        {
            // The inspection's own ID is not among these columns. Callers that need it must keep
            // the value they passed in.
            DataTable dt = new DataTable();
            dt.Columns.Add("RetroID", typeof(int));
            dt.Columns.Add("Date", typeof(DateTime));
            dt.Columns.Add("ProcedureType", typeof(byte));
            dt.Columns.Add("Condition", typeof(byte));
            dt.Columns.Add("Inspectors", typeof(string));
            dt.Columns.Add("SixtyYearsPlus", typeof(bool));
            dt.Columns.Add("Vehicle", typeof(string));
            dt.Columns.Add("HeadlightsChecked", typeof(bool));
            dt.Columns.Add("Memo", typeof(string));
            dt.Columns.Add("IsNew", typeof(bool));

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // There is no ORDER BY, so if more than one row had this ID they would come
                    // back in no set order.
                    cmd.CommandText = @"SELECT s.RetroID, s.Date, s.ProcedureType, s.Condition, s.Inspectors, s.SixtyYearsPlus, s.Vehicle, s.HeadlightsChecked, s.Memo, s.IsNew
                                       FROM SIGN_RetroVisual s
                                       WHERE s.ID=@ID";
                    cmd.AddParameterWithValue("@ID", retroVisualID);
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
        /// Overwrites all listed columns of the row with this ID; nothing is inserted and IsNew is
        /// left unchanged.
        /// </summary>
        public void Save(RetroVisual retroVisual)
        {
            // This statement has no COALESCE, so a null Inspectors, Vehicle or Memo clears the
            // stored value. The Date is formatted with DTMFS, as in the measurement save, which
            // keeps both tables' dates in the same text form.
            DALRINOR.Common.DB.PCL.DALUtils.DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
            @"UPDATE SIGN_RetroVisual
            SET [ProcedureType] = @ProcedureType ,
                [Date] = @Date ,
                [Condition] = @Condition ,
                [Inspectors] = @Inspectors ,
			       [SixtyYearsPlus] = @SixtyYearsPlus ,
			       [Vehicle] = @Vehicle ,
			       [HeadlightsChecked] = @HeadlightsChecked ,
                [Memo] = @Memo
            WHERE [ID] = @ID",
            "@ID", retroVisual.ID,
            "@Date", retroVisual.Date.ToString(DTMFS),
            "@ProcedureType", retroVisual.ProcedureType,
            "@Condition", retroVisual.Condition,
            "@Inspectors", retroVisual.Inspectors,
            "@Vehicle", retroVisual.Vehicle,
            "@SixtyYearsPlus", retroVisual.SixtyYearsPlus,
            "@HeadlightsChecked", retroVisual.HeadlightsChecked,
            "@Memo", retroVisual.Memo);
        }
    }
}
