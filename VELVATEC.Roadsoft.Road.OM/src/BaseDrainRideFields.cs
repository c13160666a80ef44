/*
 * Names the three parts of a base, drain and ride rating, stored as short values 0, 1 and 2 in
 * declared order.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<BaseDrainRideFields>))]
	public enum BaseDrainRideFields : short
	{
		[Description("Base")]
		Base,
		[Description("Drain")]
		Drain,
		[Description("Ride")]
		Ride
	}
}
