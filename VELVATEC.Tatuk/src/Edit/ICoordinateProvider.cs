/*
 * Contract for a source of a current coordinate, with its units and projected system, that raises
 * CoordinateChanged.
 */
using TatukGIS.NDK;

namespace VELVATEC.Tatuk.Edit
{
    public interface ICoordinateProvider
    {
        event CoordinateChangedEventHandler CoordinateChanged;

        VELVATECPoint Coordinate { get; }

        TGIS_CSUnits CoordinateUnits { get; }

        TGIS_CSProjectedCoordinateSystem CoordinateSystem { get; }
    }
}
