/*
 * Byte rating scale from Poor 1 to Good 3, where None and its alias Unknown are both 0 and both
 * read "Undefined".
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<IBRRatings>))]
	public enum IBRRatings : byte
	{
		[Description("Undefined")]
		None = 0,
		[Description("Undefined")]
		Unknown = None,
		[Description("Poor")]
		Poor = 1,
		[Description("Fair")]
		Fair = 2,
		[Description("Good")]
		Good = 3
	}
}
