using System.ComponentModel;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Left, Center, or Right enumerable.
    /// </summary>
    [TypeConverter(typeof (SideOfStreetConverter))]
    public enum SideOfStreetOffset
    {
        /// <summary>
        /// Left side offset.
        /// </summary>
        Left = -1,
        /// <summary>
        /// No offset.
        /// </summary>
        Center = 0,
        /// <summary>
        /// Right side offset.
        /// </summary>
        Right = 1
    }
}
