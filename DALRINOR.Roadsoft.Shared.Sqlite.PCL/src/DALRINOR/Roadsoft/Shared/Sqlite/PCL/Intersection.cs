namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>One row of FWIntersection: an intersection point (PtID) on a route at a measure point.</summary>
    public class Intersection
    {
        public int PRNo { get; set; }
        public string PtID { get; set; }
        public byte PtType { get; set; }
        public byte GS { get; set; }
        public decimal MP { get; set; }
        public string Name { get; set; }
    }

    public interface IIntersectionSharedDAL
    {
        Intersection Retrieve(string id);
    }
}
