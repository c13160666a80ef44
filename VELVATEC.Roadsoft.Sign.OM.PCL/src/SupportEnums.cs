#region USINGS

using System.ComponentModel;

using DALRINOR.Common.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Corresponds to SignNITBackgroundCodes.BackgroundCode
    /// </summary>
    public enum BackgroundColor : byte
    {
        /// <summary>
        /// Undefined
        /// </summary>
        None,

        /// <summary>
        /// Black
        /// </summary>
        Black,

        /// <summary>
        /// White
        /// </summary>
        White,

        /// <summary>
        /// Green
        /// </summary>
        Green,

        /// <summary>
        /// Yellow
        /// </summary>
        Yellow,

        /// <summary>
        /// Red
        /// </summary>
        Red,

        /// <summary>
        /// Blue
        /// </summary>
        Blue,

        /// <summary>
        /// Orange
        /// </summary>
        Orange,

        /// <summary>
        /// Brown
        /// </summary>
        Brown,

        /// <summary>
        /// Names other versions use for no colour.
        /// </summary>
        NONE = None,
        CLEAR = None
    }

    /// <summary>
    /// Corresponds to Inspections.ConditionCode
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<Condition>))]
    public enum Condition
    {
        /// <summary>
        /// Not Rated
        /// </summary>
        [Description("Not Rated")]
        NotRated,

        /// <summary>
        /// Satisfactory
        /// </summary>
        Satisfactory,

        /// <summary>
        /// Satisfactory Note
        /// </summary>
        [Description("Satisfactory Note")]
        SatisfactoryNote,

        /// <summary>
        /// Replace
        /// </summary>
        Replace,

        /// <summary>
        /// Repair
        /// </summary>
        Repair,

        /// <summary>
        /// Missing
        /// </summary>
        Missing,

        /// <summary>
        /// Maintain
        /// </summary>
        Maintain,

        /// <summary>
        /// System Change
        /// </summary>
        [Description("System Change")]
        SystemChange,

        /// <summary>
        /// Flag
        /// </summary>
        Flag,

        /// <summary>
        /// Names the inspection dialogs use: Good for Satisfactory; Unrated and Offline for a sign
        /// or support that gives no rating this time.
        /// </summary>
        Good = Satisfactory,
        Unrated = NotRated,
        Offline = NotRated
    }

    /// <summary>
    /// Corresponds to DirectionsNIT Codes
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<DirectionFaces>))]
    public enum DirectionFaces
    {
        /// <summary>
        /// Undefined
        /// </summary>
        TBD,

        /// <summary>
        /// North
        /// </summary>
        North = 1,

        /// <summary>
        /// North East
        /// </summary>
        NorthEast,

        /// <summary>
        /// East
        /// </summary>
        East,

        /// <summary>
        /// South East
        /// </summary>
        SouthEast,

        /// <summary>
        /// South
        /// </summary>
        South,

        /// <summary>
        /// South West
        /// </summary>
        SouthWest,

        /// <summary>
        /// West
        /// </summary>
        West,

        /// <summary>
        /// North West
        /// </summary>
        NorthWest,

        /// <summary>
        /// --
        /// </summary>
        [Description("--")]
        Minus,

        /// <summary>
        /// +
        /// </summary>
        [Description("+")]
        Plus,
    }

    /// <summary>
    /// Corresponds to SignNITFunctionalCodes.FunctionalCode
    /// </summary>
    public enum FunctionalClass : byte
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// Guide signs provide information to road users
        /// </summary>
        Guide,

        /// <summary>
        /// Street signs show a street name at an intersection
        /// </summary>
        Street,

        /// <summary>
        /// Warning signs caution road users to situations they may not otherwise observe and alert them to a change in the need for "unusual actions"
        /// </summary>
        Warning,

        /// <summary>
        /// Regulatory signs required for safe driving
        /// </summary>
        Regulatory,

        /// <summary>
        /// School signs caution drivers to the presence of schoolchildren
        /// </summary>
        School,

        /// <summary>
        /// Immediate hazard to the driver requiring instantaneous action
        /// </summary>
        Immediate,
    }

    /// <summary>
    /// Color of a sign legend
    /// </summary>
    public enum LegendColor : byte
    {
        /// <summary>
        /// Undefined
        /// </summary>
        None,

        /// <summary>
        /// Black
        /// </summary>
        Black,

        /// <summary>
        /// White
        /// </summary>
        White,

        /// <summary>
        /// Green
        /// </summary>
        Green,

        /// <summary>
        /// Yellow
        /// </summary>
        Yellow,

        /// <summary>
        /// Red
        /// </summary>
        Red,

        /// <summary>
        /// Names other versions use for no colour.
        /// </summary>
        NONE = None,
        CLEAR = None
    }

    /// <summary>
    /// Corresponds to InspectionsNIT Codes
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<Obstruction>))]
    public enum Obstruction
    {
        /// <summary>
        /// Undefined
        /// </summary>
        None,

        /// <summary>
        /// No Obstruction
        /// </summary>
        [Description("No Obstruction")]
        NoObstruction,

        /// <summary>
        /// Branch
        /// </summary>
        Branch,

        /// <summary>
        /// Tree
        /// </summary>
        Tree,

        /// <summary>
        /// Vegetation
        /// </summary>
        Vegetation,

        /// <summary>
        /// Other not listed here
        /// </summary>
        Other,

        /// <summary>
        /// Needs Relocation
        /// </summary>
        [Description("Needs Relocation")]
        NeedsRelocation,

        /// <summary>
        /// Maintain Tree/Brush
        /// </summary>
        [Description("Maintain Tree/Brush")]
        Maintain,

        /// <summary>
        /// Flag
        /// </summary>
        Flag,
    }

    /// <summary>
    /// General priority description
    /// </summary>
    public enum PriorityWorkOrder
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal,

        /// <summary>
        /// Urgent
        /// </summary>
        Urgent,

        /// <summary>
        /// High
        /// </summary>
        High,

        /// <summary>
        /// Low
        /// </summary>
        Low
    }

    /// <summary>
    /// Corresponds to SignReadingsNITFaces.Face
    /// </summary>
    public enum RSFaces
    {
        /// <summary>
        /// Not driven, only applies to single post and breakaway
        /// </summary>
        NotDriven = -99,

        /// <summary>
        /// Readings are for not facing traffic
        /// </summary>
        NotFacing = -1,

        /// <summary>
        /// Undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// Facing traffic
        /// </summary>
        Facing,
    }

    /// <summary>
    /// Corresponds to the SignReadingsNIT.SideSupport
    /// </summary>
    public enum RSSideSupport
    {
        /// <summary>
        /// -1 = Left
        /// </summary>
        Left = -1,

        /// <summary>
        /// 0 = Center
        /// </summary>
        Center = 0,

        /// <summary>
        /// 1 = Right
        /// </summary>
        Right = 1,
    }

    /// <summary>
    /// Decribing condition of retroreflection
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<RetroCondition>))]
    public enum RetroCondition
    {
        /// <summary>
        /// Not Rated
        /// </summary>
        [Description("Not Rated")]
        NotRated = -1,

        /// <summary>
        /// Undefined
        /// </summary>
        None,

        /// <summary>
        /// OK
        /// </summary>
        Good,

        /// <summary>
        /// OK Note
        /// </summary>
        [Description("OK Note")]
        OKNote,

        /// <summary>
        /// Replace
        /// </summary>
        Replace,
    }

    /// <summary>
    /// Determine type of group.
    /// </summary>
    public enum RetroGroupType
    {
        /// <summary>
        /// Blanket group.
        /// </summary>
        Blanket,

        /// <summary>
        /// Control group.
        /// </summary>
        Control,
    }

    /// <summary>
    /// Describing the type of procedure type used for retro visual
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<RetroVisualProcedureType>))]
    public enum RetroVisualProcedureType
    {
        /// <summary>
        /// Undefined
        /// </summary>
        None,

        /// <summary>
        /// Calibration Signs
        /// </summary>
        [Description("Calibration Signs")]
        CalibrationSigns,

        /// <summary>
        /// Comparison Panels
        /// </summary>
        [Description("Comparison Panels")]
        ComparisonPanels,

        /// <summary>
        /// Consistent Parameters
        /// </summary>
        [Description("Consistent Parameters")]
        ConsistentParameters,
    }

    /// <summary>
    /// Corresponds to SignNITShapes.Shape
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SheetShape>))]
    public enum SheetShape : byte
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [Description("Undefined")]
        Undefined = 0,

        /// <summary>
        /// Rectangle
        /// </summary>
        [Description("Rectangle")]
        Rectangle = 1,

        /// <summary>
        /// Circle
        /// </summary>
        [Description("Circle")]
        Circle = 2,

        /// <summary>
        /// Diamond
        /// </summary>
        [Description("Diamond")]
        Diamond = 3,

        /// <summary>
        /// Octagon
        /// </summary>
        [Description("Octagon")]
        Octagon = 4,

        /// <summary>
        /// Pentagon
        /// </summary>
        [Description("Pentagon")]
        Pentagon = 5,

        /// <summary>
        /// Equilateral triangle
        /// </summary>
        [Description("Equilateral Triangle")]
        E_Triangle = 6,

        /// <summary>
        /// Pennant shape/isosceles triangle
        /// </summary>
        [Description("Pennant Shape/Isosceles Triangle")]
        Pennant = 7,

        /// <summary>
        /// Trapazoid
        /// </summary>
        [Description("Trapazoid")]
        Trapazoid = 8,

        /// <summary>
        /// CrossBuck
        /// </summary>
        [Description("CrossBuck")]
        CrossBuck = 9,
    }

    /// <summary>
    /// Corresponds to SignNITSides.Side
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SideOfStreet>))]
    public enum SideOfStreet
    {
        /// <summary>
        /// Undefined
        /// </summary>
        TBD,

        /// <summary>
        /// Right, relative to driver
        /// </summary>
        Right,

        /// <summary>
        /// Center of traffic way
        /// </summary>
        Center,

        /// <summary>
        /// Left, relative to driver
        /// </summary>
        Left,

        /// <summary>
        /// Both sides of roadway
        /// </summary>
        [Description("Left & Right")]
        LeftAndRight,

        /// <summary>
        /// North
        /// </summary>
        North,

        /// <summary>
        /// North East
        /// </summary>
        NorthEast,

        /// <summary>
        /// East
        /// </summary>
        East,

        /// <summary>
        /// South East
        /// </summary>
        SouthEast,

        /// <summary>
        /// South
        /// </summary>
        South,

        /// <summary>
        /// South West
        /// </summary>
        SouthWest,

        /// <summary>
        /// West
        /// </summary>
        West,

        /// <summary>
        /// North West
        /// </summary>
        NorthWest,

        /// <summary>
        /// Overhead
        /// </summary>
        Overhead,

        /// <summary>
        /// Island
        /// </summary>
        Island,

        /// <summary>
        /// Median
        /// </summary>
        Median,

        /// <summary>
        /// Circle
        /// </summary>
        Circle,
    }

    /// <summary>
    /// Default value hierarchy levels.
    /// </summary>
    public enum SignDefaultHierarchy
    {
        /// <summary>
        /// Global default value.
        /// </summary>
        Global,

        /// <summary>
        /// Type level default value.
        /// </summary>
        Type,

        /// <summary>
        /// Code level default value. This is the sign code in the SignLibrary.
        /// </summary>
        Code,

        /// <summary>
        /// Names the data layer uses for the same levels.
        /// </summary>
        Everything = Global,
        SignType = Type,
        MUTCD = Code
    }

    /// <summary>
    /// Corresponds to SignNITPaycode.PayCode, backendpaycode
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SignPayCode>))]
    public enum SignPayCode
    {
        /// <summary>
        /// Undefined
        /// </summary>
        TBD = 0,

        /// <summary>
        /// Pay code for 24N
        /// </summary>
        [Description("Type IA")]
        TypeIA = 8100392,

        /// <summary>
        /// Pay code for 36N
        /// </summary>
        [Description("Type IIA")]
        TypeIIA = 8100398,

        /// <summary>
        /// Pay code for 48N
        /// </summary>
        [Description("Type IIIA")]
        TypeIIIA = 8100404,

        /// <summary>
        /// Pay code for 60N
        /// </summary>
        [Description("Type IVA")]
        TypeIVA = 8100410,

        /// <summary>
        /// Pay code for 24P
        /// </summary>
        [Description("Type IB")]
        TypeIB = 8100393,

        /// <summary>
        /// Pay code for 36P
        /// </summary>
        [Description("Type IIB")]
        TypeIIB = 8100399,

        /// <summary>
        /// Pay code for 48P
        /// </summary>
        [Description("Type IIIB")]
        TypeIIIB = 8100405,

        /// <summary>
        /// Pay code for 60P
        /// </summary>
        [Description("Type IVB")]
        TypeIVB = 8100411,

        /// <summary>
        /// Pay code for 24D
        /// </summary>
        [Description("Type IC")]
        TypeIC = 8100394,

        /// <summary>
        /// Pay code for 36D
        /// </summary>
        [Description("Type IIC")]
        TypeIIC = 8100400,

        /// <summary>
        /// Pay code for 48D
        /// </summary>
        [Description("Type IIIC")]
        TypeIIIC = 8100406,

        /// <summary>
        /// Pay code for 60D
        /// </summary>
        [Description("Type IVC")]
        TypeIVC = 8100412,

        /// <summary>
        /// Pay code for 24R
        /// </summary>
        [Description("Type ID")]
        TypeID = 8100395,

        /// <summary>
        /// Pay code for 36R
        /// </summary>
        [Description("Type IID")]
        TypeIID = 8100401,

        /// <summary>
        /// Pay code for 48R
        /// </summary>
        [Description("Type IIID")]
        TypeIIID = 8100407,

        /// <summary>
        /// Pay code for 60R
        /// </summary>
        [Description("Type IVD")]
        TypeIVD = 8100413,
    }

    /// <summary>
    /// Status of a sign.
    /// </summary>
    public enum SignStatus
    {
        /// <summary>
        /// Sign is default.
        /// </summary>
        NotStarted,

        /// <summary>
        /// Sign has been driven.
        /// </summary>
        Started,

        /// <summary>
        /// Sign has been rated.
        /// </summary>
        Complete,

        /// <summary>
        /// Names the inspection forms use for the same states.
        /// </summary>
        NotInspected = NotStarted,
        On = Complete,
        Existing_Complete = Complete
    }

    /// <summary>
    /// Corresponds to SignNITSignType.SignType and SignType, backendsigntype, backendassettypeid
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SignType>))]
    public enum SignType : byte
    {
        /// <summary>
        /// Instance when sign type is not specified.
        /// </summary>
        [Description("Unspecified")]
        Unspecified = 98,

        /// <summary>
        /// Instance when the sign type is undefined; used to create custom new signs in the library
        /// </summary>
        [Description("User Defined")]
        UserDefined = 0,

        /// <summary>
        /// Regulatory
        /// </summary>
        [Description("Regulatory")]
        Regulatory = 1,

        /// <summary>
        /// Warning
        /// </summary>
        [Description("Warning")]
        Warning = 2,

        /// <summary>
        /// Guide
        /// </summary>
        [Description("Guide")]
        Guide = 3,

        /// <summary>
        /// Recreation and Cultural
        /// </summary>
        [Description("Recreation and Cultural")]
        RecreationAndCultural = 4,

        /// <summary>
        /// Construction
        /// </summary>
        [Description("Construction")]
        Construction = 5,

        /// <summary>
        /// Civil Defense
        /// </summary>
        [Description("Civil Defense")]
        CivilDefense = 6,

        /// <summary>
        /// School
        /// </summary>
        [Description("School")]
        School = 7,

        /// <summary>
        /// Miscellaneous
        /// </summary>
        [Description("Miscellaneous")]
        Miscellaneous = 8,

        /// <summary>
        /// Undefined here; SIGN_MaintenanceWorkTypes
        /// </summary>
        [Description("Undefined")]
        Undefined = 99,

        /// <summary>
        /// Names other versions use: None for no sign type (global defaults), UNDEFINED for
        /// user-defined signs, Object and WarningSignGeneric for a type-level placeholder.
        /// </summary>
        None = Unspecified,
        UNDEFINED = UserDefined,
        Object = Regulatory,
        WarningSignGeneric = Warning
    }

    /// <summary>
    /// Status of a support.
    /// </summary>
    public enum StatusSupport
    {
        /// <summary>
        /// Existing asset.
        /// </summary>
        Existing = 0,

        /// <summary>
        /// Proposed asset.
        /// </summary>
        Proposed = 1,

        /// <summary>
        /// Asset to be removed.
        /// </summary>
        Removal = 2
    }

    /// <summary>
    /// Determining status of WO
    /// </summary>
    public enum StatusWorkOrder
    {
        /// <summary>
        /// Active, wip
        /// </summary>
        Scheduled,

        /// <summary>
        /// On Hold
        /// </summary>
        OnHold,

        /// <summary>
        /// Work completed
        /// </summary>
        Completed,
    }

    /// <summary>
    /// Corresponds to SignNITSupplies.SupplyCode, backendpaycode
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter<SupportPayCode>))]
    public enum SupportPayCode
    {
        /// <summary>
        /// Undefined
        /// </summary>
        TBD = 0,

        /// <summary>
        /// Steel, 2 lb
        /// </summary>
        [Description("Steel, 2 lb")]
        Steel2lb = 8100370,

        /// <summary>
        /// Steel, 3 lb
        /// </summary>
        [Description("Steel, 3 lb")]
        Steel3lb = 8100371,

        /// <summary>
        /// Wood, 4x6 in
        /// </summary>
        [Description("Wood, 4x6 in")]
        Wood4x6 = 8100380,

        /// <summary>
        /// Wood, 6x8 in
        /// </summary>
        [Description("Wood, 6x8 in")]
        Wood6x8 = 8100381,

        /// <summary>
        /// Wood, 4x6 in, Direct Embedment
        /// </summary>
        [Description("Wood, 4x6 in, Direct Embedment")]
        Wood4x6DE = 8100382,

        /// <summary>
        /// Wood, 6x8 in, Direct Embedment
        /// </summary>
        [Description("Wood, 6x8 in, Direct Embedment")]
        Wood6x8DE = 8100383,
    }

    /// <summary>
    /// Functional unit of measurement
    /// </summary>
    public enum Unit
    {
        /// <summary>
        /// Undefined
        /// </summary>
        TBD,

        /// <summary>
        /// Inches
        /// </summary>
        Inches,

        /// <summary>
        /// Feet
        /// </summary>
        Feet,

        /// <summary>
        /// Millimeters
        /// </summary>
        Millimeters,
    }

    /// <summary>
    /// Visibility of a sign at night
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined,

        /// <summary>
        /// Good
        /// </summary>
        Good,

        /// <summary>
        /// Fair
        /// </summary>
        Fair,

        /// <summary>
        /// Poor
        /// </summary>
        Poor,

        /// <summary>
        /// Undefined, as the defaults code names it.
        /// </summary>
        TBD = Undefined
    }
}
