/*
 * Describes one entry of the ROAD_zlk_RatingPurpose lookup table. The abbreviation is limited to
 * 1–25 characters and the description to 1–50. It binds to the shared Lookups.RatingPurposeLookup
 * and reports ROAD_History.Purpose as the column that depends on its codes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class RatingPurposeLookupValue: DefaultLookupValue
    {
        public RatingPurposeLookupValue() { }
        public RatingPurposeLookupValue(int id, string desc) : base(id, desc) { }
        public RatingPurposeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        public const string TABLE = "ROAD_zlk_RatingPurpose";

        /// <summary>
        /// Validation rejects an empty abbreviation or one longer than 25 characters.
        /// AbbreviationMaxLength below repeats the 25 and must be kept equal to it.
        /// </summary>
        [StringLength(25, MinimumLength = 1)]
        public override string Abbreviation {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        public override int AbbreviationMaxLength => 25;

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                // With only one pair, ROAD_History.Purpose is the only reference this value
                // declares.
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_History", "Purpose"),
                           };
            }
        }

        [StringLength(50, MinimumLength = 1)]
        public override string Description {
            get { return base.Description; }
            set { base.Description = value; }
        }

        public override int DescriptionMaxLength => 50;

        public override IEnhancedLookup Lookup {
            get { return Lookups.RatingPurposeLookup; }
        }

        public override string Table => TABLE;
    }
}
