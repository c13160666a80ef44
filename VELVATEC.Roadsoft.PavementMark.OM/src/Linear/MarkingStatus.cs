/*
 * Marking status enum: Undefined is 0, the default value, and HasMarks carries a Description with
 * its name spaced out.
 */
using DALRINOR.Common.PCL;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter<MarkingStatus>))]
    public enum MarkingStatus
    {
        Undefined = 0,

        [Description("Has Marks")]
        HasMarks = 1,
        None = 2,
    }
}
