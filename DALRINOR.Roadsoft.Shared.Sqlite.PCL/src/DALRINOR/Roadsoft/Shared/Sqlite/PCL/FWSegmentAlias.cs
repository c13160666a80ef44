namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>The route name (FWPRNames.Name) of a framework segment.</summary>
    public class FWSegmentAlias
    {
        public string Name { get; set; }
    }

    public interface IFWSegmentAliasDAL
    {
        FWSegmentAlias Retrive(int fwSegID);
    }
}
