using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// A stream crossing survey of a culvert (CULV_StreamCrossingSurvey): the structure, the stream, the road over it,
    /// erosion, priority and fish passability, with its spans and erosion sites. Measurements of -1 are not
    /// measured. A survey with ID 0 or below is new: Save creates it.
    /// </summary>
    public class StreamCrossingSurvey : CulvertModelBase, IStreamCrossingSurvey
    {
        /// <summary>
        /// The photo columns of a survey, named by where each photo was taken.
        /// </summary>
        public enum PhotoLocation
        {
            Inlet,
            Outlet,
            Upstream,
            Downstream,
            LeftApproach,
            RightApproach
        }

        private Culvert _Culvert;
        private ObservableCollection<StreamCrossingSpan> _SpanList;
        private ObservableCollection<StreamCrossingErosion> _ErosionList;
        private string _SiteID;
        private string _Observers;
        private DateTime _SurveyDate;
        private string _AdjacentLandowner;
        private string _LocationComments;
        private short _CrossingType;
        private OutletTypeLookupValue _OutletType;
        private Substrate _SubstrateInStructure;
        private CulvertCondition _GeneralCondition;
        private short _PluggedPercent;
        private LocationPluggedCrushed _PluggedLocation;
        private short _CrushedPercent;
        private LocationPluggedCrushed _CrushedLocation;
        private bool _IsRustedThrough;
        private Interior _StructureInterior;
        private decimal _StructureWaterDepthInlet;
        private decimal _StructureWaterDepthOutlet;
        private decimal _StructureEmbeddedDepthInlet;
        private decimal _StructureEmbeddedDepthOutlet;
        private decimal _StructureWaterVelocityInlet;
        private decimal _StructureWaterVelocityOutlet;
        private decimal _StructureWaterVelocityMeasured;
        private MeasureWith _StructureWaterVelocityMeasuredWith;
        private bool _IsPerched;
        private decimal _PerchHeight;
        private StreamFlow _StreamFlow;
        private bool _IsScourPoolPresent;
        private decimal _ScourPoolLength;
        private decimal _ScourPoolWidth;
        private decimal _ScourPoolDepth;
        private bool _IsUpstreamPondPresent;
        private decimal _UpstreamPondLength;
        private decimal _UpstreamPondWidth;
        private decimal _RiffleWaterDepth;
        private decimal _RiffleBankFullWidth;
        private decimal _RiffleWettedWidth;
        private decimal _RiffleWaterVelocity;
        private MeasureWith _RiffleMeasuredWith;
        private Substrate _RiffleSubstrate;
        private RoadSurface _RoadSurface;
        private VELVATEC.Roadsoft.Shared.GoodFairPoorRating _RoadCondition;
        private decimal _RoadWidth;
        private LowPoint _LocationOfLowPoint;
        private RunOffPath _RunOffPath;
        private decimal _FillDepthUpStream;
        private decimal _FillDepthDownStream;
        private SlopeEmbankment _SlopeUpStream;
        private SlopeEmbankment _SlopeDownStream;
        private decimal _ApproachLengthLeft;
        private decimal _ApproachLengthRight;
        private SlopeApproach _ApproachSlopeLeft;
        private SlopeApproach _ApproachSlopeRight;
        private Vegetation _VegetationDitchLeft;
        private Vegetation _VegetationDitchRight;
        private bool _IsErosionPresent;
        private bool _IsErosionCorrectable;
        private ErosionExtent _ErosionExtent;
        private string _ErosionNotes;
        private bool _IsPrioritySite;
        private PriorityReason _PriorityReason;
        private string _PriorityComments;
        private bool _FutureVisit;
        private string _FutureComments;
        private bool _NonNativeInvasiveSpecies;
        private string _SpeciesObserved;
        private bool _IsHeadChanged;
        private string _HeadChangeComments;
        private bool _IsBackwatered;
        private string _BackwaterComments;
        private bool _IsOvertopping;
        private string _OvertoppingComments;
        private bool _IsSubstrateEntireLength;
        private decimal _CalculatedPassability;
        private decimal _DefinedPassability;
        private string _PassabilityComments;

        /// <summary>
        /// An empty survey of the culvert: every measurement -1 (not measured), every choice undefined, surveyed today.
        /// The data layer fills a stored survey through the properties and then clears DataChanged.
        /// </summary>
        public StreamCrossingSurvey(int id, int culvertID, bool isNew)
        {
            ID = id;
            CulvertID = culvertID;
            IsNew = isNew;
            // DateTime.Today carries no time of day.
            _SurveyDate = DateTime.Today;
            _CrossingType = 1;
            _SiteID = "";
            _Observers = "";
            _AdjacentLandowner = "";
            _LocationComments = "";
            // The percent fields are shorts, but they use the same -1 not-measured marker as the
            // decimals.
            _PluggedPercent = -1;
            _CrushedPercent = -1;
            _StructureWaterDepthInlet = -1;
            _StructureWaterDepthOutlet = -1;
            _StructureEmbeddedDepthInlet = -1;
            _StructureEmbeddedDepthOutlet = -1;
            _StructureWaterVelocityInlet = -1;
            _StructureWaterVelocityOutlet = -1;
            _StructureWaterVelocityMeasured = -1;
            _PerchHeight = -1;
            _ScourPoolLength = -1;
            _ScourPoolWidth = -1;
            _ScourPoolDepth = -1;
            _UpstreamPondLength = -1;
            _UpstreamPondWidth = -1;
            _RiffleWaterDepth = -1;
            _RiffleBankFullWidth = -1;
            _RiffleWettedWidth = -1;
            _RiffleWaterVelocity = -1;
            _RoadWidth = -1;
            _FillDepthUpStream = -1;
            _FillDepthDownStream = -1;
            _ApproachLengthLeft = -1;
            _ApproachLengthRight = -1;
            _ErosionNotes = "";
            _PriorityComments = "";
            _FutureComments = "";
            _SpeciesObserved = "";
            _HeadChangeComments = "";
            _BackwaterComments = "";
            _OvertoppingComments = "";
            // CalculatedPassability has no string companion. It starts at -1 like the measured
            // values.
            _CalculatedPassability = -1;
            _DefinedPassability = -1;
            _PassabilityComments = "";
        }

        /// <summary>
        /// Private set, so Save can store the ID returned when a new survey is created.
        /// </summary>
        [Browsable(false)]
        public int ID { get; private set; }

        [Browsable(false)]
        public int CulvertID { get; }

        /// <summary>
        /// Save does not read this flag. It decides between create and update by ID alone.
        /// </summary>
        [Browsable(false)]
        public bool IsNew { get; }

        /// <summary>
        /// A Culvert for CulvertID is built on first read and reused after that. A caller can
        /// assign one already loaded. Assigning null makes the next read build a new one.
        /// </summary>
        [Browsable(false)]
        public Culvert Culvert { get => _Culvert ?? (_Culvert = new Culvert(CulvertID)); set => _Culvert = value; }

        /// <summary>
        /// A null list is loaded by ID on read, and PopulateSpanList keeps it so later reads reuse
        /// it. Assigning null forces a reload on the next read.
        /// </summary>
        [Browsable(false)]
        public ObservableCollection<StreamCrossingSpan> SpanList { get => _SpanList ?? PopulateSpanList(); set => _SpanList = value; }

        /// <summary>
        /// The same lazy load as SpanList, keyed by this survey's current ID.
        /// </summary>
        [Browsable(false)]
        public ObservableCollection<StreamCrossingErosion> ErosionList { get => _ErosionList ?? PopulateErosionList(); set => _ErosionList = value; }

        /// <summary>
        /// Whether the substrate in the structure is the one in the stream riffle; setting it true copies the
        /// riffle substrate into the structure.
        /// </summary>
        [Browsable(false)]
        public bool SubstrateStructureMatchStream
        {
            // Undefined never counts as a match, so two unset substrates do not read as matching.
            get { return _SubstrateInStructure != Substrate.Undefined && _SubstrateInStructure == _RiffleSubstrate; }
            set
            {
                // Setting false changes nothing. The structure substrate keeps whatever it holds.
                if (value)
                    SubstrateInStructure = RiffleSubstrate;
            }
        }

        [Browsable(false)]
        public string SurveyDateString
        {
            // Shown and parsed in the current culture's short date format. Text that does not
            // parse leaves SurveyDate unchanged.
            get { return _SurveyDate.ToShortDateString(); }
            set
            {
                DateTime date;
                if (DateTime.TryParse(value, out date))
                    SurveyDate = date;
            }
        }

        public string SiteID { get => _SiteID; set => SetValue(ref _SiteID, value); }
        public string Observers { get => _Observers; set => SetValue(ref _Observers, value); }
        /// <summary>
        /// The extra name passed to SetValue is the string companion that depends on this value, so
        /// its binding is refreshed too.
        /// </summary>
        public DateTime SurveyDate { get => _SurveyDate; set => SetValue(ref _SurveyDate, value, nameof(SurveyDateString)); }
        public string AdjacentLandowner { get => _AdjacentLandowner; set => SetValue(ref _AdjacentLandowner, value); }
        public string LocationComments { get => _LocationComments; set => SetValue(ref _LocationComments, value); }
        public short CrossingType { get => _CrossingType; set => SetValue(ref _CrossingType, value); }
        public OutletTypeLookupValue OutletType { get => _OutletType; set => SetValue(ref _OutletType, value); }
        public Substrate SubstrateInStructure { get => _SubstrateInStructure; set => SetValue(ref _SubstrateInStructure, value); }
        public CulvertCondition GeneralCondition { get => _GeneralCondition; set => SetValue(ref _GeneralCondition, value); }
        /// <summary>
        /// The pattern below repeats for each measurement. The numeric property names its string
        /// companion as a dependent property. The string setter parses the text and hands the
        /// result to the numeric setter, so change tracking and both notifications always go
        /// through SetValue.
        /// </summary>
        public short PluggedPercent { get => _PluggedPercent; set => SetValue(ref _PluggedPercent, value, nameof(PluggedPercentString)); }
        /// <summary>
        /// The string form prints -1 as "-1", so a not-measured value shows as that text in an edit
        /// box.
        /// </summary>
        public string PluggedPercentString { get => _PluggedPercent.ToString(); set => ParseShort(value, v => PluggedPercent = v); }
        public LocationPluggedCrushed PluggedLocation { get => _PluggedLocation; set => SetValue(ref _PluggedLocation, value); }
        public short CrushedPercent { get => _CrushedPercent; set => SetValue(ref _CrushedPercent, value, nameof(CrushedPercentString)); }
        public string CrushedPercentString { get => _CrushedPercent.ToString(); set => ParseShort(value, v => CrushedPercent = v); }
        public LocationPluggedCrushed CrushedLocation { get => _CrushedLocation; set => SetValue(ref _CrushedLocation, value); }
        public bool IsRustedThrough { get => _IsRustedThrough; set => SetValue(ref _IsRustedThrough, value); }
        public Interior StructureInterior { get => _StructureInterior; set => SetValue(ref _StructureInterior, value); }
        public decimal StructureWaterDepthInlet { get => _StructureWaterDepthInlet; set => SetValue(ref _StructureWaterDepthInlet, value, nameof(StructureWaterDepthInletString)); }
        public string StructureWaterDepthInletString { get => _StructureWaterDepthInlet.ToString(); set => ParseDecimal(value, v => StructureWaterDepthInlet = v); }
        public decimal StructureWaterDepthOutlet { get => _StructureWaterDepthOutlet; set => SetValue(ref _StructureWaterDepthOutlet, value, nameof(StructureWaterDepthOutletString)); }
        public string StructureWaterDepthOutletString { get => _StructureWaterDepthOutlet.ToString(); set => ParseDecimal(value, v => StructureWaterDepthOutlet = v); }
        public decimal StructureEmbeddedDepthInlet { get => _StructureEmbeddedDepthInlet; set => SetValue(ref _StructureEmbeddedDepthInlet, value, nameof(StructureEmbeddedDepthInletString)); }
        public string StructureEmbeddedDepthInletString { get => _StructureEmbeddedDepthInlet.ToString(); set => ParseDecimal(value, v => StructureEmbeddedDepthInlet = v); }
        public decimal StructureEmbeddedDepthOutlet { get => _StructureEmbeddedDepthOutlet; set => SetValue(ref _StructureEmbeddedDepthOutlet, value, nameof(StructureEmbeddedDepthOutletString)); }
        public string StructureEmbeddedDepthOutletString { get => _StructureEmbeddedDepthOutlet.ToString(); set => ParseDecimal(value, v => StructureEmbeddedDepthOutlet = v); }
        public decimal StructureWaterVelocityInlet { get => _StructureWaterVelocityInlet; set => SetValue(ref _StructureWaterVelocityInlet, value, nameof(StructureWaterVelocityInletString)); }
        public string StructureWaterVelocityInletString { get => _StructureWaterVelocityInlet.ToString(); set => ParseDecimal(value, v => StructureWaterVelocityInlet = v); }
        public decimal StructureWaterVelocityOutlet { get => _StructureWaterVelocityOutlet; set => SetValue(ref _StructureWaterVelocityOutlet, value, nameof(StructureWaterVelocityOutletString)); }
        public string StructureWaterVelocityOutletString { get => _StructureWaterVelocityOutlet.ToString(); set => ParseDecimal(value, v => StructureWaterVelocityOutlet = v); }
        public decimal StructureWaterVelocityMeasured { get => _StructureWaterVelocityMeasured; set => SetValue(ref _StructureWaterVelocityMeasured, value, nameof(StructureWaterVelocityMeasuredString)); }
        public string StructureWaterVelocityMeasuredString { get => _StructureWaterVelocityMeasured.ToString(); set => ParseDecimal(value, v => StructureWaterVelocityMeasured = v); }
        public MeasureWith StructureWaterVelocityMeasuredWith { get => _StructureWaterVelocityMeasuredWith; set => SetValue(ref _StructureWaterVelocityMeasuredWith, value); }
        public bool IsPerched { get => _IsPerched; set => SetValue(ref _IsPerched, value); }
        public decimal PerchHeight { get => _PerchHeight; set => SetValue(ref _PerchHeight, value, nameof(PerchHeightString)); }
        public string PerchHeightString { get => _PerchHeight.ToString(); set => ParseDecimal(value, v => PerchHeight = v); }
        public StreamFlow StreamFlow { get => _StreamFlow; set => SetValue(ref _StreamFlow, value); }
        public bool IsScourPoolPresent { get => _IsScourPoolPresent; set => SetValue(ref _IsScourPoolPresent, value); }
        public decimal ScourPoolLength { get => _ScourPoolLength; set => SetValue(ref _ScourPoolLength, value, nameof(ScourPoolLengthString)); }
        public string ScourPoolLengthString { get => _ScourPoolLength.ToString(); set => ParseDecimal(value, v => ScourPoolLength = v); }
        public decimal ScourPoolWidth { get => _ScourPoolWidth; set => SetValue(ref _ScourPoolWidth, value, nameof(ScourPoolWidthString)); }
        public string ScourPoolWidthString { get => _ScourPoolWidth.ToString(); set => ParseDecimal(value, v => ScourPoolWidth = v); }
        public decimal ScourPoolDepth { get => _ScourPoolDepth; set => SetValue(ref _ScourPoolDepth, value, nameof(ScourPoolDepthString)); }
        public string ScourPoolDepthString { get => _ScourPoolDepth.ToString(); set => ParseDecimal(value, v => ScourPoolDepth = v); }
        public bool IsUpstreamPondPresent { get => _IsUpstreamPondPresent; set => SetValue(ref _IsUpstreamPondPresent, value); }
        public decimal UpstreamPondLength { get => _UpstreamPondLength; set => SetValue(ref _UpstreamPondLength, value, nameof(UpstreamPondLengthString)); }
        public string UpstreamPondLengthString { get => _UpstreamPondLength.ToString(); set => ParseDecimal(value, v => UpstreamPondLength = v); }
        public decimal UpstreamPondWidth { get => _UpstreamPondWidth; set => SetValue(ref _UpstreamPondWidth, value, nameof(UpstreamPondWidthString)); }
        public string UpstreamPondWidthString { get => _UpstreamPondWidth.ToString(); set => ParseDecimal(value, v => UpstreamPondWidth = v); }
        public decimal RiffleWaterDepth { get => _RiffleWaterDepth; set => SetValue(ref _RiffleWaterDepth, value, nameof(RiffleWaterDepthString)); }
        public string RiffleWaterDepthString { get => _RiffleWaterDepth.ToString(); set => ParseDecimal(value, v => RiffleWaterDepth = v); }
        public decimal RiffleBankFullWidth { get => _RiffleBankFullWidth; set => SetValue(ref _RiffleBankFullWidth, value, nameof(RiffleBankFullWidthString)); }
        public string RiffleBankFullWidthString { get => _RiffleBankFullWidth.ToString(); set => ParseDecimal(value, v => RiffleBankFullWidth = v); }
        public decimal RiffleWettedWidth { get => _RiffleWettedWidth; set => SetValue(ref _RiffleWettedWidth, value, nameof(RiffleWettedWidthString)); }
        public string RiffleWettedWidthString { get => _RiffleWettedWidth.ToString(); set => ParseDecimal(value, v => RiffleWettedWidth = v); }
        public decimal RiffleWaterVelocity { get => _RiffleWaterVelocity; set => SetValue(ref _RiffleWaterVelocity, value, nameof(RiffleWaterVelocityString)); }
        public string RiffleWaterVelocityString { get => _RiffleWaterVelocity.ToString(); set => ParseDecimal(value, v => RiffleWaterVelocity = v); }
        public MeasureWith RiffleMeasuredWith { get => _RiffleMeasuredWith; set => SetValue(ref _RiffleMeasuredWith, value); }
        public Substrate RiffleSubstrate { get => _RiffleSubstrate; set => SetValue(ref _RiffleSubstrate, value); }
        public RoadSurface RoadSurface { get => _RoadSurface; set => SetValue(ref _RoadSurface, value); }
        public VELVATEC.Roadsoft.Shared.GoodFairPoorRating RoadCondition { get => _RoadCondition; set => SetValue(ref _RoadCondition, value); }
        public decimal RoadWidth { get => _RoadWidth; set => SetValue(ref _RoadWidth, value, nameof(RoadWidthString)); }
        public string RoadWidthString { get => _RoadWidth.ToString(); set => ParseDecimal(value, v => RoadWidth = v); }
        public LowPoint LocationOfLowPoint { get => _LocationOfLowPoint; set => SetValue(ref _LocationOfLowPoint, value); }
        public RunOffPath RunOffPath { get => _RunOffPath; set => SetValue(ref _RunOffPath, value); }
        public decimal FillDepthUpStream { get => _FillDepthUpStream; set => SetValue(ref _FillDepthUpStream, value, nameof(FillDepthUpStreamString)); }
        public string FillDepthUpStreamString { get => _FillDepthUpStream.ToString(); set => ParseDecimal(value, v => FillDepthUpStream = v); }
        public decimal FillDepthDownStream { get => _FillDepthDownStream; set => SetValue(ref _FillDepthDownStream, value, nameof(FillDepthDownStreamString)); }
        public string FillDepthDownStreamString { get => _FillDepthDownStream.ToString(); set => ParseDecimal(value, v => FillDepthDownStream = v); }
        public SlopeEmbankment SlopeUpStream { get => _SlopeUpStream; set => SetValue(ref _SlopeUpStream, value); }
        public SlopeEmbankment SlopeDownStream { get => _SlopeDownStream; set => SetValue(ref _SlopeDownStream, value); }
        public decimal ApproachLengthLeft { get => _ApproachLengthLeft; set => SetValue(ref _ApproachLengthLeft, value, nameof(ApproachLengthLeftString)); }
        public string ApproachLengthLeftString { get => _ApproachLengthLeft.ToString(); set => ParseDecimal(value, v => ApproachLengthLeft = v); }
        public decimal ApproachLengthRight { get => _ApproachLengthRight; set => SetValue(ref _ApproachLengthRight, value, nameof(ApproachLengthRightString)); }
        public string ApproachLengthRightString { get => _ApproachLengthRight.ToString(); set => ParseDecimal(value, v => ApproachLengthRight = v); }
        public SlopeApproach ApproachSlopeLeft { get => _ApproachSlopeLeft; set => SetValue(ref _ApproachSlopeLeft, value); }
        public SlopeApproach ApproachSlopeRight { get => _ApproachSlopeRight; set => SetValue(ref _ApproachSlopeRight, value); }
        public Vegetation VegetationDitchLeft { get => _VegetationDitchLeft; set => SetValue(ref _VegetationDitchLeft, value); }
        public Vegetation VegetationDitchRight { get => _VegetationDitchRight; set => SetValue(ref _VegetationDitchRight, value); }
        public bool IsErosionPresent { get => _IsErosionPresent; set => SetValue(ref _IsErosionPresent, value); }
        public bool IsErosionCorrectable { get => _IsErosionCorrectable; set => SetValue(ref _IsErosionCorrectable, value); }
        public ErosionExtent ErosionExtent { get => _ErosionExtent; set => SetValue(ref _ErosionExtent, value); }
        public string ErosionNotes { get => _ErosionNotes; set => SetValue(ref _ErosionNotes, value); }
        public bool IsPrioritySite { get => _IsPrioritySite; set => SetValue(ref _IsPrioritySite, value); }
        public PriorityReason PriorityReason { get => _PriorityReason; set => SetValue(ref _PriorityReason, value); }
        public string PriorityComments { get => _PriorityComments; set => SetValue(ref _PriorityComments, value); }
        public bool FutureVisit { get => _FutureVisit; set => SetValue(ref _FutureVisit, value); }
        public string FutureComments { get => _FutureComments; set => SetValue(ref _FutureComments, value); }
        public bool NonNativeInvasiveSpecies { get => _NonNativeInvasiveSpecies; set => SetValue(ref _NonNativeInvasiveSpecies, value); }
        public string SpeciesObserved { get => _SpeciesObserved; set => SetValue(ref _SpeciesObserved, value); }
        public bool IsHeadChanged { get => _IsHeadChanged; set => SetValue(ref _IsHeadChanged, value); }
        public string HeadChangeComments { get => _HeadChangeComments; set => SetValue(ref _HeadChangeComments, value); }
        public bool IsBackwatered { get => _IsBackwatered; set => SetValue(ref _IsBackwatered, value); }
        public string BackwaterComments { get => _BackwaterComments; set => SetValue(ref _BackwaterComments, value); }
        public bool IsOvertopping { get => _IsOvertopping; set => SetValue(ref _IsOvertopping, value); }
        public string OvertoppingComments { get => _OvertoppingComments; set => SetValue(ref _OvertoppingComments, value); }
        public bool IsSubstrateEntireLength { get => _IsSubstrateEntireLength; set => SetValue(ref _IsSubstrateEntireLength, value); }
        /// <summary>
        /// No string companion and no dependent name. Only its own property is announced when it
        /// changes.
        /// </summary>
        public decimal CalculatedPassability { get => _CalculatedPassability; set => SetValue(ref _CalculatedPassability, value); }
        /// <summary>
        /// DefinedPassability uses the same -1 start as CalculatedPassability but can be entered as
        /// text.
        /// </summary>
        public decimal DefinedPassability { get => _DefinedPassability; set => SetValue(ref _DefinedPassability, value, nameof(DefinedPassabilityString)); }
        public string DefinedPassabilityString { get => _DefinedPassability.ToString(); set => ParseDecimal(value, v => DefinedPassability = v); }
        public string PassabilityComments { get => _PassabilityComments; set => SetValue(ref _PassabilityComments, value); }

        public ObservableCollection<StreamCrossingSpan> PopulateSpanList()
        {
            // Stored in the field so SpanList and Save use this same collection from then on.
            return _SpanList = StreamCrossingSpan.GetStreamCrossingSpanList(ID);
        }

        public ObservableCollection<StreamCrossingErosion> PopulateErosionList()
        {
            // Stored in the field for the same reason as the span list.
            return _ErosionList = DAL.OMDAL.StreamCrossingErosion.GetStreamCrossingErosionItems(ID);
        }

        public static ObservableCollection<StreamCrossingSurvey> GetStreamCrossingSurveys(int culvertID)
        {
            return DAL.OMDAL.StreamCrossingSurvey.LoadActivities(culvertID);
        }

        /// <summary>
        /// Creates a new survey (taking its ID) or updates a stored one, then saves its spans and erosion sites.
        /// </summary>
        public void Save()
        {
            // An ID of 0 or below means the survey is not yet stored. Create returns the new ID,
            // which replaces it.
            if (ID > 0)
                DAL.OMDAL.StreamCrossingSurvey.Save(this);
            else
                ID = DAL.OMDAL.StreamCrossingSurvey.Create(this);
            // The fields are read, not the properties, so lists never loaded are not fetched just
            // to be saved. Only loaded or assigned lists are written.
            if (_SpanList != null)
                foreach (StreamCrossingSpan span in _SpanList)
                    span.Save();
            if (_ErosionList != null)
                foreach (StreamCrossingErosion erosion in _ErosionList)
                    erosion.Save();
            // Reached only if every save returns. An exception partway leaves DataChanged set,
            // even though earlier items may already be stored.
            DataChanged = false;
        }
    }
}
