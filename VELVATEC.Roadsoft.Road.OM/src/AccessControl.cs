/*
 * Road access control levels, where Undefined is 0 and has no Description and the three others
 * carry Description text.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<AccessControl>))]
	public enum AccessControl
	{
		Undefined,
		[Description("Full Access Control")]
		FullAccessControl,
		[Description("Partial Access Control")]
		PartialAccessControl,
		[Description("No Access Control")]
		NoAccessControl
	}
}
