/*
 * Represents one entry of the zlkGRAIL_Generic1 lookup table, built on DefaultLookupValue.
 * Abbreviations run 1 to 25 characters and descriptions 1 to 50. The only reverse reference
 * declared is the Generic1 column of GRAIL_GenericFields. Lookup points at Lookups.Generic1Lookup,
 * and Dependencies returns a fresh list each time it is read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class Generic1LookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkGRAIL_Generic1";

        /// <summary>
        /// Constructor.
        /// </summary>
        public Generic1LookupValue()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Generic1LookupValue(System.Int32 id, System.String desc) : base(id, desc)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Generic1LookupValue(System.Int32 id, System.String abbr, System.String desc) : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// Keep this 25 in step with AbbreviationMaxLength. The attribute checks the value, while
        /// the property reports the limit.
        /// </summary>
        [StringLength(25, MinimumLength = 1)]
        public override string Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }


        public override int AbbreviationMaxLength => 25;

        /// <summary>
        /// Dependencies defined as key value pairs where key is the table, value is the column name.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies => new List<KeyValuePair<string, string>>()
        { new KeyValuePair<string, string>("GRAIL_GenericFields", "Generic1") };

        /// <summary>
        /// Descriptions get twice the abbreviation's room: 50 here and 50 in DescriptionMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Description { get => base.Description; set => base.Description = value; }


        public override int DescriptionMaxLength => 50;

        public override DALRINOR.Common.DB.PCL.IEnhancedLookup Lookup => Lookups.Generic1Lookup;

        /// <summary>
        /// Table name.
        /// </summary>
        public override string Table => TABLE;
    }
}
