/*
 * Represents one zlkROAD_Act51 row with an abbreviation and a description, each 1 to 50
 * characters. It is bound to the shared Lookups.LegalSystemLookup and lists ROAD_Segment.Act51 as
 * its dependency, the only segment column among these lookups.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class LegalSystemLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkROAD_Act51";

        public LegalSystemLookupValue() { }
        public LegalSystemLookupValue(int id, string desc) : base(id, desc) { }
        /// <summary>
        /// Sets the abbreviation as well; the two-argument form passes only ID and description.
        /// </summary>
        public LegalSystemLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// Overridden only to attach the limit; 50 must match AbbreviationMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation
        {
            get
            {
                return base.Abbreviation;
            }
            set
            {
                base.Abbreviation = value;
            }
        }

        public override int AbbreviationMaxLength
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Rebuilt on every read, with the single pair ROAD_Segment and Act51.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ROAD_Segment", "Act51"),
                };
            }
        }

        /// <summary>
        /// Keep 50 equal to DescriptionMaxLength so the validation and the reported maximum agree.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
            }
        }

        public override int DescriptionMaxLength
        {
            get
            {
                return 50;
            }
        }

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.LegalSystemLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
