namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Handles a form's request to make the support in the arguments the selection.
    /// </summary>
    internal delegate void UpdateSupportEventHandler(UpdateSupportEventArgs e);
}
