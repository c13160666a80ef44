/*
 * Median type codes numbered implicitly from Undefined 0 and Undivided 1 up to OtherDivided 9, so
 * FlushPaved is 2 and the grade-separated cases are DividedNoWall 7 and DividedWithWall 8.
 */
using System.ComponentModel;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
	[TypeConverter(typeof(EnumDescriptionTypeConverter<MedianType>))]
	public enum MedianType
	{
		Undefined,
		Undivided,
		[Description("Flush paved median (width >= 4ft)")]
		FlushPaved,
		[Description("Raised median")]
		RaisedMedian,
		[Description("Depressed median")]
		DepressedMedian,
		[Description("Two-way left turn lane")]
		TwoWayLeftTurnLane,
		[Description("Railroad/Rapid Transit")]
		RailroadOrRapidTransit,
		[Description("Divided, separate grades without retaining wall")]
		DividedNoWall,
		[Description("Divided, separate grades with retaining wall")]
		DividedWithWall,
		[Description("Other Divided")]
		OtherDivided
	}
}
