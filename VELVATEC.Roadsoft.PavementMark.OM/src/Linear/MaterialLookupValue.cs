/*
 * Holds one editable value of the material lookup used by linear marks, stored in the
 * LMARK_zlk_Material table. It adds nothing of its own beyond fixed table and lookup references,
 * field lengths, and the list of table columns that depend on it. The base GenericLookupValue
 * holds the data, and these overrides only pass values through. Name has no storage of its own and
 * returns the Description, so both constructors give the base an empty name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    //#ENHANCED_LOOKUP_STEP 4 Lookup Value OM
    [Description("Edit material values for linear marks.")]
    public class MaterialLookupValue : Shared.EnhancedLookup.GenericLookupValue
    {
        /// <summary>
        /// Table returns this constant, so the value is read from and written to this table.
        /// </summary>
        public const string TABLE = "LMARK_zlk_Material";

        #region Enhanced Lookup Members

        public MaterialLookupValue(int id, string name, string abbr, string description, bool userDefined) : base(id, "", abbr, description, userDefined)
        {

        }

        /// <summary>
        /// Creates a new user-defined value with the default id and empty text, ready to be filled
        /// in and saved.
        /// </summary>
        public MaterialLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true)
        {

        }

        /// <summary>
        /// Validation allows 1 to 20 characters, the same limit that AbbreviationMaxLength reports.
        /// </summary>
        [StringLength(20, MinimumLength = 1)]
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

        [Browsable(false)]
        public override int AbbreviationMaxLength => 20;

        /// <summary>
        /// Each pair names a table and the column in it that refers to this lookup. A new list is
        /// built on every read.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("LMARK_Linear", "Material"), new KeyValuePair<string, string>("LMARK_LinearDefaults", "Material"), };
            }
        }

        [StringLength(100, MinimumLength = 1)]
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

        [Browsable(false)]
        public override int DescriptionMaxLength => 100;

        public override IEnhancedLookup Lookup => Lookups.MaterialLookup;

        /// <summary>
        /// Read-only; it returns the Description, so setting Description also changes Name.
        /// </summary>
        [StringLength(50, MinimumLength = 1), Browsable(false)]
        public override string Name => base.Description;

        [Browsable(false)]
        public override int NameMaxLength => 50;

        public override string Table => MaterialLookupValue.TABLE;

        #endregion
    }
}
