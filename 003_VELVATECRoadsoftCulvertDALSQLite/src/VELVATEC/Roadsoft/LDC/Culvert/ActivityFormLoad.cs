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
    }
}
