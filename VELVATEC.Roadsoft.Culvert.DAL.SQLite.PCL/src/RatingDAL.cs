/*
 * Reads and writes culvert condition ratings in the CULV_Ratings table, using typed DataTables for
 * reads and single Inline statements for writes. GetRatings feeds LoadActivities, which converts
 * the short rating columns to CulvertChannelWaterwayRatings values and builds Rating objects.
 * Rating IDs are allocated across the whole table rather than per culvert. Deletes, single reads
 * and updates still match on both ID and CulvertID.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using static DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Entity.Core;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    public class RatingDAL : DALBase, IRatingDAL
	{
		public RatingDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        public int Create(Rating rating)
        {
            // The new ID is MAX(ID)+1 over every culvert's ratings, or 1 when the table is empty:
            // with ratings 1 to 7 stored anywhere, the next is 8. IsNew is not in the column list,
            // so it takes whatever the table supplies.
            var cmd = @"INSERT INTO CULV_Ratings 
                           (ID, RateDate, Rating, ChnnlRatng, WatrwayRtg, Memo, CulvertID, Inspector) 
                        VALUES((SELECT CASE WHEN MAX(ID) IS NULL THEN 1 ELSE MAX(ID)+1 END FROM CULV_Ratings), @RateDate, @Rating, @ChnnlRatng, @WatrwayRtg, @Memo, @CulvertID, @Inspector);
                        SELECT last_insert_rowid() AS [ID];";

            // The value returned is SQLite's last_insert_rowid() for this connection, read through
            // its text form by int.Parse, which throws if the scalar is not numeric.
            return int.Parse(Inline
                .GetScalar(ConnectionProvider, true, cmd, new object[]
                {
                    "@CulvertID", rating.CulvertID,
                    "@RateDate", rating.Date.ToString(DTMFS),
                    "@Rating", rating.CulvertRating,
                    "@ChnnlRatng", rating.ChannelRating,
                    "@WatrwayRtg", rating.WaterwayRating,
                    "@Memo", rating.Memo,
                    "@Inspector", rating.Inspector
                }).ToString());
        }

        /// <summary>
        /// Removes only the rating whose ID and CulvertID both match.
        /// </summary>
        public void Delete(Rating rating)
        {
            Inline
                .ExecuteNonQuery(ConnectionProvider, true, @"DELETE FROM CULV_Ratings WHERE ID=@ID AND CulvertID=@CulvertID",
                    new object[]
                    {
                        "@ID", rating.ID,
                        "@CulvertID", rating.CulvertID
                    })
               ;
        }

        /// <summary>
        /// Returns the one rating matched by ID and culvert, without an ID column; a miss gives an
        /// empty table.
        /// </summary>
        public DataTable GetRating(int culvertID, int ratingID)
		{
			var table = new DataTable();
			table.Columns.Add("RateDate", typeof (DateTime));
			// The three ratings are declared as short, and LoadActivities casts these boxed values
			// directly to CulvertChannelWaterwayRatings.
			table.Columns.Add("Rating", typeof (short));
			table.Columns.Add("ChnnlRatng", typeof (short));
			table.Columns.Add("WatrwayRtg", typeof (short));
			table.Columns.Add("Memo", typeof (string));
            table.Columns.Add("Inspector", typeof(string));
            table.Columns.Add("IsNew", typeof(bool));

			using (var connection = ConnectionProvider.CreateConnection())
			{
				connection.Open();

				using (var command = connection.CreateCommand())
				{
					command.CommandType = CommandType.Text;
					command.CommandText = @"SELECT RateDate, Rating, ChnnlRatng, WatrwayRtg, Memo, Inspector, IsNew
                                       FROM CULV_Ratings
                                       WHERE [ID]=@ID AND CulvertID=@CulvertID";

					command.AddParameterWithValue("@ID", ratingID);
					command.AddParameterWithValue("@CulvertID", culvertID);

					using (var reader = command.ExecuteReader())
					{
						table.Load(reader);
					}
				}

				connection.Close();
			}

			return table;
		}

		/// <summary>
		/// Returns every rating for one culvert, most recent RateDate first, or an empty table when
		/// there are none.
		/// </summary>
		public DataTable GetRatings(int culvertID)
		{
			var table = new DataTable();
		    table.Columns.Add("ID", typeof(int));
			table.Columns.Add("RateDate", typeof (DateTime));
			table.Columns.Add("Rating", typeof (short));
			table.Columns.Add("ChnnlRatng", typeof (short));
			table.Columns.Add("WatrwayRtg", typeof (short));
			table.Columns.Add("Memo", typeof (string));
            table.Columns.Add("Inspector", typeof(string));
            table.Columns.Add("IsNew", typeof(bool));

			using (var connection = ConnectionProvider.CreateConnection())
			{
				connection.Open();

				using (var command = connection.CreateCommand())
				{
					command.CommandType = CommandType.Text;
					command.CommandText = @"SELECT ID, RateDate, Rating, ChnnlRatng, WatrwayRtg, Memo, Inspector, IsNew
                                       FROM CULV_Ratings
                                       WHERE CulvertID=@CulvertID
                                       ORDER BY RateDate Desc";

					command.AddParameterWithValue("@CulvertID", culvertID);

					using (var reader = command.ExecuteReader())
					{
						table.Load(reader);
					}
				}

				connection.Close();
			}

			return table;
		}

        public ObservableCollection<Rating> LoadActivities(int assetID)
        {
            // Keeps the newest-first order of GetRatings. Each Rating gets assetID as its culvert,
            // which equals the row's CulvertID because of the query filter.
            var aDataTable = GetRatings(assetID);
            var records = new ObservableCollection<Rating>();
            foreach (DataRow aRow in aDataTable.Rows)
            {
                var id = (int)aRow["ID"];
                var date = (DateTime)aRow["RateDate"];
                var culvertRating = (CulvertChannelWaterwayRatings)aRow["Rating"];
                var channelRating = (CulvertChannelWaterwayRatings)aRow["ChnnlRatng"];
                var waterwayRating = (CulvertChannelWaterwayRatings)aRow["WatrwayRtg"];
                var memo = aRow["Memo"].ToString();
                var inspector = aRow["Inspector"].ToString();
                var isNew = false;
                // IsNew is read through its text form: any value bool.TryParse rejects leaves
                // isNew false instead of throwing.
                if (aRow.Table.Columns.Contains("IsNew"))
                    bool.TryParse(aRow["IsNew"].ToSafeString(), out isNew);
                records.Add(new Rating(id, assetID, date, culvertRating, channelRating, waterwayRating, memo, isNew, inspector));
            }

            return records;
        }

        public ObservableCollection<Rating> LoadActivities(int assetID, int subAssetID)
        {
            // The sub-asset ID is ignored, so the result is the same as the single-argument
            // overload.
            return LoadActivities(assetID);
        }

        public void Save(Rating rating)
        {
            // A null rating fails here, before any connection is opened.
            if (rating == null)
                throw new ArgumentNullException("rating", "Parameter 'rating' can not be null.");

            // Overwrites every editable field except IsNew on the row matched by ID and CulvertID.
            // The date goes in as a DateTime value here, whereas Create sends a DTMFS-formatted
            // string.
            Inline.ExecuteNonQuery(ConnectionProvider, true, @"UPDATE CULV_Ratings
            SET [RateDate] = @RateDate ,
                [Rating] = @Rating ,
                [ChnnlRatng] = @ChnnlRatng ,
                [WatrwayRtg] = @WatrwayRtg ,
                [Memo] = @Memo,
                [Inspector] = @Inspector
            WHERE [ID] = @ID AND CulvertID=@CulvertID",
                new object[] 
                {
                    "@ID", rating.ID,
                    "@CulvertID", rating.CulvertID,
                    "@RateDate", rating.Date,
                    "@Rating", rating.CulvertRating,
                    "@ChnnlRatng", rating.ChannelRating,
                    "@WatrwayRtg", rating.WaterwayRating,
                    "@Memo", rating.Memo,
                    "@Inspector", rating.Inspector
                });
        }
    }
}
