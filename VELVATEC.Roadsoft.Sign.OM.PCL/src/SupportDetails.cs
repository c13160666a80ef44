using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// A support with its inventory fields and its signs. Setters raise PropertyChanged only on a
    /// real change, which marks the support changed until Save.
    /// </summary>
    public class SupportDetails : Support, INotifyPropertyChanged
    {
        /// <summary>
        /// _Data holds this struct by value, so a setter writing _Data.X changes the field in
        /// place.
        /// </summary>
        private struct SupportData
        {
            internal string Description;
            internal short LatOffset;
            internal LocaleTypeLookupValue LocaleType;
            internal SideOfStreet SideOfStreet;
            internal SupportTypeLookupValue Type;
            internal SupportMaterialLookupValue Material;
            internal BaseTypeLookupValue BaseType;
            internal short NumberOfLegs;
            internal short Length;
            internal Unit LengthUnit;
            internal string Size;
            internal string Memo;
            internal SupportPayCode PayCode;
            internal StatusSupport Status;
            internal int LogJobNumber;
        }

        private SupportData _Data;
        private bool _GPS;
        private double _Latitude;
        private double _Longitude;
        private List<Sign> _Signs;
        private bool _DataChanged;
        private SupportCustomFieldsAddOn _CustomFields;

        /// <summary>
        /// The base constructor runs first, then the row and the signs are loaded. Custom fields
        /// wait until CustomFields is first read.
        /// </summary>
        public SupportDetails(int supportID) : base(supportID)
        {
            Load(supportID);
            PopulateSigns(supportID);
        }

        private void Load(int supportID)
        {
            using (DataTable table = DAL.OMDAL.SupportDetails.GetSupportDetails(supportID))
            {
                // Every row overwrites the same fields, so if several rows come back the last one
                // wins. With no rows, strings and lookups stay null and numbers stay 0.
                foreach (DataRow row in table.Rows)
                {
                    // Fields are written straight into _Data rather than through the setters, so
                    // loading never sets _DataChanged.
                    _Data.Description = row["sDesc"].ToString();
                    _Data.LatOffset = ToShort(row["LatOffset"]);
                    _Data.LocaleType = Lookups.LocaleTypeLookup.GetByID(ToShort(row["LocaleType"]));
                    _Data.SideOfStreet = (SideOfStreet)ToShort(row["SideOfSt"]);
                    _Data.Type = Lookups.SupportTypeLookup.GetByID(ToShort(row["Type"]));
                    _Data.Material = Lookups.SupportMaterialLookup.GetByID(ToShort(row["Material"]));
                    _Data.BaseType = Lookups.BaseTypeLookup.GetByID(ToShort(row["BaseType"]));
                    _Data.NumberOfLegs = ToShort(row["NumLegs"]);
                    _Data.Length = ToShort(row["iLength"]);
                    _Data.LengthUnit = (Unit)ToShort(row["LengthUnit"]);
                    _Data.Size = row["sSize"].ToString();
                    _Data.Memo = row["Memo"].ToString();
                    // NULL means TBD for the pay code, Existing for the status, 0 for the job
                    // number and the coordinates, and false for GPS. The casts need each column's
                    // exact stored type, or they throw InvalidCastException.
                    _Data.PayCode = row["PayCode"] == DBNull.Value ? SupportPayCode.TBD : (SupportPayCode)(int)row["PayCode"];
                    _Data.Status = row["Status"] == DBNull.Value ? StatusSupport.Existing : (StatusSupport)(byte)row["Status"];
                    _Data.LogJobNumber = row["LogJobNum"] == DBNull.Value ? 0 : (int)row["LogJobNum"];
                    _GPS = row["bGPS"] != DBNull.Value && (bool)row["bGPS"];
                    _Latitude = row["Latitude"] == DBNull.Value ? 0d : (double)row["Latitude"];
                    _Longitude = row["Longitude"] == DBNull.Value ? 0d : (double)row["Longitude"];
                }
            }
        }

        /// <summary>
        /// NULL becomes 0. Other values go through Convert.ToInt16, which throws outside
        /// -32768..32767.
        /// </summary>
        private static short ToShort(object value)
        {
            return value == DBNull.Value ? (short)0 : Convert.ToInt16(value);
        }

        /// <summary>
        /// Reloads the signs of the support, active signs first.
        /// </summary>
        public void PopulateSigns(int supportID)
        {
            // The list is replaced, not appended to, so earlier references keep the old signs.
            _Signs = Sign.GetSigns(supportID);
        }

        [Browsable(false)]
        public List<Sign> Signs => _Signs;

        public bool GPS => _GPS;

        public double Latitude => _Latitude;

        public double Longitude => _Longitude;

        /// <summary>
        /// True after any field or custom field was edited and not yet saved.
        /// </summary>
        [Browsable(false)]
        public bool DataChanged => _DataChanged || CustomFields.CustomData.IsDirty;

        public string Description
        {
            get { return _Data.Description; }
            set { if (_Data.Description != value) { _Data.Description = value; OnPropertyChanged("Description"); } }
        }

        public short LatOffset
        {
            get { return _Data.LatOffset; }
            set { if (_Data.LatOffset != value) { _Data.LatOffset = value; OnPropertyChanged("LatOffset"); } }
        }

        /// <summary>
        /// LatOffset as text for the grid; text that is not a number is ignored.
        /// </summary>
        public string LatOffsetString
        {
            get { return _Data.LatOffset.ToString(); }
            // The value is set through LatOffset, so the notice and the changed flag come only
            // from a real change.
            set { if (short.TryParse(value, out short offset)) LatOffset = offset; }
        }

        public LocaleTypeLookupValue LocaleType
        {
            get { return _Data.LocaleType; }
            set { if (_Data.LocaleType != value) { _Data.LocaleType = value; OnPropertyChanged("LocaleType"); } }
        }

        public SideOfStreet SideOfStreet
        {
            get { return _Data.SideOfStreet; }
            set { if (_Data.SideOfStreet != value) { _Data.SideOfStreet = value; OnPropertyChanged("SideOfStreet"); } }
        }

        public SupportTypeLookupValue Type
        {
            get { return _Data.Type; }
            set { if (_Data.Type != value) { _Data.Type = value; OnPropertyChanged("Type"); } }
        }

        public SupportMaterialLookupValue Material
        {
            get { return _Data.Material; }
            set { if (_Data.Material != value) { _Data.Material = value; OnPropertyChanged("Material"); } }
        }

        public BaseTypeLookupValue BaseType
        {
            get { return _Data.BaseType; }
            set { if (_Data.BaseType != value) { _Data.BaseType = value; OnPropertyChanged("BaseType"); } }
        }

        public short NumberOfLegs
        {
            get { return _Data.NumberOfLegs; }
            set { if (_Data.NumberOfLegs != value) { _Data.NumberOfLegs = value; OnPropertyChanged("NumberOfLegs"); } }
        }

        public short Length
        {
            get { return _Data.Length; }
            set { if (_Data.Length != value) { _Data.Length = value; OnPropertyChanged("Length"); } }
        }

        /// <summary>
        /// Length as text for the grid; text that is not a number is ignored.
        /// </summary>
        public string LengthString
        {
            get { return _Data.Length.ToString(); }
            set { if (short.TryParse(value, out short length)) Length = length; }
        }

        public Unit LengthUnit
        {
            get { return _Data.LengthUnit; }
            set { if (_Data.LengthUnit != value) { _Data.LengthUnit = value; OnPropertyChanged("LengthUnit"); } }
        }

        public string Size
        {
            get { return _Data.Size; }
            set { if (_Data.Size != value) { _Data.Size = value; OnPropertyChanged("Size"); } }
        }

        public string Memo
        {
            get { return _Data.Memo; }
            set { if (_Data.Memo != value) { _Data.Memo = value; OnPropertyChanged("Memo"); } }
        }

        public SupportPayCode PayCode
        {
            get { return _Data.PayCode; }
            set { if (_Data.PayCode != value) { _Data.PayCode = value; OnPropertyChanged("PayCode"); } }
        }

        public StatusSupport Status
        {
            get { return _Data.Status; }
            set { if (_Data.Status != value) { _Data.Status = value; OnPropertyChanged("Status"); } }
        }

        public int LogJobNumber
        {
            get { return _Data.LogJobNumber; }
            set { if (_Data.LogJobNumber != value) { _Data.LogJobNumber = value; OnPropertyChanged("LogJobNumber"); } }
        }

        /// <summary>
        /// Retrieved by ID on first read.
        /// </summary>
        [Browsable(false)]
        public SupportCustomFieldsAddOn CustomFields
        {
            // Retrieved once by the base class's ID and cached; later reads return the same
            // object.
            get { return _CustomFields ?? (_CustomFields = SupportCustomFieldsApp.DBContext.SupportCustomFields.Retrieve(ID)); }
        }

        /// <summary>
        /// Writes the custom fields, then the support row, and clears the changed flag.
        /// </summary>
        public void Save()
        {
            // The custom fields are written first. If either save throws, _DataChanged stays true
            // and the support still reads as changed.
            CustomFields.Save();
            DAL.OMDAL.SupportDetails.Save(this);
            _DataChanged = false;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The flag is set before handlers run, so a handler that reads DataChanged already
            // sees true.
            _DataChanged = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
