namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Status of a guardrail work order (GRAIL_WorkOrder.Status); Complete orders are no longer active.
    /// </summary>
    public enum StatusWorkOrder
    {
        Open = 0,
        Assigned = 1,
        Complete = 2
    }
}
