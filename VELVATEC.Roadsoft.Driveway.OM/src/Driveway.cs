/*
 * Driveway record built on a DrivewayLocation. Its attributes, a nested Culvert and its lookup
 * choices live in one DrivewayData struct and are exposed as properties that raise change events.
 * Data is read and written through DAL.OMDAL. The ID constructor loads from storage, and so does
 * the location constructor when that location's ID is positive; the long constructor instead seeds
 * defaults for a record not yet stored. Custom fields come from DrivewayCustomFieldsApp.DBContext,
 * read lazily or refreshed after load and insert. Save picks update or insert by ID and then
 * clears change tracking, including the culvert's flag.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Drawing.Design;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using GlobalLengthUnit = VELVATEC.Roadsoft.Shared.PCL.GlobalLengthUnit;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// Most numeric measurements have a short value, a ...String twin for text entry, and a
    /// GlobalLengthUnit. Every setter raises OnPropertyChanged only when the new value differs from
    /// the stored one.
    /// </summary>
    public class Driveway : DrivewayLocation
    {
        #region "Variables - General"

        /// <summary>
        /// Because this is a struct held in a field, the setters and Load write into _DrivewayData
        /// in place. new DrivewayData() zeroes every member: strings and lookups start null,
        /// numbers start at 0, and each unit starts at the GlobalLengthUnit value 0.
        /// </summary>
        internal struct DrivewayData
        {
            /// <summary>
            /// Culvert carries its own DataChanged flag, which this record's DataChanged folds in.
            /// </summary>
            internal Culvert Culvert;
            internal DriveTypeLookupValue DriveType;
            internal short LeftFlare;
            internal short LeftRadius;
            internal short LeftSight;
            internal string Memo;
            internal bool MultiUnit;
            internal string ParcelNumber;
            internal string PermitNumber;
            internal short RightFlare;
            internal short RightRadius;
            internal short RightSight;
            internal short SideOfStreet;
            internal short Slope;
            internal short SurfaceLength;
            internal DrivewaySurfaceTypeLookupValue SurfaceType;
            internal short SurfaceWidth;
            internal bool TrafficSeparator;
            internal GlobalLengthUnit LeftFlareUnit;
            internal GlobalLengthUnit LeftRadiusUnit;
            internal GlobalLengthUnit LeftSightUnit;
            internal GlobalLengthUnit RightFlareUnit;
            internal GlobalLengthUnit RightRadiusUnit;
            internal GlobalLengthUnit RightSightUnit;
            internal GlobalLengthUnit SurfaceLengthUnit;
            internal GlobalLengthUnit SurfaceWidthUnit;
        }

        private DrivewayData _DrivewayData;
        /// <summary>
        /// Stays null until CustomFields is first read, or until Load or Save assigns it.
        /// </summary>
        private DrivewayCustomFieldsAddOn _CustomFields;

        #endregion "Variables - General"

        #region "Constructors"

        /// <summary>
        /// Always queries storage for ID. If no row comes back, the zeroed struct from the previous
        /// line remains.
        /// </summary>
        public Driveway(int ID) : base(ID)
        {
            _DrivewayData = new DrivewayData();
            Load(ID);
        }

        /// <summary>
        /// Loads driveway data only for a stored location (ID &gt; 0). Otherwise the struct stays
        /// zeroed, unlike the long constructor, which sets Feet units and an undefined surface
        /// type.
        /// </summary>
        public Driveway(DrivewayLocation drivewayLocation) : base(drivewayLocation)
        {
            _DrivewayData = new DrivewayData();
            if (drivewayLocation.ID > 0)
            {
                Load(drivewayLocation.ID);
            }
        }

        /// <summary>
        /// For a driveway not yet in storage: the location values go to the base, and every
        /// attribute gets an explicit default, leaving only Culvert and DriveType null.
        /// </summary>
        public Driveway(int PRNo, decimal milepoint, decimal referenceMiles, string PtID, int FWSegID, short RSside, bool isGPS, decimal latitude, decimal longitude) : base(PRNo, milepoint, referenceMiles, PtID, FWSegID, RSside, isGPS, latitude, longitude)
        {
            _DrivewayData = new DrivewayData();

            _DrivewayData.Culvert = null;
            _DrivewayData.DriveType = null;
            _DrivewayData.SideOfStreet = 0;
            // Starts with the lookup's UndefinedValue object rather than null.
            _DrivewayData.SurfaceType = DrivewaySurfaceTypeLookupValue.UndefinedValue;
            _DrivewayData.SurfaceWidth = 0;
            _DrivewayData.SurfaceLength = 0;
            _DrivewayData.TrafficSeparator = false;
            _DrivewayData.MultiUnit = false;
            _DrivewayData.Slope = 0;
            _DrivewayData.LeftSight = 0;
            _DrivewayData.RightSight = 0;
            _DrivewayData.LeftRadius = 0;
            _DrivewayData.RightRadius = 0;
            _DrivewayData.LeftFlare = 0;
            _DrivewayData.RightFlare = 0;
            _DrivewayData.PermitNumber = "";
            _DrivewayData.ParcelNumber = "";
            _DrivewayData.Memo = "";
            _DrivewayData.RightRadius = 0;
            _DrivewayData.RightFlare = 0;
            _DrivewayData.RightFlareUnit = GlobalLengthUnit.Feet;
            _DrivewayData.RightRadiusUnit = GlobalLengthUnit.Feet;
            _DrivewayData.RightSightUnit = GlobalLengthUnit.Feet;
            _DrivewayData.LeftFlareUnit = GlobalLengthUnit.Feet;
            _DrivewayData.LeftRadiusUnit = GlobalLengthUnit.Feet;
            _DrivewayData.LeftSightUnit = GlobalLengthUnit.Feet;
            _DrivewayData.SurfaceLengthUnit = GlobalLengthUnit.Feet;
            _DrivewayData.SurfaceWidthUnit = GlobalLengthUnit.Feet;
        }

        #endregion "Constructors"

        #region "Properties Modifed For Change Tracking"

        /// <summary>
        /// Reports a change if either the base location fields or the culvert changed, so editing
        /// only culvert values still marks the driveway as changed.
        /// </summary>
        public override bool DataChanged
        {
            get { return (base.DataChanged || (_DrivewayData.Culvert != null && _DrivewayData.Culvert.DataChanged)); }
            protected set
            {
                base.DataChanged = value;
                // Only a reset to false is pushed down to the culvert. Setting true touches just
                // the base flag, and the getter still ORs in the culvert's own state.
                if (!value)
                {
                    if (_DrivewayData.Culvert != null)
                        _DrivewayData.Culvert.DataChanged = value;
                }
            }
        }

        #endregion "Properties Modifed For Change Tracking"

        #region "Properties - General"

        public Culvert culvert
        {
            get { return _DrivewayData.Culvert; }
            set
            {
                // The event name is the lower-case "culvert", matching this property's name.
                if (_DrivewayData.Culvert != value)
                {
                    _DrivewayData.Culvert = value;
                    OnPropertyChanged("culvert");
                }
            }
        }

        [Browsable(false)]
        public DrivewayCustomFieldsAddOn CustomFields
        {
            get
            {
                // Lazy load: the first read fetches custom fields for the current ID, and
                // assigning null makes the next read fetch again. For an unsaved record that ID is
                // 0 or below, which is why Save re-reads after insert.
                if (_CustomFields == null)
                {
                    _CustomFields = DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields.Retrieve(ID);
                }
                return _CustomFields;
            }

            set
            {
                _CustomFields = value;
            }
        }

        [Editor(typeof (DriveTypeLookupListBoxEditor), typeof (UITypeEditor))]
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

        public short LeftFlare
        {
            get { return _DrivewayData.LeftFlare; }
            set
            {
                if (_DrivewayData.LeftFlare != value)
                {
                    _DrivewayData.LeftFlare = value;
                    OnPropertyChanged("LeftFlare");
                }
            }
        }

        /// <summary>
        /// Text form for editors. short.TryParse accepts surrounding spaces and a leading sign but
        /// no thousands separator, so " -5 " sets -5. Text it rejects, such as "abc", "", "1,000"
        /// or "40000" (above 32767), returns silently and leaves LeftFlare unchanged.
        /// </summary>
        public string LeftFlareString
        {
            get { return LeftFlare.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                // Going through the LeftFlare property, not the field, keeps the change check and
                // the LeftFlare event.
                LeftFlare = shortValue;
            }
        }

        public short LeftRadius
        {
            get { return _DrivewayData.LeftRadius; }
            set
            {
                if (_DrivewayData.LeftRadius != value)
                {
                    _DrivewayData.LeftRadius = value;
                    OnPropertyChanged("LeftRadius");
                }
            }
        }

        /// <summary>
        /// Same parse rule as LeftFlareString; rejected text leaves LeftRadius as it was.
        /// </summary>
        public string LeftRadiusString
        {
            get { return LeftRadius.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                LeftRadius = shortValue;
            }
        }

        public short LeftSight
        {
            get { return _DrivewayData.LeftSight; }
            set
            {
                if (_DrivewayData.LeftSight != value)
                {
                    _DrivewayData.LeftSight = value;
                    OnPropertyChanged("LeftSight");
                }
            }
        }

        /// <summary>
        /// A successful parse of the same number already stored raises no event, because the
        /// LeftSight setter compares first.
        /// </summary>
        public string LeftSightString
        {
            get { return LeftSight.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                LeftSight = shortValue;
            }
        }

        /// <summary>
        /// Shown in the "Memo" category and edited with the TextBoxEditor.
        /// </summary>
        [Category("Memo")]
        [DisplayName("Memo")]
        [Editor(typeof (DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof (UITypeEditor))]
        public string Memo
        {
            get { return _DrivewayData.Memo; }
            set
            {
                // Strings compare by value, so re-assigning identical text is silent. Null and ""
                // differ, though, so replacing a loaded null with "" raises the event.
                if (_DrivewayData.Memo != value)
                {
                    _DrivewayData.Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        public bool MultiUnit
        {
            get { return _DrivewayData.MultiUnit; }
            set
            {
                if (_DrivewayData.MultiUnit != value)
                {
                    _DrivewayData.MultiUnit = value;
                    OnPropertyChanged("MultiUnit");
                }
            }
        }

        /// <summary>
        /// Kept as free text with no length or format check here; Load copies it from column
        /// ParcelNum.
        /// </summary>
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

        /// <summary>
        /// Loaded from column PermitNum; the long constructor starts it as "".
        /// </summary>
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

        public short RightFlare
        {
            get { return _DrivewayData.RightFlare; }
            set
            {
                if (_DrivewayData.RightFlare != value)
                {
                    _DrivewayData.RightFlare = value;
                    OnPropertyChanged("RightFlare");
                }
            }
        }

        /// <summary>
        /// Rejected text, for example "12.5", which is not an integer, leaves RightFlare unchanged.
        /// </summary>
        public string RightFlareString
        {
            get { return RightFlare.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                RightFlare = shortValue;
            }
        }

        public short RightRadius
        {
            get { return _DrivewayData.RightRadius; }
            set
            {
                if (_DrivewayData.RightRadius != value)
                {
                    _DrivewayData.RightRadius = value;
                    OnPropertyChanged("RightRadius");
                }
            }
        }

        /// <summary>
        /// Sets RightRadius through its property only after a successful short parse.
        /// </summary>
        public string RightRadiusString
        {
            get { return RightRadius.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                RightRadius = shortValue;
            }
        }

        public short RightSight
        {
            get { return _DrivewayData.RightSight; }
            set
            {
                if (_DrivewayData.RightSight != value)
                {
                    _DrivewayData.RightSight = value;
                    OnPropertyChanged("RightSight");
                }
            }
        }

        /// <summary>
        /// Same silent-ignore parse as the other ...String properties, applied to RightSight.
        /// </summary>
        public string RightSightString
        {
            get { return RightSight.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                RightSight = shortValue;
            }
        }

        /// <summary>
        /// A raw short with no range check here; Load copies it from column SideOfSt.
        /// </summary>
        public short SideOfStreet
        {
            get { return _DrivewayData.SideOfStreet; }
            set
            {
                if (_DrivewayData.SideOfStreet != value)
                {
                    _DrivewayData.SideOfStreet = value;
                    OnPropertyChanged("SideOfStreet");
                }
            }
        }

        public short Slope
        {
            get { return _DrivewayData.Slope; }
            set
            {
                if (_DrivewayData.Slope != value)
                {
                    _DrivewayData.Slope = value;
                    OnPropertyChanged("Slope");
                }
            }
        }

        /// <summary>
        /// Negative input parses, so "-3" sets Slope to -3; values outside -32768..32767 are
        /// ignored.
        /// </summary>
        public string SlopeString
        {
            get { return Slope.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                Slope = shortValue;
            }
        }

        public short SurfaceLength
        {
            get { return _DrivewayData.SurfaceLength; }
            set
            {
                if (_DrivewayData.SurfaceLength != value)
                {
                    _DrivewayData.SurfaceLength = value;
                    OnPropertyChanged("SurfaceLength");
                }
            }
        }

        /// <summary>
        /// Parses into SurfaceLength and ignores text that is not a short.
        /// </summary>
        public string SurfaceLengthString
        {
            get { return SurfaceLength.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                SurfaceLength = shortValue;
            }
        }

        /// <summary>
        /// Stored as the lookup object that Load gets from
        /// Lookups.DrivewaySurfaceTypeLookup.GetByID.
        /// </summary>
        public DrivewaySurfaceTypeLookupValue SurfaceType
        {
            get { return _DrivewayData.SurfaceType; }
            set
            {
                if (_DrivewayData.SurfaceType != value)
                {
                    _DrivewayData.SurfaceType = value;
                    // Notifies through base.OnPropertyChanged directly, where the other setters
                    // call OnPropertyChanged unqualified.
                    base.OnPropertyChanged("SurfaceType");
                }
            }
        }

        public short SurfaceWidth
        {
            get { return _DrivewayData.SurfaceWidth; }
            set
            {
                if (_DrivewayData.SurfaceWidth != value)
                {
                    _DrivewayData.SurfaceWidth = value;
                    OnPropertyChanged("SurfaceWidth");
                }
            }
        }

        /// <summary>
        /// Parses into SurfaceWidth; failed parses keep the old width.
        /// </summary>
        public string SurfaceWidthString
        {
            get { return SurfaceWidth.ToString(); }
            set
            {
                short shortValue = 0;
                if (!short.TryParse(value, out shortValue))
                    return;
                SurfaceWidth = shortValue;
            }
        }

        public bool TrafficSeparator
        {
            get { return _DrivewayData.TrafficSeparator; }
            set
            {
                if (_DrivewayData.TrafficSeparator != value)
                {
                    _DrivewayData.TrafficSeparator = value;
                    OnPropertyChanged("TrafficSeparator");
                }
            }
        }

        /// <summary>
        /// Unit properties are separate from their values: changing RightFlareUnit does not convert
        /// RightFlare, and both are stored as given.
        /// </summary>
        public GlobalLengthUnit RightFlareUnit
        {
            get { return _DrivewayData.RightFlareUnit; }
            set
            {
                if (_DrivewayData.RightFlareUnit != value)
                {
                    _DrivewayData.RightFlareUnit = value;
                    OnPropertyChanged("RightFlareUnit");
                }
            }
        }

        public GlobalLengthUnit RightRadiusUnit
        {
            get { return _DrivewayData.RightRadiusUnit; }
            set
            {
                if (_DrivewayData.RightRadiusUnit != value)
                {
                    _DrivewayData.RightRadiusUnit = value;
                    OnPropertyChanged("RightRadiusUnit");
                }
            }
        }

        public GlobalLengthUnit RightSightUnit
        {
            get { return _DrivewayData.RightSightUnit; }
            set
            {
                if (_DrivewayData.RightSightUnit != value)
                {
                    _DrivewayData.RightSightUnit = value;
                    OnPropertyChanged("RightSightUnit");
                }
            }
        }

        public GlobalLengthUnit LeftFlareUnit
        {
            get { return _DrivewayData.LeftFlareUnit; }
            set
            {
                if (_DrivewayData.LeftFlareUnit != value)
                {
                    _DrivewayData.LeftFlareUnit = value;
                    OnPropertyChanged("LeftFlareUnit");
                }
            }
        }

        public GlobalLengthUnit LeftRadiusUnit
        {
            get { return _DrivewayData.LeftRadiusUnit; }
            set
            {
                if (_DrivewayData.LeftRadiusUnit != value)
                {
                    _DrivewayData.LeftRadiusUnit = value;
                    OnPropertyChanged("LeftRadiusUnit");
                }
            }
        }

        public GlobalLengthUnit LeftSightUnit
        {
            get { return _DrivewayData.LeftSightUnit; }
            set
            {
                if (_DrivewayData.LeftSightUnit != value)
                {
                    _DrivewayData.LeftSightUnit = value;
                    OnPropertyChanged("LeftSightUnit");
                }
            }
        }

        /// <summary>
        /// Together with SurfaceWidthUnit, stored in its own column and parsed separately by Load.
        /// </summary>
        public GlobalLengthUnit SurfaceLengthUnit
        {
            get { return _DrivewayData.SurfaceLengthUnit; }
            set
            {
                if (_DrivewayData.SurfaceLengthUnit != value)
                {
                    _DrivewayData.SurfaceLengthUnit = value;
                    OnPropertyChanged("SurfaceLengthUnit");
                }
            }
        }

        public GlobalLengthUnit SurfaceWidthUnit
        {
            get { return _DrivewayData.SurfaceWidthUnit; }
            set
            {
                if (_DrivewayData.SurfaceWidthUnit != value)
                {
                    _DrivewayData.SurfaceWidthUnit = value;
                    OnPropertyChanged("SurfaceWidthUnit");
                }
            }
        }

        #endregion "Properties - General"

        #region "Subroutines - General"

        /// <summary>
        /// Reads the rows for DrivewayID and copies their columns into _DrivewayData. If several
        /// rows come back the last one wins. If none do, the fields keep their prior values, but
        /// custom fields are still retrieved.
        /// </summary>
        private void Load(int DrivewayID)
        {
            using (DataTable dataTable = DAL.OMDAL.Driveway.GetDriveway(DrivewayID))
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // (short) and (bool) unbox directly, so a column holding DBNull or another
                    // type throws InvalidCastException. Any short is accepted as a rating, since
                    // enum casts are not range-checked.
                    var culvCond = (CulvertChannelWaterwayRatings)((short)dataRow["CulvCond"]);
                    // Entrance and exit both resolve through the same EndStructureLookup.
                    var culvEntrance = Lookups.EndStructureLookup.GetByID((short)dataRow["CulvEntr"]);
                    var culvExit = Lookups.EndStructureLookup.GetByID((short)dataRow["CulvExit"]);
                    var culvHazard = (bool)dataRow["Hazard"];
                    var culvLength = (short)dataRow["CulvLength"];
                    var culvSize = (short)dataRow["CulvSize"];
                    GlobalLengthUnit culvLengthUnit;
                    GlobalLengthUnit culvSizeUnit;
                    // Culvert units use TryParse. Non-numeric text or a number above 255 leaves
                    // unitData at 0, so the unit becomes the GlobalLengthUnit value 0 instead of
                    // throwing.
                    byte unitData = 0;
                    byte.TryParse(dataRow["LengthUnit"].ToSafeString(), out unitData);
                    culvLengthUnit = (GlobalLengthUnit)unitData;
                    unitData = 0;
                    byte.TryParse(dataRow["SizeUnit"].ToSafeString(), out unitData);
                    culvSizeUnit = (GlobalLengthUnit)unitData;
                    var culvType = Lookups.CulvertTypeLookup.GetByID((short)dataRow["CulvType"]);

                    // Fields are written straight into the struct, bypassing the property setters,
                    // so no change events fire during load.
                    _DrivewayData.Culvert = new Culvert(culvCond, culvEntrance, culvExit, culvHazard, culvLength, culvSize, culvType, culvLengthUnit, culvSizeUnit);
                    _DrivewayData.DriveType = Lookups.DriveTypeLookup.GetByID((short)dataRow["DriveType"]);
                    _DrivewayData.LeftFlare = (short)dataRow["LeftFlare"];
                    _DrivewayData.LeftRadius = (short)dataRow["LeftRadius"];
                    _DrivewayData.LeftSight = (short)dataRow["LeftSight"];
                    _DrivewayData.Memo = dataRow["Memo"].ToString();
                    _DrivewayData.MultiUnit = (bool)dataRow["MultiUnit"];
                    _DrivewayData.ParcelNumber = dataRow["ParcelNum"].ToString();
                    _DrivewayData.PermitNumber = dataRow["PermitNum"].ToString();
                    _DrivewayData.RightFlare = (short)dataRow["RightFlare"];
                    _DrivewayData.RightRadius = (short)dataRow["RightRadius"];
                    _DrivewayData.RightSight = (short)dataRow["RightSight"];
                    _DrivewayData.SideOfStreet = (short)dataRow["SideOfSt"];
                    _DrivewayData.Slope = (short)dataRow["Slope"];
                    _DrivewayData.SurfaceLength = (short)dataRow["SurfLength"];
                    _DrivewayData.SurfaceType = Lookups.DrivewaySurfaceTypeLookup.GetByID((short)dataRow["SurfType"]);
                    _DrivewayData.SurfaceWidth = (short)dataRow["SurfWidth"];
                    _DrivewayData.TrafficSeparator = (bool)dataRow["TrafficSep"];
                    // Driveway units use byte.Parse, unlike the culvert units above. Text that is
                    // not a whole number from 0 to 255 throws FormatException or
                    // OverflowException, which ends the load.
                    _DrivewayData.LeftFlareUnit = (GlobalLengthUnit)byte.Parse(dataRow["LeftFlareUnit"].ToSafeString());
                    _DrivewayData.LeftRadiusUnit = (GlobalLengthUnit)byte.Parse(dataRow["LeftRadiusUnit"].ToSafeString());
                    _DrivewayData.LeftSightUnit = (GlobalLengthUnit)byte.Parse(dataRow["LeftSightUnit"].ToSafeString());
                    _DrivewayData.RightFlareUnit = (GlobalLengthUnit)byte.Parse(dataRow["RightFlareUnit"].ToSafeString());
                    _DrivewayData.RightRadiusUnit = (GlobalLengthUnit)byte.Parse(dataRow["RightRadiusUnit"].ToSafeString());
                    _DrivewayData.RightSightUnit = (GlobalLengthUnit)byte.Parse(dataRow["RightSightUnit"].ToSafeString());
                    _DrivewayData.SurfaceLengthUnit = (GlobalLengthUnit)byte.Parse(dataRow["SurfaceLengthUnit"].ToSafeString());
                    _DrivewayData.SurfaceWidthUnit = (GlobalLengthUnit)byte.Parse(dataRow["SurfaceWidthUnit"].ToSafeString());
                }
                // Assigned through the setter after every load, replacing any instance cached
                // earlier.
                CustomFields = DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields.Retrieve(ID);
            }
        }

        #endregion "Subroutines - General"

        #region "Methods - General"

        public void Save()
        {
            // A positive ID means the record already exists, so it is updated; otherwise it is
            // inserted.
            if (ID > 0)
            {
                // Custom fields are saved before the driveway row. ?. skips them when CustomFields
                // returns null, and reading the property may first trigger its lazy retrieval.
                CustomFields?.Save();
                DAL.OMDAL.Driveway.Update(this);
            }
            else
            {
                // The key returned by Insert becomes the ID. On this path custom fields are not
                // saved, only fetched for the new key, replacing any fetched earlier under the old
                // ID.
                _ID = DAL.OMDAL.Driveway.Insert(this);
                CustomFields = DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields.Retrieve(_ID);
            }
            // Runs last, so a failed update or insert, which throws before here, leaves the record
            // still marked as changed. Passing false also clears the culvert's flag.
            DataChanged = false;
        }

        public string ToPrettyString()
        {
            // {3} comes first, so the output is PR.Name, " MP: ", the milepoint to three decimals,
            // a newline, then Description. A milepoint of 2.5 renders as "2.500".
            return string.Format("{3} MP: {0:0.000}{1}{2}", Milepoint, Environment.NewLine, Description, PR.Name);
        }

        #endregion "Methods - General"
    }
}
