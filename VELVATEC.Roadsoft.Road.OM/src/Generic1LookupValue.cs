/*
 * Represents one zlkROAD_InvGeneric1 row with an abbreviation of 1 to 25 characters and a
 * description of 1 to 50. It is bound to the shared Lookups.Generic1Lookup and names
 * ROAD_GenericFields.Generic1 as its single dependency.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class Generic1LookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkROAD_InvGeneric1";

        public Generic1LookupValue() { }
        public Generic1LookupValue(int id, string desc) : base(id, desc) { }
        /// <summary>
        /// Only this form sets the abbreviation; the two-argument form passes ID and description
        /// alone.
        /// </summary>
        public Generic1LookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// Exists to carry this attribute; 25 must match AbbreviationMaxLength.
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

        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ROAD_GenericFields", "Generic1"),
                };
            }
        }

        /// <summary>
        /// Keep 50 equal to DescriptionMaxLength so validation and the reported limit agree.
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
            get { return Lookups.Generic1Lookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
