namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// A group that the shapes of a map selection are sorted into (a route, for example).
    /// Default is the group that takes the shapes which belong to no group of this kind.
    /// </summary>
    public interface IShapeGroup
    {
        int ID { get; }
        string DisplayName { get; }
        IShapeGroup Default { get; }
    }
}
