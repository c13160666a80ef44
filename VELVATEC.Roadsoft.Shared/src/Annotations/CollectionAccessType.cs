using System;

namespace VELVATEC.Roadsoft.Shared.Annotations
{
    /// <summary>
    /// This flags attribute can be used to indicate the different ways a collection can be accessed.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// The default value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Collection is iterated but not modified.
        /// </summary>
        Read = 1,
        /// <summary>
        /// Existing collection content is modified.
        /// </summary>
        ModifyExistingContent = 2,
        /// <summary>
        /// Collection content is modified.
        /// </summary>
        UpdatedContent = 6
    }
}
