/*
 * Short rating scale in steps of two from NotRated 0 to Excellent 10, where each value matches the
 * number leading its Description, so VeryGood is 8.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<NonPavementPaserRatings>))]
	public enum NonPavementPaserRatings : short
	{
		[Description("0 - Not Rated")]
		NotRated = 0,
		[Description("2 - Very Poor")]
		VeryPoor = 2,
		[Description("4 - Fair")]
		Fair = 4,
		[Description("6 - Good")]
		Good = 6,
		[Description("8 - Very Good")]
		VeryGood = 8,
		[Description("10 - Excellent")]
		Excellent = 10
	}
}
