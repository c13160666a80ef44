/*
 * Names the side an offset is measured from. Center is the zero default, and both edges carry
 * spaced display descriptions.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;
using System.Data.SqlTypes;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<OffsetSide>))]
    public enum OffsetSide
    {

        Center = 0,

        [Description("Left Edge")]
        LeftEdge = 1,

        [Description("Right Edge")]
        RightEdge = 2


    }
}
