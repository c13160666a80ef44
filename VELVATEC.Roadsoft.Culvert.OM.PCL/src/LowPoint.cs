/*
 * Location of the low point; Undefined is the zero default.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum LowPoint
	{
		Undefined,
		AtStream,
		Other
	}
}
