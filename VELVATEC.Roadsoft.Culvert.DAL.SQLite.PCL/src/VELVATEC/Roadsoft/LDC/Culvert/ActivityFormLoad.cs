namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// Identifies which activity form is being opened and whether it adds or edits a record.
    /// </summary>
    public enum ActivityFormLoad
    {
        RatingAdd = 0,
        RatingEdit = 1,
        MaintenanceAdd = 2,
        MaintenanceEdit = 3,
        WorkOrderAdd = 4,
        WorkOrderEdit = 5,
        ScheduledMaintenanceEdit = 6,

        // The names the activity form handles, and the ones its callers pass, for the same forms.
        AddRating = RatingAdd,
        EditRating = RatingEdit,
        AddMaintenance = MaintenanceAdd,
        EditMaintenance = MaintenanceEdit,
        AddWorkOrder = WorkOrderAdd,
        EditWorkOrder = WorkOrderEdit,
        EditScheduledMaintenance = ScheduledMaintenanceEdit,
        Ratings = RatingAdd,
        Add = MaintenanceAdd,
        Edit = MaintenanceEdit,
        ScheduledMaintenance = MaintenanceAdd,
        VerificationInspection = ScheduledMaintenanceEdit,
    }
}
