namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Represents a method that will handle the ShapeCreatorStatusUpdated event.
    /// </summary>
    /// <param name="sender">ShapeCreator - The object requesting the update.</param>
    /// <param name="e">An EventArgs instance.</param>
    public delegate void ShapeCreatorStatusUpdatedEventHandler(object sender, ShapeCreatorEventArgs e);
}
