using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Enumeration for the status of work orders
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<StatusWorkOrder>))]
    public enum StatusWorkOrder
    {
        /// <summary>
        /// Open is zero and so the default status for a new order; display text comes from the enum
        /// description converter.
        /// </summary>
        Open,
        OnHold,
        Completed,

        // The names the culvert work-order forms use for the same states.
        Active = Open,
        Complete = Completed
    }
}
