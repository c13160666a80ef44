using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	/// <summary>
	/// Only even values from 0 to 10 are defined; 0 marks an unrated field.
	/// </summary>
	[TypeConverter(typeof(EnumDescriptionTypeConverter<BaseDrainRideRatings>))]
	public enum BaseDrainRideRatings : short
	{
		[Description("0 - Not Rated")]
		NotRated_0 = 0,
		[Description("2 - Very Poor")]
		VeryPoor_2 = 2,
		[Description("4 - Poor")]
		Poor_4 = 4,
		[Description("6 - Fair")]
		Fair_6 = 6,
		[Description("8 - Good")]
		Good_8 = 8,
		[Description("10 - Excellent")]
		Excellent_10 = 10
	}
}
