/*
 * Run-off path choices; Undefined is 0, the default value.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum RunOffPath
	{
		Undefined,
		Roadway,
		Ditch,
		Other
	}
}
