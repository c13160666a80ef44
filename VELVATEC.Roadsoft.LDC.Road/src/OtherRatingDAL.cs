/*
 * Deletes and saves other ratings of a segment through stored procedures, passing the base, drain
 * and ride ratings as bytes.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Road.OM;
using DAL = DALRINOR.Common.DB.PCL.DALUtils.DAL;
using static DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class OtherRatingDAL : DALBase, IOtherRatingDAL
    {
        public OtherRatingDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider)
        {
        }

        public void Delete(int id)
        {
            ((DAL)Procs).ExecuteNonQuery(ConnectionProvider, "dbo.ROAD_OtherRatingsDelete",
               "@ID", id);
        }

        public int Save(OtherRating otherRating)
        {
            // The procedure gets the current ID along with the rating fields, and its scalar
            // result is cast to int and returned to the caller.
            return (int)((DAL)Procs).GetScalar(ConnectionProvider, "dbo.ROAD_OtherRatingsCreateUpdate",
               "@ID", otherRating.ID,
               "@SegmentID", otherRating.SegmentID,
               "@RatingDate", otherRating.Date,
               "@BaseRating", (byte)otherRating.BaseRating,
               "@DrainRating", (byte)otherRating.DrainRating,
               "@RideRating", (byte)otherRating.RideRating);
        }
    }
}
