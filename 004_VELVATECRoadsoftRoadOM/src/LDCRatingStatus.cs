namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// Stored as a byte; the order sets each value, so new members go at the end.
    /// </summary>
    public enum LDCRatingStatus : byte
    {
        CannotBeRated,
        NotInNetwork,
        InNetworkToBeRated,
        Rated,
        Unpaved
    }
}
