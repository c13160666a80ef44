using System;
using System.ComponentModel;
using System.Data;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// A sign support as located on the road network (SIGN_Support with its map shape). A support
    /// flagged deleted is not found, and its fields keep their defaults.
    /// </summary>
    public class Support
    {
        public Support(int supportID)
        {
            _ID = supportID;

            using (DataTable table = DAL.OMDAL.Support.GetSupport(supportID))
            {
                if (table.Rows.Count == 0)
                    return;

                DataRow row = table.Rows[0];
                _PR = new PR((int)row["PRNo"], row["PRName"].ToString());
                _FrameworkSegmentID = (int)row["FWSegID"];
                _Milepoint = (decimal)row["MP"];
                _UID = row["UID"] == DBNull.Value ? 0 : (int)row["UID"];
                _ReferenceMiles = row["RefMiles"] == DBNull.Value ? 0m : (decimal)row["RefMiles"];
                _IntersectionName = row["IntName"].ToString();
                _RSside = row["RSside"] == DBNull.Value ? RSSideSupport.Center : (RSSideSupport)(short)row["RSside"];
                _SignsMUTCDcode = row["signsMUTCD"].ToString();
                _InspectionStatus = row["InspStatus"] == DBNull.Value ? SignStatus.NotStarted : (SignStatus)(short)row["InspStatus"];
            }
        }

        private readonly int _ID;
        private PR _PR;
        private int _FrameworkSegmentID;
        private decimal _Milepoint;
        private int _UID;
        private decimal _ReferenceMiles;
        private string _IntersectionName;
        private RSSideSupport _RSside;
        private string _SignsMUTCDcode;
        private SignStatus _InspectionStatus;

        [Browsable(false)]
        public int ID => _ID;

        /// <summary>
        /// The ID of the support's shape on the map.
        /// </summary>
        [Browsable(false)]
        public int UID => _UID;

        public PR PR => _PR;

        public int PRNo => _PR == null ? 0 : _PR.PRNo;

        [Browsable(false)]
        public int FrameworkSegmentID => _FrameworkSegmentID;

        public decimal Milepoint => _Milepoint;

        /// <summary>
        /// Distance from the reference intersection in miles.
        /// </summary>
        public decimal ReferenceMiles => _ReferenceMiles;

        /// <summary>
        /// The reference distance in whole feet.
        /// </summary>
        public int ReferenceFeet => (int)Math.Round(_ReferenceMiles * 5280m, MidpointRounding.AwayFromZero);

        public string IntersectionName => _IntersectionName;

        /// <summary>
        /// Side of the road relative to increasing milepoints.
        /// </summary>
        public RSSideSupport RSside => _RSside;

        /// <summary>
        /// The codes of the support's signs, comma separated.
        /// </summary>
        public string SignsMUTCDcode => _SignsMUTCDcode;

        /// <summary>
        /// The inspection state shown on the map. Setting it changes only this instance; the map
        /// shape is updated separately.
        /// </summary>
        [Browsable(false)]
        public SignStatus InspectionStatus
        {
            get { return _InspectionStatus; }
            set { _InspectionStatus = value; }
        }

        /// <summary>
        /// Removes the support with its signs and activity records.
        /// </summary>
        public void Delete()
        {
            DAL.OMDAL.Support.Delete(_ID);
        }

        /// <summary>
        /// Route, milepoint and sign codes, as the support button shows them.
        /// </summary>
        public string ToPrettyString()
        {
            return $"{(_PR == null ? "" : _PR.Name)} - MP: {_Milepoint:0.000}{Environment.NewLine}{_SignsMUTCDcode}";
        }
    }
}
