using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Defines possible enumeration values for segment length Unit
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SegmentLengthUnit>))]

    public enum SegmentLengthUnit
    {
        Undefined = 0,
        /// <summary>
        /// Values are sparse, so a new unit needs an unused number; existing numbers must stay
        /// fixed.
        /// </summary>
        Feet = 2,
        Miles = 4,
        Meters = 7,
        Kilometers = 8,
    }
}
