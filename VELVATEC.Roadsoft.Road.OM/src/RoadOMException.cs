using System;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class RoadOMException : Exception
    {
        /// <summary>
        /// Uses the default message and no inner exception.
        /// </summary>
        public RoadOMException() : this(_DefaultMessage, null) { }
        public RoadOMException(string message) : this(message, null) { }
        public RoadOMException(string message, Exception innerException) : base(message, innerException) { }

        private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.Road.OM exception has occured";
    }
}
