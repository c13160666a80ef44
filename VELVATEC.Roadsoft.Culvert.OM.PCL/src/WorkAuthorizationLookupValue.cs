using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Editable work authorization value with text limited to 50 characters. Culvert maintenance
    /// records refer to it.
    /// </summary>
    public class WorkAuthorizationLookupValue : DefaultLookupValue
    {
        public WorkAuthorizationLookupValue() : base() { }
        public const string TABLE = "zlkCULV_WorkAuthorization";

        public WorkAuthorizationLookupValue(int id, string desc) : base(id, desc) { }

        public WorkAuthorizationLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// Keep this 50-character limit equal to AbbreviationMaxLength so validation and the stated
        /// limit match.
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

        /// <summary>
        /// The maximum length of the Abbreviation property
        /// </summary>
        public override int AbbreviationMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Gets a DB-dependent list of (Table,Column) tuples denoting those attribute-tables that depend on this Enhanced Lookup.
        /// Allows initial update of name-fields in enumerable properties of objects.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            // Each read returns a new list. The only dependent column is CULV_Maint.Authorizat,
            // which holds this value's ID.
            get { return new List<KeyValuePair<string, string>>() { new KeyValuePair<string,string>("CULV_Maint", "Authorizat") }; }
        }

        /// <summary>
        /// Keep this limit equal to DescriptionMaxLength. Because MinimumLength is 1, an empty
        /// description fails validation.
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

        /// <summary>
        /// The maximum length of the Description property
        /// </summary>
        public override int DescriptionMaxLength
        {
            get { return 50; }
        }
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.WorkAuthorizationLookup; }
        }

        /// <summary>
        /// The maximum number of characters that Description should be in code constraints
        /// </summary>
        public override int NameMaxLength
        {
            // The name limit follows the description limit, so changing DescriptionMaxLength also
            // changes this one.
            get { return DescriptionMaxLength; }
        }
        public override string Table
        {
            get { return TABLE; }
        }
    }
}
