/*
 * Mutable point holding a mile point, GPS X and Y, a PR and a framework segment id, all set in the
 * constructor; SegmentLocation keeps two as its ends.
 */
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
	public class MapLocation
	{
		public decimal MilePoint { get; set; }
		public double GPSX { get; set; }
		public double GPSY { get; set; }
		public PR PR { get; set; }
		public int FWSegID { get; set; }

        public MapLocation(decimal milePoint, double gpsX, double gpsY, PR pr, int fwSegID)
		{
			MilePoint = milePoint;
			GPSX = gpsX;
			GPSY = gpsY;
			PR = pr;
			FWSegID = fwSegID;
		}
	}
}
