/*
 * Models one dated pavement rating entry for a road segment and handles its persistence.
 * GetHistory turns one segment's rows of a history table into History objects through the full
 * constructor. That constructor resolves purpose and surface subtype through lookups and keeps the
 * treatment only as an ID until Treatment is first read. Setters raise PropertyChanged, which
 * marks the entry dirty. Save writes through OMDAL.History when the entry is dirty or new and
 * takes back the stored ID, while Delete removes the row and sets the ID to DELETED_HISTORY.
 * Entries compare equal on their rating content and sort by date.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
  public class History:INotifyPropertyChanged,IEquatable<History>, IComparable<History> {
    /// <summary>
    /// Sentinel ID set by Delete. It is non-zero, so a deleted entry no longer reads as IsNew.
    /// </summary>
    public static readonly int DELETED_HISTORY=-1;

    /// <summary>
    /// Scans every row of historyTable and keeps, in table order, only those whose SegmentID equals
    /// segmentID. The casts unbox, so each column must hold exactly the cast type (for example
    /// Rating as short, Purpose as byte) or an InvalidCastException is thrown. Text columns go
    /// through ToSafeString instead.
    /// </summary>
    public static BindingList<History> GetHistory(DataTable historyTable,int segmentID ) {
      var historyList = new BindingList<History>();

      foreach(var row in historyTable.AsEnumerable().Where(row => (int)row["SegmentID"] == segmentID)) {
        var id = (int)row["ID"];
        var rsmDate = (DateTime)row["RSMDate"];
        var surfaceSubType = (short)row["SurfaceSubType"];
        var rating = (short)row["Rating"];
        var treatment = (short)row["Treatment"];
        var editedBy = row["EditedBy"].ToSafeString();
        var purpose = (byte)row["Purpose"];
        var includeInCurve = (bool)row["IncludeInCurve"];
        var memo = row["Memo"].ToSafeString();
        var projectID = (int)row["ProjectID"];
        var jalletecCrew = row["JALLETECCrew"].ToSafeString();
        var regionCrew = row["RegionCrew"].ToSafeString();

        historyList.Add(new History(id,segmentID,rsmDate,surfaceSubType,rating,treatment,editedBy,purpose,includeInCurve,
                                    memo,projectID,jalletecCrew,regionCrew));
      }
      return historyList;
    }
    
    
      

    private DateTime _Date;
    private string _EditedBy;
    private int _ID;
    private bool _IncludeInCurve;
    private string _JALLETECCrew;
    private string _Memo;
    private RatingPurposeLookupValue _Purpose;
    private PavementPaserRatings _Rating;
    private string _RegionCrew;
    private int _SegmentID;
    private SurfaceSubtype _SurfaceType;
    private Treatment _Treatment;
    /// <summary>
    /// ID behind _Treatment, used to load the treatment on the first read of Treatment.
    /// </summary>
    private short _TreatmentID;
    private int _ProjectID;

    private bool _DataChanged;

    /// <summary>
    /// Builds an unsaved entry: ID 0 makes IsNew true, the date is today, rating, treatment,
    /// purpose and project are 0, the entry is included in the curve and the memo is empty.
    /// </summary>
    public History(int segmentID, SurfaceSubtype surfaceSubType, string editedBy, string jalletecCrew, string regionCrew)
      : this(0, segmentID, DateTime.Today, (short)surfaceSubType.ID, 0, 0, editedBy, 0, true, "", 0, jalletecCrew , regionCrew ) {
    }

    public History(int id,int segmentID,DateTime rsmDate,short surfaceSubType,short rating,short treatmentID,
                   string editedBy,byte purpose,bool includeInCurve,string memo,int projectID,string jalletecCrew,string regionCrew) {
      _ID=id;
      _SegmentID=segmentID;
      _Date=rsmDate;

      _EditedBy=editedBy;
      _IncludeInCurve=includeInCurve;
      _Memo=memo;

      // Unlike surface type below, this lookup has no fallback when the purpose ID is not found.
      _Purpose=Lookups.RatingPurposeLookup.GetByID((int)purpose);
      // Cast directly, so any short value is kept even if it matches no named rating.
      _Rating=(PavementPaserRatings)rating;
      _SurfaceType= Lookups.SurfaceSubTypeLookup.GetByID(surfaceSubType) ?? SurfaceSubtype.UndefinedValue; //if we got a null pat it's probably undefined
      _TreatmentID = treatmentID;

      _ProjectID = projectID;
      _JALLETECCrew=jalletecCrew;
      _RegionCrew=regionCrew;
    }

    /// <summary>
    /// Only the date part is exposed and compared. Setting the same day at another time, for
    /// example 08:00 and then 17:00, raises no change.
    /// </summary>
    public DateTime Date {
      [DebuggerStepThrough]
      get { return _Date.Date;}
      set {
        if(_Date.Date != value.Date) {
          _Date=value.Date;
          OnPropertyChanged("Date");
        }
      }
    }

    public string EditedBy {
      [DebuggerStepThrough]
      get { return _EditedBy; }
      set {
        if(_EditedBy != value) {
          _EditedBy=value;
          OnPropertyChanged("EditedBy");
        }
      }
    }

    [Browsable(false)]
    public int ID {
      [DebuggerStepThrough]
      get { return _ID; }
    }

    [Browsable(false)]
    public bool IncludeInCurve {
      [DebuggerStepThrough]
      get { return _IncludeInCurve; }
      set {
        if(_IncludeInCurve != value) {
          _IncludeInCurve=value;
          OnPropertyChanged("IncludeInCurve");
        }
      }
    }

    /// <summary>
    /// ID 0 marks an entry that has never been saved. Save uses this to write the entry even
    /// without edits.
    /// </summary>
    [Browsable(false)]
    public bool IsNew {
      [DebuggerStepThrough]
      get { return _ID == 0; }
    }

    [Browsable(false)]
    public string JALLETECCrew {
      [DebuggerStepThrough]
      get { return _JALLETECCrew; }
      set {
        if(_JALLETECCrew != value) {
          _JALLETECCrew=value;
          OnPropertyChanged("JALLETECCrew");
        }
      }
    }

    public string Memo {
      [DebuggerStepThrough]
      get { return _Memo; }
      set {
        if(_Memo != value) {
          _Memo=value;
          OnPropertyChanged("Memo");
        }
      }
    }

    [Browsable(false)]
    public RatingPurposeLookupValue Purpose {
      [DebuggerStepThrough]
      get { return _Purpose; }
      set {
        if(_Purpose != value) {
          _Purpose=value;
          OnPropertyChanged("Purpose");
        }
      }
    }

    [Browsable(false)]
    public int ProjectID {
      [DebuggerStepThrough]
      get { return _ProjectID; }
      set {
        if(_ProjectID != value) {
          _ProjectID=value;
          // ProjectIDString is derived from ProjectID, so both names are raised for bound views.
          OnPropertyChanged("ProjectIDString");
          OnPropertyChanged("ProjectID");
        }
      }
    }

    /// <summary>
    /// Empty for project 0. Otherwise it builds a Project from the ID on every read and returns its
    /// ProjectNumber.
    /// </summary>
    [Browsable(false)]
    public string ProjectIDString {
      [DebuggerStepThrough]
      get { return ProjectID == 0 ? "" : new Project(ProjectID).ProjectNumber; }
    }

    public PavementPaserRatings Rating {
      [DebuggerStepThrough]
      get { return _Rating; }
      set {
        if(_Rating != value) {
          _Rating=value;
          OnPropertyChanged("Rating");
        }
      }
    }

    [Browsable(false)]
    public string RegionCrew {
      [DebuggerStepThrough]
      get { return _RegionCrew; }
      set {
        if(_RegionCrew != value) {
          _RegionCrew=value;
          OnPropertyChanged("RegionCrew");
        }
      }
    }

    [Browsable(false)]
    public int SegmentID {
      [DebuggerStepThrough]
      get { return _SegmentID; }
      //There's no way to change the SegmentID.
    }

    [Browsable(false)]
    public SurfaceSubtype SurfaceType {
      [DebuggerStepThrough]
      get { return _SurfaceType; }
      set {
        if(_SurfaceType != value) {
          _SurfaceType=value;
          OnPropertyChanged("SurfaceType");
        }
      }
    }

    [Browsable(false)]
    public Treatment Treatment {
      // Caches the loaded object, so LoadFromID runs only while _Treatment is null.
      [DebuggerStepThrough]
      get {
        //Null is allowed to be serialized for the RepetitiveCategory, so I'll need to build it from the ID
        _Treatment=_Treatment ?? OMDAL.Treatment.LoadFromID(_TreatmentID);
        return _Treatment;
      }
      set {
        if(_Treatment != value) {
          _Treatment=value;
          OnPropertyChanged("Treatment");
        }
      }
    }

    /// <summary>
    /// Passes Treatment.ID rather than _TreatmentID, so a treatment assigned through the setter
    /// carries over. The clone keeps the same ID, and its dirty flag starts false.
    /// </summary>
    public History Clone() {
      return new History(ID, SegmentID, Date, (short)SurfaceType.ID, (short)Rating, Treatment.ID, EditedBy, (byte)Purpose.ID, IncludeInCurve, Memo, ProjectID, JALLETECCrew, RegionCrew);
    }

    /// <summary>
    /// Removes the stored row first, then sets the ID to DELETED_HISTORY so the instance no longer
    /// reads as new.
    /// </summary>
    public void Delete() {
      OMDAL.History.Delete(_ID);
      _ID=History.DELETED_HISTORY;
    }

    /// <summary>
    /// An unchanged saved entry is skipped, but a new entry is written even without edits. The
    /// DAL's return value becomes the ID, which turns a new entry into a saved one.
    /// </summary>
    public void Save() {
      if(!_DataChanged && !IsNew) return;

      _ID = DAL.OMDAL.History.Save(this);
      _DataChanged=false;
    }

    #region INotifyPropertyChanged members

    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Copies the delegate to a local before invoking it, so a handler removed between the check
    /// and the call cannot leave a null to invoke. Marks the entry dirty after notifying.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName) {
      PropertyChangedEventHandler propertyChanged=PropertyChanged;
      if(propertyChanged != null)
        propertyChanged(this,new PropertyChangedEventArgs(propertyName));
      _DataChanged=true;
    }

    /// <summary>
    /// The explicit interface event forwards to the public event, so subscribers through either one
    /// get the same notifications.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
      add { PropertyChanged += value; }
      remove { PropertyChanged -= value; }
    }
    #endregion

    #region IEquatable Members
    public override bool Equals(object obj) {
      return Equals(obj as History);
    }

    /// <summary>
    /// Requires the same runtime type, then compares date, purpose, rating, surface type ID and
    /// treatment ID, with EditedBy and Memo ignoring case. ID, SegmentID, ProjectID and the crews
    /// are not compared, so identical ratings on different segments are equal. Reading Treatment
    /// here can load it from the database.
    /// </summary>
    public bool Equals(History other) {
      return other != null
             && this.GetType() == other.GetType()
             && (Date == other.Date
                 && EditedBy.EqualsIgnoreCase(other.EditedBy)
                 && IncludeInCurve == other.IncludeInCurve
                 && Memo.EqualsIgnoreCase(other.Memo)
                 && Purpose == other.Purpose
                 && Rating == other.Rating
                 && SurfaceType.ID==other.SurfaceType.ID
                 && Treatment.ID==other.Treatment.ID);
    }
    /// <summary>
    /// The object casts stop this operator from calling itself. Two nulls are equal; a null and a
    /// non-null are not.
    /// </summary>
    public static bool operator ==(History lhs,History rhs) {
      if((object)lhs == null) return ((object)rhs == null);
      return lhs.Equals(rhs);
    }
    public static bool operator !=(History lhs,History rhs) {
      return ! (lhs==rhs);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    /// <summary>
    /// Produces text such as "date: rating, Treatment: (surface) treatment name", using the enum
    /// description for the rating.
    /// </summary>
    public override string ToString() {
      var date = _Date.ToShortDateString();
      var rating = PortableUtils.GetEnumDescription(_Rating);
      return String.Format("{0}: {1}, Treatment: ({2}) {3}"
                          ,date, rating, _SurfaceType.Description, Treatment.Name );
    }

    /// <summary>
    /// With formatted true, puts date, rating and treatment on separate lines joined by CRLF;
    /// otherwise it returns the same text as ToString().
    /// </summary>
    public string ToString(bool formatted) {
      if(!formatted) return ToString();
      var date = _Date.ToShortDateString();
      var rating = PortableUtils.GetEnumDescription(_Rating);
      return String.Format("Date: {0}\r\nRating: {1}\r\nTreatment: ({2}) {3}"
                          ,date, rating,_SurfaceType.Description, Treatment.Name);
    }

    #endregion

    #region IComparable Members
    /// <summary>
    /// Orders by date only, so two entries with equal dates compare as 0.
    /// </summary>
    public int CompareTo(History history) {
      return _Date.CompareTo(history.Date);
    }
    #endregion
  }
}
