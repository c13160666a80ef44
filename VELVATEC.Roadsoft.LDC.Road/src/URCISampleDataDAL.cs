/*
 * Reads, updates and deletes the distress rows of URCI samples held in URCI_SampleData. Every row
 * is addressed by its own ID together with its SampleID, so a data ID paired with the wrong sample
 * matches nothing. The two read methods return DataTables with fixed schemas, and Save converts
 * the severity to its database form before writing.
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
    public class URCISampleDataDAL : DALBase, IURCISampleDataDAL
    {
        #region Constructors

        public URCISampleDataDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        #endregion

        #region Methods

        public void Delete(URCISampleData sampleData)
        {
            // Matching on both IDs means the row is removed only if it belongs to the given
            // sample; otherwise nothing is deleted and no error is raised.
            const string SQL = "DELETE FROM URCI_SampleData WHERE SampleID=@SampleID AND ID=@ID ";
            Inline.ExecuteNonQuery(base.ConnectionProvider, SQL, "@SampleID", sampleData.SampleID, "@ID", sampleData.ID);
        }
        public DataTable GetURCISampleData(int sampleDataID, int sampleID)
        {
            // The ID column is not part of this schema, because the caller already supplies it;
            // GetURCISampleDataList adds it.
            DataTable dt = new DataTable();
            dt.Columns.Add("DistressType", typeof(Int16));
            dt.Columns.Add("Severity", typeof(string));
            dt.Columns.Add("Quantity", typeof(decimal));
            dt.Columns.Add("Density", typeof(decimal));
            dt.Columns.Add("DeductValue", typeof(Int16));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();

                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT DistressType, Severity, Quantity, Density, DeductValue
	                                    FROM URCI_SampleData 
	                                    WHERE URCI_SampleData.ID=@ID AND URCI_SampleData.SampleID=@SampleID";
                    // Parameters are added by name, so their order does not have to follow their
                    // position in the SQL text.
                    cmd.AddParameterWithValue("@SampleID", sampleID);
                    cmd.AddParameterWithValue("@ID", sampleDataID);

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }

                connection.Close();
            }

            return dt;
        }

        /// <summary>
        /// Get a list of the sample data for a particular sample.
        /// </summary>
        /// <param name="sampleID">ID of the associted sample.</param>
        /// <returns>A DataTable of the set of dynamic URCI data</returns>
        public DataTable GetURCISampleDataList(int sampleID)
        {
            // The rows come back ordered by DistressType, and each one carries its ID so it can
            // later be passed to Delete or Save.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("DistressType", typeof(Int16));
            dt.Columns.Add("Severity", typeof(string));
            dt.Columns.Add("Quantity", typeof(decimal));
            dt.Columns.Add("Density", typeof(decimal));
            dt.Columns.Add("DeductValue", typeof(Int16));

            using (DbConnection connection = base.ConnectionProvider.CreateConnection())
            {
                connection.Open();

                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT ID, DistressType, Severity, Quantity, Density, DeductValue
	                                    FROM URCI_SampleData 
	                                    WHERE URCI_SampleData.SampleID=@SampleID
                                       ORDER BY DistressType";
                    cmd.AddParameterWithValue("@SampleID", sampleID);

                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }

                connection.Close();
            }

            return dt;
        }

        public void Save(URCISampleData sampleData)
        {
            // The object's severity is converted through URCIUtils.GetDBSeverity, so the stored
            // value is the string form that this column and GetURCISampleData use.
            string dbSev = URCIUtils.GetDBSeverity(sampleData.Severity);

            const string SQL = @"UPDATE URCI_SampleData SET DistressType = @DistressType,
		           Severity = @Severity,
		           Quantity = @Quantity,
		           Density = @Density,
		           DeductValue = @DeductValue 
             WHERE ID = @ID AND SampleID = @SampleID";

            // Only the five data columns change; ID and SampleID are used just to find the row, so
            // a row cannot be moved to another sample through Save.
            Inline.ExecuteNonQuery(base.ConnectionProvider, true, SQL,
                "@ID", sampleData.ID,
                "@SampleID", sampleData.SampleID,
                "@DeductValue", sampleData.DeductValue,
                "@Density", sampleData.Density,
                "@DistressType", sampleData.DistressType,
                "@Quantity", sampleData.Quantity,
                "@Severity", dbSev);        
        }

        #endregion
    }
}
