/*
 * Represents one zlkROAD_CurbGutterConfig row with an abbreviation of 1 to 25 characters and a
 * description of 1 to 255. It is bound to the shared Lookups.CurbGutterConfigurationLookup and
 * lists ROAD_CurbGutter.ConfigurationL and ConfigurationR as dependencies.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class CurbGutterConfigurationLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkROAD_CurbGutterConfig";

        public CurbGutterConfigurationLookupValue() { }
        public CurbGutterConfigurationLookupValue(int id, string desc) : base(id, desc) { }
        /// <summary>
        /// The three-argument form also sets the abbreviation; the two-argument form leaves it to
        /// the base type.
        /// </summary>
        public CurbGutterConfigurationLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// Overridden only to attach this limit; keep 25 equal to AbbreviationMaxLength.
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
        /// Both columns belong to ROAD_CurbGutter; a new list is built on every read.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("ROAD_CurbGutter", "ConfigurationL"),
                    new KeyValuePair<string, string>("ROAD_CurbGutter", "ConfigurationR"),
                };
            }
        }

        /// <summary>
        /// Keep 255 equal to DescriptionMaxLength so the validation limit and the reported maximum
        /// agree.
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
            get { return Lookups.CurbGutterConfigurationLookup; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
