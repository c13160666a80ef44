/*
 * Describes one entry of the zlkROAD_RestrictType lookup table. The abbreviation is limited to
 * 1–15 characters and the description to 1–50, and ROAD_Restriction.RestrictType is listed as the
 * column that depends on its codes. It also fixes NameMaxLength at 50, the same as the description
 * limit.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class RestrictionTypeLookupValue: DefaultLookupValue
    {
        public RestrictionTypeLookupValue() { }
        public RestrictionTypeLookupValue(int id, string desc) : base(id, desc) { }
        public RestrictionTypeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        public const string TABLE = "zlkROAD_RestrictType";

        /// <summary>
        /// Validation rejects an empty abbreviation or one longer than 15 characters.
        /// AbbreviationMaxLength below repeats the 15 and must be changed with it.
        /// </summary>
        [StringLength(15, MinimumLength = 1)]
        public override string Abbreviation {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        public override int AbbreviationMaxLength => 15;

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_Restriction", "RestrictType"),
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
            get { return Lookups.RestrictionTypeLookup; }
        }

        /// <summary>
        /// Written as the literal 50 rather than derived from DescriptionMaxLength, so editing one
        /// of them leaves the other unchanged.
        /// </summary>
        public override int NameMaxLength => 50;

        public override string Table => TABLE;
    }
}
