/*
 * Facility type codes with OneWay 1 and TwoWay 2, then Ramp is set to 4, so no member has 3 and
 * the members after it count on as 5, 6 and 7.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<FacilityType>))]
	public enum FacilityType
	{
		Undefined,
		[Description("One-way")]
		OneWay,
		[Description("Two-way")]
		TwoWay,	
		[Description("Ramp")]
		Ramp = 4,
		[Description("Non Mainline")]
		NonMainline,
		[Description("Non Inventory Direction")]
		NonInventoryDirection,
		[Description("Planned or Unbuilt")]
		Planned

	}
}
