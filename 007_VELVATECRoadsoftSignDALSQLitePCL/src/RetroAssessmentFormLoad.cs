namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    /// <summary>
    /// Chooses visual or measured retroreflectivity assessment, in add or edit mode.
    /// </summary>
    public enum RetroAssessmentFormLoad
    {
        VisualAdd,
        VisualEdit,
        MeasurementAdd,
        MeasurementEdit
    }
}
