/*
 * Direction of travel along a route, with Ascending as -1, Unknown as 0 and Descending as 1, so
 * the sign of the value gives the direction. Each alias below shares a value with one of these
 * three.
 */
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Shared
{
    public enum DirectionOfTravel
    {
        [Description("Ascending")]
        Ascending = -1,
        [Description("Unknown")]
        Unknown = 0,
        [Description("Descending")]
        Descending = 1,

        // Names other versions of the enum give the same directions.
        [Description("Ascending")]
        Increasing = Ascending,
        /// <summary>
        /// Each alias carries the same Description text as the member it equals, so a description
        /// lookup gives the same text whichever name is resolved. Enum.ToString on a shared value
        /// may return any of its names.
        /// </summary>
        [Description("Ascending")]
        Incremental = Ascending,
        [Description("Ascending")]
        NORTH = Ascending,
        [Description("Ascending")]
        Right = Ascending,
        [Description("Descending")]
        Decreasing = Descending,
        [Description("Descending")]
        Decremental = Descending,
        [Description("Descending")]
        Reverse = Descending,
        [Description("Descending")]
        AgainstMileposts = Descending,
        [Description("Unknown")]
        NONE = Unknown,
        [Description("Unknown")]
        None = Unknown,
        [Description("Unknown")]
        Unspecified = Unknown
    }
}
