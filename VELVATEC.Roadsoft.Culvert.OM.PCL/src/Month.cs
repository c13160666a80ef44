/*
 * Undefined is 0, so January through December match DateTime.Month's 1 to 12.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum Month 
	{
		Undefined,
		January,
		February,
		March,
		April,
		May,
		June,
		July,
		August,
		September,
		October,
		November,
		December
	}
}
