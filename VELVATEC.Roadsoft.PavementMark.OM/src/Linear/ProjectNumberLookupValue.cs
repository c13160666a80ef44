/*
 * Describes one project-number row of the LMARK_zlk_ProjectNumber lookup table for the generic
 * lookup editor. It sets the row's field length limits, names the table that points to it, and
 * gives the shared lookup it belongs to. Unlike the contractor value, Name here is stored and
 * editable rather than copied from Description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    /// <summary>
    /// Class to hold information associated with a project number value.
    /// </summary>
    [Description("Edit project numbers that can be assigned to a project.")]
    public class ProjectNumberLookupValue
        : GenericLookupValue
    {
        public const String TABLE = "LMARK_zlk_ProjectNumber";

        /// <summary>
        /// All five arguments are passed on to the base, so the name given here is kept.
        /// </summary>
        public ProjectNumberLookupValue(Int32 id, String name, String abbr, String description, Boolean userDefined) : base(id, name, abbr, description, userDefined) { }

        public ProjectNumberLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true) { }

        /// <inheritdoc />
        [StringLength(20, MinimumLength = 1)]
        public override String Abbreviation { get => base.Abbreviation; set => base.Abbreviation = value; }

        /// <summary>
        /// Matches the StringLength of 20 on Abbreviation, just as 100 and 50 below match
        /// Description and Name.
        /// </summary>
        [Browsable(false)]
        public override Int32 AbbreviationMaxLength { get { return 20; } }

        /// <inheritdoc />
        public override List<KeyValuePair<String, String>> Dependencies
        {
            get
            {
                // Built fresh on each get. Its pair ties the LMARK_Project table to ProjectNumber.
                return new List<KeyValuePair<String, String>>
                {
                    new KeyValuePair<String, String>("LMARK_Project", "ProjectNumber"), 
                };
            }
        }

        /// <inheritdoc />
        [StringLength(100, MinimumLength = 1)]
        public override String Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [Browsable(false)]
        public override Int32 DescriptionMaxLength { get { return 100; } }

        /// <inheritdoc />
        public override IEnhancedLookup Lookup
        {
            // Returns the shared instance from Lookups, which creates it on first use.
            get { return Lookups.ProjectNumberLookup; }
        }

        /// <inheritdoc />
        [StringLength(50, MinimumLength = 1)]
        public override String Name { get => base.Name; set => base.Name = value; }

        [Browsable(false)]
        public override Int32 NameMaxLength { get { return 50; } }

        /// <inheritdoc />
        public override String Table
        {
            get
            {
                return TABLE;
            }
        }
    }
}
