using System;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// Where a culvert lies: its route, milepoint and reference intersection, its city or township, its map shape
    /// (UID) and its GPS points. Culvert adds the inventory; a culvert that is deleted or not found keeps ID and
    /// default values.
    /// </summary>
    public class CulvertLocation : CulvertModelBase
    {
        private const string NO_POINT = "none";

        private double _Latitude;
        private double _Longitude;
        private double _LatitudeEntrance;
        private double _LongitudeEntrance;
        private double _LatitudeExit;
        private double _LongitudeExit;

        public CulvertLocation(int id)
        {
            ID = id;
            using (DataTable table = DAL.OMDAL.CulvertLocation.GetCulvertLocation(id))
            {
                foreach (DataRow row in table.Rows)
                {
                    PR = new PR(row["PRNo"].ToValueOrDefault<int>(), row["PRName"].ToSafeString());
                    Milepoint = row["MP"].ToValueOrDefault<decimal>();
                    UID = row["UID"].ToValueOrDefault<int>();
                    ReferenceDistance = row["RefMiles"].ToValueOrDefault<decimal>();
                    IntersectionName = row["IntName"].ToSafeString();
                    CityTwp = row["CityTwp"].ToSafeString();
                    IsGPS = row["bGPS"].ToValueOrDefault<bool>();
                    _Latitude = row["Latitude"].ToValueOrDefault<double>();
                    _Longitude = row["Longitude"].ToValueOrDefault<double>();
                    _LatitudeEntrance = row["LatitudeEntrance"].ToValueOrDefault<double>();
                    _LongitudeEntrance = row["LongitudeEntrance"].ToValueOrDefault<double>();
                    _LatitudeExit = row["LatitudeExit"].ToValueOrDefault<double>();
                    _LongitudeExit = row["LongitudeExit"].ToValueOrDefault<double>();
                }
            }
        }

        [Browsable(false)]
        public int ID { get; }

        [Browsable(false)]
        public PR PR { get; }

        /// <summary>
        /// The culvert's shape in the map layer (TTK_Culvert_FEA); 0 when it has none.
        /// </summary>
        [Browsable(false)]
        public int UID { get; }

        public decimal Milepoint { get; }

        [DisplayName("Reference Distance"), Description("Miles from the reference intersection.")]
        public decimal ReferenceDistance { get; }

        [DisplayName("Reference Intersection")]
        public string IntersectionName { get; }

        [DisplayName("City/Twp")]
        public string CityTwp { get; }

        [DisplayName("GPS Located")]
        public bool IsGPS { get; }

        [DisplayName("Latitude/Longitude")]
        public string LatLonString
        {
            get { return LatLon(_Latitude, _Longitude); }
        }

        /// <summary>
        /// "none" when no entrance point was taken.
        /// </summary>
        [DisplayName("Entrance Lat/Lon")]
        public string LatLonEntranceString
        {
            get { return LatLon(_LatitudeEntrance, _LongitudeEntrance); }
        }

        /// <summary>
        /// "none" when no exit point was taken.
        /// </summary>
        [DisplayName("Exit Lat/Lon")]
        public string LatLonExitString
        {
            get { return LatLon(_LatitudeExit, _LongitudeExit); }
        }

        /// <summary>
        /// Removes a culvert that was never exported, or marks an exported one deleted, with its custom fields
        /// and feature rows.
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.CulvertLocation.Delete(ID);
        }

        private static string LatLon(double latitude, double longitude)
        {
            if (latitude == 0 && longitude == 0)
                return NO_POINT;
            return string.Format("{0:0.000000}, {1:0.000000}", latitude, longitude);
        }
    }
}
