/*
 * IsRated is true only for LDCRatingStatus.Rated; every other status returns false.
 */
using VELVATEC.Roadsoft.Road.OM;

namespace DALRINOR.Roadsoft.Road.OM.Utilities
{
    public static class LDCRatingStatusExtensions
    {
        public static bool IsRated(this LDCRatingStatus rating)
        {
            return rating == LDCRatingStatus.Rated;
        }
    }
}
