using System;

namespace DALRINOR.Common.Utils
{
    /// <summary>
    /// An error whose message is written for the user (already in the user's language), so it can be shown as it is.
    /// </summary>
    [Serializable]
    public abstract class LocalizedExceptionBase : Exception
    {
        protected LocalizedExceptionBase(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
