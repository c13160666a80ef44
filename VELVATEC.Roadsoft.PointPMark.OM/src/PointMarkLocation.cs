using System;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Where a point marking lies: its route and milepoint, the intersection it is referenced from and the distance to
    /// it, its GPS point and the city or township of its segment. <see cref="PointMark"/> adds the inventory fields.
    /// </summary>
    public class PointMarkLocation
    {
        private const int FeetPerMile = 5280;

        protected bool _DataChanged;
        private int _ID;
        private decimal _UserReferenceDistance;
        private SegmentLengthUnit _UserReferenceUnit;

        protected PointMarkLocation()
        {
            PR = PR.NoPRNo;
        }

        /// <summary>
        /// Loads the stored location; when the marking is not found the fields keep their defaults.
        /// </summary>
        public PointMarkLocation(int id)
            : this()
        {
            _ID = id;
            using (DataTable table = DAL.OMDAL.PointMarkLocation.GetPointMarkLocation(id))
            {
                foreach (DataRow row in table.Rows)
                {
                    PR = new PR(row["PRNo"].ToValueOrDefault<int>(), row["PRName"].ToSafeString());
                    FWSegID = row["FWSegID"].ToValueOrDefault<int>();
                    Milepoint = row["MP"].ToValueOrDefault<decimal>();
                    UID = row["UID"].ToValueOrDefault<int>();
                    ReferenceMiles = row["RefMiles"].ToValueOrDefault<decimal>();
                    PtID = row["PtID"].ToSafeString();
                    IntersectionName = row["IntName"].ToSafeString();
                    _UserReferenceDistance = row["UserReference"].ToValueOrDefault<decimal>();
                    _UserReferenceUnit = row["UserRefUnit"].ToValueOrDefault<SegmentLengthUnit>();
                    IsGPS = row["GPS"].ToValueOrDefault<bool>();
                    Longitude = row["Longitude"].ToValueOrDefault<double>();
                    Latitude = row["Latitude"].ToValueOrDefault<double>();
                    CityTwp = row["CityTwp"].ToSafeString();
                }
            }
        }

        [Browsable(false)]
        public int ID => _ID;

        /// <summary>
        /// ID of the marking's shape in the map layer (TTK_PMarkP_FEA.UID); 0 when it has none.
        /// </summary>
        [Browsable(false)]
        public int UID { get; }

        [Browsable(false)]
        public PR PR { get; }

        [Browsable(false)]
        public int FWSegID { get; }

        public decimal Milepoint { get; }

        [Browsable(false)]
        public string PtID { get; }

        [DisplayName("Intersection")]
        public string IntersectionName { get; }

        /// <summary>
        /// Miles from the reference intersection to the marking; negative when the marking lies before it.
        /// </summary>
        [Browsable(false)]
        public decimal ReferenceMiles { get; }

        /// <summary>
        /// The reference distance in whole feet, without sign.
        /// </summary>
        [Browsable(false)]
        public int ReferenceFeet => (int)Math.Round(Math.Abs(ReferenceMiles) * FeetPerMile);

        /// <summary>
        /// Distance to the reference intersection as the user measured it, in <see cref="UserReferenceUnit"/>.
        /// </summary>
        [Browsable(false)]
        public decimal UserReferenceDistance
        {
            get => _UserReferenceDistance;
            set
            {
                if (_UserReferenceDistance != value)
                {
                    _UserReferenceDistance = value;
                    _DataChanged = true;
                }
            }
        }

        /// <summary>
        /// Text form of <see cref="UserReferenceDistance"/> for the grid; text that is not a number is ignored.
        /// </summary>
        [DisplayName("User Ref. Dist.")]
        public string UserReferenceDistanceString
        {
            get => _UserReferenceDistance.ToString();
            set
            {
                decimal distance;
                if (decimal.TryParse(value, out distance))
                    UserReferenceDistance = distance;
            }
        }

        [Browsable(false)]
        public SegmentLengthUnit UserReferenceUnit
        {
            get => _UserReferenceUnit;
            set
            {
                if (_UserReferenceUnit != value)
                {
                    _UserReferenceUnit = value;
                    _DataChanged = true;
                }
            }
        }

        [DisplayName("GPS Located")]
        public bool IsGPS { get; }

        public double Latitude { get; }

        public double Longitude { get; }

        /// <summary>
        /// City or township owning the marking's segment ("Other" when none does).
        /// </summary>
        [DisplayName("City/Twp")]
        public string CityTwp { get; }

        /// <summary>
        /// Removes the marking and its custom fields (a marking already exported is only flagged deleted).
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.PointMarkLocation.Delete(_ID);
        }
    }
}
