using System.ComponentModel;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The numeric values act as a sign: ascending is -1, descending is 1, and unknown is 0.
    /// </summary>
    public enum DirectionOfTravel
    {
        [Description("Ascending")]
        Ascending = -1,
        [Description("Unknown")]
        Unknown = 0,
        [Description("Descending")]
        Descending = 1
    }
}
