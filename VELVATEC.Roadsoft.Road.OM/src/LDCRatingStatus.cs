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
        Unpaved,
        // The LDC names: a rating made or validated in the LDC is Rated (3, what the export and the statistics
        // count), a cleared one goes back to InNetworkToBeRated (2); 5 is the map's Approved status.
        New = Rated,
        Validated = Rated,
        Deleted = InNetworkToBeRated,
        Approved = 5,
        InProgress = 6,
        Saved = 7
    }
}
