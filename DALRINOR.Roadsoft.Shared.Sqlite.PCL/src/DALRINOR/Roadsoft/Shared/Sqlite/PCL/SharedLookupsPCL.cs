namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>The shared lookups of a SQLite database; the lookups load themselves through LookupDataLayer.Current.</summary>
    public interface ISharedLookups
    {
    }

    public class SharedLookupsPCL : ISharedLookups
    {
    }

    /// <summary>The module data layer, which only the SQL Server database has.</summary>
    public interface IRoadsoftModuleDAL
    {
    }
}
