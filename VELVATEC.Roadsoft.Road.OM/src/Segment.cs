/*
 * Holds one road segment as a bindable object. The location comes from a SegmentInfo. Inventory
 * and rating values sit in private fields behind setters that raise PropertyChanged only when a
 * value really changes, while the MDOT MIRE values are plain auto-properties. The ID constructor
 * asks the data layer for a fully built Segment and copies every instance field across by
 * reflection, so the new object shares that instance's referenced objects. RSL is worked out
 * lazily from the surface subtype's curve and the current surface rating, and stays cached until
 * either of those two is replaced through its setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
    /// <summary>
    /// A road segment (ROAD_Segment): its inventory, its MDOT MIRE data and its current LDC rating. The data
    /// layer builds it (<see cref="ISegmentDAL.GetSegment"/>) and saves it group by group.
    /// </summary>
    public class Segment : INotifyPropertyChanged
    {
        private DataSet _RawData;
        private SegmentInfo _SegmentInfo;
        private byte _Lanes;
        private decimal _Width;
        private decimal _RightOfWay;
        private LookupValue _CityTownship;
        private bool _MaintainedBy;
        private SurfaceSubtype _SurfaceSubtype;
        private string _Memo;
        private LegalSystemLookupValue _LegalSystemAct51;
        private LookupValue _NFC;
        private NHSLookupValue _NHS;
        private CurbGutters _CurbGutters;
        private GenericFields _GenericFields;
        private Restriction _Restriction;
        private Shoulders _Shoulders;
        private TrafficVolume _TrafficVolume;
        private string _UserInventoryID;
        private string _FromDescription;
        private string _ToDescription;
        private List<Alias> _AliasList;
        private Alias _DefaultAlias;
        private string _LDCCrew;
        private string _LDCRegionCrew;
        private string _LDCMDOTCrew;
        private LDCRating _LDCRating;
        private IBR _LatestIBR;
        private AccessControl _AccessControl;
        private DividedDirection _DividedDirection;
        private MedianType _MedianType;
        private FacilityType _FacilityType;
        private GovOwner _GovernmentOwner;
        private MIRESurfaceType _MIRESurfType;
        private byte _ThruLanes;
        /// <summary>
        /// Cached remaining service life, where null means not yet worked out; the SurfaceSubtype
        /// and LDCRating setters clear it and the next read of RSL fills it.
        /// </summary>
        private int? _RSL;

        /// <summary>
        /// Leaves every field at its default, so ID, PR and the mileposts read 0, and RSL reads 0
        /// because no subtype means an empty curve map.
        /// </summary>
        public Segment()
        {
        }

        /// <summary>
        /// Loads the segment with the given ID through the data layer.
        /// </summary>
        public Segment(int segmentID)
        {
            // GetSegment builds a whole Segment, whose field values are then taken over by this
            // instance rather than returned.
            Segment loaded = OMDAL.Segment.GetSegment(segmentID);
            // Copies every private instance field declared on Segment, including the backing
            // fields of the auto-properties and events and the cached _RSL. Reference-typed values
            // are copied as references, so this object and the loaded one share SegmentInfo,
            // AliasList, Shoulders and the rest. Fields are written directly, so no setter runs
            // and no PropertyChanged is raised.
            foreach (FieldInfo field in typeof(Segment).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                field.SetValue(this, field.GetValue(loaded));
            // Drops any PropertyChanged handlers carried over with the copied event field, so the
            // new object starts without subscribers.
            PropertyChanged = null;
        }

        #region Location

        [Browsable(false)]
        public SegmentInfo SegmentInfo
        {
            get { return _SegmentInfo; }
            set { SetField(ref _SegmentInfo, value); }
        }

        /// <summary>
        /// The location values read 0 when no SegmentInfo has been set, instead of throwing.
        /// </summary>
        [Browsable(false)]
        public int ID => _SegmentInfo?.ID ?? 0;

        /// <summary>
        /// The UID of the segment's map feature (TTK_RptSeg_FEA).
        /// </summary>
        [Browsable(false)]
        public int UID => _SegmentInfo?.UID ?? 0;

        [Browsable(false)]
        public int FrameworkSegmentID => _SegmentInfo?.FrameworkSegmentID ?? 0;

        /// <summary>
        /// The PR number of the segment's route.
        /// </summary>
        [Browsable(false)]
        public int PR => _SegmentInfo?.PR.PRNo ?? 0;

        [Browsable(false)]
        public decimal BMP => _SegmentInfo?.Bmp ?? 0m;

        /// <summary>
        /// With BMP 0.750 and EMP 1.250, Length gives 0.500 miles; with no SegmentInfo both
        /// mileposts are 0 and so is Length.
        /// </summary>
        [Browsable(false)]
        public decimal EMP => _SegmentInfo?.Emp ?? 0m;

        /// <summary>
        /// The length in miles, EMP - BMP.
        /// </summary>
        [Browsable(false)]
        public decimal Length => EMP - BMP;

        /// <summary>
        /// The rows the segment was loaded from ("Segment" and "Aliases").
        /// </summary>
        [Browsable(false)]
        public DataSet RawData
        {
            get { return _RawData; }
            // Stored without SetField, so replacing the rows raises no PropertyChanged.
            set { _RawData = value; }
        }

        public string FromDescription
        {
            get { return _FromDescription; }
            set { SetField(ref _FromDescription, value); }
        }

        public string ToDescription
        {
            get { return _ToDescription; }
            set { SetField(ref _ToDescription, value); }
        }

        [Browsable(false)]
        public List<Alias> AliasList
        {
            // Replacing the list raises PropertyChanged, but adding to or removing from the same
            // list does not, because SetField then sees the same reference.
            get { return _AliasList; }
            set { SetField(ref _AliasList, value); }
        }

        public Alias DefaultAlias
        {
            get { return _DefaultAlias; }
            set { SetField(ref _DefaultAlias, value); }
        }

        #endregion

        #region Inventory

        public byte Lanes
        {
            get { return _Lanes; }
            set
            {
                // SetField returns true only on a real change, so LanesChanged fires after
                // PropertyChanged and only then; setting 2 when Lanes is already 2 raises neither.
                if (SetField(ref _Lanes, value))
                    LanesChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Refreshes the rating form's lanes box, bound to Lanes, when the lane buttons or keys change it: Mono's WinForms
        /// bindings watch a "Changed" event of the property only, not PropertyChanged.
        /// </summary>
        public event EventHandler LanesChanged;

        public decimal Width
        {
            get { return _Width; }
            set { SetField(ref _Width, value); }
        }

        public decimal RightOfWay
        {
            get { return _RightOfWay; }
            set { SetField(ref _RightOfWay, value); }
        }

        public LookupValue CityTownship
        {
            get { return _CityTownship; }
            set { SetField(ref _CityTownship, value); }
        }

        public bool MaintainedBy
        {
            get { return _MaintainedBy; }
            set { SetField(ref _MaintainedBy, value); }
        }

        public SurfaceSubtype SurfaceSubtype
        {
            get { return _SurfaceSubtype; }
            set
            {
                // A new subtype can mean a different deterioration curve, so the cached RSL is
                // cleared and recomputed on its next read; setting the same subtype keeps the
                // cache.
                if (SetField(ref _SurfaceSubtype, value))
                    _RSL = null;
            }
        }

        public string Memo
        {
            get { return _Memo; }
            set { SetField(ref _Memo, value); }
        }

        public LegalSystemLookupValue LegalSystemAct51
        {
            get { return _LegalSystemAct51; }
            set { SetField(ref _LegalSystemAct51, value); }
        }

        public LookupValue NFC
        {
            get { return _NFC; }
            set { SetField(ref _NFC, value); }
        }

        public NHSLookupValue NHS
        {
            get { return _NHS; }
            set { SetField(ref _NHS, value); }
        }

        public CurbGutters CurbGutters
        {
            get { return _CurbGutters; }
            set { SetField(ref _CurbGutters, value); }
        }

        public GenericFields GenericFields
        {
            get { return _GenericFields; }
            set { SetField(ref _GenericFields, value); }
        }

        public Restriction Restriction
        {
            get { return _Restriction; }
            set { SetField(ref _Restriction, value); }
        }

        public Shoulders Shoulders
        {
            get { return _Shoulders; }
            set { SetField(ref _Shoulders, value); }
        }

        public TrafficVolume TrafficVolume
        {
            get { return _TrafficVolume; }
            set { SetField(ref _TrafficVolume, value); }
        }

        public string UserInventoryID
        {
            get { return _UserInventoryID; }
            set { SetField(ref _UserInventoryID, value); }
        }

        public AccessControl AccessControl
        {
            get { return _AccessControl; }
            set { SetField(ref _AccessControl, value); }
        }

        public DividedDirection DividedDirection
        {
            get { return _DividedDirection; }
            set { SetField(ref _DividedDirection, value); }
        }

        public MedianType MedianType
        {
            get { return _MedianType; }
            set { SetField(ref _MedianType, value); }
        }

        public FacilityType FacilityType
        {
            get { return _FacilityType; }
            set { SetField(ref _FacilityType, value); }
        }

        public GovOwner GovernmentOwner
        {
            get { return _GovernmentOwner; }
            set { SetField(ref _GovernmentOwner, value); }
        }

        public MIRESurfaceType MIRESurfType
        {
            get { return _MIRESurfType; }
            set { SetField(ref _MIRESurfType, value); }
        }

        public byte ThruLanes
        {
            get { return _ThruLanes; }
            set { SetField(ref _ThruLanes, value); }
        }

        #endregion

        #region MDOT MIRE (read only in the LDC)

        /// <summary>
        /// These auto-properties raise no PropertyChanged when set.
        /// </summary>
        [Browsable(false)] public MIRESurfaceType MDOTMIRESurfaceType { get; set; }
        [Browsable(false)] public string MDOTMIRESurfTypeDataSource { get; set; }
        [Browsable(false)] public string MDOTMIRESurfTypeSourceType { get; set; }
        [Browsable(false)] public short MDOTMIREThroughLanes { get; set; }
        [Browsable(false)] public string MDOTMIREThruLaneDataSource { get; set; }
        [Browsable(false)] public string MDOTMIREThruLaneSourceType { get; set; }
        [Browsable(false)] public MedianType MDOTMIREMedianType { get; set; }
        [Browsable(false)] public int MDOTMIREAADT { get; set; }
        [Browsable(false)] public DateTime MDOTMIREAADTDate { get; set; }
        [Browsable(false)] public FacilityType MDOTMIREFacilityType { get; set; }
        [Browsable(false)] public YesNo99 MDOTMIREIsPaved { get; set; }
        [Browsable(false)] public GovOwner MDOTMIREOwnership { get; set; }
        [Browsable(false)] public DividedDirection MDOTMIRETravelDirection { get; set; }
        [Browsable(false)] public AccessControl MDOTMIREAccessControl { get; set; }

        #endregion

        #region Rating

        /// <summary>
        /// The crews stored with the segment's last rating; a new rating starts with them.
        /// </summary>
        [Browsable(false)]
        public string LDCCrew
        {
            get { return _LDCCrew; }
            set { SetField(ref _LDCCrew, value); }
        }

        [Browsable(false)]
        public string LDCRegionCrew
        {
            get { return _LDCRegionCrew; }
            set { SetField(ref _LDCRegionCrew, value); }
        }

        [Browsable(false)]
        public string LDCMDOTCrew
        {
            get { return _LDCMDOTCrew; }
            set { SetField(ref _LDCMDOTCrew, value); }
        }

        [Browsable(false)]
        public LDCRating LDCRating
        {
            get { return _LDCRating; }
            set
            {
                // RSL depends on this rating's SurfaceRating, so replacing the rating object
                // clears the cache; only this setter and the SurfaceSubtype setter clear it.
                if (SetField(ref _LDCRating, value))
                    _RSL = null;
            }
        }

        /// <summary>
        /// The segment's latest inventory based rating (ROAD_IBR_Latest).
        /// </summary>
        [Browsable(false)]
        public IBR LatestIBR
        {
            get { return _LatestIBR; }
            set { SetField(ref _LatestIBR, value); }
        }

        /// <summary>
        /// The surface rating of the segment's current rating.
        /// </summary>
        [Browsable(false)]
        public PavementPaserRatings CurrentRating => _LDCRating?.SurfaceRating ?? PavementPaserRatings.None;

        /// <summary>
        /// The remaining service life in years: the years the deterioration curve of the surface subtype gives
        /// for the current rating, 0 when the curve does not list that rating.
        /// </summary>
        [Browsable(false)]
        public int RSL
        {
            get
            {
                // _RSL is null before the first read and after SurfaceSubtype or LDCRating is
                // replaced; otherwise the cached value is returned without building a Curve.
                if (_RSL == null)
                {
                    // The rating enum is compared as a byte with the Rating of each curve pair.
                    byte rating = (byte)CurrentRating;
                    // With no subtype, or a CurveID of 0 or less, no curve is loaded and the map
                    // is empty; a curve whose map is null is treated the same way.
                    var map = _SurfaceSubtype == null || _SurfaceSubtype.CurveID <= 0
                        ? new List<RatingRSLPair>()
                        : new Curve((short)_SurfaceSubtype.CurveID).RSLRatingMap ?? new List<RatingRSLPair>();
                    // FirstOrDefault takes the first pair for the rating, or 0 when there is none;
                    // a map of (6, 5) and (7, 8) gives 5 years for rating 6 and 0 for rating 3.
                    _RSL = map.Where(pair => pair.Rating == rating).Select(pair => pair.RSL).FirstOrDefault();
                }
                return _RSL.Value;
            }
        }

        #endregion

        /// <summary>
        /// Applies NonSerialized to the event's backing field, so a serializer skips the attached
        /// handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Compares with the type's default equality, which is by value for strings and by
        /// reference for most other reference types; on equality nothing is written or raised and
        /// false is returned. Otherwise the field is written before the event, so handlers read the
        /// new value, and true tells the calling setter to run its follow-up steps.
        /// CallerMemberName supplies the calling property's name.
        /// </summary>
        private bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public override string ToString()
        {
            // A null PR prints as empty text and the mileposts use three decimals, so a segment
            // from 0.75 to 1.25 shows its PR followed by (0.750 - 1.250).
            return string.Format("{0} ({1:0.000} - {2:0.000})", _SegmentInfo?.PR, BMP, EMP);
        }
    }
}
