namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Measurement system a guardrail length, height, offset or spacing is given in (the *Unit columns).
    /// </summary>
    public enum Unit
    {
        None = 0,
        Standard = 1,
        Metric = 2
    }
}
