/*
 * Models a routine maintenance operation that spans a list of Segment entries, holding its kind,
 * dates, funding source, costs, status and memo. The static methods forward loading, saving and
 * deleting to DAL.OMDAL.RoutineMaintenance. Property setters compare before assigning, store null
 * strings as empty ones and raise PropertyChanged only when the value really changes. The segment
 * list is fetched lazily from the data layer the first time a stored record reads it. Load
 * refreshes an instance in place by fetching a fresh copy by ID and copying its fields over.
 * Equality is by ID for the record, by PRNO, BMP, EMP and UID for Segment, and by ID, Name and
 * Description for KindInformation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Diagnostics;

using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
  /// <summary>
  /// A maintenance operation which takes place over many segments.
  /// </summary>
  public class RoutineMaintenance : INotifyPropertyChanged {
    /// <summary>
    /// Status of routine maintenance
    /// </summary>
    public enum StatusId { Undefined = 0, Scheduled, InProgress, OnHold, Completed };

    /// <summary>
    /// The field target puts NonSerialized on the compiler-generated delegate field, so event
    /// subscribers are left out of binary serialization of the record.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    #region Static members
    public static IEnumerable<RoutineMaintenance> GetAllRoutineMaintenance() {
      return DAL.OMDAL.RoutineMaintenance.GetAllRoutineMaintenance();
    }

    /// <summary>
    /// Reads from the same data-layer call as KindInformation.GetAllKinds, so both return the same
    /// set of kinds.
    /// </summary>
    public static IEnumerable<KindInformation> GetAvailableTypes() {
      return DAL.OMDAL.RoutineMaintenance.GetAllKinds();
    }

    public static RoutineMaintenance LoadByID(int id) {
      return DAL.OMDAL.RoutineMaintenance.LoadByID(id);
    }

    /// <summary>
    /// Returns only records linked to the given segment; that filtering is done by the data layer,
    /// not here.
    /// </summary>
    public static IEnumerable<RoutineMaintenance> GetAllRoutineMaintenance(Segment segment) {
      return DAL.OMDAL.RoutineMaintenance.GetAllRoutineMaintenance(segment);
    }

    public static void DeleteFromDatabase(RoutineMaintenance routineMaintenance) {
      DAL.OMDAL.RoutineMaintenance.DeleteFromDatabase(routineMaintenance);
    }

    /// <summary>
    /// Each Save overload forwards to the Store overload with the same parameters; the extra
    /// argument (a Segment, a list of segment IDs or a session Guid) is passed through unchanged,
    /// and its effect is decided in the data layer.
    /// </summary>
    public static void Save(RoutineMaintenance routineMaintenance) {
      DAL.OMDAL.RoutineMaintenance.Store(routineMaintenance);
    }

    public static void Save(RoutineMaintenance routineMaintenance, VELVATEC.Roadsoft.Road.OM.Segment segment) {
			DAL.OMDAL.RoutineMaintenance.Store(routineMaintenance, segment);
    }

    public static void Save(RoutineMaintenance routineMaintenance, List<int> omSegmentIds) {
			DAL.OMDAL.RoutineMaintenance.Store(routineMaintenance, omSegmentIds);
    }

    public static void Save(RoutineMaintenance routineMaintenance, Guid SessionID) {
			DAL.OMDAL.RoutineMaintenance.Store(routineMaintenance, SessionID);
    }
    #endregion

    #region Instance members
    #region Member variables
    /// <summary>
    /// Set to -1 by the parameterless constructor; Segments only queries the database while this is
    /// positive.
    /// </summary>
    private int                       _ID;
    private KindInformation           _Kind;
    private string                    _Location;
    private string                    _Description;
    private DateTime                  _StartDate;
    private DateTime                  _FinishDate;
    private string                    _SourceFund;
    private StatusId                  _Status;
    private long                      _EstimatedCosts;
    private long                      _TotalCosts;
    private string                    _Memo;
    private List<Segment>             _Segments;
    #endregion

    #region Constructors
    /// <summary>
    /// Builds an unsaved record with ID -1 dated today; picking a default kind queries the data
    /// layer, so even this constructor needs a working database connection.
    /// </summary>
    public RoutineMaintenance() {
      InitializeToDefaultValues();
    }

    /// <summary>
    /// Takes private copies of Kind and of every string. string.Copy throws ArgumentNullException
    /// on null, so Location, Description, SourceFund and Memo must be non-null here, unlike the
    /// setters, which map null to empty. Kind goes through the copy constructor, which reads its
    /// fields, so it must be non-null too. Segments start empty and are fetched on first read when
    /// ID &gt; 0.
    /// </summary>
    public RoutineMaintenance(int ID, KindInformation Kind, string Location, string Description, DateTime StartDate, DateTime FinishDate, string SourceFund, StatusId Status, long EstimatedCosts, long TotalCost, string Memo) {
      _ID = ID;
      _Kind = new KindInformation(Kind);
      _Location = string.Copy(Location);
      _Description = string.Copy(Description);
      _StartDate = StartDate;
      _FinishDate = FinishDate;
      _SourceFund = string.Copy(SourceFund);
      _Status = Status;
      _EstimatedCosts = EstimatedCosts;
      _TotalCosts = TotalCost;
      _Memo = string.Copy(Memo);
      _Segments = new List<Segment>();
    }
    #endregion

    #region INotifyPropertyChanged Members
    /// <summary>
    /// Does nothing when no handler is attached; otherwise it notifies the handlers with the
    /// property name only, not the new value.
    /// </summary>
    protected virtual void FirePropertyChangedEvent(string propertyName) {
      if (PropertyChanged != null) {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Browsable(false) keeps the ID out of property-grid editors while it stays readable in code.
    /// </summary>
    [Browsable(false)]
    public int ID {
      get {
        return _ID;
      }
      set {
        if (_ID != value) {
          _ID = value;
          FirePropertyChangedEvent("ID");
        }
      }
    }

    [Description("This is the kind of kind you want for kind")]
    public KindInformation Kind {
      get {
        return _Kind;
      }
      set {
        // Uses KindInformation's ==, so a value equal in ID, Name and Description counts as no
        // change. Otherwise a private copy is stored, so later edits to the caller's object do not
        // reach this record. Null becomes a blank kind with ID 0 and empty strings.
        if (_Kind != value) {
          if (value != null) {
            _Kind = new KindInformation(value);
          } else {
            _Kind = new KindInformation();
          }
          FirePropertyChangedEvent("Kind");
        }
      }
    }

    public string Location {
      [DebuggerStepThrough]
      get {
        return _Location;
      }
      set {
        if (_Location != value) {
          // Null is stored as "", so the getter never returns null after a set. Setting null while
          // the field holds a non-null string, including "", still raises the event, because that
          // string is not equal to null.
          _Location = value != null ? value : "";
          FirePropertyChangedEvent("Location");
        }
      }
    }

    public string Description {
      [DebuggerStepThrough]
      get {
        return _Description;
      }
      set {
        if (_Description != value) {
          _Description = value != null ? value : "";
          FirePropertyChangedEvent("Description");
        }
      }
    }

    public System.DateTime StartDate {
      [DebuggerStepThrough]
      get {
        return _StartDate;
      }
      set {
        // Keeps the finish no earlier than the start. For example, with the finish on the 2nd,
        // setting the start to the 5th moves the finish to the 5th as well. That move writes the
        // field directly, so no FinishDate event is raised for it.
        if (_StartDate != value) {
          _StartDate = value;
          FirePropertyChangedEvent("StartDate");
          if (_StartDate > _FinishDate) {
            _FinishDate = _StartDate;
          }
        }
      }
    }

    public System.DateTime FinishDate {
      [DebuggerStepThrough]
      get {
        return _FinishDate;
      }
      set {
        if (_FinishDate != value) {
          _FinishDate = value;
          FirePropertyChangedEvent("FinishDate");
          // A finish earlier than the start is pulled back to the start. For example, with the
          // start on the 10th, setting the finish to the 8th leaves it on the 10th. While the
          // start is DateTime.MinValue, any finish is replaced by MinValue. The event has already
          // fired before this correction.
          if (_FinishDate < _StartDate || _StartDate == System.DateTime.MinValue) {
            _FinishDate = _StartDate;
          }
        }
      }
    }

    public string SourceFund {
      [DebuggerStepThrough]
      get {
        return _SourceFund;
      }
      set {
        if (_SourceFund != value) {
          _SourceFund = value != null ? value : "";
          FirePropertyChangedEvent("SourceFunds");
        }
      }
    }

    public StatusId Status {
      [DebuggerStepThrough]
      get {
        return _Status;
      }
      set {
        if (_Status != value) {
          _Status = value;
          FirePropertyChangedEvent("Status");
        }
      }
    }

    public long EstimatedCosts {
      [DebuggerStepThrough]
      get {
        return _EstimatedCosts;
      }
      set {
        if (_EstimatedCosts != value) {
          _EstimatedCosts = value;
          FirePropertyChangedEvent("EstimatedCosts");
        }
      }
    }

    public long TotalCosts {
      [DebuggerStepThrough]
      get {
        return _TotalCosts;
      }
      set {
        if (_TotalCosts != value) {
          _TotalCosts = value;
          FirePropertyChangedEvent("TotalCosts");
        }
      }
    }

    public string Memo {
      [DebuggerStepThrough]
      get {
        return _Memo;
      }
      set {
        if (_Memo != value) {
          _Memo = value != null ? value : "";
          FirePropertyChangedEvent("Memo");
        }
      }
    }

    /// <summary>
    /// Lazy load: for a stored record (ID &gt; 0) an empty list is filled from GetSegments(_ID);
    /// for an unsaved record the local list is returned as is. Because the test is for an empty
    /// list, a stored record with no segments queries the data layer on every read. The live field
    /// is returned, so callers that add to it change this record.
    /// </summary>
    public List<Segment> Segments {
      get {
        if ((ID > 0) && (_Segments.Count <= 0)) {
          _Segments = DAL.OMDAL.RoutineMaintenance.GetSegments(_ID).ToList();
        }
        return _Segments;
      }
    }
    #endregion

    #region Public member functions
    /// <summary>
    /// Relies on Segment.Equals, so a different instance with the same PRNO, BMP, EMP and UID
    /// matches. Reading Segments here may trigger the lazy load.
    /// </summary>
    public bool hasSegment(Segment segment) {
      return Segments.Contains(segment);
    }
    #endregion

    #region Private member functions
    /// <summary>
    /// Overwrites every field from another instance without raising PropertyChanged. Kind is copied
    /// into the existing KindInformation object rather than replaced, so anyone holding this
    /// record's Kind sees the change. Reading routineMaintenance.Segments triggers the source's
    /// lazy load before the list is copied into a new List.
    /// </summary>
    private void Copy_helper(RoutineMaintenance routineMaintenance) {
      _ID = routineMaintenance._ID;
      _Kind.Copy(routineMaintenance._Kind);
      _Location = string.Copy(routineMaintenance._Location);
      _Description = string.Copy(routineMaintenance._Description);
      _StartDate = routineMaintenance._StartDate;
      _FinishDate = routineMaintenance._FinishDate;
      _SourceFund = string.Copy(routineMaintenance._SourceFund);
      _Status = routineMaintenance._Status;
      _EstimatedCosts = routineMaintenance._EstimatedCosts;
      _TotalCosts = routineMaintenance._TotalCosts;
      _Memo = string.Copy(routineMaintenance._Memo);
      _Segments = new List<Segment>(routineMaintenance.Segments);
    }

    private void InitializeToDefaultValues() {
      _ID = -1;
      _Location = "";
      _Description = "";
      _StartDate = System.DateTime.Today;
      _FinishDate = System.DateTime.Today;
      _SourceFund = "";
      _Status = StatusId.Undefined;
      _EstimatedCosts = 0;
      _TotalCosts = 0;
      _Memo = "";
      // Uses the first kind the data layer returns as the default; when there are none, a blank
      // kind with ID 0 is used.
      var kinds = KindInformation.GetAllKinds().ToList();
      _Kind = (kinds.Count > 0) ? kinds.First() : new KindInformation();
      _Segments = new List<Segment>();
    }

    #endregion

    /// <summary>
    /// Reloads by the current _ID, so the ID must be set first. When LoadByID returns null, the
    /// instance is left untouched and false is returned. Otherwise every field is replaced from the
    /// stored copy and true is returned.
    /// </summary>
    public bool Load() {
      bool retVal = false;
      RoutineMaintenance routineMaintenance = LoadByID(_ID);
      if (routineMaintenance != null) {
        Copy_helper(routineMaintenance);
        retVal = true;
      }
      return retVal;
    }
    #endregion

    #region Overloaded Equals Members
    public override bool Equals(object obj) {
      return Equals(obj as RoutineMaintenance);
    }

    /// <summary>
    /// Only IDs decide equality, so two unsaved records from the parameterless constructor (both ID
    /// -1) compare equal whatever their other fields hold.
    /// </summary>
    public bool Equals(RoutineMaintenance other) {

      // If parameter is null, return false.
      if (Object.ReferenceEquals(other, null)) {
        return false;
      }

      // Optimization for a common success case.
      if (Object.ReferenceEquals(this, other)) {
        return true;
      }

      // Entities are equal if their ids are equal.
      return ID == other.ID;
    }

    /// <summary>
    /// Handles a null left side before calling Equals, so comparing any reference with null never
    /// throws.
    /// </summary>
    public static bool operator ==(RoutineMaintenance lhs, RoutineMaintenance rhs) {
      if (Object.ReferenceEquals(lhs, null)) {
        if (Object.ReferenceEquals(rhs, null)) {
          // null == null = true.
          return true;
        }

        // Only the left side is null.
        return false;
      }
      // Equals handles case of null on right side.
      return lhs.Equals(rhs);
    }

    public static bool operator !=(RoutineMaintenance lhs, RoutineMaintenance rhs) {
      return !(lhs == rhs);
    }

    /// <summary>
    /// The hash follows ID, matching Equals. Changing ID after the record is stored in a HashSet or
    /// used as a dictionary key leaves it under its old hash.
    /// </summary>
    public override int GetHashCode() {
      return ID.GetHashCode();
    }
    #endregion

    /// <summary>
    /// Read-only holder for a segment linked to a record; every field is set once in the
    /// constructor. Identity and hashing use PRNO, BMP, EMP and UID only, so FromDesc, ToDesc,
    /// Lanes and Width do not affect equality.
    /// </summary>
    public class Segment {
      #region Public members
      #region Constructors
      public Segment(int prno, decimal bmp, decimal emp, int uid, string fromDesc, string toDesc, int lanes, decimal width) {
        _PRNO = prno;
        _BMP = bmp;
        _EMP = emp;
        _UID = uid;
        _FromDesc = fromDesc;
        _ToDesc = toDesc;
        _Lanes = lanes;
        _Width = width;
      }
      #endregion

      #region Properties
      public int PRNO {
        get {
          return _PRNO;
        }
      }

      public decimal BMP {
        get {
          return _BMP;
        }
      }

      public decimal EMP {
        get {
          return _EMP;
        }
      }

      public int UID {
        get {
          return _UID;
        }
      }

      public decimal Width {
        get {
          return _Width;
        }
      }

      public int Lanes {
        get {
          return _Lanes;
        }
      }

      public string ToDesc {
        get {
          return _ToDesc;
        }
      }

      public string FromDesc {
        get {
          return _FromDesc;
        }
      }
      #endregion

      #region Overloaded Equals Members
      public override bool Equals(object obj) {
        return Equals(obj as Segment);
      }

      public bool Equals(Segment other) {
        // If parameter is null, return false.
        if (Object.ReferenceEquals(other, null)) {
          return false;
        }

        // Optimization for a common success case.
        if (Object.ReferenceEquals(this, other)) {
          return true;
        }

        // Entities are equal if their ids are equal.
        return _PRNO == other._PRNO && _BMP == other._BMP && _EMP == other._EMP && _UID == other._UID;
      }

      public static bool operator ==(Segment lhs, Segment rhs) {
        if (Object.ReferenceEquals(lhs, null)) {
          if (Object.ReferenceEquals(rhs, null)) {
            // null == null = true.
            return true;
          }

          // Only the left side is null.
          return false;
        }
        // Equals handles case of null on right side.
        return lhs.Equals(rhs);
      }

      public static bool operator !=(Segment lhs, Segment rhs) {
        return !(lhs == rhs);
      }

      public override int GetHashCode() {
        // Combines the four identity fields with a multiply-by-31-and-add scheme seeded with 17;
        // unchecked lets overflow wrap instead of throwing.
        unchecked {
          int hash = 17;
          hash = hash * 31 + _PRNO.GetHashCode();
          hash = hash * 31 + _BMP.GetHashCode();
          hash = hash * 31 + _EMP.GetHashCode();
          hash = hash * 31 + _UID.GetHashCode();
          return hash;
        }
      }
      #endregion
      #endregion
      #region Private members
      #region Member variables
      private int     _PRNO;
      private decimal _BMP;
      private decimal _EMP;
      private int     _UID;
      private string  _FromDesc;
      private string  _ToDesc;
      private int     _Lanes;
      private decimal _Width;
      #endregion
      #endregion
    }

    /// <summary>
    /// Attaches RoutineMaintenanceKindConverter as the type converter used by component-model
    /// consumers such as property grids.
    /// </summary>
    [TypeConverter(typeof(RoutineMaintenanceKindConverter))]
    public class KindInformation : INotifyPropertyChanged, IEquatable<KindInformation> {
      #region Public members
      #region Constructors
      public KindInformation() {
        InitializeToDefaultValues();
      }

      public KindInformation(int ID, string Name, string Description) {
        _ID = ID;
        _Name = string.Copy(Name);
        _Description = string.Copy(Description);
      }

      /// <summary>
      /// The source must be non-null with non-null Name and Description, because Copy reads its
      /// fields and string.Copy rejects null.
      /// </summary>
      public KindInformation(KindInformation Kind) {
        Copy(Kind);
      }
      #endregion

      #region Properties
      [Browsable(false)]
      public int ID {
        get {
          return _ID;
        }
        set {
          if (_ID != value) {
            _ID = value;
            FirePropertyChangedEvent("ID");
          }
        }
      }

      public string Name {
        get {
          return _Name;
        }
        set {
          if (_Name != value) {
            _Name = value != null ? value : "";
            FirePropertyChangedEvent("Name");
          }
        }
      }

      public string Description {
        get {
          return _Description;
        }
        set {
          if (_Description != value) {
            _Description = value != null ? value : "";
            FirePropertyChangedEvent("Description");
          }
        }
      }

      public KindInformation Self {
        get {
          return this;
        }
      }
      #endregion

      #region Public member functions
      /// <summary>
      /// Overwrites the fields without raising PropertyChanged, so bound views are not told about
      /// the change.
      /// </summary>
      public void Copy(KindInformation kind) {
        _ID = kind._ID;
        _Name = string.Copy(kind._Name);
        _Description = string.Copy(kind._Description);
      }

      public static IEnumerable<KindInformation> GetAllKinds() {
        return DAL.OMDAL.RoutineMaintenance.GetAllKinds();
      }

      public static KindInformation GetKindByID(int id) {
        return DAL.OMDAL.RoutineMaintenance.GetKindByID(id);
      }

      /// <summary>
      /// Stores this kind through the data layer; the static Delete below removes a kind the same
      /// way.
      /// </summary>
      public void Save() {
        DAL.OMDAL.RoutineMaintenance.Store(this);
      }
      #endregion
      #endregion

      #region Static Members
      public static void Delete(KindInformation kind) {
        DAL.OMDAL.RoutineMaintenance.Delete(kind);
      }
      #endregion

      #region Private members
      #region Member variables
      private int _ID;
      private string _Name;
      private string _Description;
      #endregion

      #region Private member functions
      private void InitializeToDefaultValues() {
        _ID = 0;
        _Name = "";
        _Description = "";
      }
      #endregion
      #endregion

      #region INotifyPropertyChanged Members
      [field: NonSerialized]
      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void FirePropertyChangedEvent(string propertyName) {
        if (PropertyChanged != null) {
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
      }
      #endregion

      #region Overloaded Equals Members
      public override bool Equals(object obj) {
        return Equals(obj as KindInformation);
      }

      /// <summary>
      /// Name and Description are never null here: every constructor and setter stores either "" or
      /// a copy of a non-null string. So these string Equals calls cannot hit a null.
      /// </summary>
      public bool Equals(KindInformation other) {
        // If parameter is null, return false.
        if (Object.ReferenceEquals(other, null)) {
          return false;
        }

        // Optimization for a common success case.
        if (Object.ReferenceEquals(this, other)) {
          return true;
        }

        // Entities are equal if their ids, names and descriptions are equal.
        return _ID == other._ID && _Name.Equals(other._Name) && _Description.Equals(other._Description);
      }

      public static bool operator ==(KindInformation lhs, KindInformation rhs) {
        if (Object.ReferenceEquals(lhs, null)) {
          if (Object.ReferenceEquals(rhs, null)) {
            // null == null = true.
            return true;
          }

          // Only the left side is null.
          return false;
        }
        // Equals handles case of null on right side.
        return lhs.Equals(rhs);
      }

      public static bool operator !=(KindInformation lhs, KindInformation rhs) {
        return !(lhs == rhs);
      }

      public override int GetHashCode() {
        return base.GetHashCode();
      }

      /// <summary>
      /// Returns Name, which is what lists and combo boxes show for a kind when they display
      /// objects through ToString.
      /// </summary>
      public override string ToString() {
        return _Name;
      }
      #endregion
    }
  }
}
