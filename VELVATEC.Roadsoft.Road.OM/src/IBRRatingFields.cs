/*
 * Byte field names Width 0, Drainage 1 and Structure 2; Drain is set equal to Drainage, so both
 * names hold 1 and compare equal, and Structure counts on from it as 2.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<IBRRatingFields>))]
	public enum IBRRatingFields : byte
	{
		[Description("Width")]
		Width,
		[Description("Drainage")]
		Drainage,
		[Description("Drainage")]
		Drain = Drainage,
		[Description("Structure")]
		Structure
	}
}
