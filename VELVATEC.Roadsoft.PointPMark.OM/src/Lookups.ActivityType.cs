/*
 * Defines the Point Pavement Mark Type lookup over the zlkPMARK_ActivityType table. A static
 * accessor on Lookups lazily builds one shared DefaultLookup of ActivityTypeLookupValue, and each
 * value reports its table, its length limits, its dependent field and that shared lookup.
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
        [DisplayName("Point Pavement Mark Type")]
        public static DefaultLookup<ActivityTypeLookupValue> ActivityTypeLookup
        {
            [DebuggerStepThrough]
            get
            {
                // Created on the first read and cached in the static field. The sort places
                // ordinary descriptions alphabetically, then 'Unknown', then 'Undefined'. For
                // example, Thermo, Undefined, Epoxy and Unknown are returned as Epoxy, Thermo,
                // Unknown, Undefined.
                if (_ActivityTypeLookup == null)
                    _ActivityTypeLookup = new DefaultLookup<ActivityTypeLookupValue>(ActivityTypeLookupValue.TABLE,
                                                          " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                                                          "[Description]");
                return _ActivityTypeLookup;
            }
        }

        static DefaultLookup<ActivityTypeLookupValue> _ActivityTypeLookup;
    }

    /// <summary>
    /// Represents one row of the activity type table. The constructors pass straight to the base
    /// class, and Table supplies the table name.
    /// </summary>
    public class ActivityTypeLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkPMARK_ActivityType";
        public override string Table
        {
            get { return TABLE; }
        }
        
        public ActivityTypeLookupValue() 
            : base()
        {
        }

        public ActivityTypeLookupValue(int id, string desc)
            : base(id, desc)
        {
        }

        public ActivityTypeLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        {
        }


        /// <summary>
        /// The validation range of 1 to 50 characters mirrors DescriptionMaxLength below.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        [Description("Description of the lookup value.")]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        public override int DescriptionMaxLength
        {
            get { return 50; }
        }

        /// <summary>
        /// Abbreviations get the same 1 to 50 character validation as descriptions, and
        /// AbbreviationMaxLength reports the same 50.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        [Description("Abbreviation of the description of the lookup value to be used on reports.")]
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
        /// Delegates to DescriptionMaxLength, so a name can never be allowed to grow longer than a
        /// description.
        /// </summary>
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        /// <summary>
        /// Rebuilt on each read. It carries the single pair "CULV_Maint" with "ActType".
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("CULV_Maint", "ActType")
                };
            }
        }

        /// <summary>
        /// Points at the cached static lookup, so refreshing that lookup affects every value.
        /// </summary>
        public override IEnhancedLookup Lookup
        {
            get { return Lookups.ActivityTypeLookup; }
        }
    }
}
