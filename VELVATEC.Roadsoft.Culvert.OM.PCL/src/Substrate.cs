/*
 * Substrate kinds; Undefined (0) is the default, distinct from None (1).
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
	public enum Substrate
	{
		Undefined,
		None,
		Cobble,
		Gravel,
		Sand,
		Organics,
		Clay,
		Bedrock,
		Silt,
		Mixture
	}
}
