using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// A group of <see cref="LDCSettings"/> that forms bind to. Data members saved before a member existed keep the
    /// default the member is given in <see cref="SetDefaults"/>, which runs for new and for loaded objects alike.
    /// </summary>
    [DataContract]
    public abstract class LDCSettingsGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// Calls the virtual SetDefaults before any derived constructor body runs, so an override
        /// may only assign fields and must not rely on state a derived constructor sets up.
        /// </summary>
        protected LDCSettingsGroup()
        {
            SetDefaults();
        }

        /// <summary>
        /// DataContractSerializer creates the object without running any constructor, so the
        /// defaults are applied here, before the stored members are read. Members present in the
        /// file then overwrite them, and members the file lacks keep these values.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            SetDefaults();
        }

        /// <summary>
        /// Override to give data members their starting values. This runs once for a new object and
        /// once before each deserialization. Members left out keep their type's zero value, which
        /// is null for strings and lists.
        /// </summary>
        protected virtual void SetDefaults()
        {
        }

        /// <summary>
        /// Not a data member, so a loaded object starts with no handlers, just like a new one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns the value and raises PropertyChanged, with the calling property's name, only
        /// when the value differs under the type's default equality. Rebinding the same value
        /// therefore raises nothing.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>The GPS receiver connection and how the GPS position is drawn on the map.</summary>
    [DataContract]
    public class LDCGPSSettings : LDCSettingsGroup
    {
        /// <summary>
        /// Applied by SetDefaults, so a new object and a file saved without this member both start
        /// at 4800.
        /// </summary>
        public const int DefaultBaud = 4800;
        public const int DefaultCOMTimeoutSeconds = 10;
        public const double DefaultPositionalChangeTolerance = 10;

        [DataMember] private string _COM;
        [DataMember] private int _Baud;
        [DataMember] private int _COMTimeoutSeconds;
        [DataMember] private bool _LimitPositionalChanged;
        [DataMember] private double _PositionalChangeTolerance;
        [DataMember] private int _CrosshairSize;
        [DataMember] private Color _CrosshairColor;
        [DataMember] private int _ArrowSize;
        [DataMember] private Color _ArrowColor;

        protected override void SetDefaults()
        {
            _COM = string.Empty;
            _Baud = DefaultBaud;
            _CrosshairSize = 20;
            _CrosshairColor = Color.Red;
            _ArrowSize = 20;
            _ArrowColor = Color.Blue;
            // These two calls go through the property setters and raise PropertyChanged. That is
            // harmless here because no handler can be attached while the constructor or the
            // deserializer runs.
            ResetTimeout();
            ResetPositional();
        }

        public string COM { get { return _COM; } set { Set(ref _COM, value); } }
        public int Baud { get { return _Baud; } set { Set(ref _Baud, value); } }
        public int COMTimeoutSeconds { get { return _COMTimeoutSeconds; } set { Set(ref _COMTimeoutSeconds, value); } }

        /// <summary>Whether positions are reported only after the receiver moved <see cref="PositionalChangeTolerance"/> feet.</summary>
        public bool LimitPositionalChanged { get { return _LimitPositionalChanged; } set { Set(ref _LimitPositionalChanged, value); } }

        /// <summary>Feet the receiver must move before a new position is reported.</summary>
        public double PositionalChangeTolerance { get { return _PositionalChangeTolerance; } set { Set(ref _PositionalChangeTolerance, value); } }

        public int CrosshairSize { get { return _CrosshairSize; } set { Set(ref _CrosshairSize, value); } }
        public Color CrosshairColor { get { return _CrosshairColor; } set { Set(ref _CrosshairColor, value); } }
        public int ArrowSize { get { return _ArrowSize; } set { Set(ref _ArrowSize, value); } }
        public Color ArrowColor { get { return _ArrowColor; } set { Set(ref _ArrowColor, value); } }

        /// <summary>The settings keep no GPS log options of their own, so there is nothing to reset.</summary>
        public void ResetLogging()
        {
        }

        /// <summary>
        /// Restores both positional members together: every position is reported, and the tolerance
        /// is back at 10 feet for when limiting is turned on again.
        /// </summary>
        public void ResetPositional()
        {
            LimitPositionalChanged = false;
            PositionalChangeTolerance = DefaultPositionalChangeTolerance;
        }

        /// <summary>
        /// Restores 10 seconds, and raises PropertyChanged only if the value was different.
        /// </summary>
        public void ResetTimeout()
        {
            COMTimeoutSeconds = DefaultCOMTimeoutSeconds;
        }
    }

    /// <summary>The last choices of the sign retroreflectivity inspection.</summary>
    [DataContract]
    public class RetroSettings : LDCSettingsGroup
    {
        /// <summary>
        /// Only Procedure gets a default, so BufferDistance starts at 0 feet and the flags at
        /// false, both for new objects and for files that lack them.
        /// </summary>
        [DataMember] private int _BufferDistance;
        [DataMember] private string _Instrument;
        [DataMember] private bool _IsHeadlightsAimed;
        [DataMember] private bool _IsOverSixty;
        [DataMember] private List<string> _PreviousVehicles;
        [DataMember] private string _Procedure;
        [DataMember] private string _Vehicle;

        /// <summary>Feet around the vehicle within which signs are inspected on the move.</summary>
        public int BufferDistance { get { return _BufferDistance; } set { Set(ref _BufferDistance, value); } }
        /// <summary>The last retroreflectometer used; empty until one is typed (a measurement row never stores NULL for it).</summary>
        public string Instrument { get { return _Instrument ?? string.Empty; } set { Set(ref _Instrument, value); } }
        public bool IsHeadlightsAimed { get { return _IsHeadlightsAimed; } set { Set(ref _IsHeadlightsAimed, value); } }
        public bool IsOverSixty { get { return _IsOverSixty; } set { Set(ref _IsOverSixty, value); } }
        public string Procedure { get { return _Procedure; } set { Set(ref _Procedure, value); } }

        /// <summary>The inspection vehicle; each new one is remembered first in <see cref="PreviousVehicles"/>.</summary>
        public string Vehicle
        {
            get { return _Vehicle; }
            set
            {
                // The field is set even to a blank value. PreviousVehicles is updated on every
                // set, even when the value is unchanged, so picking an earlier vehicle moves it
                // back to the front.
                Set(ref _Vehicle, value);
                // Blank or whitespace vehicles are stored in Vehicle but never remembered.
                if (string.IsNullOrWhiteSpace(value))
                    return;
                // The match ignores case, so setting "van 2" after "Van 2" leaves one entry, the
                // new spelling, at the front. This list has no length limit, and changing it
                // raises no PropertyChanged.
                PreviousVehicles.RemoveAll(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
                PreviousVehicles.Insert(0, value);
            }
        }

        /// <summary>
        /// Created on first read, because neither SetDefaults nor the deserializer supplies a list.
        /// </summary>
        public List<string> PreviousVehicles => _PreviousVehicles ?? (_PreviousVehicles = new List<string>());

        /// <summary>No procedure chosen yet: the name of the sign model's RetroVisualProcedureType.None, which the retro forms parse.</summary>
        protected override void SetDefaults()
        {
            _Procedure = "None";
        }
    }

    /// <summary>The values a new driveway starts with (lookup IDs and units as stored in the database).</summary>
    [DataContract]
    public class DrivewayDefaultSettings : LDCSettingsGroup
    {
        /// <summary>
        /// There is no SetDefaults override, so every lookup ID and unit starts at 0 and the texts
        /// at null, both for new objects and for files that lack them.
        /// </summary>
        [DataMember] private short _Condition;
        [DataMember] private short _CulvertType;
        [DataMember] private short _DriveType;
        [DataMember] private short _Entrance;
        [DataMember] private short _Exit;
        [DataMember] private byte _LengthUnit;
        [DataMember] private string _ParcelNumber;
        [DataMember] private string _PermitNumber;
        [DataMember] private int _Size;
        [DataMember] private byte _SizeUnit;
        [DataMember] private short _SurfaceType;

        public short Condition { get { return _Condition; } set { Set(ref _Condition, value); } }
        public short CulvertType { get { return _CulvertType; } set { Set(ref _CulvertType, value); } }
        public short DriveType { get { return _DriveType; } set { Set(ref _DriveType, value); } }
        public short Entrance { get { return _Entrance; } set { Set(ref _Entrance, value); } }
        public short Exit { get { return _Exit; } set { Set(ref _Exit, value); } }
        public byte LengthUnit { get { return _LengthUnit; } set { Set(ref _LengthUnit, value); } }
        public string ParcelNumber { get { return _ParcelNumber; } set { Set(ref _ParcelNumber, value); } }
        public string PermitNumber { get { return _PermitNumber; } set { Set(ref _PermitNumber, value); } }
        public int Size { get { return _Size; } set { Set(ref _Size, value); } }
        public byte SizeUnit { get { return _SizeUnit; } set { Set(ref _SizeUnit, value); } }
        public short SurfaceType { get { return _SurfaceType; } set { Set(ref _SurfaceType, value); } }
    }

    /// <summary>The values a new point pavement marking starts with.</summary>
    [DataContract]
    public class PointMarkDefaultSettings : LDCSettingsGroup
    {
        /// <summary>
        /// There is no SetDefaults override, so the numbers start at 0, the flags (UseDefaults
        /// included) at false and the texts at null.
        /// </summary>
        [DataMember] private bool _BlackContrast;
        [DataMember] private int _Color;
        [DataMember] private string _Description;
        [DataMember] private byte _LaneDirection;
        [DataMember] private int _LateralOffset;
        [DataMember] private int _Length;
        [DataMember] private int _LengthUnit;
        [DataMember] private int _MarkType;
        [DataMember] private int _Material;
        [DataMember] private short _MaterialThickness;
        [DataMember] private string _Memo;
        [DataMember] private int _OffsetSide;
        [DataMember] private int _OffsetUnit;
        [DataMember] private string _ProjectID;
        [DataMember] private bool _Recessed;
        [DataMember] private bool _UseDefaults;
        [DataMember] private int _Width;
        [DataMember] private int _WidthUnit;

        public bool BlackContrast { get { return _BlackContrast; } set { Set(ref _BlackContrast, value); } }
        public int Color { get { return _Color; } set { Set(ref _Color, value); } }
        public string Description { get { return _Description; } set { Set(ref _Description, value); } }
        public byte LaneDirection { get { return _LaneDirection; } set { Set(ref _LaneDirection, value); } }
        public int LateralOffset { get { return _LateralOffset; } set { Set(ref _LateralOffset, value); } }
        public int Length { get { return _Length; } set { Set(ref _Length, value); } }
        public int LengthUnit { get { return _LengthUnit; } set { Set(ref _LengthUnit, value); } }
        public int MarkType { get { return _MarkType; } set { Set(ref _MarkType, value); } }
        public int Material { get { return _Material; } set { Set(ref _Material, value); } }
        public short MaterialThickness { get { return _MaterialThickness; } set { Set(ref _MaterialThickness, value); } }
        public string Memo { get { return _Memo; } set { Set(ref _Memo, value); } }
        public int OffsetSide { get { return _OffsetSide; } set { Set(ref _OffsetSide, value); } }
        public int OffsetUnit { get { return _OffsetUnit; } set { Set(ref _OffsetUnit, value); } }
        public string ProjectID { get { return _ProjectID; } set { Set(ref _ProjectID, value); } }
        public bool Recessed { get { return _Recessed; } set { Set(ref _Recessed, value); } }
        public bool UseDefaults { get { return _UseDefaults; } set { Set(ref _UseDefaults, value); } }
        public int Width { get { return _Width; } set { Set(ref _Width, value); } }
        public int WidthUnit { get { return _WidthUnit; } set { Set(ref _WidthUnit, value); } }
    }

    /// <summary>The values a new guardrail starts with (columns of the Grail table).</summary>
    [DataContract]
    public class GuardrailDefaultSettings : LDCSettingsGroup
    {
        [DataMember] private short _ApproachEnd;
        [DataMember] private bool _ApproachFlared;
        [DataMember] private decimal _Clearance;
        [DataMember] private DateTime _DateBuilt;
        [DataMember] private DateTime _DateInventoried;
        [DataMember] private short _DepartingEnd;
        [DataMember] private bool _DepartingFlared;
        [DataMember] private string _Description;
        [DataMember] private bool _HasReflectors;
        [DataMember] private int _HeightUnit;
        [DataMember] private decimal _LateralOffset;
        [DataMember] private string _Memo;
        [DataMember] private int _OffsetUnit;
        [DataMember] private decimal _PostSpacing;
        [DataMember] private short _Purpose;
        [DataMember] private decimal _RailHeight;
        [DataMember] private short _ReflectorCount;
        [DataMember] private byte _SideOfStreet;

        /// <summary>
        /// Dates start at 1900-01-01 rather than DateTime.MinValue, and the two texts start empty
        /// rather than null. The other members start at 0 or false, both for new objects and for
        /// files saved without them.
        /// </summary>
        protected override void SetDefaults()
        {
            _DateBuilt = new DateTime(1900, 1, 1);
            _DateInventoried = new DateTime(1900, 1, 1);
            _Description = string.Empty;
            _Memo = string.Empty;
        }

        public short ApproachEnd { get { return _ApproachEnd; } set { Set(ref _ApproachEnd, value); } }
        public bool ApproachFlared { get { return _ApproachFlared; } set { Set(ref _ApproachFlared, value); } }
        public decimal Clearance { get { return _Clearance; } set { Set(ref _Clearance, value); } }
        public DateTime DateBuilt { get { return _DateBuilt; } set { Set(ref _DateBuilt, value); } }
        public DateTime DateInventoried { get { return _DateInventoried; } set { Set(ref _DateInventoried, value); } }
        public short DepartingEnd { get { return _DepartingEnd; } set { Set(ref _DepartingEnd, value); } }
        public bool DepartingFlared { get { return _DepartingFlared; } set { Set(ref _DepartingFlared, value); } }
        public string Description { get { return _Description; } set { Set(ref _Description, value); } }
        public bool HasReflectors { get { return _HasReflectors; } set { Set(ref _HasReflectors, value); } }
        public int HeightUnit { get { return _HeightUnit; } set { Set(ref _HeightUnit, value); } }
        public decimal LateralOffset { get { return _LateralOffset; } set { Set(ref _LateralOffset, value); } }
        public string Memo { get { return _Memo; } set { Set(ref _Memo, value); } }
        public int OffsetUnit { get { return _OffsetUnit; } set { Set(ref _OffsetUnit, value); } }
        public decimal PostSpacing { get { return _PostSpacing; } set { Set(ref _PostSpacing, value); } }
        public short Purpose { get { return _Purpose; } set { Set(ref _Purpose, value); } }
        public decimal RailHeight { get { return _RailHeight; } set { Set(ref _RailHeight, value); } }
        public short ReflectorCount { get { return _ReflectorCount; } set { Set(ref _ReflectorCount, value); } }
        public byte SideOfStreet { get { return _SideOfStreet; } set { Set(ref _SideOfStreet, value); } }
    }

    /// <summary>A default guardrail post (lookup ID of its type, size, description and quantity).</summary>
    [DataContract]
    public class GuardrailPostDefaultSettings : LDCSettingsGroup
    {
        /// <summary>
        /// Post, beam and block defaults override nothing: the type and quantity start at 0, and
        /// the size and description at null.
        /// </summary>
        [DataMember] private int _PostType;
        [DataMember] private string _PostSize;
        [DataMember] private string _PostDescription;
        [DataMember] private short _PostQuantity;

        public int PostType { get { return _PostType; } set { Set(ref _PostType, value); } }
        public string PostSize { get { return _PostSize; } set { Set(ref _PostSize, value); } }
        public string PostDescription { get { return _PostDescription; } set { Set(ref _PostDescription, value); } }
        public short PostQuantity { get { return _PostQuantity; } set { Set(ref _PostQuantity, value); } }
    }

    /// <summary>A default guardrail beam.</summary>
    [DataContract]
    public class GuardrailBeamDefaultSettings : LDCSettingsGroup
    {
        [DataMember] private int _BeamType;
        [DataMember] private string _BeamSize;
        [DataMember] private string _BeamDescription;
        [DataMember] private short _BeamQuantity;

        public int BeamType { get { return _BeamType; } set { Set(ref _BeamType, value); } }
        public string BeamSize { get { return _BeamSize; } set { Set(ref _BeamSize, value); } }
        public string BeamDescription { get { return _BeamDescription; } set { Set(ref _BeamDescription, value); } }
        public short BeamQuantity { get { return _BeamQuantity; } set { Set(ref _BeamQuantity, value); } }
    }

    /// <summary>A default guardrail block.</summary>
    [DataContract]
    public class GuardrailBlockDefaultSettings : LDCSettingsGroup
    {
        [DataMember] private int _BlockType;
        [DataMember] private string _BlockSize;
        [DataMember] private string _BlockDescription;
        [DataMember] private short _BlockQuantity;

        public int BlockType { get { return _BlockType; } set { Set(ref _BlockType, value); } }
        public string BlockSize { get { return _BlockSize; } set { Set(ref _BlockSize, value); } }
        public string BlockDescription { get { return _BlockDescription; } set { Set(ref _BlockDescription, value); } }
        public short BlockQuantity { get { return _BlockQuantity; } set { Set(ref _BlockQuantity, value); } }
    }
}
