namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Represents the method that handles the UpdatePointMark event.
    /// </summary>
    /// <param name="e"> Contains data related with UpdatePointMark event.</param>
    public delegate void UpdatePointMarkEventHandler(UpdatePointMarkEventArgs e);
}
