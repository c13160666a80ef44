/*
 * Describes one entry of the zlkROAD_ShoulderType lookup table. The abbreviation and description
 * are each limited to 1–50 characters, and the entry binds to the shared
 * Lookups.ShoulderTypeLookup. It lists four ROAD_Shoulder columns as dependencies, not just one.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class ShoulderTypeLookupValue: DefaultLookupValue
    {
        public ShoulderTypeLookupValue() { }
        public ShoulderTypeLookupValue(int id, string desc) : base(id, desc) { }
        public ShoulderTypeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        public const string TABLE = "zlkROAD_ShoulderType";

        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        /// <summary>
        /// Kept equal to the StringLength limit on Abbreviation above.
        /// </summary>
        public override int AbbreviationMaxLength => 50;

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                // ROAD_Shoulder appears four times, once for each of TypeL1, TypeR1, TypeL2 and
                // TypeR2. Any further column that takes these codes needs its own pair here.
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_Shoulder", "TypeL1"),
                               new KeyValuePair<string, string>("ROAD_Shoulder", "TypeR1"),
                               new KeyValuePair<string, string>("ROAD_Shoulder", "TypeL2"),
                               new KeyValuePair<string, string>("ROAD_Shoulder", "TypeR2"),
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
            get { return Lookups.ShoulderTypeLookup; }
        }

        public override string Table => TABLE;
    }
}
