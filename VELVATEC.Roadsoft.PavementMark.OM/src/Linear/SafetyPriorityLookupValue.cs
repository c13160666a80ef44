/*
 * Describes one safety priority row of LMARK_zlk_SafetyPriority, a lookup whose values carry an
 * integer multiplier and are referenced from LMARK_LinearType. It sets the editor's length limits,
 * the table name, and the shared lookup the value is read from. Name is read-only and returns
 * Description.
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
    [Description("Edit safety priority values for mark types.")]
    public class SafetyPriorityLookupValue
        : MultiplierLookupValue
    {
        public const String TABLE = "LMARK_zlk_SafetyPriority";

        public SafetyPriorityLookupValue(Int32 id, String name, String abbr, String description, Boolean userDefined, Int32 multiplier) : base(id, "", abbr, description, userDefined, multiplier) { }

        /// <summary>
        /// A new unsaved value gets the default ID, is marked user-defined, and starts with a
        /// multiplier of 1.
        /// </summary>
        public SafetyPriorityLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true, 1) { }


        /// <inheritdoc />
        [StringLength(20, MinimumLength = 1)]
        public override String Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }

        [Browsable(false)]
        public override Int32 AbbreviationMaxLength { get { return 20; } }

        /// <inheritdoc />
        public override List<KeyValuePair<String, String>> Dependencies
        {
            get
            {
                // A fresh list is built on each get. Its pair links LMARK_LinearType with
                // SafetyPriority.
                return new List<KeyValuePair<String, String>>
                {
                    new KeyValuePair<String, String>("LMARK_LinearType", "SafetyPriority"), 
                };
            }
        }

        /// <inheritdoc />
        [StringLength(100, MinimumLength = 1)]
        public override String Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        /// <summary>
        /// Kept equal to the StringLength of 100 on Description, as 20 and 50 are for Abbreviation
        /// and Name.
        /// </summary>
        [Browsable(false)]
        public override Int32 DescriptionMaxLength { get { return 100; } }

        /// <inheritdoc />
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.SafetyPriorityLookup; }
        }

        [StringLength(50, MinimumLength = 1)]
        [Browsable(false)]
        public override String Name
        {
            get { return Description; }
        }

        [Browsable(false)]
        public override Int32 NameMaxLength { get { return 50; } }

        /// <inheritdoc />
        public override String Table
        {
            get
            {
                // Lookups.SafetyPriorityLookup is built on this same constant, so the value and
                // the table it is loaded from agree.
                return TABLE;
            }
        }
    }
}
