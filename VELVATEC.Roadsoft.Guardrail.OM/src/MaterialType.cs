namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Kind of a GRAIL_Material row; the value is stored in its Material column.
    /// </summary>
    public enum MaterialType
    {
        Beam = 1,
        Post = 2,
        Block = 3
    }
}
