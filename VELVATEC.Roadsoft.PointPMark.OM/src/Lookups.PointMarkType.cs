/*
 * Defines the point mark type lookup over the PMARK_PointType table. It is a CategoryLookup, so
 * each PointMarkTypeLookupValue carries an integer Category as well as its id, abbreviation and
 * description. A static accessor on Lookups builds the lookup once and shares it, and each value
 * links back to that instance through Lookup.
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
        public static CategoryLookup<PointMarkTypeLookupValue> PointMarkTypeLookup
        {
            [DebuggerStepThrough]
            get
            {
                // Built once and cached. The ORDER BY lists ordinary descriptions alphabetically,
                // then 'Unknown', then '[Undefined]', then 'Undefined'. For example, Stop Bar,
                // Undefined, Arrow and [Undefined] come back as Arrow, Stop Bar, [Undefined],
                // Undefined.
                if (_PointMarkTypeLookup == null)
                    _PointMarkTypeLookup = new CategoryLookup<PointMarkTypeLookupValue>(PointMarkTypeLookupValue.TABLE,
                                                          " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = '[Undefined]' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                                                          "[Description]");
                return _PointMarkTypeLookup;
            }
        }
        static CategoryLookup<PointMarkTypeLookupValue> _PointMarkTypeLookup;
    }

    /// <summary>
    /// The table name is both returned by Table and written to _TableName in every constructor, so
    /// both paths report PMARK_PointType.
    /// </summary>
    public class PointMarkTypeLookupValue : CategoryLookupValue
    {
        public const string TABLE = "PMARK_PointType";
        public override string Table
        {
            get { return TABLE; }
        }

        public PointMarkTypeLookupValue(int id, string desc)
            : base(id, desc)
        {
            _TableName = TABLE;
        }

        /// <summary>
        /// The empty value uses id -1 with empty strings.
        /// </summary>
        public PointMarkTypeLookupValue()
            : base(-1, string.Empty, string.Empty)
        {
            _TableName = TABLE;
        }

        public PointMarkTypeLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        {
            _TableName = TABLE;
        }

        /// <summary>
        /// The only constructor that sets a category; the others leave Category at whatever the
        /// base class defaults it to.
        /// </summary>
        public PointMarkTypeLookupValue(int id, string abbr, string desc, int category)
            : base(id, abbr, desc, category)
        {
            _TableName = TABLE;
        }

        [StringLength(50, MinimumLength = 1)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [Browsable(false)]
        public override int DescriptionMaxLength
        {
            get { return 50; }
        }

        [StringLength(50, MinimumLength = 1)]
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

        [Browsable(false)]
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        /// <summary>
        /// Remains settable in code but is hidden from property browsers. Reads and writes go
        /// straight to the base value.
        /// </summary>
        [Browsable(false)]
        public override int Category
        {
            get { return base.Category; }
            set { base.Category = value; }
        }

        /// <summary>
        /// Rebuilt on every read, with the single pair "PMARK_Point" and "MarkType".
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("PMARK_Point", "MarkType"),
                };
            }
        }

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.PointMarkTypeLookup; }
        }
    }
}
