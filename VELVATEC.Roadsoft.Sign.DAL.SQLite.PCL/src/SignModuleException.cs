/*
 * An internal exception type for this module. Every constructor chains down to the one taking a
 * message and an inner exception, so the default message is used when none is given.
 */
using System;

namespace VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL
{
    class SignModuleException : Exception
    {
        #region Fields

        /// <summary>
        /// Static, so every instance built without a message shares this text.
        /// </summary>
        private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL exception has occured";

        #endregion Fields

        #region Constructors

        public SignModuleException()
            : this(_DefaultMessage, null)
        {
        }

        public SignModuleException(string message)
            : this(message, null)
        {
        }

        public SignModuleException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion Constructors
    }
}
