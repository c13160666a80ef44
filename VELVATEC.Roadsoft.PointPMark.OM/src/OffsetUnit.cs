/*
 * Lists offset units, with Undefined as the zero default. The values jump from 2 to 6, so they are
 * not contiguous.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{

    [TypeConverter(typeof(EnumDescriptionTypeConverter<OffsetUnit>))]
    public enum OffsetUnit
    {
        Undefined = default,

        Inches = 1,
        Feet = 2,

        Centimeters = 6,
        Meters = 7
    }
}
