/*
 * Lists lane directions as eight compass points, with Undefined at zero and AllLanes at nine. The
 * Description attribute gives AllLanes the display text "All Lanes".
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;
using System.Data.SqlTypes;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<LaneDirection>))]
    public enum LaneDirection
    {
        Undefined = 0,

        North = 1,

        South = 2,

        East = 3,

        West = 4,

        Northeast = 5,

        Northwest = 6,

        Southeast = 7,

        Southwest = 8,

        [Description("All Lanes")]
        AllLanes = 9,

    }
}
