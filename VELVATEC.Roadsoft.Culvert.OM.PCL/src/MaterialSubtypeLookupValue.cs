/*
 * Describes one row of the culvert material subtype lookup table. It limits the abbreviation to 20
 * characters and the description to 50, points at the shared material subtype lookup, and reports
 * one dependency for the CULVERT and MaterialSubType pair.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using DALRINOR.Common.DB.PCL;
    using VELVATEC.Roadsoft.Shared.EnhancedLookup;

    public class MaterialSubtypeLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkCULV_MaterialSubType";

        public MaterialSubtypeLookupValue()
        { }

        public MaterialSubtypeLookupValue(int id, string desc)
            : base(id, desc)
        { }

        public MaterialSubtypeLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        { }

        /// <summary>
        /// The 1 to 20 length limit here must stay in step with AbbreviationMaxLength below.
        /// </summary>
        [StringLength(20, MinimumLength = 1)]
        public override string Abbreviation
        {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        public override int AbbreviationMaxLength
        {
            get { return 20; }
        }

        /// <summary>
        /// A new single-entry list is built on every read, so callers never share or change one
        /// instance.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get { return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("CULVERT", "MaterialSubType") }; }
        }

        [StringLength(50, MinimumLength = 1)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        public override int DescriptionMaxLength
        {
            get { return 50; }
        }

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.MaterialSubtypeLookup; }
        }

        /// <summary>
        /// Calling through base reads the base class's DescriptionMaxLength, not the 50 returned by
        /// the override in this class.
        /// </summary>
        public override int NameMaxLength
        {
            get { return base.DescriptionMaxLength; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
