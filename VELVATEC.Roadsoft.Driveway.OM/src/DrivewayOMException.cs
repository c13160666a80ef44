using System;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// All constructors chain to the two-argument one; without a message, the default text and a
    /// null inner exception are used.
    /// </summary>
    public class DrivewayOMException : Exception
    {
        private const string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.Driveway.OM exception has occured";

        public DrivewayOMException() : this(_DefaultMessage, null) { }
        public DrivewayOMException(string message) : this(message, null) { }
        public DrivewayOMException(string message, Exception innerException) : base(message, innerException) { }
    }
}
