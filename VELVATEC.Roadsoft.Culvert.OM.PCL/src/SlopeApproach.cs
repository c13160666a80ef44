namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Slope of a road approach to a crossing (SMALLINT).
    /// </summary>
    public enum SlopeApproach : short
    {
        Undefined,
        Flat,
        Gentle,
        Moderate,
        Steep
    }
}
