/*
 * Represents one zlkROAD_CurbAndGutter row: an abbreviation and a description. It is tied to the
 * shared Lookups.CurbGutterTypeLookup. Abbreviations allow 1 to 50 characters and descriptions 1
 * to 255. ROAD_CurbGutter.TypeL and TypeR are named as dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class CurbGutterTypeLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkROAD_CurbAndGutter";

        public CurbGutterTypeLookupValue() { }
        public CurbGutterTypeLookupValue(int id, string desc) : base(id, desc) { }
        /// <summary>
        /// Sets the abbreviation as well; the two-argument form supplies only ID and description.
        /// </summary>
        public CurbGutterTypeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// Unlike the other curb and gutter lookups, abbreviations here allow 50 characters; keep
        /// this equal to AbbreviationMaxLength.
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
        /// A fresh list of two ROAD_CurbGutter columns on each read.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>> 
                {
                    new KeyValuePair<string, string>("ROAD_CurbGutter", "TypeL"),
                    new KeyValuePair<string, string>("ROAD_CurbGutter", "TypeR"),
                };
            }
        }

        /// <summary>
        /// Must match the 255 returned by DescriptionMaxLength.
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
            get { return Lookups.CurbGutterTypeLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
