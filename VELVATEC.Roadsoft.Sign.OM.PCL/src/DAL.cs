using System.Diagnostics;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Provides interface for autonomous DAL.
    /// </summary>
    public static class DAL
    {
        /// <summary>
        /// Holds whichever data-access layer the host assigns; stays null until set, so every read
        /// must allow for that.
        /// </summary>
        private static ISignOMDataAccessLayer _SignOMDAL;

        /// <summary>
        /// Sign object model Data Access Layer.
        /// </summary>
        public static ISignOMDataAccessLayer OMDAL
        {
            // Step-through keeps the debugger from stopping in this trivial accessor.
            [DebuggerStepThrough]
            get { return _SignOMDAL; }
            // Assigning the same instance again is a no-op; a different instance replaces the old
            // one for all callers.
            [DebuggerStepThrough]
            set { if (_SignOMDAL != value) { _SignOMDAL = value; } }
        }
    }
}
