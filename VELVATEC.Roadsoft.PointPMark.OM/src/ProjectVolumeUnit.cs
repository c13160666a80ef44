using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Defines possible enumeration values for project volume unit
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<ProjectVolumeUnit>))]

    public enum ProjectVolumeUnit
    {
        /// <summary>
        /// Zero is the default for an unset field, so Undefined is what an uninitialized record
        /// holds.
        /// </summary>
        Undefined = 0,
        Gallons = 1,
        Liters = 2,
    }
}
