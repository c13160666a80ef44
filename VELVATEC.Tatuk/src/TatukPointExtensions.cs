using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	public static class TatukPointExtensions
	{
		/// <summary>A point shape (one part, one point) at <paramref name="point"/>.</summary>
		public static TGIS_ShapePoint ToTGISShapePoint(this TGIS_Point point)
		{
			var shape = new TGIS_ShapePoint();
			shape.AddPart();
			shape.AddPoint(point);
			return shape;
		}
	}
}
