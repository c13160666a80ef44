namespace VELVATEC.Roadsoft.LDC.Guardrail
{
	/// <summary>
	/// This identifies which add or edit form is being opened, covering inspections, maintenance
	/// and work orders. The names after the first six are the ones the inspection, maintenance and
	/// work order lists pass; each equals the case of ActivityForm that handles it.
	/// </summary>
	public enum ActivityFormLoad
	{
		Inspection_New,
		Inspection_Edit,
		Maintenance_New,
		Maintenance_Edit,
		WorkOrder_New,
		WorkOrder_Edit,
		New = Inspection_New,
		Edit = Inspection_Edit,
		AddMaintenance = Maintenance_New,
		EditMaintenance = Maintenance_Edit,
		Create_New = WorkOrder_New,
		View_Edit = WorkOrder_Edit,
		Complete_WorkOrder = Maintenance_New
	}
}
