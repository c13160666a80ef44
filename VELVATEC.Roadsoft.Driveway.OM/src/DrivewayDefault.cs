/*
 * Holds the user's default driveway values, moves them between the settings object and a private
 * DrivewayData, and copies them onto a Driveway. The constructor calls Load at once, which turns
 * the stored IDs into lookup values and a fresh Culvert. Edits then go through the forwarding
 * properties. Save turns them back into IDs and numbers in the settings, and Apply pushes only the
 * values that are set onto a target driveway. Culvert is a change-notifying holder whose setters
 * raise PropertyChanged only on a real change and then set DataChanged.
 */
using System;
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    public class DrivewayDefault : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for every property except UseDefaults; each Load replaces its Culvert with
        /// a new object, so handlers attached to the old Culvert stay on the discarded instance.
        /// </summary>
        Driveway.DrivewayData _DrivewayData;
        LDC.Core.LDCSettings _settings;
        /// <summary>
        /// Kept only in this field: neither Load nor Save reads or writes it, so it does not go
        /// through the settings.
        /// </summary>
        bool _UseDefaults;

        [Category("\rUserOption"), DisplayName("Use Defaults?"), Browsable(false)]
        public bool UseDefaults
        {
            get { return _UseDefaults; }
            set
            {
                if (_UseDefaults != value)
                {
                    _UseDefaults = value;
                    OnPropertyChanged("UseDefaults");
                }
            }
        }

        /// <summary>
        /// Assigning here swaps the whole Culvert object; edits to the culvert's own properties
        /// raise PropertyChanged on the Culvert, not on this class.
        /// </summary>
        public Culvert Culvert
        {
            get { return _DrivewayData.Culvert; }
            set
            {
                if (_DrivewayData.Culvert != value)
                {
                    _DrivewayData.Culvert = value;
                    OnPropertyChanged("Culvert");
                }
            }
        }

        [Editor(typeof(DriveTypeLookupListBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DriveTypeLookupValue DriveType
        {
            get { return _DrivewayData.DriveType; }
            set
            {
                if (_DrivewayData.DriveType != value)
                {
                    _DrivewayData.DriveType = value;
                    OnPropertyChanged("DriveType");
                }
            }
        }

        public string ParcelNumber
        {
            get { return _DrivewayData.ParcelNumber; }
            set
            {
                if (_DrivewayData.ParcelNumber != value)
                {
                    _DrivewayData.ParcelNumber = value;
                    OnPropertyChanged("ParcelNumber");
                }
            }
        }

        public string PermitNumber
        {
            get { return _DrivewayData.PermitNumber; }
            set
            {
                if (_DrivewayData.PermitNumber != value)
                {
                    _DrivewayData.PermitNumber = value;
                    OnPropertyChanged("PermitNumber");
                }
            }
        }

        public DrivewaySurfaceTypeLookupValue SurfaceType
        {
            get { return _DrivewayData.SurfaceType; }
            set
            {
                if (_DrivewayData.SurfaceType != value)
                {
                    _DrivewayData.SurfaceType = value;
                    OnPropertyChanged("SurfaceType");
                }
            }
        }

        /// <summary>
        /// Load runs inside the constructor, so settings and its DrivewayDefault must already be
        /// non-null when the object is built.
        /// </summary>
        public DrivewayDefault(LDC.Core.LDCSettings settings)
        {
            _DrivewayData = new Driveway.DrivewayData();
            _settings = settings;
            Load();
        }

        public void Load()
        {   // load the cascade settings
            // Condition is stored as a number and cast back to the enum; entrance, exit and
            // culvert type are stored as IDs and resolved through their lookups.
            CulvertChannelWaterwayRatings condition = (CulvertChannelWaterwayRatings)_settings.DrivewayDefault.Condition;
            EndStructureLookupValue entrance = VELVATEC.Roadsoft.Driveway.OM.Lookups.EndStructureLookup.GetByID(_settings.DrivewayDefault.Entrance);
            EndStructureLookupValue exit = VELVATEC.Roadsoft.Driveway.OM.Lookups.EndStructureLookup.GetByID(_settings.DrivewayDefault.Exit);
            // Length is always 0 and hazard always false here, and Save writes neither back, so
            // those two never round-trip through the settings.
            short length = 0;   // no user entry
            short size = (short)_settings.DrivewayDefault.Size;
            CulvertTypeLookupValue type = VELVATEC.Roadsoft.Driveway.OM.Lookups.CulvertTypeLookup.GetByID(_settings.DrivewayDefault.CulvertType);
            _DrivewayData.Culvert = new Culvert(condition, entrance, exit, false, length, size, type,
                                                (GlobalLengthUnit)_settings.DrivewayDefault.LengthUnit,
                                                (GlobalLengthUnit)_settings.DrivewayDefault.SizeUnit);

            _DrivewayData.DriveType = Lookups.DriveTypeLookup.GetByID(_settings.DrivewayDefault.DriveType);
            _DrivewayData.ParcelNumber = _settings.DrivewayDefault.ParcelNumber;
            _DrivewayData.PermitNumber = _settings.DrivewayDefault.PermitNumber;

            // A stored 0 means no surface type was chosen; it is replaced by UndefinedValue's ID
            // (30) and written into the settings themselves, so Load alters the settings even if
            // Save is never called. Example: stored 0 becomes 30, then GetByID(30) is looked up.
            if (_settings.DrivewayDefault.SurfaceType == 0)
                _settings.DrivewayDefault.SurfaceType = (short)DrivewaySurfaceTypeLookupValue.UndefinedValue.ID;
            _DrivewayData.SurfaceType = Lookups.DrivewaySurfaceTypeLookup.GetByID(_settings.DrivewayDefault.SurfaceType);
        }

        /// <summary>
        /// Each value is reduced to a number: lookups to their ID cast to short, Condition to
        /// short, the units to byte, and Size as it is. A null DriveType, SurfaceType, Culvert or
        /// culvert lookup makes its member access throw.
        /// </summary>
        public void Save()
        {   // save the cascade settings
            _settings.DrivewayDefault.ParcelNumber = _DrivewayData.ParcelNumber;
            _settings.DrivewayDefault.DriveType = (short)_DrivewayData.DriveType.ID;
            _settings.DrivewayDefault.SurfaceType = (short)_DrivewayData.SurfaceType.ID;
            _settings.DrivewayDefault.PermitNumber = _DrivewayData.PermitNumber;
            _settings.DrivewayDefault.CulvertType = (short)_DrivewayData.Culvert.Type.ID;
            _settings.DrivewayDefault.Entrance = (short)_DrivewayData.Culvert.EntranceStructure.ID;
            _settings.DrivewayDefault.Exit = (short)_DrivewayData.Culvert.ExitStructure.ID;
            _settings.DrivewayDefault.Size = _DrivewayData.Culvert.Size;
            _settings.DrivewayDefault.Condition = (short)_DrivewayData.Culvert.Condition;
            _settings.DrivewayDefault.SizeUnit = (byte)_DrivewayData.Culvert.SizeUnit;
            _settings.DrivewayDefault.LengthUnit = (byte)_DrivewayData.Culvert.LengthUnit;
        }

        /// <summary>
        /// Only values that count as set are copied, so the driveway keeps its own value otherwise:
        /// empty or null strings, lookup IDs of 0 or below, and a surface equal to UndefinedValue
        /// are all skipped.
        /// </summary>
        public void Apply(Driveway driveway)
        {
            if (!_DrivewayData.ParcelNumber.IsNullOrEmpty())
                driveway.ParcelNumber = _DrivewayData.ParcelNumber;

            if (!_DrivewayData.PermitNumber.IsNullOrEmpty())
                driveway.PermitNumber = _DrivewayData.PermitNumber;

            if (_DrivewayData.DriveType.ID > 0)
                driveway.DriveType = _DrivewayData.DriveType;

            if (_DrivewayData.SurfaceType != DrivewaySurfaceTypeLookupValue.UndefinedValue)
                driveway.SurfaceType = _DrivewayData.SurfaceType;

            // The culvert fields are gated by culvert type: with a type ID of 0, entrance, exit,
            // size and condition are left alone even if they hold values. Length, hazard and the
            // units are never applied.
            if (_DrivewayData.Culvert.Type.ID > 0)
            {
                driveway.culvert.Type = _DrivewayData.Culvert.Type;

                if (_DrivewayData.Culvert.EntranceStructure.ID > 0)
                {
                    driveway.culvert.EntranceStructure = _DrivewayData.Culvert.EntranceStructure;
                }

                if (_DrivewayData.Culvert.ExitStructure.ID > 0)
                {
                    driveway.culvert.ExitStructure = _DrivewayData.Culvert.ExitStructure;
                }

                // A size of 0 or below counts as unset.
                if (_DrivewayData.Culvert.Size > 0)
                {
                    driveway.culvert.Size = _DrivewayData.Culvert.Size;
                }

                // Unrated counts as no condition chosen, so it never overwrites the driveway's
                // rating.
                if (_DrivewayData.Culvert.Condition != CulvertChannelWaterwayRatings.Unrated)
                {
                    driveway.culvert.Condition = _DrivewayData.Culvert.Condition;
                }
            }
        }
        #region INPC

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        // This method is called by the Set accessor of each property.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check keeps a handler that
            // unsubscribes between the check and the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    public class Culvert : INotifyPropertyChanged
    {
        CulvertChannelWaterwayRatings _Condition;
        EndStructureLookupValue _EntranceStructure;
        EndStructureLookupValue _ExitStructure;
        bool _Hazard;
        short _Length;
        short _Size;
        CulvertTypeLookupValue _Type;
        GlobalLengthUnit _LengthUnit;
        GlobalLengthUnit _SizeUnit;

        public CulvertChannelWaterwayRatings Condition
        {
            get { return _Condition; }
            set {
                if (_Condition != value)
                {
                    _Condition = value;
                    OnPropertyChanged("Condition");
                }
            }
        }

        [Editor(typeof(EndStructureLookupListBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public EndStructureLookupValue EntranceStructure
        {
            get { return _EntranceStructure; }
            set
            {
                if (_EntranceStructure != value)
                {
                    _EntranceStructure = value;
                    OnPropertyChanged("EntranceStructure");
                }
            }
        }

        [Editor(typeof(EndStructureLookupListBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public EndStructureLookupValue ExitStructure
        {
            get { return _ExitStructure; }
            set
            {
                if (_ExitStructure != value)
                {
                    _ExitStructure = value;
                    OnPropertyChanged("ExitStructure");
                }
            }
        }

        public bool Hazard
        {
            get { return _Hazard; }
            set
            {
                if (_Hazard != value)
                {
                    _Hazard = value;
                    OnPropertyChanged("Hazard");
                }
            }
        }

        /// <summary>
        /// Length not set
        /// </summary>
        public short Length
        {
            get { return _Length; }
            set
            {
                if (_Length != value)
                {
                    _Length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        public GlobalLengthUnit LengthUnit
        {
            get { return _LengthUnit; }
            set {
                if (_LengthUnit != value)
                {
                    _LengthUnit = value;
                    OnPropertyChanged("LengthUnit");
                }
            }
        }

        public GlobalLengthUnit SizeUnit
        {
            get { return _SizeUnit; }
            set
            {
                if (_SizeUnit != value)
                {
                    _SizeUnit = value;
                    OnPropertyChanged("SizeUnit");
                }
            }
        }

        /// <summary>
        /// Text entry for Length: a string that does not parse as a short leaves Length unchanged
        /// with no error. Example: "12" sets 12 and raises "Length"; "abc" or "40000" (above 32767)
        /// is ignored. No "LengthString" notification is raised.
        /// </summary>
        public string LengthString
        {
            get { return Length.ToString(); }
            set
            {
                short userentry = 0;
                if (short.TryParse(value, out userentry))
                    Length = userentry;
            }
        }

        public short Size
        {
            get { return _Size; }
            set
            {
                if (_Size != value)
                {
                    _Size = value;
                    OnPropertyChanged("Size");
                }
            }
        }

        /// <summary>
        /// Same parsing rule as LengthString: an unparseable or out-of-range string leaves Size as
        /// it was, and only "Size" is notified.
        /// </summary>
        public string SizeString
        {
            get { return Size.ToString(); }
            set
            {
                short sz = 0;
                if (short.TryParse(value, out sz))
                    Size = sz;
            }
        }

        [Editor(typeof(CulvertTypeLookupListBoxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CulvertTypeLookupValue Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Set by OnPropertyChanged on every real change, even when nobody listens; a freshly
        /// constructed culvert reads false because the constructor bypasses the setters.
        /// </summary>
        public bool DataChanged { get; set; }

        #region Constructors

        /// <summary>
        /// Fields are assigned directly, not through the setters, so construction raises no events
        /// and leaves DataChanged false.
        /// </summary>
        public Culvert(CulvertChannelWaterwayRatings condition, EndStructureLookupValue entranceStructure, EndStructureLookupValue exitStructure,
                        bool hazard, short length, short size, CulvertTypeLookupValue type, GlobalLengthUnit LengthUnit, GlobalLengthUnit SizeUnit)
        {
            _Condition = condition;
            _EntranceStructure = entranceStructure;
            _ExitStructure = exitStructure;
            _Hazard = hazard;
            _Length = length;
            _Size = size;
            _Type = type;
            _LengthUnit = LengthUnit;
            _SizeUnit = SizeUnit;
        }
        #endregion

        #region INPC

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        // This method is called by the Set accessor of each property.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));

            // Set after the handlers run, so a handler still sees the previous DataChanged value.
            DataChanged = true;
        }

        #endregion
    }
}
