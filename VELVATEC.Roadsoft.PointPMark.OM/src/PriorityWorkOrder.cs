namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Defines possible enumeration values for priority
    /// </summary> 
    public enum PriorityWorkOrder
    {
        /// <summary>
        /// Numeric order does not follow urgency, so sort or compare priorities explicitly rather
        /// than by value.
        /// </summary>
        Normal = 0,
        Urgent = 1,
        High = 2,
        Low = 3,
    }
}
