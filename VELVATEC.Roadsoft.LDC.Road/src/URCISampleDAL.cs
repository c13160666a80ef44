/*
 * Reads and writes URCI samples and the links between a sample and road segments. A sample's row
 * lives in URCI_Sample, its distress rows in URCI_SampleData, and the segments it covers in
 * URCI_SampleAppliesTo. Delete clears all three tables for one sample. The two aggregate methods
 * compute the deduct total and the count of deduct values above 5 from the distress rows, which
 * Save can then write back onto the sample row. Each method runs on its own connection obtained
 * from the provider.
 */
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Data;
using System.Data.Common;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class URCISampleDAL : DALBase, IURCISampleDAL
    {
        #region Constructors

        public URCISampleDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        #endregion

        #region Methods

        public void Delete(URCISample sample)
        {
            // Dependent rows are removed first: distress data, then the applies-to links, and only
            // then the sample row itself, so no child rows are left referring to a deleted sample
            // ID.
            const string SQL = "DELETE FROM URCI_SampleData WHERE SampleID=@SampleID ";
            Inline.ExecuteNonQuery(base.ConnectionProvider, SQL, "@SampleID", sample.ID);

            const string SQL2 = "DELETE FROM URCI_SampleAppliesTo WHERE SampleID=@SampleID";
            Inline.ExecuteNonQuery(base.ConnectionProvider, SQL2, "@SampleID", sample.ID);

            const string SQL3 = "DELETE FROM URCI_Sample WHERE ID=@SampleID";
            Inline.ExecuteNonQuery(base.ConnectionProvider, SQL3, "@SampleID", sample.ID);
        }

        /// <summary>
        /// Removes every segment link for the sample but leaves the sample and its distress data in
        /// place, for example before the links are rebuilt with InsertSegmentToAppliesTo.
        /// </summary>
        public void DeleteAllSegmentsFromAppliesTo(int sampleID)
        {
            const string SQL = "DELETE FROM URCI_SampleAppliesTo WHERE SampleID=@SampleID";
            Inline.ExecuteNonQuery(base.ConnectionProvider, SQL, "@SampleID", sampleID);
        }

        /// <summary>
        /// Return a table of the segments from a specific sample.
        /// </summary>
        public DataTable GetSegments(int sampleID)
        {
            // A segment matches when it shares the sample's begin or end milepoint on the same PR,
            // or lies strictly inside it. Example: a sample covering 1.0–3.0 matches segments
            // 1.0–1.4, 2.5–3.0 and 1.5–2.0, but not 0.5–1.2.
            const string SQL = @"SELECT fea.ID, fea.UID 
              FROM URCI_SampleAppliesTo app 
                  INNER JOIN dbo.ROAD_Segment seg ON app.PRNo=seg.PRNo
                  INNER JOIN RSUser.TTK_RptSeg_FEA fea ON fea.ID=seg.ID
              WHERE app.SampleID=@SampleID
                     AND ((app.Bmp=seg.bmp or app.Emp=seg.Emp) or (app.bmp<seg.bmp and app.emp>seg.emp))";

            return Inline.GetDataTable(base.ConnectionProvider, SQL, "@SampleID", sampleID);
        }

        /// <summary>
        /// Return the number of samples with deduct values greater than five (5).
        /// </summary>
        public short GetqValue(int sampleID)
        {
            const string SQL = @"SELECT count(id) as qValue FROM URCI_SampleData WHERE SampleID=@ID and DeductValue > 5";
            // The scalar is turned into text and parsed as Int16; a null scalar gives an empty
            // string, the parse fails, and the method returns 0, as it does for a count above
            // 32767.
            long? value = (long?)Inline.GetScalar(base.ConnectionProvider, SQL, "@ID", sampleID);

            Int16 out1;
            Int16.TryParse(value.ToString(), out out1);

            return out1;
        }

        /// <summary>
        /// Returns the sum of all deduct values in the sample.
        /// </summary>
        public short GetTotalDeductValue(int sampleID)
        {
            // COALESCE makes a sample with no distress rows give 0 instead of NULL. As in
            // GetqValue, a sum outside the Int16 range fails the parse and comes back as 0.
            const string SQL = @"SELECT COALESCE (sum(DeductValue), 0) as total FROM URCI_SampleData WHERE SampleID=@ID ";
            long? value = (long?)Inline.GetScalar(base.ConnectionProvider, SQL, "@ID", sampleID);

            Int16 out1;
            Int16.TryParse(value.ToString(), out out1);

            return out1;
        }

        public DataTable GetURCISample(int id)
        {
            // Declaring the twenty columns first fixes their types and names, so the returned
            // table has this schema even when no sample matches.
            DataTable dt = new DataTable();
            dt.Columns.Add("UID", typeof(int));
            dt.Columns.Add("InspectionDate", typeof(DateTime));
            dt.Columns.Add("Inspector", typeof(string));
            dt.Columns.Add("Remarks", typeof(string));
            dt.Columns.Add("Width", typeof(Int16));
            dt.Columns.Add("Length", typeof(Int16));
            dt.Columns.Add("Area", typeof(Int16));
            dt.Columns.Add("PRNo", typeof(int));
            dt.Columns.Add("BMP", typeof(decimal));
            dt.Columns.Add("EMP", typeof(decimal));
            dt.Columns.Add("BegLatitude", typeof(double));
            dt.Columns.Add("BegLongitude", typeof(double));
            dt.Columns.Add("EndLatitude", typeof(double));
            dt.Columns.Add("EndLongitude", typeof(double));
            dt.Columns.Add("TotalDeductValue", typeof(Int16));
            dt.Columns.Add("qValue", typeof(Int16));
            dt.Columns.Add("URCI", typeof(Int16));
            dt.Columns.Add("Rating", typeof(string));
            dt.Columns.Add("PRName", typeof(string));
            dt.Columns.Add("IsNew", typeof(bool));


            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();

                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Both joins are inner joins, so a sample with no row in TTK_URCI_FEA or no
                    // name in FWPRNames returns an empty table, even though the URCI_Sample row
                    // exists.
                    cmd.CommandText = @"SELECT shp.UID, s.InspectionDate, s.Inspector, s.Remarks, s.Width, s.Length, s.Area, s.PRNo, s.BMP, s.EMP, s.BegLatitude, s.BegLongitude, 
		                                    s.EndLatitude, s.EndLongitude, s.TotalDeductValue, s.qValue, s.URCI, s.Rating, f.Name as 'PRName', s.IsNew
	                                    FROM URCI_Sample s
                                          INNER JOIN TTK_URCI_FEA shp ON s.ID=shp.ID
                                          INNER JOIN FWPRNames f ON s.PRNo=f.PRNo
	                                    WHERE s.ID=@ID";
                    cmd.AddParameterWithValue("@ID", id);

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }

                connection.Close();
            }

            return dt;
        }

        public void InsertSegmentToAppliesTo(int segmentID, int sampleID)
        {
            // Copies the segment's FWSegID, PRNo and milepoints from ROAD_Segment; if no segment
            // has this ID the SELECT returns nothing and no link is inserted.
            const string SQL = @"INSERT INTO URCI_SampleAppliesTo (FWSegID, SampleID, PRNo, BMP, EMP) 
              SELECT FWSegID, @SampleID, PRNo, BMP, EMP FROM dbo.ROAD_Segment WHERE ID=@SegmentID ";

            Inline.ExecuteNonQuery(base.ConnectionProvider, SQL, "@SampleID", sampleID, "@SegmentID", segmentID);
        }

        public void Save(URCISample sample)
        {
            // Updates every stored field except IsNew. The total deduct value, q value and URCI
            // are written as the sample object holds them; they are not recomputed here.
            const string SQL = @"UPDATE URCI_Sample SET InspectionDate = @InspectionDate,
		           Inspector = @Inspector,
		           Remarks = @Remarks,
		           Width = @Width,
		           [Length] = @Length,
		           Area = @Area,
		           PRNo = @PRNo,
		           BMP = @BMP,
		           EMP = @EMP,
		           BegLatitude = @BegLatitude,
		           BegLongitude = @BegLongitude,
		           EndLatitude = @EndLatitude,
		           EndLongitude = @EndLongitude,
		           TotalDeductValue = @TotalDeductValue,
		           qValue = @qValue,
		           URCI = @URCI,
		           Rating = @Rating
              WHERE ID = @ID";

            // sample.PR must be non-null, because its PRNo is read for the @PRNo parameter, and
            // the rating column is filled from RatingDescription.
            Inline.ExecuteNonQuery(base.ConnectionProvider, true, SQL,
                "@ID", sample.ID,
                "@Area", sample.Area,
                "@TotalDeductValue", sample.TotalDeductValue,
                "@BegLatitude", sample.BegLatitude,
                "@BegLongitude", sample.BegLongitude,
                "@EndLatitude", sample.EndLatitude,
                "@EndLongitude", sample.EndLongitude,
                "@BMP", sample.BMP,
                "@EMP", sample.EMP,
                "@InspectionDate", sample.InspectionDate,
                "@Inspector", sample.Inspector,
                "@Length", sample.Length,
                "@PRNo", sample.PR.PRNo,
                "@qValue", sample.qValue,
                "@Rating", sample.RatingDescription,
                "@Remarks", sample.Remarks,
                "@URCI", sample.URCI,
                "@Width", sample.Width);
        }
        #endregion
    }
}
