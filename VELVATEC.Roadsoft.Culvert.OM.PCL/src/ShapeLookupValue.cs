using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Editable shape value whose text is limited to 50 characters and which can report whether any
    /// culvert still uses it.
    /// </summary>
    public class ShapeLookupValue : DefaultLookupValue
    {
        public ShapeLookupValue() : base() { }
        public const string TABLE = "zlkCULV_Shape";

        public ShapeLookupValue(int id, string desc) : base(id, desc) { }

        public ShapeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// The 50-character limit here must stay equal to AbbreviationMaxLength, or validation and
        /// the max-length property will disagree.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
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

        /// <summary>
        /// The maximum length of the Abbreviation property
        /// </summary>
        public override int AbbreviationMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Keep this 50-character limit in step with DescriptionMaxLength; an empty description
        /// fails validation because MinimumLength is 1.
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

        /// <summary>
        /// The maximum length of the Description property
        /// </summary>
        public override int DescriptionMaxLength
        {
            get { return 50; }
        }
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.ShapeLookup; }
        }

        /// <summary>
        /// The maximum number of characters that Description should be in code constraints
        /// </summary>
        public override int NameMaxLength
        {
            // Names are stored as descriptions, so the name limit follows DescriptionMaxLength
            // rather than having its own value.
            get { return DescriptionMaxLength; }
        }
        public override string Table
        {
            get { return TABLE; }
        }

        /// <summary>
        /// Gets a DB-dependent list of (Table,Column) tuples denoting those attribute-tables that depend on this Enhanced Lookup.
        /// Allows initial update of name-fields in enumerable properties of objects.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            // A new list is built on every read, so changes made to the returned list are not
            // kept. Each pair is a table and column that hold this value's ID.
            get { return new List<KeyValuePair<string, string>>() { new KeyValuePair<string,string>("CULVERT", "Shape") }; }
        }

        /// <summary>
        /// Checks if this ELookupValue is in use by any culvert.
        /// </summary>
        /// <returns>True if it is in use somewhere</returns>
        public override bool IsInUse()
        {
            // Counts the CULVERT rows whose Shape equals this value's ID. A count of 0 means the
            // value is not in use.
            string QUERY = "SELECT count(Shape) FROM CULVERT WHERE Shape=@ID";
            // The scalar is turned into a string and parsed, so a result that is not an integer
            // throws here.
            return (int.Parse(DALUtils.Inline.GetScalar(DAL.OMDAL.ConnectionProvider, QUERY, new object[] { "@ID", ID }).ToString()) > 0);
        }
    }
}
