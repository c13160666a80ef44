using System;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Exception class used to catch and throw errors encountered byPointMarkOM data access methods
    /// </summary>
    public class PointMarkOMException : Exception
    {

        private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.PointPavementMarking.OM exception has occured";


        /// <summary>
        /// Falls back to a fixed module message with no inner exception.
        /// </summary>
        public PointMarkOMException()
            : this(_DefaultMessage, null) { }


        public PointMarkOMException(string message)
            : this(message, null) { }


        /// <summary>
        /// All constructors funnel here, so innerException may be null.
        /// </summary>
        public PointMarkOMException(string message, Exception innerException)
            : base(message, innerException) { }

    }
}
