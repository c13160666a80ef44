using System;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Defines exceptions specific to this dll.
    /// </summary>
    public class GuardrailOMException : System.Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GuardrailOMException() : this(_DefaultMessage, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuardrailOMException(string message) : this(message, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuardrailOMException(System.String message, System.Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Default message if none.
        /// </summary>
        private static string _DefaultMessage = "An unspecified DALRINOR.Roadsoft.Guardrail.OM exception has occured";
    }
}
