/*
 * Defines two module permission levels, no access and read-only, each tagged with Description
 * text.
 */
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Shared
{
	[TypeConverter(typeof(DALRINOR.Common.PCL.EnumDescriptionTypeConverter<ModulePermissionsNoWrite>))]
	public enum ModulePermissionsNoWrite
	{
		[Description("No access")]
		None = 0,
		[Description("Read-only access")]
		Read = 1,
	}
}
