/*
 * Stores erosion observations for a stream crossing survey in CULV_StreamCrossingErosion, each row
 * keyed by its ID together with its SurveyID. Both read methods load a typed DataTable, then turn
 * its rows into StreamCrossingErosion objects. Along the way they convert the short Location and
 * MaterialEroded codes into ErosionLocation and ErosionMaterial values and dispose the table
 * before returning. The list read returns rows in ID order, while the single read demands exactly
 * one match. Delete and Save each send one statement through Inline, matching on both ID and
 * SurveyID.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    public class StreamCrossingErosionDAL : DALBase, IStreamCrossingErosionDAL
    {
        public StreamCrossingErosionDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        #region IStreamCrossingErosionDAL Members
        /// <summary>
        /// Deletes only the row whose ID and SurveyID both match, so an equal ID under another
        /// survey stays.
        /// </summary>
        public void Delete(StreamCrossingErosion streamCrossingErosion)
        {
            Inline
                .ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM CULV_StreamCrossingErosion WHERE ID=@ID AND SurveyID=@SurveyID",
                    new object[]
                    {
                        "@ID", streamCrossingErosion.ID,
                        "@SurveyID", streamCrossingErosion.SurveyID
                    })
               ;
        }

        /// <summary>
        /// Returns every erosion row for a survey in ascending ID order; a survey with none gives
        /// an empty collection.
        /// </summary>
        public ObservableCollection<StreamCrossingErosion> GetStreamCrossingErosionItems(int surveyID)
        {
            var dataTable = new DataTable();
            // The declared types fix what the casts below expect: int ID, short codes, decimal
            // measurements and a bool flag.
            dataTable.Columns.Add("ID", typeof(int));
            dataTable.Columns.Add("Location", typeof(short));
            dataTable.Columns.Add("Length", typeof(decimal));
            dataTable.Columns.Add("Width", typeof(decimal));
            dataTable.Columns.Add("Depth", typeof(decimal));
            dataTable.Columns.Add("IsReachingStream", typeof(bool));
            dataTable.Columns.Add("MaterialEroded", typeof(short));

            using (var connection = ConnectionProvider.CreateConnection())
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = @"SELECT ID, Location, Length, Width, Depth, IsReachingStream, MaterialEroded
                                       FROM CULV_StreamCrossingErosion WHERE SurveyID=@SurveyID ORDER BY ID ";

                    command.AddParameterWithValue("@SurveyID",
                                                  surveyID);

                    using (var reader = command.ExecuteReader())
                    {
                        dataTable.Load(reader);
                    }
                }

                connection.Close();
            }

            var erosions = new ObservableCollection<StreamCrossingErosion>();
            foreach (DataRow appr in dataTable.Rows)
            {
                var id = (int)appr["ID"];
                var reachingStream = (bool)appr["IsReachingStream"];
                var length = (decimal)appr["Length"];
                var width = (decimal)appr["Width"];
                var depth = (decimal)appr["Depth"];
                // Each code is first unboxed as short and then converted to its enum, so the
                // conversion works whatever integral type underlies the enum.
                var type = (ErosionMaterial)(short)appr["MaterialEroded"];
                var location = (ErosionLocation)(short)appr["Location"];


                // Constructor order is id, surveyID, depth, reaching flag, length, location,
                // material, width. The survey ID comes from the argument, which equals the row's
                // value by the query filter.
                var erosion = new StreamCrossingErosion(id, surveyID, depth, reachingStream, length, location, type, width);
                erosions.Add(erosion);
            }
            // The table is disposed once every row has been copied into an object.
            dataTable.Dispose();
            return erosions;
        }

        /// <summary>
        /// Loads one erosion row by survey and ID and returns it as an object.
        /// </summary>
        public StreamCrossingErosion GetStreamCrossingErosionItem(int surveyID, int id)
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add("Location", typeof(short));
            dataTable.Columns.Add("Length", typeof(decimal));
            dataTable.Columns.Add("Width", typeof(decimal));
            dataTable.Columns.Add("Depth", typeof(decimal));
            dataTable.Columns.Add("IsReachingStream", typeof(bool));
            dataTable.Columns.Add("MaterialEroded", typeof(short));

            using (var connection = ConnectionProvider.CreateConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = @"SELECT Location, Length, Width, Depth, IsReachingStream, MaterialEroded
                                       FROM CULV_StreamCrossingErosion WHERE SurveyID=@SurveyID AND ID = @ID ";

                    command.AddParameterWithValue("@SurveyID",
                                                  surveyID);
                    command.AddParameterWithValue("@ID",
                                                  id);

                    using (var reader = command.ExecuteReader())
                    {
                        dataTable.Load(reader);
                    }
                }

                connection.Close();
            }
            // Zero or several matches throw CulvertOMException; with no row the message reads "0
            // rows returns when 1 was expected."
            if (dataTable.Rows.Count != 1)
                throw new CulvertOMException(dataTable.Rows.Count + " rows returns when 1 was expected.");

            var row = dataTable.Rows[0];
            var isReachingStream = (bool)row["IsReachingStream"];
            var length = (decimal)row["Length"];
            var width = (decimal)row["Width"];
            // Depth is held in height and passed in the constructor's depth position, as in the
            // list read.
            var height = (decimal)row["Depth"];
            var type = (ErosionMaterial)(short)row["MaterialEroded"];
            var location = (ErosionLocation)(short)row["Location"];

            // ID and survey ID come from the arguments because the query does not select them.
            var erosion = new StreamCrossingErosion(id, surveyID, height, isReachingStream, length, location, type, width);
            dataTable.Dispose();
            return erosion;
        }

        /// <summary>
        /// Overwrites every measured field of the row matched by SurveyID and ID. Location and
        /// MaterialEroded are passed as enum values, and converting them for storage is left to
        /// Inline.
        /// </summary>
        public void Save(StreamCrossingErosion streamCrossingErosion)
        {
            Inline
                .ExecuteNonQuery(ConnectionProvider, true, @"UPDATE CULV_StreamCrossingErosion SET Depth=@Depth, IsReachingStream=@IsReachingStream, Length=@Length, Location=@Location, 
               MaterialEroded=@MaterialEroded, Width=@Width WHERE SurveyID = @SurveyID AND ID = @ID",
                    new object[]
                    {
                        "@SurveyID", streamCrossingErosion.SurveyID, 
                        "@ID",streamCrossingErosion.ID,
                        "@Depth", streamCrossingErosion.Depth,
                        "@IsReachingStream", streamCrossingErosion.IsReachingStream,
                        "@Length", streamCrossingErosion.Length,
                        "@Location", streamCrossingErosion.Location,
                        "@MaterialEroded", streamCrossingErosion.MaterialEroded,
                        "@Width", streamCrossingErosion.Width
                    })
                ;
        }
        #endregion
    }
}
