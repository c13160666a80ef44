/*
 * Represents one linear pavement-marking segment of a PR. Its position (PR, BMP/EMP milepoints,
 * GPS ends, framework segment) lives in a SegmentLocation that several read-only properties pass
 * through to. The segment adds its own user and calculated lengths, direction of travel, archive
 * and checked flags, and marking status. Most setters raise PropertyChanged only when the value
 * really changes, and they mark the data as changed. Storage goes through DAL.OMDAL.Segment, both
 * from instance methods (Create, Save, Delete) and from static retrieve helpers. AddMark and
 * SetDirectionOfTravel keep each mark's left-to-right offset and list count in step with the
 * segment's direction and its number of marks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Entity.Storage;
using VELVATEC.Roadsoft.PavementMark.TempObjectsFromRS;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using Length = VELVATEC.Roadsoft.Shared.Length.Length;
using Mile = VELVATEC.Roadsoft.Shared.Length.Mile;
using System.Data;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear {
    public class Segment : INotifyPropertyChanged, IEquatable<Segment>, IDisposable, IFrameworkSegment {
        /// <summary>
        /// Numbering starts at 1, so NoMarks is 1, ExistingUnchangedMarks 2 and HasBeenModified 3.
        /// The default value 0 matches no member.
        /// </summary>
        public enum LinearMarkShapeStatus {
            NoMarks = 1,
            ExistingUnchangedMarks,
            HasBeenModified
        }
        #region Fields
        /// <summary>
        /// -1 means the segment has not been stored yet. It is the starting ID and UID and is what
        /// DefaultID returns.
        /// </summary>
        private const int _DEFAULT_ID = -1;

        private bool _Archived;
        private string _ArchivedName;

        private decimal _CalculatedLength;
        private string _CalculatedLengthName;
        private string _CalculatedLengthUnitName;
        private SegmentLengthUnit _CalculatedLengthUnit = SegmentLengthUnit.Miles;

        private bool _Checked;
        private string _CheckedName;

        private DataCollect _Collect;
        private string _CollectName;

        /// <summary>
        /// Set to true by OnPropertyChanged for every property name except "Selected".
        /// </summary>
        private bool _DataChanged;

        private int _ID = _DEFAULT_ID;

        private MarkingStatus _MarkingStatus;

        /// <summary>
        /// Created on first Dispose through Interlocked.CompareExchange, so that callers racing to
        /// dispose share one lock object.
        /// </summary>
        [NonSerialized]
        private object _DisposeLock;

        [NonSerialized]
        private bool _Disposed;

        private string _FallsBetween;
        private string _FallsBetweenName;

        [NonSerialized]
        private bool _IsDisposing;

        /// <summary>
        /// Holds the PR, milepoints, GPS ends and framework segment id. BMP, EMP, the GPS
        /// properties, FWSegID, Name and PR all read through it, so both constructors must set it.
        /// </summary>
        private SegmentLocation _Location;
        private string _LocationName;

        /// <summary>
        /// Makes sure the Disposing event is raised at most once.
        /// </summary>
        [NonSerialized]
        private bool _OnDisposingRaised;

        private int _SortIndex = -1;

        private int _UID = -1;

        /// <summary>
        /// Backs DirectionOfTravel. It can be set only through the constructor or
        /// SetDirectionOfTravel.
        /// </summary>
        private Shared.DirectionOfTravel _MarkOrderDirectionOfTravel;
        private string _MarkOrderDOTName;
        /// <summary>
        /// Carries the direction before and after a change. The private DirectionOfTravel setter
        /// raises it just before PropertyChanged.
        /// </summary>
        public class DirectionOfTravelChangedEventArgs : EventArgs {
            public Shared.DirectionOfTravel Prev { get; set; }
            public Shared.DirectionOfTravel Curr { get; set; }

            public DirectionOfTravelChangedEventArgs(Shared.DirectionOfTravel prev, Shared.DirectionOfTravel curr) {
                this.Prev = prev;
                this.Curr = curr;
            }
        }
        public event EventHandler<DirectionOfTravelChangedEventArgs> DirectionOfTravelChanged;

        private decimal _UserLength;
        private string _UserLengthName;
        private string _UserLengthUnitName;
        private SegmentLengthUnit _UserLengthUnit = SegmentLengthUnit.Miles;

        #endregion

        #region Properties

        [DisplayName("Archived")]
        [Description("Archived")]
        [BooleanDisplayStrings("Yes", "No")]
        [PropertyValueDisplayedAs("Yes", "No")]
        public bool Archived {
            get { return _Archived; }
            set {
                if ( value != _Archived ) {
                    _Archived = value;
                    // The grid display name is found once from the property expression and kept in
                    // the field. Later changes reuse it for the notification name. The other
                    // notifying setters follow the same pattern.
                    if ( _ArchivedName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _ArchivedName, () => Archived);
                    }
                    OnPropertyChanged(_ArchivedName);
                }
            }
        }

        [DisplayName("Beg GPS X")]
        [Description("BGPSX")]
        public double BGPSX => _Location.BGPSX;

        [DisplayName("Beg GPS Y")]
        [Description("BGPSY")]
        public double BGPSY => _Location.BGPSY;

        [DisplayName("BMP")]
        public decimal BMP {
            [DebuggerStepThrough]
            get { return _Location.Bmp; }

            // Writes straight into the location. It raises no PropertyChanged and does not set the
            // changed flag, unlike most setters here.
            set { _Location.Bmp = value; }
        }

        [DisplayName("Calc Length")]
        [Description("The length calculated by the gps positions and milepoints.")]
        public decimal CalculatedLength {
            get { return _CalculatedLength; }
            set {
                if ( value != _CalculatedLength ) {
                    _CalculatedLength = value;
                    if ( _CalculatedLengthName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _CalculatedLengthName, () => CalculatedLength);
                    }
                    OnPropertyChanged(_CalculatedLengthName);
                }
            }
        }

        [DisplayName("Unit")]
        [Description("CalculatedLengthUnit")]
        public SegmentLengthUnit CalculatedLengthUnit {
            get { return _CalculatedLengthUnit; }
            set {
                if ( value != _CalculatedLengthUnit ) {
                    _CalculatedLengthUnit = value;
                    if ( _CalculatedLengthUnitName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _CalculatedLengthUnitName, () => CalculatedLengthUnit);
                    }
                    OnPropertyChanged(_CalculatedLengthUnitName);
                }
            }
        }

        [DisplayName("Checked")]
        [Description("Checked")]
        [BooleanDisplayStrings("Yes", "No")]
        [PropertyValueDisplayedAs("Yes", "No")]
        public bool Checked {
            get { return _Checked; }
            set {
                if ( value != _Checked ) {
                    if ( _CheckedName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _CheckedName, () => Checked);
                    }

                    // The value changes only when HushHelper reports this key as not hushed. The
                    // assignment and the notification then run inside a HushHelper scope for the
                    // same key, so a set of Checked made while that key is hushed is skipped.
                    if ( !HushHelper.IsKeyHushed(_CheckedName) ) {
                        using ( new HushHelper(_CheckedName) ) {
                            _Checked = value;
                            OnPropertyChanged(_CheckedName);
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [DisplayName("Collect")]
        [Description("Collect")]
        public DataCollect Collect {
            get {
                // Loaded on first read when null from DataCollect.Retrieve(this), taking the first
                // result and caching it in the field.
                return _Collect ?? ( _Collect = DataCollect.Retrieve(this).First() );
            }
            set {
                if ( value != _Collect ) {
                    _Collect = value;
                    if ( _CollectName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _CollectName, () => Collect);
                    }
                    OnPropertyChanged(_CollectName);
                }
            }
        }

        [Browsable(false)]
        public int DefaultID => _DEFAULT_ID;

        [DisplayName("End GPS X")]
        [Description("EGPSX")]
        public double EGPSX => _Location.EGPSX;

        [DisplayName("End GPS Y")]
        [Description("EGPSY")]
        public double EGPSY => _Location.EGPSY;

        [DisplayName("EMP")]
        public decimal EMP {
            [DebuggerStepThrough]
            get { return _Location.Emp; }

            // Like BMP, it changes the location directly with no notification.
            set { _Location.Emp = value; }
        }

        [DisplayName("Framework Segment")]
        public int FWSegID {
            [DebuggerStepThrough]
            get { return _Location.FWSegID; }
        }

        [DisplayName("Falls Between Intersections")]
        [Description("Intersections that this linear segment falls between.")]
        public string FallsBetween {
            get { return _FallsBetween; }
            set {
                if ( value != _FallsBetween ) {
                    _FallsBetween = value;
                    if ( _FallsBetweenName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _FallsBetweenName, () => FallsBetween);
                    }
                    OnPropertyChanged(_FallsBetweenName);
                }
            }
        }

        [DisplayName("ID")]
        public int ID {
            [DebuggerStepThrough]
            get { return _ID; }
        }

        [Browsable(false)]
        public bool IsDisposed => _Disposed;

        [Browsable(false)]
        public bool IsDisposing {
            [DebuggerStepThrough]
            get { return _IsDisposing; }

            [DebuggerStepThrough]
            protected set { _IsDisposing = value; }
        }

        [Browsable(false)]
        [DisplayName("Location")]
        [Description("Location")]
        public SegmentLocation Location {
            get { return _Location; }
            set {
                if ( value != _Location ) {
                    _Location = value;
                    if ( _LocationName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _LocationName, () => Location);
                    }
                    OnPropertyChanged(_LocationName);
                }
            }
        }

        [DisplayName("MarkingStatus")]
        [Description("MarkingStatus")]
        public MarkingStatus MarkingStatus {
            [DebuggerStepThrough]
            get { return _MarkingStatus; }
            set {
                if ( _MarkingStatus != value ) {
                    _MarkingStatus = value;
                    // Uses the literal property name rather than the cached grid name, and still
                    // sets the changed flag.
                    OnPropertyChanged("MarkingStatus");
                }
            }
        }

        [DisplayName("PR Name")]
        public string Name => _Location.Name;

        [Browsable(false)]
        public PR PR => _Location.PR;

        /// <summary>
        /// Changes raise no notification and leave the changed flag alone.
        /// </summary>
        [Browsable(false)]
        public int SortIndex {
            get { return _SortIndex; }
            set {
                if ( value != _SortIndex ) {
                    _SortIndex = value;
                }
            }
        }

        [DisplayName("Direction Of Travel")]
        [Description("Mark Order With Respect To The Direction Of Travel")]
        public Shared.DirectionOfTravel DirectionOfTravel {
            get { return _MarkOrderDirectionOfTravel; }
            // Private, so callers change the direction through SetDirectionOfTravel. Unknown is
            // refused with a trace message and the old value stays. On a real change
            // DirectionOfTravelChanged fires first and PropertyChanged second.
            private set {
                if ( value != _MarkOrderDirectionOfTravel ) {
                    if ( value == Shared.DirectionOfTravel.Unknown ) {
                        Trace.WriteLine("Segment Direction Of Travel: Can't set a segment to an unknown direction.");
                        return;
                    }
                    var prev = _MarkOrderDirectionOfTravel;
                    _MarkOrderDirectionOfTravel = value;
                    if ( _MarkOrderDOTName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _MarkOrderDOTName, () => DirectionOfTravel);
                    }
                    OnDirectionOfTravelChanged(new DirectionOfTravelChangedEventArgs(prev, _MarkOrderDirectionOfTravel));
                    OnPropertyChanged(_MarkOrderDOTName);
                }
            }
        }

        [Category("Location")]
        [DisplayName("UID")]
        public int UID {
            [DebuggerStepThrough]
            get { return _UID; }

            [DebuggerStepThrough]
            set {
                // No notification is raised for UID changes.
                if ( _UID != value ) {
                    _UID = value;
                }
            }
        }

        [DisplayName("User Length")]
        [Description("UserLength")]
        public decimal UserLength {
            get { return _UserLength; }
            set {
                if ( value != _UserLength ) {
                    _UserLength = value;

                    if ( _UserLengthName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _UserLengthName, () => UserLength);
                    }

                    OnPropertyChanged(_UserLengthName);
                }
            }
        }

        [DisplayName("Unit")]
        [Description("UserLengthUnit")]
        public SegmentLengthUnit UserLengthUnit {
            get { return _UserLengthUnit; }
            set {
                if ( value != _UserLengthUnit ) {
                    _UserLengthUnit = value;
                    if ( _UserLengthUnitName == null ) {
                        SharedUtils.SmartPropertyGridInformation(out _, out _UserLengthUnitName, () => UserLengthUnit);
                    }
                    OnPropertyChanged(_UserLengthUnitName);
                }
            }
        }



        #endregion

        #region Construction and Finalization

        public Segment(int id, int fwSegID, int prNo, decimal bmp, decimal emp, string fallsBetween, Shared.DirectionOfTravel markOrderDOT,
                       bool archived, decimal userLength, SegmentLengthUnit userLengthUnit, decimal calculatedLength, SegmentLengthUnit calculatedLengthUnit, double bgpsx,
                       double bgpsy, double egpsx, double egpsy, int uid, MarkingStatus markingStatus) {

            // Looks up the PR name from its number in the shared PR list before building the
            // location. The calculated length and its unit go both into the location and into this
            // segment's own fields.
            var prName = PRSortableBindingList.PRs.GetByPR(prNo).Name;
            _Location = new SegmentLocation(fwSegID, prNo, bmp, emp, prName, bgpsx, bgpsy, egpsx, egpsy, calculatedLength, calculatedLengthUnit, fallsBetween);
            _ID = id;
            _FallsBetween = fallsBetween;
            _MarkOrderDirectionOfTravel = markOrderDOT;
            _Archived = archived;
            _UserLength = userLength;
            _UserLengthUnit = userLengthUnit;
            _CalculatedLength = calculatedLength;
            _CalculatedLengthUnit = calculatedLengthUnit;
            _UID = uid;
            _MarkingStatus = markingStatus;
        }

        /// <summary>
        /// Builds a new, unsaved segment on an existing location, so the ID stays -1. Both lengths
        /// start at Emp - Bmp in miles: for example, Bmp 1.250 and Emp 1.750 give 0.500. Direction
        /// starts as Unknown, status as Undefined, and Collect is taken from DataCollect.First().
        /// </summary>
        public Segment(SegmentLocation location) {
            _Location = location;
            _FallsBetween = location.FallsBetween;
            _MarkOrderDirectionOfTravel = Shared.DirectionOfTravel.Unknown;
            _Archived = false;
            _Collect = DataCollect.First();
            _UserLength = location.Emp - location.Bmp;
            _UserLengthUnit = SegmentLengthUnit.Miles;
            _CalculatedLength = location.Emp - location.Bmp;
            _CalculatedLengthUnit = SegmentLengthUnit.Miles;
            _UID = _DEFAULT_ID;
            _MarkingStatus = MarkingStatus.Undefined;
        }

        #endregion

        #region Overriden Members

        /// <summary>
        /// Objects of a different runtime type, including subclasses, never compare equal.
        /// Otherwise the typed Equals decides.
        /// </summary>
        public override bool Equals(Object obj) {
            if ( obj == null ) {
                return false;
            }

            if ( ReferenceEquals(this , obj) ) {
                return true;
            }

            if ( obj.GetType() != this.GetType() ) {
                return false;
            }
            return Equals((Segment)obj);
        }

        /// <summary>
        /// Uses only ID. The typed Equals also requires matching IDs, so equal segments always get
        /// the same hash.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                return ID;
            }
        }

        public string ToPrettyString() {
            // Length in feet is (EMP - BMP) × 5280 cut down to an int. For example, 0.1234 mi
            // gives 651.552, which is shown as 651 ft.
            var length = (int)((EMP - BMP) * 5280);
            return $"{BMP:0.000} - {EMP:0.000} ({length} ft.){Environment.NewLine}PR#{PR.PRNo} : {PR.Name}"
                   + Environment.NewLine + "Direction Of Travel: " + DirectionOfTravel;
        }

        public override string ToString() {
            return $"ID: {ID}, PR: {PR.PRNo} - {BMP.ToString("0.000")} to {EMP.ToString("0.000")}";
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Passes this instance by reference to the DAL, then copies the stored ID from the
        /// returned segment onto this one. It returns this instance, not the DAL's object.
        /// </summary>
        public Segment Create() {
            Segment seg = this;
            var newSegment = DAL.OMDAL.Segment.Create(ref seg);
            _ID = newSegment.ID;
            return this;
        }

        /// <summary>
        /// Throws once disposed. Otherwise it removes the row through the DAL and then disposes,
        /// which raises Disposing and Disposed.
        /// </summary>
        public void Delete() {
            if ( this._Disposed ) {
                throw new ObjectDisposedException("Segment");
            }
            DAL.OMDAL.Segment.Delete(this);
            Dispose();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Equal when the IDs match and the location BMP and EMP both match. Two unsaved segments
        /// (ID -1) at the same milepoints therefore compare equal.
        /// </summary>
        public bool Equals(Segment other) {
            if ( ReferenceEquals(null , other) ) {
                return false;
            }
            if ( ReferenceEquals(this , other) ) {
                return true;
            }
            return ( _ID == other._ID ) &&
                   ( _Location.Bmp == other._Location.Bmp && _Location.Emp == other._Location.Emp );
        }

        public void Save() {
            DAL.OMDAL.Segment.Update(this);
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Only the disposing=true path does work. Inside the lock the order is: set IsDisposing,
        /// raise Disposing, mark disposed, clear IsDisposing, then raise Disposed. Handlers of
        /// Disposing therefore still see IsDisposed as false.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if ( disposing ) {
                if ( Equals(_Disposed , true) ) {
                    return;
                }

                Interlocked.CompareExchange(ref _DisposeLock , new object() , null);

                lock ( _DisposeLock ) {
                    IsDisposing = true;
                    OnDisposing();
                    _Disposed = true;
                    IsDisposing = false;
                    OnDisposed();
                }
            }
        }

        protected virtual void OnDisposed() {
            Disposed?.Invoke(this , EventArgs.Empty);
        }

        /// <summary>
        /// The flag stops a second Disposing event even if this method is reached again.
        /// </summary>
        protected virtual void OnDisposing() {
            if ( _OnDisposingRaised ) {
                return;
            }

            Disposing?.Invoke(this , EventArgs.Empty);
            _OnDisposingRaised = true;
        }

        protected virtual void OnPropertyChanged(string propertyName) {
            // Dont store "Selected" value if only a user only selects something and makes no changes.
            PropertyChanged?.Invoke(this , new PropertyChangedEventArgs(propertyName));

            if ( propertyName == "Selected" ) {
                return;
            }

            _DataChanged = true;
        }

        #endregion

        #region Explicit Interface Implementations

        void IDisposable.Dispose() {
            Dispose();
        }

        /// <summary>
        /// The interface event forwards to the public PropertyChanged event, so subscribers of
        /// either one get the same notifications.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        #endregion

        [field: NonSerialized]
        public event EventHandler Disposed;

        [field: NonSerialized]
        public event EventHandler Disposing;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region Operators

        /// <summary>
        /// A null left side equals only a null right side. Otherwise the typed Equals decides, and
        /// it returns false for a null right side.
        /// </summary>
        public static bool operator ==(Segment lhs, Segment rhs) {
            if ( ReferenceEquals(lhs , null) ) {
                return ReferenceEquals(rhs , null);
            }
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Segment lhs, Segment rhs) {
            return !( lhs == rhs );
        }

        #endregion

        #region Test Methods

        /// <summary>
        /// Runs retrieve, create, save and delete against the given DAL, using the first segment of
        /// the PR. Any exception is shown through CommonUtils.DisplayException rather than thrown
        /// again.
        /// </summary>
        private static class SegmentDALTest {
            public static void Test(PR pr, ISegmentDAL dal) {
                try {
                    TestRetrieve(pr , dal);
                    TestCreate(pr , dal);
                    TestSave(pr , dal);
                    TestDelete(pr , dal);
                    var uid = First().UID;
                } catch ( Exception e ) {
                    CommonUtils.DisplayException(e);
                }
            }

            private static void TestCreate(PR pr, ISegmentDAL dal) {
                var seg = dal.RetrieveByPR(pr, false).First();
                // The copy built from the existing location has ID -1, so Create inserts a new
                // row, which is then deleted through the DAL.
                seg = new Segment(seg.Location);
                seg.Create();
                dal.Delete(seg);
            }

            private static void TestDelete(PR pr, ISegmentDAL dal) {
                var seg = dal.RetrieveByPR(pr, false).First();
                seg = new Segment(seg.Location);
                seg.Create();
                dal.Delete(seg);
            }

            private static void TestRetrieve(PR pr, ISegmentDAL dal) {
                var seg = dal.RetrieveByPR(pr, false).First();
                dal.RetrieveByID(seg.ID);
                dal.RetrieveByFrameworkSegment(seg , true, false);
                dal.First();
            }

            private static void TestSave(PR pr, ISegmentDAL dal) {
                var seg = dal.RetrieveByPR(pr, false).First();
                var fb = seg.FallsBetween;
                // Blanks FallsBetween and saves, then puts the original text back and saves again,
                // leaving the stored row as it was.
                seg.FallsBetween = "";
                seg.Save();
                seg.FallsBetween = fb;
                seg.Save();
            }
        }

        #endregion
        /// <summary>
        /// Builds an unsaved segment with ID and UID of -1, Unknown direction, a user length of 0
        /// in feet, a calculated length of emp - bmp in miles and zero GPS. It then sets Collect
        /// and stores it, and the instance Create gives it its new ID.
        /// </summary>
        public static Segment Create(PR prno, int fwsegid, decimal bmp, decimal emp, DataCollect collect, string fallsBetween) {
            var segment = new Segment(_DEFAULT_ID , fwsegid , (int)prno , bmp , emp , fallsBetween , Shared.DirectionOfTravel.Unknown , false , 0 , SegmentLengthUnit.Feet , emp - bmp , SegmentLengthUnit.Miles , 0 , 0 , 0 , 0 , _DEFAULT_ID , MarkingStatus.Undefined );
            segment.Collect = collect;
            return segment.Create();
        }

        public static Segment CreateTestSegment(PR pr) {
            return DAL.OMDAL.Segment.CreateTestSegment(pr);
        }

        public static Segment First() {
            return DAL.OMDAL.Segment.First();
        }

        public static SortableBindingList<Segment> Retrieve() {
            return DAL.OMDAL.Segment.Retrieve();
        }

        public static SortableBindingList<Segment> RetrieveByFrameworkSegment(Shared.OM.IFrameworkSegment fwSegID, bool joinWithShapeTable, bool archived) {
            return DAL.OMDAL.Segment.RetrieveByFrameworkSegment(fwSegID , joinWithShapeTable , archived);
        }



        public static Segment RetrieveByID(int segmentID) {
            return DAL.OMDAL.Segment.RetrieveByID(segmentID);
        }

        public static SortableBindingList<Segment> RetrieveByPR(PR prno) {
            return DAL.OMDAL.Segment.RetrieveByPR(prno, false);
        }

        public static Segment RetrieveByUID(int uid) {
            return DAL.OMDAL.Segment.RetrieveByUID(uid);
        }

        public static void TestDAL(PR pr) {
            SegmentDALTest.Test(pr , DAL.OMDAL.Segment);
        }

        /// <summary>
        /// Takes EMP - BMP as a length in miles, converts it to the current CalculatedLengthUnit
        /// and stores it. For example, BMP 2.0 and EMP 2.5 in Feet give 0.5 mi, which is 2640 ft at
        /// 5280 ft per mile. Save runs even when the value is unchanged.
        /// </summary>
        public void UpdateCalculatedLengthAndSave() {
            Length begLen = new Mile(BMP);
            Length endLen = new Mile(EMP) - begLen;
            CalculatedLength = endLen.ToNewUnits(CalculatedLengthUnit).ToDecimal();
            Save();
        }
        protected virtual void OnDirectionOfTravelChanged(DirectionOfTravelChangedEventArgs e) {
            DirectionOfTravelChanged?.Invoke(this, e);
        }
        /// <summary>
        /// This may reorder marklist items.
        /// </summary>
        public void SetDirectionOfTravel(Shared.DirectionOfTravel directionOfTravel, SortableBindingList<LinearMark> markList) {
            // Updates every mark first, in order of highest LtoROffset first, passing the new
            // direction and the list size, and saves each mark. Only after that does the segment's
            // own direction change and its events fire. The segment itself is not saved here.
            var count = markList.Count;
            foreach ( var m in markList.OrderByDescending(m => m.LtoROffset) ) {
                m.SetCurrentDirection(directionOfTravel, count);
                m.Save();
            }

            DirectionOfTravel = directionOfTravel;
        }
        public void AddMark(SortableBindingList<LinearMark> markList, LinearMark lmark)
        {
            // newCount counts the mark being added. For example, 3 existing marks give newCount 4.
            var newCount = markList.Count + 1; // Count + new item. (since still not added.)
            lmark.SetCurrentDirection(DirectionOfTravel, newCount);

            // When the edge-line rules have not placed the mark, it gets offset markList.Count,
            // the slot after the existing marks. With 3 marks that is offset 3.
            if (!DoUnsafeTypeChecksAndModifications(lmark, markList, newCount))
            {
                lmark.SetLeftToRightOffset(markList.Count, newCount);
            }

            // The offset is worked out in milepost order, then flipped when the segment runs
            // against the mileposts.
            if (DirectionOfTravel == Shared.DirectionOfTravel.AgainstMileposts)
            {
                lmark.FlipLToR(newCount);
            }

            // Every existing mark learns the new list size before the mark is appended, so all
            // marks agree on the count.
            foreach (var m in markList)
            {
                m.SegmentMarkListCount = newCount;
            }

            markList.Add(lmark);
        }

        /// <summary>
        /// Some types that are used in this method are not safe for other places specifically the getter checks.
        /// Only use this method here.
        /// </summary>
        bool DoUnsafeTypeChecksAndModifications(LinearMark lmark, SortableBindingList<LinearMark> markList, int newCount)
        {
            // An edge line is recognised only by an exact, case-sensitive match of the mark type
            // description.
            var newIsEdgeLine = false;
            if ("Edge Line" == lmark.MarkType.Description)
            {
                newIsEdgeLine = true;
            }
            else
            {
                newIsEdgeLine = false;
            }

            var edgeLineCount = markList.Count(lm => lm.MarkType.Description == "Edge Line");
            // With exactly one edge line, a second edge line is placed after all existing marks,
            // and the method reports that it has handled the mark.
            if (edgeLineCount == 1)
            {
                if (newIsEdgeLine)
                {
                    lmark.SetLeftToRightOffset(markList.Count, newCount);
                    return true;
                }
            }

            // With two edge lines, a non-edge mark takes the higher edge line's offset, and that
            // edge line moves one slot right and is saved. For example, edges at 0 and 4 give the
            // new mark 4 and move the edge to 5.
            if (edgeLineCount == 2 && !newIsEdgeLine)
            {
                var edge = markList.Where(lm =>
                    lm.MarkType.Description == "Edge Line").OrderByDescending(lm => lm.LtoROffset).First();

                lmark.SetLeftToRightOffset(edge.LtoROffset, newCount);
                edge.SetLeftToRightOffset(edge.LtoROffset + 1, newCount);
                edge.Save();
                return true;
            }

            // Every other case returns false, so AddMark uses its default placement.
            return false;
        }
    }
}
