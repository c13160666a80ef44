/*
 * Defines the material lookup, which is a static list on Lookups that is built the first time it
 * is read and filled from the PMARK_Material table, and the row type that the list holds. Each row
 * reports its table, its 50-character text limits and the point column that stores its IDs. Each
 * row also links back to the shared list, so code that holds one value can reach the whole list.
 * The first read from either the list property or a row's Lookup builds the list.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public partial class Lookups
    {
        /// <summary>
        /// Every MaterialLookupValue's Lookup override returns this property. The table name comes
        /// from MaterialLookupValue.TABLE, so renaming that constant changes both.
        /// </summary>
        public static DefaultIDLookup<MaterialLookupValue> MaterialLookup
        {
            // When stepping through code in the debugger, this getter is passed over.
            [DebuggerStepThrough]
            get
            {
                // Created once on first read. 'Undefined', '[Undefined]' and 'Unknown' are placed
                // last in that order, and the rest are sorted by description.
                if (_MaterialLookup ==  null)
                    _MaterialLookup = new DefaultIDLookup<MaterialLookupValue>(
                        MaterialLookupValue.TABLE,
                        " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                        "CASE WHEN [Description] = '[Undefined]' THEN 2 ELSE 1 END, " +
                        "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                        "[Description]");
                // Tracing the sort keys gives 'Paint' (1,1,1), 'Unknown' (1,1,2), '[Undefined]'
                // (1,2,1) and 'Undefined' (2,1,1). The earlier CASE outranks the later ones, so
                // the list reads Paint, Unknown, [Undefined], Undefined.
                return _MaterialLookup;
            }
        }
        /// <summary>
        /// This is null until MaterialLookup is first read. No lock guards the null check, so
        /// concurrent first reads may each build and assign an instance, and the last one stays.
        /// </summary>
        static DefaultIDLookup<MaterialLookupValue> _MaterialLookup;

    }

    /// <summary>
    /// One row of the material table, which is referenced by the Material column of the point
    /// table.
    /// </summary>
    public class MaterialLookupValue : DefaultIDLookupValue
    {
        /// <summary>
        /// Table returns this name, and MaterialLookup passes it as its source table.
        /// </summary>
        public const string TABLE = "PMARK_Material";
        public override string Table
        {
            get { return TABLE; }
        }

        public MaterialLookupValue()
            : base()
        {

        }
        public MaterialLookupValue (int id, string desc) : base(id, desc)
        {
        }

        /// <summary>
        /// The abbreviation comes before the description here, while the two-argument form takes
        /// only the description.
        /// </summary>
        public MaterialLookupValue(int id, string abbr, string desc) : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// Validation requires 1 to 50 characters, matching DescriptionMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        [Description("Description of the lookup value.")]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        /// <summary>
        /// Browsable(false) hides this limit from property grids. The StringLength attributes still
        /// apply 50 whenever the object is validated.
        /// </summary>
        [Browsable(false)]
        public override int DescriptionMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Abbreviation allows the same 1 to 50 characters as Description, so an empty string fails
        /// validation. StringLength treats null as valid.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        [Description("Abbreviation of the description of the lookup value to be used on reports.")]
        public override string Abbreviation
        {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        [Browsable(false)]
        public override int AbbreviationMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Follows DescriptionMaxLength, so both change together.
        /// </summary>
        [Browsable(false)]
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        /// <summary>
        /// Builds a new single-entry list on every read.
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                // Each pair is a table name and a column name. Another column that stores material
                // IDs needs its own pair added here.
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("PMARK_Point", "Material"),
                };
            }
        }

        /// <summary>
        /// This returns the shared static list itself, so reading it may cause the list to be
        /// built.
        /// </summary>
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.MaterialLookup; }
        }
    }
}
