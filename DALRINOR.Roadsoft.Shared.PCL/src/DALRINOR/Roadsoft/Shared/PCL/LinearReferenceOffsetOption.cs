namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Which sides of the road a shape may be offset to.
    /// </summary>
    public enum LinearReferenceOffsetOption
    {
        Unknown = 0,
        LeftRight = 1,
        All = 2
    }
}
