namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// An interface for FrameworkSegments.
    /// </summary>
    public interface IFrameworkSegment
    {
        /// <summary>
        /// The framework segment PK ID.
        /// </summary>
        int FWSegID
        {
            // Read-only here, so callers of the interface cannot change the key or PR.
            get;
        }
        /// <summary>
        /// A PR that the framework segment belongs to.
        /// </summary>
        PR PR
        {
            get;            
        }
    }
}
