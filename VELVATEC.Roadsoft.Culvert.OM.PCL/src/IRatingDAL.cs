/*
 * Rating storage with an int-returning Create plus Save and Delete; GetRating takes the culvert ID
 * first, then the rating ID.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using System.Data;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    public interface IRatingDAL : IDAL, IAssetActivityDAL<Rating> {
        int Create(Rating rating);
        void Delete(Rating rating);
        DataTable GetRating(int culvertID, int ratingID);
        DataTable GetRatings(int culvertID);
        void Save(Rating rating);
    }
}
