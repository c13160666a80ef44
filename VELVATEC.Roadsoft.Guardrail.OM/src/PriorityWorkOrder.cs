namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Priority of a guardrail work order (GRAIL_WorkOrder.woPriority).
    /// </summary>
    public enum PriorityWorkOrder
    {
        Normal = 0,
        Urgent = 1,
        High = 2,
        Low = 3
    }
}
