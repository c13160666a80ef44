/*
 * Describes one contractor row of the LMARK_zlk_Contractor lookup table for the generic lookup
 * editor. It fixes the row's length limits, names the table that refers to it, and points to the
 * shared lookup it belongs to. Name is read-only and mirrors Description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    /// <summary>
    /// Class to hold information associated with a contractor value.
    /// </summary>
    [Description("Edit contractor values that can be assigned to a project.")]
    public class ContractorLookupValue
        : GenericLookupValue
    {
        /// <summary>
        /// Lookups.ContractorLookup also passes this constant as the table to load, so changing it
        /// changes both.
        /// </summary>
        public const String TABLE = "LMARK_zlk_Contractor";

        public ContractorLookupValue(Int32 id, String name, String abbr, String description, Boolean userDefined) : base(id, "", abbr, description, userDefined) { }

        /// <summary>
        /// A blank value with the default ID, marked user-defined, for a new entry that is not yet
        /// stored.
        /// </summary>
        public ContractorLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true) { }

        /// <inheritdoc />
        [StringLength(10, MinimumLength = 1)]
        public override String Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }

        /// <summary>
        /// Kept equal to the StringLength limit of 10 on Abbreviation, so change both together.
        /// </summary>
        [Browsable(false)]
        public override Int32 AbbreviationMaxLength { get { return 10; } }

        /// <inheritdoc />
        public override List<KeyValuePair<String, String>> Dependencies
        {
            get
            {
                // A new list is built on each get, so changes a caller makes to it do not carry
                // over. Its one pair links the LMARK_Project table with Contractor.
                return new List<KeyValuePair<String, String>>
                {
                    new KeyValuePair<String, String>("LMARK_Project", "Contractor"), 
                };
            }
        }

        /// <inheritdoc />
        [StringLength(50, MinimumLength = 1)]
        public override String Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [Browsable(false)]
        public override Int32 DescriptionMaxLength { get { return 50; } }

        /// <inheritdoc />
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.ContractorLookup; }
        }

        [StringLength(25, MinimumLength = 1)]
        [Browsable(false)]
        public override String Name
        {
            get { return Description; }
        }

        [Browsable(false)]
        public override Int32 NameMaxLength { get { return 25; } }

        /// <inheritdoc />
        public override String Table
        {
            get
            {
                return TABLE;
            }
        }
    }
}
