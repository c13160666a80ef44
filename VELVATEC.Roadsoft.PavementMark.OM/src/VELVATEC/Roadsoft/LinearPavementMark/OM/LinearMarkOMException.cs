/*
 * Exception type for the linear pavement mark object model. Every constructor chains to the
 * two-argument form, and the parameterless one supplies a fixed default message.
 */
using System;

namespace VELVATEC.Roadsoft.LinearPavementMark.OM
{
    public class LinearMarkOMException : Exception
    {
        private static String _DefaultMessage = "An unspecified VELVATEC.Roadsoft.LinearPavementMarking.OM exception has occured";

        public LinearMarkOMException() : this(_DefaultMessage, null) { }

        public LinearMarkOMException(string message) : this(message, null) { }
        
        public LinearMarkOMException(string message, Exception innerException) : base(message, innerException) { }
    }
}
