/*
 * Drive type lookup entry stored in table zlkDW_DriveType. Abbreviation and Description each take
 * 1 to 50 characters, stated once in StringLength attributes and again in the max-length
 * properties. Lookup returns the shared Lookups.DriveTypeLookup, and Dependencies names the one
 * DRIVEWAY column that holds drive type IDs.
 */
using DALRINOR.Common.DB.PCL;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    public class DriveTypeLookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkDW_DriveType";

        #region "Constructors"

        /// <summary>
        /// Placeholder with ID -1 and empty texts; empty text is below the MinimumLength of 1 on
        /// Abbreviation and Description.
        /// </summary>
        public DriveTypeLookupValue() : base(-1, "", "")
        {
        }

        public DriveTypeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc)
        {
        }

        public DriveTypeLookupValue(int id, string desc) : base(id, desc)
        {
        }

        #endregion "Constructors"

        #region "Methods - General"

        [Description("Abbreviation of the description of the lookup value to be used on reports."), StringLength(50, MinimumLength = 1)]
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
        /// Rebuilt on each read, so the returned list can be changed freely; it holds a single
        /// pair.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("DRIVEWAY", "DriveType")
                };
            }
        }

        /// <summary>
        /// Keep this 50 equal to DescriptionMaxLength, which NameMaxLength also returns.
        /// </summary>
        [Description("Description of the lookup value."), StringLength(50, MinimumLength = 1)]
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

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.DriveTypeLookup; }
        }

        [Browsable(false)]
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        [Browsable(false)]
        public override string Table
        {
            get { return TABLE; }
        }

        #endregion "Methods - General"
    }
}
