namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// General condition of a crossing structure (CULV_StreamCrossingSurvey.GeneralCondition, SMALLINT).
    /// </summary>
    public enum CulvertCondition : short
    {
        Undefined,
        Good,
        Fair,
        Poor,
        Critical
    }
}
