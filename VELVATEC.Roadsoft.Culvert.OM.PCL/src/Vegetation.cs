/*
 * Vegetation level; Undefined (0) is the default, separate from None (1).
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum Vegetation
	{
		Undefined,
		None,
		Partial,
		Heavy
	}
}
