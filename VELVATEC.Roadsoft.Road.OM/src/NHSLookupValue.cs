/*
 * Describes one entry of the zlkFW_NHS lookup table. Its abbreviation and description are each
 * limited to 1–50 characters, it binds to the shared Lookups.NHSLookup, and it reports
 * ROAD_Segment.NHS as its one dependency.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class NHSLookupValue: DefaultLookupValue
    {
        public NHSLookupValue() { }
        public NHSLookupValue(int id, string desc) : base(id, desc) { }
        public NHSLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// A single shared instance with ID -1 and the description "Undefined". Readonly fixes the
        /// reference, but its settable properties can still be changed.
        /// </summary>
        public static readonly NHSLookupValue UndefinedValue = new NHSLookupValue(-1, "Undefined");
        public const string TABLE = "zlkFW_NHS";

        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        /// <summary>
        /// Repeats the StringLength limit on Abbreviation above, so change both together.
        /// </summary>
        public override int AbbreviationMaxLength => 50;

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                // A new list is built on every read, so a caller that edits the returned list
                // doesn't change what later reads return.
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_Segment", "NHS"),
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
            get { return Lookups.NHSLookup; }
        }

        public override string Table => TABLE;
    }
}
