/*
 * Unit enums for segment lengths, offsets, widths and project volumes, each tied by a
 * TypeConverter attribute to EnumDescriptionTypeConverter of its own type.
 */
using DALRINOR.Common.PCL;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.PavementMark.OM
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SegmentLengthUnit>))]
    public enum SegmentLengthUnit
    {
        /// <summary>
        /// Undefined is 0, the default of an unassigned enum field, and the other numbers are not
        /// consecutive: Feet is 2 and Meters is 7 in every enum that has them.
        /// </summary>
        Undefined = 0,
        Feet = 2,
        Miles = 4,
        Meters = 7,
        Kilometers = 8
    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter<OffsetUnit>))]
    public enum OffsetUnit
    {
        Undefined = 0,
        Inches = 1,
        Feet = 2,
        Centimeters = 6,
        Meters = 7
    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter<WidthUnit>))]
    public enum WidthUnit
    {
        Undefined = 0,
        Inches = 1,
        Feet = 2,
        Centimeters = 6,
        Meters = 7
    }

    [TypeConverter(typeof(EnumDescriptionTypeConverter<ProjectVolumeUnit>))]
    public enum ProjectVolumeUnit
    {
        Undefined = 0,
        Gallons = 1,
        Liters = 2
    }
}
