using System;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// The values a new support starts with, kept as the single row of SIGN_SuppDef. Without a
    /// saved row every field is empty or undefined.
    /// </summary>
    public class SupportDefault : INotifyPropertyChanged
    {
        private string _Description = "";
        private short _LatOffset;
        private LocaleTypeLookupValue _LocaleType;
        private SideOfStreet _SideOfStreet;
        private SupportTypeLookupValue _Type;
        private SupportMaterialLookupValue _Material;
        private BaseTypeLookupValue _BaseType;
        private short _NumberOfLegs;
        private short _Length;
        private Unit _LengthUnit;
        private string _Size = "";
        private string _Memo = "";
        private bool _UseDefaults;
        private SupportPayCode _PayCode;
        private StatusSupport _Status;
        private int _LogJobNumber;

        public SupportDefault()
        {
            // The lookups at ID 0 are the values used when no row is saved; enums start at 0 and
            // strings at "".
            _LocaleType = Lookups.LocaleTypeLookup.GetByID(0);
            _Type = Lookups.SupportTypeLookup.GetByID(0);
            _Material = Lookups.SupportMaterialLookup.GetByID(0);
            _BaseType = Lookups.BaseTypeLookup.GetByID(0);

            // The table is disposed once the values are copied out.
            using (DataTable table = DAL.OMDAL.SupportDefault.GetSupportDefault())
            {
                // With no saved row, the values set above are kept.
                if (table.Rows.Count == 0)
                    return;

                // Only the first row is read; any further rows are ignored.
                DataRow row = table.Rows[0];
                // ToShort turns NULL into 0, so a NULL lookup column resolves the same as ID 0.
                _LatOffset = ToShort(row["LatOffset"]);
                _Description = row["sDesc"].ToString();
                _LocaleType = Lookups.LocaleTypeLookup.GetByID(ToShort(row["LocaleType"]));
                _SideOfStreet = (SideOfStreet)ToShort(row["SideOfSt"]);
                _Type = Lookups.SupportTypeLookup.GetByID(ToShort(row["Type"]));
                _Material = Lookups.SupportMaterialLookup.GetByID(ToShort(row["Material"]));
                _BaseType = Lookups.BaseTypeLookup.GetByID(ToShort(row["BaseType"]));
                _NumberOfLegs = ToShort(row["NumLegs"]);
                _Length = ToShort(row["iLength"]);
                _LengthUnit = (Unit)ToShort(row["LengthUnit"]);
                _Size = row["sSize"].ToString();
                _Memo = row["Memo"].ToString();
                // A NULL flag reads as false.
                _UseDefaults = row["fUseDefaults"] != DBNull.Value && (bool)row["fUseDefaults"];
                // NULL means TBD for the pay code, Existing for the status and 0 for the job
                // number. Otherwise the unboxing casts need PayCode and LogJobNum stored as int
                // and Status as byte, or they throw InvalidCastException.
                _PayCode = row["PayCode"] == DBNull.Value ? SupportPayCode.TBD : (SupportPayCode)(int)row["PayCode"];
                _Status = row["Status"] == DBNull.Value ? StatusSupport.Existing : (StatusSupport)(byte)row["Status"];
                _LogJobNumber = row["LogJobNum"] == DBNull.Value ? 0 : (int)row["LogJobNum"];
            }
        }

        /// <summary>
        /// NULL becomes 0. Any other value goes through Convert.ToInt16, which throws
        /// OverflowException outside -32768..32767 and FormatException on text that is not a
        /// number.
        /// </summary>
        private static short ToShort(object value)
        {
            return value == DBNull.Value ? (short)0 : Convert.ToInt16(value);
        }

        public string Description
        {
            get { return _Description; }
            // PropertyChanged is raised only when the value differs; strings compare by value.
            // Every setter below follows this rule.
            set { if (_Description != value) { _Description = value; OnPropertyChanged("Description"); } }
        }

        public short LatOffset
        {
            get { return _LatOffset; }
            set { if (_LatOffset != value) { _LatOffset = value; OnPropertyChanged("LatOffset"); } }
        }

        public LocaleTypeLookupValue LocaleType
        {
            get { return _LocaleType; }
            set { if (_LocaleType != value) { _LocaleType = value; OnPropertyChanged("LocaleType"); } }
        }

        public SideOfStreet SideOfStreet
        {
            get { return _SideOfStreet; }
            set { if (_SideOfStreet != value) { _SideOfStreet = value; OnPropertyChanged("SideOfStreet"); } }
        }

        public SupportTypeLookupValue Type
        {
            get { return _Type; }
            set { if (_Type != value) { _Type = value; OnPropertyChanged("Type"); } }
        }

        public SupportMaterialLookupValue Material
        {
            get { return _Material; }
            set { if (_Material != value) { _Material = value; OnPropertyChanged("Material"); } }
        }

        public BaseTypeLookupValue BaseType
        {
            get { return _BaseType; }
            set { if (_BaseType != value) { _BaseType = value; OnPropertyChanged("BaseType"); } }
        }

        public short NumberOfLegs
        {
            get { return _NumberOfLegs; }
            set { if (_NumberOfLegs != value) { _NumberOfLegs = value; OnPropertyChanged("NumberOfLegs"); } }
        }

        public short Length
        {
            get { return _Length; }
            set { if (_Length != value) { _Length = value; OnPropertyChanged("Length"); } }
        }

        /// <summary>
        /// Length as text for the grid; text that is not a number is ignored.
        /// </summary>
        public string LengthString
        {
            get { return _Length.ToString(); }
            // The value is set through Length, so the notice fires only if the parsed number
            // differs; "12" on a Length of 12 raises nothing.
            set { if (short.TryParse(value, out short length)) Length = length; }
        }

        public Unit LengthUnit
        {
            get { return _LengthUnit; }
            set { if (_LengthUnit != value) { _LengthUnit = value; OnPropertyChanged("LengthUnit"); } }
        }

        public string Size
        {
            get { return _Size; }
            set { if (_Size != value) { _Size = value; OnPropertyChanged("Size"); } }
        }

        public string Memo
        {
            get { return _Memo; }
            set { if (_Memo != value) { _Memo = value; OnPropertyChanged("Memo"); } }
        }

        /// <summary>
        /// Whether new supports take these values.
        /// </summary>
        public bool UseDefaults
        {
            get { return _UseDefaults; }
            set { if (_UseDefaults != value) { _UseDefaults = value; OnPropertyChanged("UseDefaults"); } }
        }

        public SupportPayCode PayCode
        {
            get { return _PayCode; }
            set { if (_PayCode != value) { _PayCode = value; OnPropertyChanged("PayCode"); } }
        }

        public StatusSupport Status
        {
            get { return _Status; }
            set { if (_Status != value) { _Status = value; OnPropertyChanged("Status"); } }
        }

        public int LogJobNumber
        {
            get { return _LogJobNumber; }
            set { if (_LogJobNumber != value) { _LogJobNumber = value; OnPropertyChanged("LogJobNumber"); } }
        }

        /// <summary>
        /// Replaces the stored defaults with these values.
        /// </summary>
        public void Save()
        {
            DAL.OMDAL.SupportDefault.Save(this);
        }

        /// <summary>
        /// The attribute goes on the event's backing field, so subscribers are not serialized with
        /// the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
