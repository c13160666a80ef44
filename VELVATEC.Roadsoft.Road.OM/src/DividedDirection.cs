/*
 * Undivided is 0, then the eight compass points take 1 to 8 clockwise from North, so Southwest is
 * 6.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<DividedDirection>))]
	public enum DividedDirection
	{
		Undivided,
		North,
		Northeast,
		East,
		Southeast,
		South,
		Southwest,
		West,
		Northwest
	}
}
