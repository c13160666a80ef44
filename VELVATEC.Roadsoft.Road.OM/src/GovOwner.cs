/*
 * Byte owner agency codes: Undefined is 0, then State 1, County 2, City 3 and Other 4, and every
 * member except Undefined has Description text.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<GovOwner>))]
	public enum GovOwner : byte
	{
		Undefined,
		[Description("State Highway Agency")]
		State,
		[Description("County Highway Agency")]
		County,
		[Description("City or Municipal Highway Agency")]
		City,
		[Description("Other Public Instrumentality")]
		Other
	}
}
