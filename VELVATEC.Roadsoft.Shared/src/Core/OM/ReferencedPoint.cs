using RoadsoftPR = DALRINOR.Roadsoft.Shared.PCL.PR;

namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// A location on the road network given by linear reference: PR and milepoint on a framework segment
    /// (between <see cref="BMP"/> and <see cref="EMP"/>), the side of the street and the map shape it was measured on.
    /// </summary>
    public class ReferencedPoint
    {
        /// <summary>Point ID of a location not measured from a reference point.</summary>
        public const string NULL_PTID = "";

        /// <summary>The location of no point (e.g. before the GPS has a fix).</summary>
        public static readonly ReferencedPoint Empty = new ReferencedPoint();

        public ReferencedPoint()
        {
            PR = RoadsoftPR.NoPRNo;
            PointID = NULL_PTID;
        }

        public ReferencedPoint(int referencedShapeUID, int prNo, string pointID, int offsetFromPoint, decimal milepoint, int fwSegID, int segmentID,
            decimal bmp, decimal emp)
        {
            ReferencedShapeUID = referencedShapeUID;
            PR = new RoadsoftPR(prNo, string.Empty);
            PointID = pointID;
            OffsetFromPoint = offsetFromPoint;
            Milepoint = milepoint;
            FWSegID = fwSegID;
            SegmentID = segmentID;
            BMP = bmp;
            EMP = emp;
        }

        /// <summary>UID of the map shape (segment) the point was referenced on.</summary>
        public int ReferencedShapeUID { get; set; }

        public RoadsoftPR PR { get; set; }

        /// <summary>ID of the reference point the location is measured from (<see cref="NULL_PTID"/> when none).</summary>
        public string PointID { get; set; }

        /// <summary>Distance from the reference point.</summary>
        public int OffsetFromPoint { get; set; }

        public decimal Milepoint { get; set; }
        public int FWSegID { get; set; }
        public int SegmentID { get; set; }
        public decimal BMP { get; set; }
        public decimal EMP { get; set; }
        public SideOfStreetOffset Side { get; set; }
    }
}
