/*
 * Holds four user-defined lookup values for a road segment, along with their display labels,
 * change tracking and persistence. The constructor resolves each short ID against its lookup list,
 * falling back to the entry with ID 0. When the four static labels are not yet loaded, the
 * constructor also fills them from the ROAD_GenericRef table. Property setters raise
 * PropertyChanged, which marks the instance dirty, and Save writes through OMDAL.Segment only when
 * something changed. Equality compares the four lookup IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
  public class GenericFields:INotifyPropertyChanged, IEquatable<GenericFields> {
    /// <summary>
    /// These four fields are set only by the constructor or the Generic1-4 setters. The constructor
    /// assigns them directly without raising notifications, so a freshly built instance reports
    /// DataChanged as false.
    /// </summary>
    private Generic1LookupValue _Generic1;
    private Generic2LookupValue _Generic2;
    private Generic3LookupValue _Generic3;
    private Generic4LookupValue _Generic4;
    /// <summary>
    /// Set by OnPropertyChanged and cleared by Save. The constructor never sets it.
    /// </summary>
    private bool _DataChanged;
    //Labels are static because they should be the same for every instance of this class
    private static string _Generic1Label;
    private static string _Generic4Label;
    private static string _Generic3Label;
    private static string _Generic2Label;

    /// <summary>
    /// Each label getter returns the shared static value, so it reads whatever
    /// PopulateUserDefinedLabels last loaded.
    /// </summary>
    [Browsable(false)]
    public string Generic2Label {
      get { return _Generic2Label; }
    }

    [Browsable(false)]
    public string Generic3Label {
      get { return _Generic3Label; }
    }

    [Browsable(false)]
    public string Generic4Label {
      get { return _Generic4Label; }
    }

    [Browsable(false)]
    public string Generic1Label {
      get { return _Generic1Label; }
    }

    [Browsable(false)]
    public bool DataChanged {
      [DebuggerStepThrough]
      get { return _DataChanged; }
    }

    #region Generic1


    /// <summary>
    /// Dependency links this property to Generic1Label by name, and LookupProperty names
    /// Generic1Lookup as its list of choices. Generic2-4 repeat this pattern with their own names.
    /// </summary>
    [DisplayName("User Defined 1")]
    [Description("")]
    [System.ComponentModel.DataAnnotations.Display(Order=1)]
    [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Editable, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.UserDefinedOverridesGeneric, 3.0)]
    [Dependency("Generic1Label", PropertyDependency.Label)]
    [LookupProperty("Generic1Lookup")]
    public Generic1LookupValue Generic1 {
      [DebuggerStepThrough]
      get { return _Generic1; }
      set {
        // The != check skips both notification and dirty marking when the same value is assigned
        // again.
        if (_Generic1 != value) {
          _Generic1=value;
          OnPropertyChanged("Generic1");
        }
      }
    }

    [Browsable(false)]
    public IEnumerable<LookupValue> Generic1Lookup {
      get { return Lookups.Generic1Lookup; }
    }

      #endregion

    #region Generic2
    [Dependency("Generic2Label", PropertyDependency.Label)]
    [DisplayName("User Defined 2")]
    [Description("")]
    [System.ComponentModel.DataAnnotations.Display(Order = 2)]
    [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Editable, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.UserDefinedOverridesGeneric, 3.0)]
    [LookupProperty("Generic2Lookup")]
    public Generic2LookupValue Generic2 {
      [DebuggerStepThrough]
      get { return _Generic2; }
      set {
        if (_Generic2 != value) {
          _Generic2=value;
          OnPropertyChanged("Generic2");
        }
      }
    }

    [Browsable(false)]
    public IEnumerable<LookupValue> Generic2Lookup {
      get { return Lookups.Generic2Lookup; }
    }
    #endregion

    #region Generic3
    [Dependency("Generic3Label", PropertyDependency.Label)]
    [DisplayName("User Defined 3")]
    [Description("")]
    [System.ComponentModel.DataAnnotations.Display(Order = 3)]
    [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Editable, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.UserDefinedOverridesGeneric, 3.0)]
    [LookupProperty("Generic3Lookup")]
    public Generic3LookupValue Generic3 {
      [DebuggerStepThrough]
      get { return _Generic3; }
      set {
        if (_Generic3 != value) {
          _Generic3=value;
          OnPropertyChanged("Generic3");
        }
      }
    }

    [Browsable(false)]
    public IEnumerable<LookupValue> Generic3Lookup {
      get { return Lookups.Generic3Lookup; }
    }
    #endregion

    #region Generic4

    [Dependency("Generic4Label", PropertyDependency.Label)]
    [DisplayName("User Defined 4")]
    [Description("")]
    [System.ComponentModel.DataAnnotations.Display(Order = 4)]
    [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Editable, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.UserDefinedOverridesGeneric, 3.0)]
    [LookupProperty("Generic4Lookup")]
    public Generic4LookupValue Generic4 {
      [DebuggerStepThrough]
      get { return _Generic4; }
      set {
        if (_Generic4 != value) {
          _Generic4=value;
          OnPropertyChanged("Generic4");
        }
      }
    }

    [Browsable(false)]
    public IEnumerable<LookupValue> Generic4Lookup {
      get { return Lookups.Generic4Lookup; }
    }

    #endregion

    public GenericFields(short generic1, short generic2, short generic3, short generic4) {
      // A null from GetByID is replaced by the ID 0 entry. For example, a stored generic1 of 7
      // with no lookup entry 7 resolves to entry 0.
      _Generic1 = Lookups.Generic1Lookup.GetByID(generic1);
      if (_Generic1 == null)
        _Generic1 = Lookups.Generic1Lookup.GetByID(0);
      _Generic2 = Lookups.Generic2Lookup.GetByID(generic2);
      if (_Generic2 == null)
        _Generic2 = Lookups.Generic2Lookup.GetByID(0);
      _Generic3 = Lookups.Generic3Lookup.GetByID(generic3);
      if (_Generic3 == null)
        _Generic3 = Lookups.Generic3Lookup.GetByID(0);
      _Generic4 = Lookups.Generic4Lookup.GetByID(generic4);
      if (_Generic4 == null)
        _Generic4 = Lookups.Generic4Lookup.GetByID(0);


      // Because the labels are static, the database is read on the first construction. It is read
      // again only while Generic1's label is empty or still the default "User Defined 1"; the
      // other three labels are not checked.
      if (_Generic1Label.IsNullOrEmpty() || _Generic1Label=="User Defined 1")
        PopulateUserDefinedLabels();
    }

    /// <summary>
    /// segmentID selects the segment the values are written for. The dirty flag is cleared whether
    /// or not a write happened.
    /// </summary>
    public void Save(int segmentID) {
      if(DataChanged)
        OMDAL.Segment.SaveGenericFields(segmentID, this);
      _DataChanged = false;
    }

    private void PopulateUserDefinedLabels() {
      // ROAD_GenericRef must return exactly one row. Zero or several rows throw RoadOMException
      // with the count, and the labels are left as they were.
      using(var dataTable= DALUtils.Inline.GetDataTable(OMDAL.ConnectionProvider,
                                               "SELECT InvLblGen1, InvLblGen2, InvLblGen3, InvLblGen4 FROM ROAD_GenericRef ")) {
        if(dataTable.Rows.Count != 1)
          throw new RoadOMException(string.Format("{0} rows returned when 1 was expected.", dataTable.Rows.Count));
        var dataRow=dataTable.Rows[0];
        _Generic1Label=dataRow["InvLblGen1"].ToString();
        _Generic2Label=dataRow["InvLblGen2"].ToString();
        _Generic3Label=dataRow["InvLblGen3"].ToString();
        _Generic4Label=dataRow["InvLblGen4"].ToString();
      }
    }

    #region INotifyPropertyChanged implementation
    /// <summary>
    /// Keeps subscribers out of the serialized form of the object.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Marks the instance dirty after notifying, so every effective setter change makes the next
    /// Save write.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName) {
      if(PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      _DataChanged=true;
    }
    #endregion

    public override bool Equals(object obj) {
      return Equals(obj as GenericFields);
    }
    /// <summary>
    /// Requires other and all four of its values to be non-null, then compares IDs only. For
    /// example, two instances holding different objects with the same four IDs are equal.
    /// </summary>
    public bool Equals(GenericFields other) {
      return other != null
             && other.Generic1 != null && other.Generic2 != null && other.Generic3 != null && other.Generic4 != null
             && (Generic1.ID==other.Generic1.ID
                 &&Generic2.ID==other.Generic2.ID
                 &&Generic3.ID==other.Generic3.ID
                 &&Generic4.ID==other.Generic4.ID);
    }
    /// <summary>
    /// The object casts stop this operator from calling itself. Two nulls are equal; a null and a
    /// non-null are not.
    /// </summary>
    public static bool operator ==(GenericFields lhs,GenericFields rhs) {
      if((object)lhs == null) return ((object)rhs == null);
      return lhs.Equals(rhs);
    }
    public static bool operator !=(GenericFields lhs,GenericFields rhs) {
    return ! (lhs==rhs);
    }


    public override int GetHashCode() {
      return base.GetHashCode();
    }

    /// <summary>
    /// Shows each value's Description rather than its ID.
    /// </summary>
    public override string ToString() {
      return string.Format("Generic1: {0}, Generic2: {1}, Generic3: {2}, Generic4: {3}",Generic1.Description,Generic2.Description,Generic3.Description,Generic4.Description);
    }
  }
}
