using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// Where a segment lies: its route, mileposts, framework segment and map feature, plus whether it is selected
    /// in a list.
    /// </summary>
    public class SegmentInfo
    {
        /// <summary>
        /// The last four values (lanes, width, length and surface type in the desktop segment lists) are accepted
        /// for the callers' signature; nothing in the LDC reads them back.
        /// </summary>
        public SegmentInfo(int id, int frameworkSegmentID, int prNo, decimal bmp, decimal emp, string prName, int uid,
            bool selected, int lanes, decimal width, decimal length, string surfaceType)
        {
            ID = id;
            FrameworkSegmentID = frameworkSegmentID;
            PR = new PR(prNo, prName);
            Bmp = bmp;
            Emp = emp;
            UID = uid;
            Selected = selected;
        }

        public int ID { get; }
        public int FrameworkSegmentID { get; }
        public PR PR { get; }
        public decimal Bmp { get; }
        public decimal Emp { get; }
        /// <summary>
        /// The UID of the segment's feature in TTK_RptSeg_FEA; 0 when it has none.
        /// </summary>
        public int UID { get; }
        public bool Selected { get; set; }
    }
}
