/*
 * Import capabilities as flags, so Shapefile | Data gives 3.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
{
    [Flags]
    public enum Importable
    {
        Unspecified = 0,
        Shapefile = 1,
        Data = 2
    }

}
