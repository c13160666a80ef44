/*
 * Reads and updates rows of the SIGN_RetroMeasurement table through the connection provider passed
 * to the base class. GetRetroMeasurement builds a typed DataTable and fills it with every
 * measurement stored under one retro ID, newest first. Save writes one measurement back, matching
 * its row by ID. The two methods share no state beyond the provider, and each call opens and
 * closes its own connection.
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
    public class RetroMeasurementDAL : DALBase, IRetroMeasurementDAL
    {
        public RetroMeasurementDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        public DataTable GetRetroMeasurement(int retroID)
        {
            // The columns are declared before loading so that callers get this fixed schema and
            // column order, even when the query returns no rows.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("Date", typeof(DateTime));
            dt.Columns.Add("BackgroundReading", typeof(short));
            dt.Columns.Add("LegendReading", typeof(short));
            dt.Columns.Add("Aux1Reading", typeof(short));
            dt.Columns.Add("Aux2Reading", typeof(short));
            dt.Columns.Add("BackgroundColor", typeof(byte));
            dt.Columns.Add("LegendColor", typeof(byte));
            dt.Columns.Add("AuxColor1", typeof(byte));
            dt.Columns.Add("AuxColor2", typeof(byte));
            dt.Columns.Add("Instrument", typeof(string));
            dt.Columns.Add("IsFailed", typeof(bool));
            dt.Columns.Add("Memo", typeof(string));
            dt.Columns.Add("IsNew", typeof(bool));

            // The using blocks dispose the reader, the command and the connection even if opening
            // the connection or running the query throws.
            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Sorting by Date descending puts the most recent measurement in the first
                    // row.
                    cmd.CommandText = @"SELECT s.ID, s.Date, s.BackgroundReading, s.LegendReading, s.Aux1Reading, s.Aux2Reading, 
                                          s.BackgroundColor, s.LegendColor, s.AuxColor1, s.AuxColor2, s.Instrument, s.IsFailed, s.Memo, s.IsNew
                                       FROM SIGN_RetroMeasurement s 
                                       WHERE s.RetroID=@ID
                                       ORDER BY s.Date DESC";
                    // The retro ID is bound as a parameter rather than concatenated into the SQL
                    // text.
                    cmd.AddParameterWithValue("@ID", retroID);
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
        /// Updates an existing row only; if no row has the given ID, nothing is inserted. IsNew is
        /// not in the SET list, so this method leaves it unchanged.
        /// </summary>
        public void Save(RetroMeasurement retroMeasurement)
        {
            // Each column is wrapped in COALESCE, so a parameter bound as null keeps the stored
            // value. For example, a null Memo with a LegendReading of 250 changes only
            // LegendReading. Date is first formatted with the DTMFS pattern and stored as text.
            DALRINOR.Common.DB.PCL.DALUtils.DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
            @"UPDATE SIGN_RetroMeasurement
            SET [Date] = COALESCE(@Date, [Date]) ,
                [BackgroundReading] = COALESCE(@BackgroundReading, [BackgroundReading]) ,
                [LegendReading] = COALESCE(@LegendReading, [LegendReading]) ,
                [Aux1Reading] = COALESCE(@Aux1Reading, [Aux1Reading]) ,
                [Aux2Reading] = COALESCE(@Aux2Reading, [Aux2Reading]) ,
                [BackgroundColor] = COALESCE(@BackgroundColor, [BackgroundColor]) ,
                [LegendColor] = COALESCE(@LegendColor, [LegendColor]) ,
                [AuxColor1] = COALESCE(@AuxColor1, [AuxColor1]) ,
                [AuxColor2] = COALESCE(@AuxColor2, [AuxColor2]) ,
			       [Instrument] = COALESCE(@Instrument, [Instrument]) ,
			       [IsFailed] = COALESCE(@IsFailed, [IsFailed]) ,
			       [Memo] = COALESCE(@Memo, [Memo])
            WHERE [ID] = @ID",
            "@ID", retroMeasurement.ID,
            "@Date", retroMeasurement.Date.ToString(DTMFS),
            "@BackgroundReading", retroMeasurement.BackgroundReading,
            "@LegendReading", retroMeasurement.LegendReading,
            "@Aux1Reading", retroMeasurement.Aux1Reading,
            "@Aux2Reading", retroMeasurement.Aux2Reading,
            "@Instrument", retroMeasurement.Instrument,
            "@Memo", retroMeasurement.Memo,
            "@BackgroundColor", retroMeasurement.BackgroundColor,
            "@LegendColor", retroMeasurement.LegendColor,
            "@AuxColor1", retroMeasurement.AuxColor1,
            "@AuxColor2", retroMeasurement.AuxColor2,
            "@IsFailed", retroMeasurement.IsFailed);
        }
    }
}
