/*
 * Intersection leg directions, with U first at value 0.
 */
namespace VELVATEC.Roadsoft.Shared
{
    public enum IntLegDirection
    {
        U, N, NE, E, SE, S, SW, W, NW
    }
}
