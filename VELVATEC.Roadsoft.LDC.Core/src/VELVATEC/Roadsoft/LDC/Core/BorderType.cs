using System;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Border type for stripe pattern.
    /// </summary>
    [Flags]
    public enum BorderType
    {
        /// <summary>
        /// Values are distinct bits, so sides combine with bitwise OR; None means no side.
        /// </summary>
        None = 0,
        Top = 1,
        Right = 2,
        Bottom = 4,
        Left = 8
    }
}
