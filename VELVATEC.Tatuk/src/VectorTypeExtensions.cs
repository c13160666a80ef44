namespace VELVATEC.Tatuk
{
	public static class VectorTypeExtensions
	{
		public static TatukGIS.NDK.TGIS_ShapeType ToTGISShapeType(this VectorType vectorType)
		{
			// Extension form of Convert.ToTGISShapeType; the mapping itself lives there.
			return Convert.ToTGISShapeType(vectorType);
		}
	}
}
