namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Tells a shared activity form which record kind it handles and whether it adds or edits.
    /// </summary>
    public enum ActivityFormLoad
    {
        NewInspection,
        EditInspection,
        NewMaintenance,
        EditMaintenance,
        NewWorkOrder,
        EditWorkOrder,

        /// <summary>
        /// Names the callers use. The inspection list adds and edits inspections; the inspection
        /// on the move edits the inspection it has just made. Maintenance first picks work type,
        /// crew and date (a new maintenance), then records the inspection of that visit, and edits
        /// a listed activity by its ID.
        /// </summary>
        Add = NewInspection,
        Edit = EditInspection,
        InspecitonOnTheFly = EditInspection,
        PickWorkTypeOnly = NewMaintenance,
        PickActivityForList = NewInspection,
        PickSupportActivity = EditMaintenance
    }

    
}
