namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// The framework (map data) version a database was built from.
    /// </summary>
    public interface IFWVersionInfo
    {
        int OwnershipCode { get; }
        bool IsMichigan { get; }
        string GetDefaultVersionGuid();
    }
}
