namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Codes of the guardrail features as stored in the database.
    /// </summary>
    public static class Feature
    {
        public static class GuardrailMaterial
        {
            /// <summary>
            /// GRAIL_Material.Material: the same codes as the OM's MaterialType.
            /// </summary>
            public enum GuardrailMaterialTypeChoices
            {
                beam = 1,
                post = 2,
                block = 3
            }
        }
    }
}
