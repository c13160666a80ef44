/*
 * Point marker shapes, exposed to COM under a fixed GUID, with a Description attribute giving each
 * member a readable display name.
 */
using System;
using System.Runtime.InteropServices;

namespace VELVATEC.Tatuk {
    #region Enum : PointStyle



    [Guid("9D82244E-5624-4830-A6A5-90A9142A29A7")]

	[ComVisible(true)]

	public enum PointStyle {



		[System.ComponentModel.Description("Box")]

		Box = 0,
		
		
		[System.ComponentModel.Description("Circle")]
		Circle = 1,
		
		
		[System.ComponentModel.Description("Cross")]
		Cross = 2,
		
		
		[System.ComponentModel.Description("Diagonal Cross")]
		DiagonalCross = 3,
		
		
		[System.ComponentModel.Description("Triangle Down")]
		TriangleDown = 5,
		
		
		[System.ComponentModel.Description("Triangle Left")]
		TriangleLeft = 6,
		
		
		[System.ComponentModel.Description("Triangle Right")]
		TriangleRight = 7,
		
		
		/// <summary>
		/// TriangleUp is 4 though listed last among the triangles; the others follow as Down 5,
		/// Left 6 and Right 7, and Image is 8.
		/// </summary>
		[System.ComponentModel.Description("Triangle Up")]
		TriangleUp = 4,

		[System.ComponentModel.Description("Image")]
		Image = 8

	}
    #endregion Enum : PointStyle
}
