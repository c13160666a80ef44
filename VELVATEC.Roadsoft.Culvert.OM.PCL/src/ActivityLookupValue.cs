using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Culvert maintenance and work order activities; maintenance entries, work orders and the scheduled maintenance of a culvert refer to it. Text is limited to 50 characters.
    /// </summary>
    public class ActivityLookupValue : DefaultLookupValue
    {
        /// <summary>
        /// Name of the table that stores these values; Table returns it, and being public it can be
        /// used without an instance.
        /// </summary>
        public const string TABLE = "zlkCULV_Activity";

        public ActivityLookupValue() : base() { }

        public ActivityLookupValue(int id, string desc) : base(id, desc) { }

        public ActivityLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }

        /// <summary>
        /// The attribute and AbbreviationMaxLength both say 50; change them together so the two
        /// checks agree.
        /// </summary>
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
        /// Each pair is a table and the column in it that holds this lookup's ID.
        /// CULVERT.SMActivity is the scheduled maintenance activity that Culvert.Load reads. Each
        /// read builds a new list.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get { return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("CULV_Maint", "Activity"), new KeyValuePair<string, string>("CULV_WOCulv", "Activity"), new KeyValuePair<string, string>("CULVERT", "SMActivity") }; }
        }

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

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.ActivityLookup; }
        }

        /// <summary>
        /// Follows DescriptionMaxLength, so the name limit moves with it.
        /// </summary>
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        public override string Table
        {
            get { return TABLE; }
        }
    }
}
