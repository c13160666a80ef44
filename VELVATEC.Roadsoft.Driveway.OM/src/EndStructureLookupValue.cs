using DALRINOR.Common.DB.PCL;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// Lookup value for culvert end-structure types, stored in zlkCULV_EndStructure; overrides add
    /// a 50-character limit on abbreviation and description.
    /// </summary>
    public class EndStructureLookupValue : DefaultLookupValue
    {
        /// <summary>
        /// Table name shared by the Table property; changing it moves every value of this lookup to
        /// a different table.
        /// </summary>
        public const string TABLE = "zlkCULV_EndStructure";

        /// <summary>
        /// Default constructor
        /// Calls the constructor with parameters with default
        /// </summary>
        public EndStructureLookupValue()
            : base(-1, "", "")
        {
        }

        /// <summary>
        /// Constructor to be used when creating a lookup that has an ID and abbreviation
        /// </summary>
        /// <param name="id">ID of the lookup value</param>
        /// <param name="abbr">Abbreviation to use when displaying the lookup value on a map, etc.</param>
        /// <param name="desc">Description of the lookup value</param>
        public EndStructureLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// Constructor to be used for lookups that have no abbreviations
        /// </summary>
        /// <param name="id">ID of the lookup value</param>
        /// <param name="desc">Description of the lookup value</param>
        public EndStructureLookupValue(int id, string desc)
            : base(id, desc)
        {
        }

        /// <summary>
        /// Abbreviation of the lookup value
        /// This member will restrict the characters down to 50 max.
        /// </summary>
        [Description("Abbreviation of the description of the lookup value to be used on reports.")]
        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation
        {
            get
            {
                // Only the validation attributes differ from the base; storage stays in
                // DefaultLookupValue.
                return base.Abbreviation;
            }
            set
            {
                base.Abbreviation = value;
            }
        }

        /// <summary>
        /// The max number of characters allowed for an abbreviation
        /// In this case, 50 characters
        /// </summary>
        [Browsable(false)]
        public override int AbbreviationMaxLength
        {
            get
            {
                // Must match the StringLength(50) on Abbreviation, or an editor limit and
                // validation will disagree.
                return 50;
            }
        }

        /// <summary>
        /// Tables and fields that reference this lookup
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                // Each pair is (table, field) holding IDs of this lookup, two on DRIVEWAY and two
                // on CULVERT; a field left out here is not reported as a user of a value.
                return new List<KeyValuePair<string, string>>
                {
                        new KeyValuePair<string, string>("DRIVEWAY", "CulvExit"),
                        new KeyValuePair<string, string>("DRIVEWAY", "CulvEntr"),
                        new KeyValuePair<string, string>("CULVERT", "EntrStruct"),
                        new KeyValuePair<string, string>("CULVERT", "ExitStruct")
                    };
            }
        }

        /// <summary>
        /// Description of the lookup value
        /// This member will restrict the characters down to 50 max.
        /// </summary>
        [Description("Description of the lookup value.")]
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
        /// The max number of characters allowed for a description
        /// In this case, 50 characters
        /// </summary>
        [Browsable(false)]
        public override int DescriptionMaxLength
        {
            get
            {
                // Must match the StringLength(50) on Description.
                return 50;
            }
        }

        /// <summary>
        /// The lookup instance in which to belong
        /// In this case, Lookups.EndStructureLookup
        /// </summary>
        public override IEnhancedLookup Lookup
        {
            get
            {
                // Ties every value of this type to the shared EndStructureLookup instance, so all
                // values share one list.
                return Lookups.EndStructureLookup;
            }
        }

        /// <summary>
        /// The table in which the lookup values in this lookup exist
        /// In this case, zlkCULV_EndStructure
        /// </summary>
        [Browsable(false)]
        public override string Table
        {
            get
            {
                return TABLE;
            }
        }
    }
}
