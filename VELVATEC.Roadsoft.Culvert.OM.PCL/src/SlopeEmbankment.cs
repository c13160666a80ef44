namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Slope of the fill embankment up- or downstream of a crossing (SMALLINT).
    /// </summary>
    public enum SlopeEmbankment : short
    {
        Undefined,
        Gentle,
        Moderate,
        Steep,
        Vertical
    }
}
