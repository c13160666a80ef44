/*
 * Lists driveway surface kinds as short-valued codes, with conversion handled by an enum
 * description converter.
 */
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Driveway.OM
{
	[TypeConverter(typeof(DALRINOR.Common.PCL.EnumDescriptionTypeConverter<SurfaceType>))]
	public enum SurfaceType : short
	{
		/// <summary>
		/// Codes are sparse, so 31 and 36 match no member.
		/// </summary>
		Undefined = 30,
		Earth = 32,
		Gravel = 33,
		SealCoat = 34,
		Asphalt = 35,
		Concrete = 37,
		Brick = 38,
	}
}
