/*
 * Represents one entry of the zlkGRAIL_Type lookup table, built on DefaultLookupValue.
 * Abbreviations and descriptions must each be 1 to 50 characters. The GuardrailType column of
 * GRAIL is declared as the one place that refers to these IDs. Lookup returns
 * Lookups.GuardrailTypeLookup, and Dependencies builds a new list on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class GuardrailTypeLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkGRAIL_Type";

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuardrailTypeLookupValue()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuardrailTypeLookupValue(System.Int32 id, System.String desc) : base(id, desc)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuardrailTypeLookupValue(System.Int32 id, System.String abbr, System.String desc) : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// Unlike the Generic and Activity lookups, which allow 25, this allows 50, matching
        /// AbbreviationMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }

        public override int AbbreviationMaxLength => 50;

        /// <summary>
        /// Dependencies defined as key value pairs where key is the table, value is the column name.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies => new List<KeyValuePair<string, string>>()
        { new KeyValuePair<string, string>("GRAIL", "GuardrailType") };

        [StringLength(50, MinimumLength = 1)]
        public override string Description { get => base.Description; set => base.Description = value; }


        public override int DescriptionMaxLength => 50;

        /// <summary>
        /// Returns the shared lookup this value belongs to, Lookups.GuardrailTypeLookup.
        /// </summary>
        public override DALRINOR.Common.DB.PCL.IEnhancedLookup Lookup => Lookups.GuardrailTypeLookup;

        /// <summary>
        /// Table name.
        /// </summary>
        public override string Table => TABLE;
    }
}
