/*
 * Defines volume units; Undefined is zero, so a default-initialized value means no unit chosen.
 */
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Shared.PCL
{
	[System.ComponentModel.TypeConverter(typeof(EnumDescriptionTypeConverter<VELVATEC.Roadsoft.Shared.PCL.GlobalVolumeUnit>))]
	public enum GlobalVolumeUnit
	{
		Undefined = 0,
		/// <summary>
		/// Gallons is 1 and later members count up implicitly, so reordering changes their numbers.
		/// </summary>
		Gallons,
		Liters,
		CubicFeet,
		CubicYard,
		CubicMeter
	};

}
