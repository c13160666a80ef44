/*
 * Defines editable inspection-condition entries for a multiplier lookup table. Each value gives
 * its table, the column that references it, length limits for abbreviation, description and name,
 * and the shared condition lookup it belongs to. IsValid scans that shared lookup for a name
 * clash, and RefreshLookup reloads it after changes, so validation checks against whatever the
 * lookup last loaded.
 */
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    [System.ComponentModel.Description("Edit condition values for mark segment inspections.")]
    public class ConditionLookupValue : MultiplierLookupValue
    {
        /// <summary>
        /// Condition values are stored in LMARK_zlk_Condition and referenced by
        /// LMARK_Inspection.Condition.
        /// </summary>
        public const string TABLE = "LMARK_zlk_Condition";
        public override string Table { get { return TABLE; } }

        /// <summary>
        /// Built anew on each read, holding one table and column pair.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>()
                { 
                    new KeyValuePair<string,string>("LMARK_Inspection", "Condition"),
                };
            }
        }

        /// <summary>
        /// Abbreviations must be 1 to 20 characters; AbbreviationMaxLength below repeats 20 and
        /// must stay in step with this attribute.
        /// </summary>
        [StringLength(20, MinimumLength = 1)]
        public override string Abbreviation { get { return base.Abbreviation; } set { base.Abbreviation = value; } }

        [Browsable(false)]
        public override int AbbreviationMaxLength { get { return 20; } }

        [StringLength(100, MinimumLength = 1)]
        public override string Description { get { return base.Description; } set { base.Description = value; } }

        [Browsable(false)]
        public override int DescriptionMaxLength { get { return 100; } }

        public override IEnhancedLookup Lookup { get { return Lookups.ConditionLookup; } }

        /// <summary>
        /// Names must be 1 to 50 characters, matching NameMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Name { get { return base.Name; } set { base.Name = value; } }

        [Browsable(false)]
        public override int NameMaxLength { get { return 50; } }

        /// <summary>
        /// Starts with the default ID, empty texts and multiplier 1; the empty name fails the
        /// minimum length of 1 until a name is set.
        /// </summary>
        public ConditionLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true, 1){}

        /// <summary>
        /// Every argument, the name included, is passed to the base unchanged.
        /// </summary>
        public ConditionLookupValue(int id, string name, string abbr, string description, bool userDefined, int multiplier) : base(id, name, abbr, description, userDefined, multiplier){}

        /// <summary>
        /// Only the name must be unique here; the multiplier may repeat, unlike for colors.
        /// </summary>
        public override bool IsValid()
        {
            // A saved entry finds itself in the lookup, but its own ID excludes it, so saving it
            // again with an unchanged name passes.
            foreach (ConditionLookupValue condition in Lookups.ConditionLookup)
            {
                // Comparison is ordinal and case-sensitive, so names that differ only in case both
                // pass.
                if (Name == condition.Name &&
                    ID != condition.ID)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reloads the shared lookup so other editors see the saved change.
        /// </summary>
        protected override void RefreshLookup()
        {
            Lookups.ConditionLookup.Refresh();
        }
    }
}
