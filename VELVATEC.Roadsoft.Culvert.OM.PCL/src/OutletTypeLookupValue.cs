/*
 * Describes one row of the culvert outlet type lookup table. Both the abbreviation and the
 * description are limited to 50 characters. It reports no dependencies and points at the shared
 * outlet type lookup, and IsInUse returns true for every value.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using DALRINOR.Common.DB.PCL;
    using VELVATEC.Roadsoft.Shared.EnhancedLookup;

    public class OutletTypeLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkCULV_OutletType";

        public OutletTypeLookupValue()
        { }

        public OutletTypeLookupValue(int id, string desc)
            : base(id, desc)
        { }

        public OutletTypeLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        { }

        /// <summary>
        /// The abbreviation may be as long as the description here, 50 characters, and this limit
        /// matches AbbreviationMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation
        {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        public override int AbbreviationMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Returns a new empty list on each read, so no dependent columns are reported.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get { return new List<KeyValuePair<string, string>>(); }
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
            get { return Lookups.OutletTypeLookup; }
        }

        /// <summary>
        /// Calling through base bypasses the 50 returned by the override in this class.
        /// </summary>
        public override int NameMaxLength
        {
            get { return base.DescriptionMaxLength; }
        }

        public override string Table
        {
            get { return TABLE; }
        }

        /// <summary>
        /// Returns true unconditionally, whatever the data holds.
        /// </summary>
        public override bool IsInUse()
        {
            return true;
        }
    }
}
