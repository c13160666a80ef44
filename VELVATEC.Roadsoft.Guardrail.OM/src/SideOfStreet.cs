namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Side of the road a guardrail is on, relative to the driver (Grail.SideOfSt).
    /// </summary>
    public enum SideOfStreet
    {
        None = 0,
        Right = 1,
        Center = 2,
        Left = 3
    }
}
