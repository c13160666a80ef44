/*
 * Represents one entry of the zlkGRAIL_Block lookup table, which Block.BlockType uses, on top of
 * DefaultLookupValue. Abbreviations and descriptions must each be 1 to 50 characters. Lookup
 * points at Lookups.BlockLookup. Dependencies declares GRAIL_Material.Type as the referring
 * column, the same column BeamLookupValue names, and returns a fresh list on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class BlockLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkGRAIL_Block";

        /// <summary>
        /// Constructor.
        /// </summary>
        public BlockLookupValue()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BlockLookupValue(System.Int32 id, System.String desc) : base(id, desc)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BlockLookupValue(System.Int32 id, System.String abbr, System.String desc) : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// This 50 must match AbbreviationMaxLength. The attribute checks the value while the
        /// property reports the limit.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }


        public override int AbbreviationMaxLength => 50;

        /// <summary>
        /// Dependencies defined as key value pairs where key is the table, value is the column name.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies => new List<KeyValuePair<string, string>>()
        { new KeyValuePair<string, string>("GRAIL_Material", "Type") };

        [StringLength(50, MinimumLength = 1)]
        public override string Description { get => base.Description; set => base.Description = value; }


        public override int DescriptionMaxLength => 50;

        /// <summary>
        /// This is the lookup Block.GetBlocks uses to turn Type IDs into values.
        /// </summary>
        public override DALRINOR.Common.DB.PCL.IEnhancedLookup Lookup => Lookups.BlockLookup;

        /// <summary>
        /// Table name.
        /// </summary>
        public override string Table => TABLE;
    }
}
