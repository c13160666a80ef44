/*
 * Even-numbered rating scale stored as short, where each value equals the number that leads its
 * Description, e.g. Deteriorated is 6 and reads "6 - Fair"; no member has an odd value.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<BaseDrainRideRatings>))]
	public enum BaseDrainRideRatings : short
	{
		[Description("0 - Not Rated")]
		None = 0,
		[Description("2 - Very Poor")]
		ExtremelyDeteriorated = 2,
		[Description("4 - Poor")]
		ExtensivleyDeteriorated = 4,
		[Description("6 - Fair")]
		Deteriorated = 6,
		[Description("8 - Good")]
		SlightlyDeteriorated = 8,
		[Description("10 - Excellent")]
		Good = 10
	}
}
