using DALRINOR.Common.WinForms.BindingLists;

namespace VELVATEC.Roadsoft.Shared.OM
{
    /// <summary>
    /// A segment of the road network (framework) between two intersections (points) of one PR, from milepoint
    /// <see cref="BMP"/> to <see cref="EMP"/>; <see cref="UID"/> is its shape on the framework segment map layer.
    /// Segments are read through the framework segment data access layer of <see cref="DALShared.OMDAL"/>.
    /// </summary>
    public class FrameworkSegment : IFrameworkSegment
    {
        public FrameworkSegment(int fwSegID, int prNo, string bpt, string ept, decimal bmp, decimal emp, string prName, int uid,
            FrameworkPoint beginningPoint, FrameworkPoint endingPoint)
        {
            ID = fwSegID;
            PR = new PR(prNo, prName);
            Bpt = bpt;
            Ept = ept;
            BMP = bmp;
            EMP = emp;
            UID = uid;
            BeginningPoint = beginningPoint;
            EndingPoint = endingPoint;
        }

        public int ID { get; }
        public int FWSegID => ID;
        public PR PR { get; }

        /// <summary>Point ID of the intersection the segment begins at.</summary>
        public string Bpt { get; }

        /// <summary>Point ID of the intersection the segment ends at.</summary>
        public string Ept { get; }

        public decimal BMP { get; }
        public decimal EMP { get; }
        public int UID { get; }
        public FrameworkPoint BeginningPoint { get; }
        public FrameworkPoint EndingPoint { get; }

        public static FrameworkSegment First()
        {
            return DALShared.OMDAL.FrameworkSegment.First();
        }

        public static FrameworkSegment Retrieve(int fwSegID)
        {
            return DALShared.OMDAL.FrameworkSegment.Retrieve(fwSegID);
        }

        public static SortableBindingList<FrameworkSegment> Retrieve()
        {
            return DALShared.OMDAL.FrameworkSegment.Retrieve();
        }

        public override string ToString()
        {
            return string.Format("{0} ({1:0.000} - {2:0.000})", PR, BMP, EMP);
        }
    }

    /// <summary>An intersection (point) of the road network at a milepoint of a PR.</summary>
    public class FrameworkPoint
    {
        public FrameworkPoint(int prNo, string pointID, int pointType, int gs, decimal milepoint, string name)
        {
            PRNo = prNo;
            PointID = pointID;
            PointType = pointType;
            GS = gs;
            Milepoint = milepoint;
            Name = name;
        }

        public int PRNo { get; }
        public string PointID { get; }
        public int PointType { get; }

        /// <summary>Grade separation code of the intersection.</summary>
        public int GS { get; }

        public decimal Milepoint { get; }
        public string Name { get; }
    }
}
