/*
 * Rates a marking's condition from Invisible (1) up to New (5), with Undefined as the zero
 * default.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;
using System.Data.SqlTypes;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<PointCondition>))]
    public enum PointCondition
    {

        Undefined = default,

        Invisible = 1,

        Poor = 2,

        Fair = 3,

        Good = 4,

        New = 5
    }
}
