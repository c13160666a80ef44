/*
 * COM-visible flag enum of vector geometry kinds whose members use separate bits.
 */
using System;
using System.Runtime.InteropServices;

namespace VELVATEC.Tatuk {
    #region Enum : VectorType



    [Guid("281541B7-0E38-4aa5-85BC-3A9E0EBA5156")]

	[ComVisible(true)]

	[Flags()]

	public enum VectorType {



        /// <summary>
        /// NotSet is 0, the empty combination; for example, Point | Line gives 20.
        /// </summary>
        NotSet = 0,


		Unknown = 1,
		
		
		Point = 4,
		
		
		Line = 16,
		
		
		Polygon = 32

	}
    #endregion Enum : VectorType
}
