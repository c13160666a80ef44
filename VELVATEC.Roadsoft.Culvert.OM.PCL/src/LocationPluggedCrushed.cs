/*
 * Where plugging or crushing occurs; the zero default is Undefined.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum LocationPluggedCrushed
	{
		Undefined,
		Inlet,
		Outlet,
		InPipe,
	}
}
