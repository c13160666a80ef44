using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Defines possible enumeration values for width
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<WidthUnit>))]

    public enum WidthUnit
    {
        Undefined = 0,
        Inches = 1,
        /// <summary>
        /// Feet and Meters share values with SegmentLengthUnit, so keep existing numbers unchanged.
        /// </summary>
        Feet = 2,
        Centimeters = 6,
        Meters = 7,
    }
}
