/*
 * Reads the rating history of one rating segment from ROAD_RatingHistory and turns each row into
 * an LDCRating. GetRatings builds a typed table sorted newest first; LoadActivities converts its
 * rows, filling gaps with zero and deriving a missing surface rating from the three IBR ratings,
 * and looks up each row's treatment. The overload taking a sub-asset ignores it; delete and save
 * throw NotImplementedException.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Data;
using System.Collections.ObjectModel;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class LDCRatingDAL : DALBase, ILDCRatingDAL
    {
        public LDCRatingDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public DataTable GetRatings(int ratingSegID)
        {
            DataTable res = new DataTable();
            // Columns are declared first so an empty history still has this schema and Load places
            // values by column name into these types.
            res.Columns.Add("BaseCond", typeof(short));
            res.Columns.Add("Crew", typeof(string));
            res.Columns.Add("RegionCrew", typeof(string));
            res.Columns.Add("JALLETECCrew", typeof(string));
            res.Columns.Add("RSMDate", typeof(DateTime));
            res.Columns.Add("DrainCond", typeof(short));
            res.Columns.Add("RideCond", typeof(short));
            res.Columns.Add("SurfCond", typeof(short));
            res.Columns.Add("WidthRating", typeof(byte));
            res.Columns.Add("DrainageRating", typeof(byte));
            res.Columns.Add("StructureRating", typeof(byte));
            res.Columns.Add("Treatment", typeof(int));

            using (var conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Sorted by RSMDate descending, so row 0 and the first LDCRating built from it
                    // are the newest rating.
                    cmd.CommandText = @"SELECT BaseCond, Crew, RegionCrew, JALLETECCrew, RSMDate, DrainCond, RideCond, SurfCond, WidthRating, DrainageRating, StructureRating, Treatment
                                       FROM ROAD_RatingHistory 
                                       WHERE RatingSegID=@RatingSegID
                                       ORDER BY RSMDate desc";
                    cmd.AddParameterWithValue("@RatingSegID", ratingSegID);
                    using (var rdr = cmd.ExecuteReader())
                    {
                        res.Load(rdr);
                    }
                }
                conn.Close();
            }

            return res;
        }

        /// <summary>
        /// gets the activities for a specific assetID
        /// </summary>
        /// <param name="assetID"></param>
        /// <returns></returns>
        public ObservableCollection<LDCRating> LoadActivities(int assetID)
        {
            //load all activities for this asset
            DataTable dt = this.GetRatings(assetID);
            ObservableCollection<LDCRating> list = new ObservableCollection<LDCRating>();
            foreach (DataRow dr in dt.Rows)
            {
                // Null base, drain and ride conditions become 0 before the enum cast, and null
                // width, drainage and structure ratings become 0 as well, so missing values are
                // kept as rating 0 rather than failing.
                BaseDrainRideRatings baseRating = (BaseDrainRideRatings)Int16.Parse((dr["BaseCond"] == DBNull.Value ? 0 : dr["BaseCond"]).ToString());
                string crew = dr["Crew"].ToString();
                string regionCrew = dr["RegionCrew"].ToString();
                string jalletecCrew = dr["JALLETECCrew"].ToString();
                // RSMDate has no null fallback; a null date throws InvalidCastException here.
                DateTime date = (DateTime)dr["RSMDate"];
                BaseDrainRideRatings drainRating = (BaseDrainRideRatings)Int16.Parse((dr["DrainCond"] == DBNull.Value ? 0 : dr["DrainCond"]).ToString());
                BaseDrainRideRatings rideRating = (BaseDrainRideRatings)Int16.Parse((dr["RideCond"] == DBNull.Value ? 0 : dr["RideCond"]).ToString());
                IBRRatings widthRating = (IBRRatings)(Byte)Int32.Parse((dr["WidthRating"] == DBNull.Value ? 0 : dr["WidthRating"]).ToString());
                IBRRatings drainageRating = (IBRRatings)(Byte)Int32.Parse((dr["DrainageRating"] == DBNull.Value ? 0 : dr["DrainageRating"]).ToString());
                IBRRatings structureRating = (IBRRatings)(Byte)Int32.Parse((dr["StructureRating"] == DBNull.Value ? 0 : dr["StructureRating"]).ToString());
                PavementPaserRatings surfRating;
                // When SurfCond is null the surface rating is derived from the three IBR ratings
                // through IBR.CalculateOverallRating, using the zero-filled values from above.
                if (dr["SurfCond"] != DBNull.Value)
                {
                    surfRating = (PavementPaserRatings)Int16.Parse((dr["SurfCond"] == DBNull.Value ? 0 : dr["SurfCond"]).ToString());
                }
                else
                {
                    surfRating = (PavementPaserRatings)IBR.CalculateOverallRating(widthRating, drainageRating, structureRating);
                }

                // Treatment is cast straight to int, so it must be non-null; each row loads its
                // treatment by ID separately, one lookup per history row.
                Treatment treatment = OMDAL.Treatment.LoadFromID((int)dr["Treatment"]);

                // Every rating read here is marked Saved.
                list.Add(new LDCRating(baseRating, crew, regionCrew, jalletecCrew, date, drainRating, "", rideRating,
                   widthRating, drainageRating, structureRating, LDCRatingStatus.Saved,
                   surfRating, treatment));
            }

            return list;
        }

        /// <summary>
        /// subAssetID is ignored; results are the same as for assetID alone.
        /// </summary>
        public ObservableCollection<LDCRating> LoadActivities(int assetID, int subAssetID)
        {
            //no subAssetID
            return this.LoadActivities(assetID);
        }

        public void Delete(int id)
        {
            throw new NotImplementedException("LDCRating Delete is not implemented.");
        }

        public int Save(LDCRating rating)
        {
            throw new NotImplementedException("LDCRating Save is not implemented.");
        }
    }
}
