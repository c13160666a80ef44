/*
 * Road surface kinds; Undefined is 0 and therefore the default value.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    public enum RoadSurface
    {
        Undefined,
        Paved,
        Gravel,
        Sand,
        NativeSurface,
        Asphalt,
        Concrete
    }
}
