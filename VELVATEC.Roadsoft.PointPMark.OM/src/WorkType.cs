using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Defines possible enumeration values for work type
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<WorkType>))]

    public enum WorkType
    {
        Undefined = 0,
        /// <summary>
        /// The converter displays this text, so changing it changes what users see.
        /// </summary>
        [Description("Replace/Repaint")]
        ReplaceRepaint = 1,
        [Description("Partial Repair")]
        PartialRepair = 2,
    }
}
