/*
 * Handler that receives a coordinate provider and its new point.
 */
namespace VELVATEC.Tatuk.Edit
{
    public delegate void CoordinateChangedEventHandler(ICoordinateProvider provider, VELVATECPoint coordinate);
}
