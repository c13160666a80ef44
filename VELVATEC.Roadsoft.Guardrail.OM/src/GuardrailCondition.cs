namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Condition rated at an inspection (GRAIL_Inspection.Condition); NotRated is the unrated start value.
    /// </summary>
    public enum GuardrailCondition
    {
        NotRated = 0,
        Good = 1,
        Fair = 2,
        Poor = 3
    }
}
