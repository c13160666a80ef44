namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// An entity drawn on the map; UID is the shape's ID in the map layer.
    /// </summary>
    public interface IShape
    {
        int UID { get; set; }
    }
}
