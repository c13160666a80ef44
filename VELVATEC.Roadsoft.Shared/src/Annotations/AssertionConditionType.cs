namespace VELVATEC.Roadsoft.Shared.Annotations
{
    /// <summary>
    /// Gets the assertion condition type for the purposes of the Code Apsects
    /// Templates should be edited to reflect changes.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Specifies that parameter value MUST be a non-false value.
        /// </summary>
        IS_TRUE = 0,
        /// <summary>
        /// Specifies that parameter value MUST be a false value.
        /// </summary>
        IS_FALSE = 1,
        /// <summary>
        /// Specifies that parameter value MUST be a null value.
        /// </summary>
        IS_NULL = 2,
        /// <summary>
        /// Specifies that parameter value MUST be a non-null value.
        /// </summary>
        IS_NOT_NULL = 3
    }
}
