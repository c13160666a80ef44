/*
 * Describes one driveway surface type row of the zlkDW_SurfaceType table, with 50-character limits
 * on abbreviation and description. It also declares a dependency pair of DRIVEWAY and
 * DrivewaySurfaceType, and its Lookup points back at Lookups.DrivewaySurfaceTypeLookup.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing.Design;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
	public class DrivewaySurfaceTypeLookupValue : DefaultLookupValue
	{
		#region Declarations
		public const string TABLE = "zlkDW_SurfaceType";

        /// <summary>
        /// Shared instance with ID 30. DrivewayDefault writes this ID into the settings when none
        /// is stored, and Apply skips any surface equal to it.
        /// </summary>
        public static readonly DrivewaySurfaceTypeLookupValue UndefinedValue = new DrivewaySurfaceTypeLookupValue(30 , "Undefined");
		#endregion 

		#region Constructors
		/// <summary>
		/// The parameterless form gives ID -1 and an empty abbreviation and description.
		/// </summary>
		public DrivewaySurfaceTypeLookupValue() : base(-1, "", "") { }
		public DrivewaySurfaceTypeLookupValue(int id, string abbr, string desc) : base(id, abbr, desc) { }
		public DrivewaySurfaceTypeLookupValue(int id, string desc) : base(id, desc) { }
		#endregion 

		#region Properties
		#region Design Time
		[Description("Abbreviation of the description of the lookup value to be used on reports.")]
		[StringLength(50, MinimumLength=1)]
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

		[Browsable(false)]
		public override int AbbreviationMaxLength
		{
			get
			{
				return 50;
			}
		}

		public override List<KeyValuePair<string, string>> Dependencies
		{ 
			get
			{ 
                // A new one-item list is built on each read, so a caller that changes it does not
                // affect later reads.
                return new List<KeyValuePair<string, string>> {new KeyValuePair<string, string>("DRIVEWAY", "DrivewaySurfaceType")}; 
			} 
		}

		[Description("Description of the lookup value.")]
		[StringLength(50, MinimumLength=1)]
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

		[Browsable(false)]
		public override int DescriptionMaxLength
		{
			get
			{
				return 50;
			}
		}

		public override DALRINOR.Common.DB.PCL.IEnhancedLookup Lookup 
		{
			get 
			{
				return Lookups.DrivewaySurfaceTypeLookup;
			}
		}

		[Browsable(false)]
		public override int NameMaxLength
		{
			get
			{
				// Follows DescriptionMaxLength, so it is 50 as well.
				return DescriptionMaxLength;
			}
		}

		[Browsable(false)]
		public override string Table 
		{
		    get
		    {
		        return TABLE;
		    }
		}
		#endregion 
		#endregion 
	}
}
