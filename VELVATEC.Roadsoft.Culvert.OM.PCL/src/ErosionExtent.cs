namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// How much of a crossing is eroding (CULV_StreamCrossingSurvey.ErosionExtent, SMALLINT).
    /// </summary>
    public enum ErosionExtent : short
    {
        Undefined,
        Minor,
        Moderate,
        Severe
    }
}
