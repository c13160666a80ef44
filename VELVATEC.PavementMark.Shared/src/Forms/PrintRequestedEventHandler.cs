namespace VELVATEC.PavementMark.Shared.Linear.Forms
{
    /// <summary>
    /// Raised with the ID of the segment whose print was requested.
    /// </summary>
    public delegate void PrintRequestedEventHandler(int segmentID);
}
