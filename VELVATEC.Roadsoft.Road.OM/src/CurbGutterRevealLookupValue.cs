/*
 * Represents one zlkROAD_CurbReveal row: an abbreviation of 1 to 25 characters and a description
 * of 1 to 255. It is tied to the shared Lookups.CurbGutterRevealLookup and names
 * ROAD_CurbGutter.RevealL and RevealR as dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class CurbGutterRevealLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkROAD_CurbReveal";

        public CurbGutterRevealLookupValue() { }
        public CurbGutterRevealLookupValue(int id, string desc) : base(id, desc) { }
        /// <summary>
        /// Only this form sets an abbreviation; the two-argument form passes just ID and
        /// description.
        /// </summary>
        public CurbGutterRevealLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// The attribute is the reason for the override; its 25 must stay equal to
        /// AbbreviationMaxLength.
        /// </summary>
        [StringLength(25, MinimumLength = 1)]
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
                return 25;
            }
        }

        /// <summary>
        /// Two pairs, both in ROAD_CurbGutter, rebuilt on every read.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>> 
                {
                    new KeyValuePair<string, string>("ROAD_CurbGutter", "RevealL"),
                    new KeyValuePair<string, string>("ROAD_CurbGutter", "RevealR"),
                };
            }
        }

        /// <summary>
        /// 255 here and in DescriptionMaxLength must change together.
        /// </summary>
        [StringLength(255, MinimumLength = 1)]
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
                return 255;
            }
        }

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.CurbGutterRevealLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
