/*
 * Holds one editable value of the offset-side lookup used by linear marks, stored in the
 * LMARK_zlk_LatOffset table. It mirrors the other linear lookup values: it passes data through to
 * GenericLookupValue and sets its own limits of 10 characters for the abbreviation, 50 for the
 * description and 25 for the name. It names the Linear and LinearDefaults columns that refer to
 * it. Name is not stored; it returns the Description, and the constructors pass an empty name to
 * the base.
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
    [Description("Edit offset side values for linear marks.")]
    public class OffsetSideLookupValue : Shared.EnhancedLookup.GenericLookupValue
    {
        public const string TABLE = "LMARK_zlk_LatOffset";

        #region Enhanced Lookup Members

        /// <summary>
        /// New user-defined value with the default id and empty abbreviation and description.
        /// </summary>
        public OffsetSideLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true)
        {
        }

        public OffsetSideLookupValue(int id, string name, string abbr, string desc, bool userDefined) :
            base(id, "", abbr, desc, userDefined)
        {
        }

        /// <summary>
        /// Validation range of 1 to 10 characters. AbbreviationMaxLength below reports the same 10.
        /// </summary>
        [StringLength(10, MinimumLength = 1)]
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
        public override int AbbreviationMaxLength => 10;

        /// <summary>
        /// Table and column pairs that refer to this lookup, so the lookup can check where a value
        /// is in use. A fresh list is built on each read.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("LMARK_Linear", "OffsetSide"), new KeyValuePair<string, string>("LMARK_LinearDefaults", "OffsetSide"), };
            }
        }

        /// <summary>
        /// Allows 1 to 50 characters, matching DescriptionMaxLength.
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

        [Browsable(false)]
        public override int DescriptionMaxLength => 50;

        public override IEnhancedLookup Lookup => Lookups.OffsetSideLookup;

        /// <summary>
        /// Has no setter and returns the Description, so the two always agree.
        /// </summary>
        [StringLength(25, MinimumLength = 1), Browsable(false)]
        public override string Name => base.Description;

        [Browsable(false)]
        public override int NameMaxLength => 25;

        public override string Table => OffsetSideLookupValue.TABLE;


        #endregion
    }
}
