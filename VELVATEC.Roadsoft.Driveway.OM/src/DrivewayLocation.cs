using System;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// Where a driveway lies: its route and milepoint, the intersection it is referenced from, its GPS point, and
    /// its name and address. Every public setter marks the record changed; Driveway adds the inventory fields.
    /// </summary>
    public class DrivewayLocation : INotifyPropertyChanged
    {
        protected int _ID;
        private PR _PR;
        private decimal _Milepoint;
        private bool _IsGPS;
        private decimal _Latitude;
        private decimal _Longitude;
        private string _Description;
        private int _Address;

        /// <summary>
        /// Loads the stored location; when the driveway is deleted or not found the fields keep their defaults.
        /// </summary>
        public DrivewayLocation(int ID)
        {
            _ID = ID;
            using (DataTable dataTable = DAL.OMDAL.DrivewayLocation.GetDrivewayLocation(ID))
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    _PR = new PR(dataRow["PRNo"].ToValueOrDefault<int>(), dataRow["PRName"].ToSafeString());
                    _Milepoint = dataRow["MP"].ToValueOrDefault<decimal>();
                    ReferenceMiles = dataRow["RefMiles"].ToValueOrDefault<decimal>();
                    PtID = dataRow["PtID"].ToSafeString();
                    FWSegID = dataRow["FWSegID"].ToValueOrDefault<int>();
                    RSside = dataRow["RSside"].ToValueOrDefault<short>();
                    _IsGPS = dataRow["bGPS"].ToValueOrDefault<bool>();
                    _Latitude = Convert.ToDecimal(dataRow["Latitude"].ToValueOrDefault<double>());
                    _Longitude = Convert.ToDecimal(dataRow["Longitude"].ToValueOrDefault<double>());
                    _Description = dataRow["sDesc"].ToSafeString();
                    _Address = dataRow["Address"].ToValueOrDefault<int>();
                }
            }
        }

        public DrivewayLocation(DrivewayLocation drivewayLocation)
        {
            _ID = drivewayLocation._ID;
            _PR = drivewayLocation._PR;
            _Milepoint = drivewayLocation._Milepoint;
            ReferenceMiles = drivewayLocation.ReferenceMiles;
            PtID = drivewayLocation.PtID;
            FWSegID = drivewayLocation.FWSegID;
            RSside = drivewayLocation.RSside;
            _IsGPS = drivewayLocation._IsGPS;
            _Latitude = drivewayLocation._Latitude;
            _Longitude = drivewayLocation._Longitude;
            _Description = drivewayLocation._Description;
            _Address = drivewayLocation._Address;
        }

        /// <summary>
        /// A new, unsaved location (ID 0) on a route; the route name is filled in when the saved row is loaded.
        /// </summary>
        public DrivewayLocation(int PRNo, decimal milepoint, decimal referenceMiles, string PtID, int FWSegID, short RSside, bool isGPS, decimal latitude, decimal longitude)
        {
            _PR = new PR(PRNo, "");
            _Milepoint = milepoint;
            ReferenceMiles = referenceMiles;
            this.PtID = PtID;
            this.FWSegID = FWSegID;
            this.RSside = RSside;
            _IsGPS = isGPS;
            _Latitude = latitude;
            _Longitude = longitude;
            _Description = "";
        }

        [Browsable(false)]
        public int ID
        {
            get { return _ID; }
        }

        [Browsable(false)]
        public virtual bool DataChanged { get; protected set; }

        [Browsable(false)]
        public PR PR
        {
            get { return _PR; }
        }

        public decimal Milepoint
        {
            get { return _Milepoint; }
        }

        /// <summary>
        /// Miles from the reference intersection (PtID) to the driveway.
        /// </summary>
        [Browsable(false)]
        public decimal ReferenceMiles { get; }

        [Browsable(false)]
        public string PtID { get; }

        [Browsable(false)]
        public int FWSegID { get; }

        /// <summary>
        /// Side of the road the driveway is on, as the framework numbers it.
        /// </summary>
        [Browsable(false)]
        public short RSside { get; }

        [DisplayName("GPS Located")]
        public bool IsGPS
        {
            get { return _IsGPS; }
        }

        public decimal Latitude
        {
            get { return _Latitude; }
        }

        public decimal Longitude
        {
            get { return _Longitude; }
        }

        [DisplayName("Name")]
        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [Browsable(false)]
        public int Address
        {
            get { return _Address; }
            set
            {
                if (_Address != value)
                {
                    _Address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Text form of Address for editing; an empty entry clears the number, text that is not a number is ignored.
        /// </summary>
        [DisplayName("Address No.")]
        public string AddressString
        {
            get { return _Address > 0 ? _Address.ToString() : ""; }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    Address = 0;
                    return;
                }
                int address;
                if (int.TryParse(value.Trim(), out address))
                    Address = address;
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged and marks the record changed, whether or not anyone listens.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            DataChanged = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
