namespace VELVATEC.Roadsoft.Culvert.OM.PCL {
    /// <summary>
    /// Enumeration for the priority of work orders
    /// </summary>
    public enum PriorityWorkOrder {
        /// <summary>
        /// Normal is zero and so the default, and members are not listed by severity.
        /// </summary>
        Normal,
        Urgent,
        High,
        Low,
        Routine = Normal
    }
}
