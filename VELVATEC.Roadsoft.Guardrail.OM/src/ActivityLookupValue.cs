using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Activity.
    /// </summary>
    public class ActivityLookupValue : DefaultLookupValue
    {
        /// <summary>
        /// Table name.
        /// </summary>
        public const string TABLE = "zlkGRAIL_Activity";

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActivityLookupValue()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActivityLookupValue(System.Int32 id, System.String desc) : base(id, desc)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ActivityLookupValue(System.Int32 id, System.String abbr, System.String desc) : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// Activity abbreviations allow 25 characters, fewer than the 50 used by type, end, beam
        /// and block lists.
        /// </summary>
        [StringLength(25, MinimumLength = 1)]
        public override string Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }


        /// <summary>
        /// Kept equal to the StringLength limit above so editors and validation agree.
        /// </summary>
        public override int AbbreviationMaxLength => 25;

        /// <summary>
        /// Dependencies defined as key value pairs where key is the table, value is the column name.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies => new List<KeyValuePair<string, string>>()
        { new KeyValuePair<string, string>("GRAIL_WOGrail", "Activity") };

        [StringLength(50, MinimumLength = 1)]
        public override string Description { get => base.Description; set => base.Description = value; }


        public override int DescriptionMaxLength => 50;

        /// <summary>
        /// Points at the shared Activity list so edits act on the same cached values.
        /// </summary>
        public override DALRINOR.Common.DB.PCL.IEnhancedLookup Lookup => Lookups.ActivityLookup;

        /// <summary>
        /// Table name.
        /// </summary>
        public override string Table => TABLE;
    }
}
