using System;
using System.Threading.Tasks;
using DALRINOR.Entity.View.Core;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Checks what the rating form holds and puts it on the segment and its current rating, ready to be saved
    /// with ISegmentDAL.SaveLDCRating. On any error code other than Success the segment is left unchanged.
    /// </summary>
    public static class RatingHelper
    {
        public enum ErrorCode
        {
            Success,
            InvalidSurfaceType,
            InvalidNumberOfLanes,
            InvalidIBRRating,
            InvalidSurfaceRating,
            UserCancelled
        }

        /// <summary>
        /// The rating form offers 1 to 8 lanes.
        /// </summary>
        private const byte MAX_LANES = 8;

        /// <summary>
        /// A full rating. In IBR mode the width, drainage and structure ratings must all be given, and the IBR
        /// record is confirmed through <paramref name="findingCreated"/> (Cancel stops the save); the PASER ratings
        /// are cleared. Otherwise a surface rating from 1 to 10 is required and the IBR ratings are cleared, except
        /// for a RALLANEX non-paved subtype while non-paved roads are not rated: that segment is validated as
        /// unpaved (surface rating NA). <paramref name="previousRating"/> is the rating the form showed before the
        /// edit; the rules here do not depend on it.
        /// </summary>
        public static ErrorCode UpdateData(Segment segment, SurfaceSubtype subtype, byte lanes, bool ibrMode, bool isRALLANEX,
            bool rateNonPaved, bool treatmentChecked, short treatmentId, string crew, string regionCrew, string jalletecCrew,
            Func<Task<DialogResult>> findingCreated, PavementPaserRatings previousRating)
        {
            if (!IsDefined(subtype))
                return ErrorCode.InvalidSurfaceType;
            if (lanes < 1 || lanes > MAX_LANES)
                return ErrorCode.InvalidNumberOfLanes;

            LDCRating rating = segment.LDCRating;
            bool unpavedValidation = !ibrMode && isRALLANEX && subtype.RALLANEXNonPaved && !rateNonPaved;
            if (ibrMode)
            {
                if (rating.WidthRating == IBRRatings.None || rating.DrainageRating == IBRRatings.None || rating.StructureRating == IBRRatings.None)
                    return ErrorCode.InvalidIBRRating;
                if (findingCreated != null && findingCreated().GetAwaiter().GetResult() == DialogResult.Cancel)
                    return ErrorCode.UserCancelled;
            }
            else if (!unpavedValidation && (rating.SurfaceRating < PavementPaserRatings.VeryPoor || rating.SurfaceRating > PavementPaserRatings.Good))
            {
                return ErrorCode.InvalidSurfaceRating;
            }

            if (ibrMode)
            {
                rating.SurfaceRating = PavementPaserRatings.None;
                rating.BaseRating = BaseDrainRideRatings.None;
                rating.DrainRating = BaseDrainRideRatings.None;
                rating.RideRating = BaseDrainRideRatings.None;
            }
            else
            {
                rating.WidthRating = IBRRatings.None;
                rating.DrainageRating = IBRRatings.None;
                rating.StructureRating = IBRRatings.None;
                if (unpavedValidation)
                    rating.SurfaceRating = PavementPaserRatings.NA;
            }

            rating.Treatment = treatmentChecked && treatmentId > 0 ? Treatment.LoadFromID(treatmentId) : null;
            rating.RegionCrew = regionCrew;
            rating.JALLETECCrew = jalletecCrew;
            segment.LDCRegionCrew = regionCrew;
            segment.LDCMDOTCrew = jalletecCrew;
            segment.Lanes = lanes;
            Rate(segment, subtype, crew);
            return ErrorCode.Success;
        }

        /// <summary>
        /// A quick (PaserQR) rating: only the surface rating, from 1 to 10, and the crew.
        /// </summary>
        public static ErrorCode UpdateDataPaserQR(Segment segment, SurfaceSubtype subtype, byte lanes, string crew)
        {
            if (!IsDefined(subtype))
                return ErrorCode.InvalidSurfaceType;
            if (segment.LDCRating.SurfaceRating < PavementPaserRatings.VeryPoor || segment.LDCRating.SurfaceRating > PavementPaserRatings.Good)
                return ErrorCode.InvalidSurfaceRating;

            if (lanes >= 1 && lanes <= MAX_LANES)
                segment.Lanes = lanes;
            Rate(segment, subtype, crew);
            return ErrorCode.Success;
        }

        private static bool IsDefined(SurfaceSubtype subtype)
        {
            return subtype != null && subtype.ID != SurfaceSubtype.UndefinedValue.ID;
        }

        private static void Rate(Segment segment, SurfaceSubtype subtype, string crew)
        {
            segment.SurfaceSubtype = subtype;
            segment.MIRESurfType = subtype.MireSurfaceType;
            segment.LDCCrew = crew;
            segment.LDCRating.Crew = crew;
            segment.LDCRating.Date = DateTime.Now;
            segment.LDCRating.Status = LDCRatingStatus.New;
        }
    }
}
