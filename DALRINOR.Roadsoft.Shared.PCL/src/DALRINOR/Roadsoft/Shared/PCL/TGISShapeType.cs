namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Shape type of a map layer as stored in the ShapeType column of [dbo.zlkMAP_LayerDefaults].
    /// </summary>
    public enum TGISShapeType : byte
    {
        ShapePoint = 1,
        Line = 3,
        Polygon = 4
    }
}
