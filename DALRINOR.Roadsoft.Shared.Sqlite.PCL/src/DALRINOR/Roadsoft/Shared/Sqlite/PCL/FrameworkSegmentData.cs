namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>
    /// One row of FWSegMst: a framework segment of a route (PR) between two intersection points, with the
    /// counties and cities/townships on its left and right.
    /// </summary>
    public class FrameworkSegmentData
    {
        public int ID { get; set; }
        public int PRNo { get; set; }
        public string BPT { get; set; }
        public string EPT { get; set; }
        public string FromDesc { get; set; }
        public string ToDesc { get; set; }
        public decimal Bmp { get; set; }
        public decimal Emp { get; set; }
        public int CountyL { get; set; }
        public int CountyR { get; set; }
        public int CityTwpL { get; set; }
        public int CityTwpR { get; set; }
        public int CityTwp { get; set; }
    }

    public interface IFrameworkSegmentSharedDAL
    {
        FrameworkSegmentData Retrive(int id);

        /// <summary>Forgets the cached segment so the next read comes from the database.</summary>
        void ResetSegment(int id);
    }
}
