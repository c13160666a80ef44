using System.Collections.ObjectModel;
using System.Data;

using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;


namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    /// <summary>
    /// Data access for stream crossing spans, each keyed by its survey and its own ID.
    /// </summary>
    public class StreamCrossingSpanDAL : DALBase, IStreamCrossingSpanDAL
    {
        #region Constructors 
        #region Standard Constructor        
        public StreamCrossingSpanDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }
        #endregion Standard Constructor
        #endregion Constructors


        #region Methods 

        #region Public methods 
        /// <summary>
        /// Matching on SurveyID as well as ID means a span whose SurveyID differs from the stored
        /// row is left untouched, with no error raised.
        /// </summary>
        public void Delete(StreamCrossingSpan streamCrossingSpan)
        {
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true,
                "DELETE FROM CULV_StreamCrossingSpan WHERE ID=@ID AND SurveyID=@SurveyID",
                "@ID", streamCrossingSpan.ID, "@SurveyID", streamCrossingSpan.SurveyID);
        }

        /// <summary>
        /// Returns an empty collection when the survey has no spans. SurveyID is taken from the
        /// argument rather than read back from each row.
        /// </summary>
        public ObservableCollection<StreamCrossingSpan> GetStreamCrossingSpanItems(int surveyID)
        {
            // Create a datatable to load the data into
            DataTable dt = new DataTable();
            // The columns are declared before Load so the reader's values are held as these CLR
            // types and the direct casts below succeed; a NULL in any column would make its cast
            // throw.
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("SpanNumber", typeof(short));
            dt.Columns.Add("Length", typeof(decimal));
            dt.Columns.Add("Width", typeof(decimal));
            dt.Columns.Add("Height", typeof(decimal));
            dt.Columns.Add("Material", typeof(short));

            // Retrieve data and turn it into a datatable for processing
            using (var con = ConnectionProvider.CreateConnection())
            {
                con.Open(); // Only need the connection for the DataTable.Load, after this we can do the rest of the processing with CPU
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Ordering by SpanNumber keeps the collection in span order for display; ties
                    // between equal span numbers come back in no fixed order.
                    cmd.CommandText = @"SELECT ID, SpanNumber, Length, Width, Height, Material
                                       FROM CULV_StreamCrossingSpan WHERE SurveyID=@SurveyID ORDER BY SpanNumber ";
                    cmd.AddParameterWithValue("@SurveyID", surveyID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                con.Close();
            }
            // Process the datatable to build the result collection 
            ObservableCollection<StreamCrossingSpan> resultCollection = new ObservableCollection<StreamCrossingSpan>();
            foreach (DataRow row in dt.Rows)
            {
                // Process DB columns into module bits and bytes 
                int id = (int)row["ID"];
                short spanNumber = (short)row["SpanNumber"];
                decimal length = (decimal)row["Length"];
                decimal width = (decimal)row["Width"];
                decimal height = (decimal)row["Height"];
                // Material is stored as a short code and cast straight to CulvertMaterial; a code
                // with no matching enum member still casts without error.
                CulvertMaterial material = (CulvertMaterial)(short)row["Material"];

                // Create the object to represent the DB row
                var newStreamCrossingSpan = new StreamCrossingSpan(id, surveyID, height, length, material, spanNumber, width);

                // Add the StreamCrossingSpan object to the result collection 
                resultCollection.Add(newStreamCrossingSpan);
            }
            // The table is disposed only on the success path; a failed cast in the row loop skips
            // this call.
            dt.Dispose();
            return resultCollection;
        }

        /// <summary>
        /// Loads one span by survey and span ID, throwing CulvertOMException unless exactly one row
        /// matches.
        /// </summary>
        public StreamCrossingSpan GetStreamCrossingSpanItem(int surveyID, int id)
        {
            // Create a datatable to load the data into
            DataTable dt = new DataTable();
            dt.Columns.Add("SpanNumber", typeof(short));
            dt.Columns.Add("Length", typeof(decimal));
            dt.Columns.Add("Width", typeof(decimal));
            dt.Columns.Add("Height", typeof(decimal));
            dt.Columns.Add("Material", typeof(short));

            // Retrieve data and turn it into a datatable for processing
            using (var con = ConnectionProvider.CreateConnection())
            {
                con.Open(); // Only need the connection for the DataTable.Load, after this we can do the rest of the processing with CPU
                using (var cmd = con.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText =
@"SELECT SpanNumber, Length, Width, Height, Material
                                       FROM CULV_StreamCrossingSpan WHERE SurveyID=@SurveyID AND ID=@SpanID ";
                    cmd.AddParameterWithValue("@SpanID", id);
                    cmd.AddParameterWithValue("@SurveyID", surveyID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        dt.Load(rdr);
                    }
                }
                con.Close();
            }

            // Zero rows means no span with this ID belongs to the survey; more than one means the
            // key pair is not unique. Both throw rather than returning a partial result.
            if (dt.Rows.Count != 1)
            {
                throw new CulvertOMException(dt.Rows.Count.ToString() + " rows returns when 1 was expected.");
            }
            DataRow row = dt.Rows[0];
            // Process DB columns into module bits and bytes 
            short spanNumber = (short)row["SpanNumber"];
            decimal length = (decimal)row["Length"];
            decimal width = (decimal)row["Width"];
            decimal height = (decimal)row["Height"];
            CulvertMaterial material = (CulvertMaterial)(short)row["Material"];

            // Create the object to represent the DB row
            var newStreamCrossingSpan = new StreamCrossingSpan(id, surveyID, height, length, material, spanNumber, width);

            dt.Dispose();
            return newStreamCrossingSpan;
        }

        public void Save(StreamCrossingSpan streamCrossingSpan)
        {
            // The update also requires SurveyID to match, so a span cannot be moved to another
            // survey here; if nothing matches, no row changes and no error is raised.
            DAL.Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE CULV_StreamCrossingSpan SET Height=@Height, SpanNumber=@SpanNumber, Length=@Length, 
               Material=@Material, Width=@Width WHERE SurveyID = @SurveyID AND ID = @ID",
               "@SurveyID", streamCrossingSpan.SurveyID, "@ID", streamCrossingSpan.ID,
               "@Height", streamCrossingSpan.Height, "@SpanNumber", streamCrossingSpan.SpanNumber,
               "@Length", streamCrossingSpan.Length, "@Material", streamCrossingSpan.Material, 
               "@Width", streamCrossingSpan.Width);
        }

        #endregion Public methods 

        #endregion Methods
    }
}
