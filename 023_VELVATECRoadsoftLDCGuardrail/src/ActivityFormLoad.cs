namespace VELVATEC.Roadsoft.LDC.Guardrail
{
	/// <summary>
	/// This identifies which add or edit form is being opened, covering inspections, maintenance
	/// and work orders.
	/// </summary>
	public enum ActivityFormLoad
	{
		InspectionAdd,
		InspectionEdit,
		MaintenanceAdd,
		MaintenanceEdit,
		WorkOrderAdd,
		WorkOrderEdit
	}
}
