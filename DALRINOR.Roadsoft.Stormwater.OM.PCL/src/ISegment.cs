namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    /// <summary>
    /// A utility asset that forms one segment of its network (a pipe between two structures).
    /// </summary>
    public interface ISegment
    {
    }
}
