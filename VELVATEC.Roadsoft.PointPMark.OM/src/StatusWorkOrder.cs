/*
 * Work order statuses, where Incomplete and Complete are hidden aliases that share the values of
 * Open and Completed.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Defines possible enumeration values for status
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<StatusWorkOrder>))]

    public enum StatusWorkOrder
    {
        Open = 0,

        /// <summary>
        /// Equals Open (0), so a stored 0 cannot tell the two names apart.
        /// </summary>
        [Browsable(false)]
        Incomplete = Open,
        OnHold = 1,
        Completed = 2,

        [Browsable(false)]
        Complete = Completed,
    }
}
