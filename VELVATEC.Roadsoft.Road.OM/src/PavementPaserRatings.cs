/*
 * Short rating scale 0 to 10 where each value matches the number leading its Description, and the
 * word groups 1 to 4 as Poor, 5 to 7 as Fair and 8 to 10 as Good.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<PavementPaserRatings>))]
	public enum PavementPaserRatings : short
	{
		[Description("0 - Not Rated")]
		None = 0,
		[Description("1 - Poor")]
		VeryPoor = 1,
		[Description("2 - Poor")]
		PoorMinus = 2,
		[Description("3 - Poor")]
		PoorPlus = 3,
		[Description("4 - Poor")]
		MarginalMinus = 4,
		/// <summary>
		/// Go by value, not name: MarginalPlus is 5 and reads "5 - Fair", while MarginalMinus at 4
		/// reads "4 - Poor".
		/// </summary>
		[Description("5 - Fair")]
		MarginalPlus = 5,
		[Description("6 - Fair")]
		FairMinus = 6,
		[Description("7 - Fair")]
		FairPlus = 7,
		[Description("8 - Good")]
		VeryGoodMinus = 8,
		[Description("9 - Good")]
		VeryGoodPlus = 9,
		[Description("10 - Good")]
		Good = 10,
		// A validated unpaved segment: no surface rating applies, stored as 0.
		[Description("0 - Not Rated")]
		NA = None
	}
}
