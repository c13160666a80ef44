/*
 * Fill patterns for drawing, exposed to COM under a fixed GUID, with a Description attribute
 * giving each member a readable display name.
 */
using System;
using System.Runtime.InteropServices;

namespace VELVATEC.Tatuk {
    #region Enum : Pattern



    [Guid("3F8292CB-73DC-49b0-A00E-B4C71BFF5C72")]
    [ComVisible(true)]
    public enum Pattern {
        /// <summary>
        /// Values are set explicitly and do not follow declaration order; they run from Solid at 0
        /// to DiagonalCross at 7, so reordering members keeps their numbers.
        /// </summary>
        [System.ComponentModel.Description("Backward Diagonal")]

        BackwardDiagonal = 5,

        [System.ComponentModel.Description("Clear")]

        Clear = 1,

        [System.ComponentModel.Description("Cross")]

        Cross = 6,

        [System.ComponentModel.Description("Diagonal Cross")]

        DiagonalCross = 7,

        [System.ComponentModel.Description("Forward Diagonal")]

        ForwardDiagonal = 4,

        [System.ComponentModel.Description("Horizontal")]

        Horizontal = 2,

        [System.ComponentModel.Description("Solid")]

        Solid = 0,

        [System.ComponentModel.Description("Vertical")]

        Vertical = 3
    }
    #endregion Enum : Pattern
}
