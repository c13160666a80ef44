/*
 * Structure interior finish; Undefined is 0, so it is the default.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum Interior 
	{
		Undefined,
		Smooth,
		Corrugated
	}
}
