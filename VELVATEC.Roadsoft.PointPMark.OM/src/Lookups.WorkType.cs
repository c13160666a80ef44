/*
 * Defines the work type lookup, which is a static list on Lookups that is built the first time it
 * is read and filled from zlkPMARK_WorkType, and the row type that the list holds. Each row
 * reports its table, its 50-character text limits and the maintenance column that stores its IDs.
 * Each row also returns the shared list through Lookup, so any row can reach the full sorted set.
 * Like the material list, this one is a DefaultIDLookup, and its rows derive from
 * DefaultIDLookupValue.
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
        /// Every WorkTypeLookupValue's Lookup override returns this property, so the first read
        /// through any row also builds the list.
        /// </summary>
        public static DefaultIDLookup<WorkTypeLookupValue> WorkTypeLookup
        {
            // When stepping through code in the debugger, this getter is passed over.
            [DebuggerStepThrough]
            get
            {
                // Created on first read. The table name is written as a literal here, so keep it
                // equal to WorkTypeLookupValue.TABLE. The three placeholder descriptions sort
                // last.
                if (_WorkTypeLookup ==  null)
                    _WorkTypeLookup = new DefaultIDLookup<WorkTypeLookupValue>(
                        "zlkPMARK_WorkType",
                        " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                        "CASE WHEN [Description] = '[Undefined]' THEN 2 ELSE 1 END, " +
                        "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                        "[Description]");
                // For 'Crack Seal', 'Unknown', '[Undefined]' and 'Undefined', the keys are
                // (1,1,1), (1,1,2), (1,2,1) and (2,1,1), which gives that order. Rows that match
                // no placeholder are sorted by description alone.
                return _WorkTypeLookup;
            }
        }
        /// <summary>
        /// This is null until WorkTypeLookup is first read. No lock guards the check, so concurrent
        /// first reads may each build an instance, and the last assignment stays.
        /// </summary>
        static DefaultIDLookup<WorkTypeLookupValue> _WorkTypeLookup;
    }

    /// <summary>
    /// Work type row that inherits ID lookup behaviour from DefaultIDLookupValue.
    /// </summary>
    public class WorkTypeLookupValue : DefaultIDLookupValue
    {
        /// <summary>
        /// Table returns this name for every instance, whichever constructor built it.
        /// </summary>
        public const string TABLE = "zlkPMARK_WorkType";
        public override string Table
        {
            get { return TABLE; }
        }

        public WorkTypeLookupValue()
            : base()
        {
        }

        public WorkTypeLookupValue(int id, string desc)
            : base(id, desc)
        {
        }

        /// <summary>
        /// The abbreviation comes before the description, so swapping the arguments stores each
        /// text in the wrong field without an error.
        /// </summary>
        public WorkTypeLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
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
        /// Browsable(false) hides this limit from property grids. The StringLength attribute on
        /// Description still checks 50 when the object is validated.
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
        /// The WorkType column of the maintenance table holds this lookup's IDs.
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                // Each pair is a table name and a column name. Another table that stores work type
                // IDs needs its own pair added here.
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("PMARK_Maintenance", "WorkType"),
                };
            }
        }

        /// <summary>
        /// This returns the shared static list itself, so reading it may cause the list to be
        /// built.
        /// </summary>
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.WorkTypeLookup; }
        }
    }
}
