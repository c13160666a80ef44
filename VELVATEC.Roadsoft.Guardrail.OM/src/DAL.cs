namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// This class contains an instance of a class that implements the data access layer business rules needed by this assembly.
    /// </summary>
    /// <remarks>This was put in place to not limit the assembly to a limited list of defined dal.</remarks>
    public static class DAL
    {
        /// <summary>
        /// A data access layer.
        /// </summary>
        private static IGuardrailOMDataAccessLayer _GuardrailOMDAL = null;

        /// <summary>
        /// Contains an instance of a class that implements the data access layer business rules needed by this assembly.
        /// </summary>
        public static IGuardrailOMDataAccessLayer OMDAL
        {
            // Null until a host assigns a data layer; GetBeams, GetBlocks and similar calls fail
            // until then.
            get => _GuardrailOMDAL;
            set
            {
                // Reassigning the same instance is skipped; any new instance replaces the old one
                // for all later calls.
                if (_GuardrailOMDAL != value)
                {
                    _GuardrailOMDAL = value;
                }
            }
        }
    }

 }
