using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	/// <summary>
	/// The member names and the Description bands differ; the display text puts 1 to 4 at Poor, 5
	/// to 7 at Fair and 8 to 10 at Good.
	/// </summary>
	[TypeConverter(typeof(EnumDescriptionTypeConverter<PavementPaserRatings>))]
	public enum PavementPaserRatings : short
	{
		[Description("0 - Not Rated")]
		NotRated_0 = 0,
		[Description("1 - Poor")]
		Failed_1 = 1,
		[Description("2 - Poor")]
		VeryPoor_2 = 2,
		[Description("3 - Poor")]
		Poor_3 = 3,
		[Description("4 - Poor")]
		Fair_4 = 4,
		[Description("5 - Fair")]
		Fair_5 = 5,
		[Description("6 - Fair")]
		Good_6 = 6,
		[Description("7 - Fair")]
		Good_7 = 7,
		[Description("8 - Good")]
		VeryGood_8 = 8,
		[Description("9 - Good")]
		Excellent_9 = 9,
		[Description("10 - Good")]
		Excellent_10 = 10
	}
}
