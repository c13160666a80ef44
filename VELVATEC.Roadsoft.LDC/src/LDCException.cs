using System;
using System.Diagnostics;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// Summary description for LDCException
    /// This class handles exceptions for the LDC module
    /// </summary>
    public class LDCException : LDCCoreException
    {
        /// <summary>
        /// Creates an LDCException
        /// </summary>
        [DebuggerStepThrough]
        public LDCException() : this(_DefaultMessage, null) { }

        /// <summary>
        /// Creates an LDCException
        /// </summary>
        [DebuggerStepThrough]
        public LDCException(String message) : this(message, null) { }

        /// <summary>
        /// Creates an LDCException
        /// </summary>
        [DebuggerStepThrough]
        public LDCException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Only the parameterless constructor uses this text. A message passed explicitly goes to
        /// the base unchanged, even when null or empty, so those callers never get the default.
        /// </summary>
        private static String _DefaultMessage = "An unspecified VELVATEC.Roadsoft.LDC exception has occured";
    }
}
