/*
 * Defines the Point Pavement Mark Activity lookup, which is read from the zlkPMARK_Activity table.
 * It has two parts: a static accessor on Lookups that builds and caches one shared DefaultLookup,
 * and ActivityLookupValue, the row type that lookup holds. Each value declares its table, its text
 * length limits and the fields that refer to it. Through Lookup, each value points back at the
 * same cached lookup.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using DALRINOR.Entity.View.Core;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public partial class Lookups
    {
        [DisplayName("Point Pavement Mark Activity")]
        public static DefaultLookup<ActivityLookupValue> ActivityLookup
        {
            [DebuggerStepThrough]
            get
            {
                // The lookup is built on the first read and reused afterwards. The ORDER BY puts
                // 'Undefined' last and 'Unknown' just before it, with everything else sorted
                // alphabetically. For example, Paint, Unknown, Undefined and Arrow come back as
                // Arrow, Paint, Unknown, Undefined, because the first CASE key splits off
                // Undefined and the second key splits off Unknown among the rest.
                if (_ActivityLookup == null)
                    _ActivityLookup = new DefaultLookup<ActivityLookupValue>(ActivityLookupValue.TABLE, 
                                                          " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                                                          "[Description]");
                return _ActivityLookup;
            }
        }
        private static DefaultLookup<ActivityLookupValue> _ActivityLookup;
    }

    /// <summary>
    /// Represents one activity row. All three constructors only forward to DefaultLookupValue, and
    /// the table name comes from the Table override rather than a field.
    /// </summary>
    public class ActivityLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkPMARK_Activity";
        public override string Table
        {
            get { return TABLE; }
        }

        public ActivityLookupValue() : base()
        {
        }

        public ActivityLookupValue(int id, string desc)
            : base(id, desc)
        {
        }

        public ActivityLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        {
        }

        /// <summary>
        /// Validation accepts 1 to 50 characters, which matches DescriptionMaxLength; keep the two
        /// in step if either changes.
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
        /// Written as the literal 50 rather than delegating to DescriptionMaxLength as the sibling
        /// lookups do, so it will not follow a change to that property.
        /// </summary>
        public override int NameMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// A new list is built on every read, so a caller that edits it does not affect later
        /// reads. It holds one key/value pair: "PMARK_WOPMark" with "Activity".
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("PMARK_WOPMark", "Activity"),
                };
            }
        }

        /// <summary>
        /// Returns the shared static instance, so every value resolves to the same cached lookup
        /// and the same loaded rows.
        /// </summary>
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.ActivityLookup; }
        }
    }
}
