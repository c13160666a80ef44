/*
 * Orders map layers for sorting: vector layers before raster layers, raster layers before layers
 * of any other type, and layers of the same type by their vector geometry. Within a type, the
 * order runs from the combined Point, Line and Polygon value, then Point, Line, Polygon, then any
 * other flag combination, and finally NotSet or Unknown.
 */
using System;
using System.Collections.Generic;

namespace VELVATEC.Tatuk
{
    [Serializable]
    public class MapLayerTypeComparer<T> : IComparer<T> where T : MapLayer
    {
        /// <summary>
        /// Returns a negative value when x sorts first and a positive value when y does, throwing
        /// ArgumentNullException if either argument is null.
        /// </summary>
        public virtual int Compare(T x, T y)
        {
            if (((MapLayer)x == null))
                throw new ArgumentNullException("x");
            if (((MapLayer)y == null))
                throw new ArgumentNullException("y");

            // Layer type decides first. For example, a Raster x against a Vector y returns 1, so
            // the vector layer comes first.
            if (x.Type != y.Type)
            {
                switch (x.Type)
                {
                    case LayerType.Raster:
                        return y.Type == LayerType.Vector ? 1 : -1;
                    case LayerType.Vector:
                        return -1;
                    default:
                        return 1;
                }
            }
            // Reached only when both layers have the same Type, so raster layers are also ranked
            // by their VectorTypes.
            switch (x.VectorTypes)
            {
                case VectorType.Point:
                    switch (y.VectorTypes)
                    {
                        case VectorType.Point:
                            return 0;
                        // The combined flag ranks ahead of single geometries, so
                        // Compare(pointLayer, mixedLayer) returns 1.
                        case VectorType.Point | VectorType.Line | VectorType.Polygon:
                            return 1;
                        default:
                            return -1;
                    }
                case VectorType.Line:
                    switch (y.VectorTypes)
                    {
                        case VectorType.Point:
                        case VectorType.Point | VectorType.Line | VectorType.Polygon:
                            return 1;
                        case VectorType.Line:
                            return 0;
                        default:
                            return -1;
                    }
                // Polygon follows Point, Line and the combined value. For example,
                // Compare(polygonLayer, pointLayer) returns 1, so the point layer sorts ahead.
                case VectorType.Polygon:
                    switch (y.VectorTypes)
                    {
                        case VectorType.Point:
                        case VectorType.Line:
                        case VectorType.Point | VectorType.Line | VectorType.Polygon:
                            return 1;
                        case VectorType.Polygon:
                            return 0;
                        default:
                            return -1;
                    }
                case VectorType.Point | VectorType.Line | VectorType.Polygon:
                    switch (y.VectorTypes)
                    {
                        case VectorType.Point | VectorType.Line | VectorType.Polygon:
                            return 0;
                        default:
                            return -1;
                    }
                // NotSet and Unknown count as equal and sort after every other value.
                case VectorType.NotSet:
                case VectorType.Unknown:
                    switch (y.VectorTypes)
                    {
                        case VectorType.NotSet:
                        case VectorType.Unknown:
                            return 0;
                        default:
                            return 1;
                    }
                // Any other flag combination falls between the four named geometries and NotSet or
                // Unknown, and equals any other such combination.
                default:
                    switch (y.VectorTypes)
                    {
                        case VectorType.Point:
                        case VectorType.Line:
                        case VectorType.Polygon:
                        case VectorType.Point | VectorType.Line | VectorType.Polygon:
                            return 1;
                        case VectorType.NotSet:
                        case VectorType.Unknown:
                            return -1;
                        default:
                            return 0;
                    }
            }
        }
    }
}
