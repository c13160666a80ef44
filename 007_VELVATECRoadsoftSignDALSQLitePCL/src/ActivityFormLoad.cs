namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Tells a shared activity form which record kind it handles and whether it adds or edits.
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
