/*
 * Defines the Point Mark Work Authorization lookup over the zlkPMARK_WorkAuthorization table. It
 * follows the same layout as the other default lookups: a lazily created shared DefaultLookup on
 * Lookups, plus a value type that declares its table, its 50-character limits and its dependent
 * field.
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
        [DisplayName("Point Mark Work Authorization")]
        public static DefaultLookup<WorkAuthorizationLookupValue> WorkAuthorizationLookup
        {
            [DebuggerStepThrough]
            get
            {
                // The table name is written out here instead of using
                // WorkAuthorizationLookupValue.TABLE; the two strings are equal and must stay so.
                // Rows sort alphabetically, with 'Unknown' and then 'Undefined' at the end.
                if (_WorkAuthorizationLookup == null)
                    _WorkAuthorizationLookup = new DefaultLookup<WorkAuthorizationLookupValue>("zlkPMARK_WorkAuthorization",
                                                          " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                                                          "[Description]");
                return _WorkAuthorizationLookup;
            }
        }

        static DefaultLookup<WorkAuthorizationLookupValue> _WorkAuthorizationLookup;
    }

    /// <summary>
    /// Each constructor forwards to DefaultLookupValue; Table provides the table name.
    /// </summary>
    public class WorkAuthorizationLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkPMARK_WorkAuthorization";
        public override string Table
        {
            get { return TABLE; }
        }

        public WorkAuthorizationLookupValue()
            : base()
        {
        }

        public WorkAuthorizationLookupValue(int id, string desc)
            : base(id, desc)
        {
        }

        public WorkAuthorizationLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        {
        }
        /// <summary>
        /// Descriptions must be 1 to 50 characters, matching DescriptionMaxLength.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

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

        public override int AbbreviationMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Follows DescriptionMaxLength, so both limits stay at 50 together.
        /// </summary>
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        /// <summary>
        /// A new list on each read, holding "PMARK_Maint" with "Authorizat".
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("PMARK_Maint", "Authorizat"),
                };
            }
        }

        /// <summary>
        /// Resolves to the shared static lookup.
        /// </summary>
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.WorkAuthorizationLookup; }
        }
    }
}
