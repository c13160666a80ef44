/*
 * Defines the sign module's exception type. All three constructors funnel into the base
 * message-and-inner-exception constructor, and the parameterless one falls back to
 * _DefaultMessage.
 */
#region Using Directives
using System;
#endregion

namespace VELVATEC.Roadsoft.LDC.Sign
{
    class SignModuleException : System.Exception
    {
        // Fields
        private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.LDC.Sign exception has occured";

        // Constructors
        public SignModuleException()
            : this(_DefaultMessage, null)
        {
        }

        /// <summary>
        /// Passes null as the inner exception, so InnerException stays null.
        /// </summary>
        public SignModuleException(string message)
            : this(message, null)
        {
        }

        public SignModuleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

     }
}
