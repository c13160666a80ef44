/*
 * Four modes: adding or editing a visual check, or adding or editing a measurement. Each later
 * name is an alias with the same value.
 */
namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    public enum RetroAssessmentFormLoad
    {
        AddVisual,
        EditVisual,
        AddMeasurement,
        EditMeasurement,

        /// <summary>
        /// Names the retroreflectivity window uses.
        /// </summary>
        NewVisual = AddVisual,
        ExistingVisual = EditVisual,
        NewMeasurement = AddMeasurement,
        ExistingMeasurement = EditMeasurement
    }
}
