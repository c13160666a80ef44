/*
 * Represents one scheduled treatment on a segment. The _ID marks its state: 0 means not yet saved
 * and -1 (DELETED_MAINT) means deleted. Entries are built from a DataTable by
 * GetScheduledMaintenanceList or created with the public constructor, and they are saved and
 * deleted through DAL.OMDAL.ScheduledMaintenance. Every property change goes through
 * OnPropertyChanged, which also marks the entry dirty so Save can skip stored entries that have
 * not changed. The Treatment object is loaded lazily from _TreatmentID.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Diagnostics;

namespace VELVATEC.Roadsoft.Road.OM {
  public class ScheduledMaintenance : INotifyPropertyChanged, IEquatable<ScheduledMaintenance>, IComparable<ScheduledMaintenance> {
    /// <summary>
    /// This is intended to represent the ID of a ScheuledMaint record that
    /// has been deleted.
    /// </summary>
    public static readonly int DELETED_MAINT = -1;

    #region Static members
    /// <summary>
    /// Keeps only rows whose SegmentID equals segmentID and adds one entry per row, in table order.
    /// The casts are exact unboxing, so the columns must hold int, DateTime and, for Treatment,
    /// short values. A DBNull in any of them throws InvalidCastException.
    /// </summary>
    public static BindingList<ScheduledMaintenance> GetScheduledMaintenanceList(DataTable smTable, int segmentID) {
      var list = new BindingList<ScheduledMaintenance>();

      var rows = from row in smTable.AsEnumerable() where (int)row["SegmentID"] == segmentID select row;

      foreach (var row in rows) {
        int id = (int)row["ID"];
        DateTime date = (DateTime)row["ScheduledDate"];
        int subType = (int)row["SurfaceSubType"];
        short treatmentID = (short)row["Treatment"];
        int proj = (int)row["ProjectID"];

        list.Add(new ScheduledMaintenance(id, segmentID, date, subType, treatmentID, proj));
      }

      return list;
    }
    #endregion

    #region Instance members
    #region Instance member variables
    private int             _ID;
    private int             _ProjectID;

    private DateTime        _ScheduledDate;
    private int             _SegmentID;
    private SurfaceSubtype  _SurfaceType;
    private Treatment       _Treatment;
    private int             _TreatmentID;

    private bool            _DataChanged;
    #endregion

    #region Constructors, Cloning, Deletion, Saving
    /// <summary>
    /// The surface subtype is resolved by ID through Lookups.SurfaceSubTypeLookup; the Treatment
    /// object is not fetched until it is first read. _DataChanged starts false.
    /// </summary>
    private ScheduledMaintenance(int id, int segmentID, DateTime scheduledDate, int surfaceSubType, short treatmentID, int projectID) {
      _ID = id;
      _SegmentID = segmentID;
      _ScheduledDate = scheduledDate;
      _SurfaceType = Lookups.SurfaceSubTypeLookup.GetByID(surfaceSubType);
      _TreatmentID = treatmentID;
      _ProjectID = projectID;
    }

    /// <summary>
    /// Creates an unsaved entry: ID 0, so IsNew is true and Save always stores it. It is scheduled
    /// one year from today, with an undefined surface subtype, treatment ID -1 and project 0.
    /// </summary>
    public ScheduledMaintenance(int segmentID) : 
            this(0, segmentID, DateTime.Today.AddYears(1), SurfaceSubtype.UndefinedValue.ID, -1, 0) { }

    /// <summary>
    /// The copy keeps the same ID, and a null Treatment becomes treatment ID 0. Reading Treatment
    /// here may load it from the data layer. The copy starts clean, so its Save is skipped unless
    /// it is new or later edited.
    /// </summary>
    public ScheduledMaintenance Clone() {
      short treatment = 0;
      if (Treatment != null) {
        treatment = Treatment.ID;
      }
      return new ScheduledMaintenance(_ID, SegmentID, ScheduledDate, SurfaceSubType.ID, treatment, ProjectID);
    }

    public void Delete() {
      DAL.OMDAL.ScheduledMaintenance.Delete(_ID);
      // Afterwards IsNew is false, and Save on an unchanged deleted entry is skipped.
      _ID = DELETED_MAINT;
    }

    /// <summary>
    /// Stored, unchanged entries return without touching the data layer. Otherwise the ID returned
    /// by the data layer replaces _ID, which turns a new entry (ID 0) into a stored one, and the
    /// dirty flag is cleared.
    /// </summary>
    public void Save() {
      if (_DataChanged == false && !IsNew)
        return;
      _ID = DAL.OMDAL.ScheduledMaintenance.Save(this);
      _DataChanged = false;
    }
    #endregion
    #region Instance properties
    public int ID {
      [DebuggerStepThrough]
      get {
        return _ID;
      }
    }

    public bool IsNew {
      [DebuggerStepThrough]
      get {
        return _ID == 0;
      }
    }

    public int ProjectID {
      [DebuggerStepThrough]
      get {
        return _ProjectID;
      }
      set {
        if (_ProjectID != value) {
          _ProjectID = value;
          OnPropertyChanged("ProjectID");
        }
      }
    }

    public DateTime ScheduledDate {
      [DebuggerStepThrough]
      get {
        return _ScheduledDate;
      }
      set {
        if (_ScheduledDate != value) {
          _ScheduledDate = value;
          OnPropertyChanged("ScheduledDate");
        }
      }
    }

    public int SegmentID {
      [DebuggerStepThrough]
      get {
        return _SegmentID;
      }
    }

    public SurfaceSubtype SurfaceSubType {
      [DebuggerStepThrough]
      get {
        return _SurfaceType;
      }
      set {
        if (_SurfaceType != value) {
          _SurfaceType = value;
          OnPropertyChanged("SurfaceSubType");
        }
      }
    }

    public Treatment Treatment {
      [DebuggerStepThrough]
      get {
        // Fetches the treatment from _TreatmentID whenever the cached object is null.
        _Treatment = _Treatment ?? DAL.OMDAL.Treatment.LoadFromID(_TreatmentID);
        return _Treatment;
      }
      set {
        if (_Treatment != value) {
          _Treatment = value;
          OnPropertyChanged("Treatment");
        }
      }
    }
    #endregion

    #region INotifyPropertyChanged Members
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName) {
      // Copying the handler to a local first means a handler removed between the check and the
      // call cannot cause a null invocation. The dirty flag is set whether or not anyone is
      // listening.
      var h = PropertyChanged;
      if (h != null) {
        h(this, new PropertyChangedEventArgs(propertyName));
      }
      _DataChanged = true;
    }
    #endregion

    #region IEquatable<ScheduledMaintenance> Members
    public override bool Equals(object obj) {
      return Equals(obj as ScheduledMaintenance);
    }

    /// <summary>
    /// Compares content, not ID: the scheduled date, the surface subtype ID and the treatment ID,
    /// with two null treatments counting as equal. So two different stored entries with the same
    /// date, subtype and treatment are equal. Reading Treatment on either side can trigger a lazy
    /// load.
    /// </summary>
    public bool Equals(ScheduledMaintenance other) {
      // Match is only relevant when the contents match; The exact same instance
      // is used to bind to the items so changes, etc. are automatically tracked.
      return other != null && GetType() == other.GetType() &&
        ScheduledDate == other.ScheduledDate &&
        SurfaceSubType.ID == other.SurfaceSubType.ID &&
        (Treatment == null ? other.Treatment == null : other.Treatment != null && Treatment.ID == other.Treatment.ID);
    }

    public static bool operator ==(ScheduledMaintenance lhs, ScheduledMaintenance rhs) {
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

    public static bool operator !=(ScheduledMaintenance lhs, ScheduledMaintenance rhs) {
      return !(lhs == rhs);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
    #endregion

    #region ToString
    public override string ToString() {
      // Produces the short date, then the treatment name (empty when there is none), then the
      // surface subtype description.
      return String.Format("{0}: {1} on {2}", _ScheduledDate.ToShortDateString(), Treatment == null ? String.Empty : Treatment.Name, _SurfaceType.Description);
    }
    #endregion

    #region IComparable<ScheduledMaintenance> Members
    /// <summary>
    /// Orders by scheduled date only, earliest first, so List.Sort puts entries in date order;
    /// entries on the same date compare as 0.
    /// </summary>
    public int CompareTo(ScheduledMaintenance scheduled) {
      return _ScheduledDate.CompareTo(scheduled._ScheduledDate);
    }
    #endregion
    #endregion
  }
}
