/*
 * Represents one guardrail inspection record as an editable, change-notifying model for
 * attribute-driven property grids. Static loaders build instances from data-layer tables. Each
 * instance passes itself back to the same data layer to create, save or delete its record. Each
 * data property setter goes through OnPropertyChanged, which marks the object dirty and raises
 * PropertyChanged, and Save clears that flag afterwards. BeginEdit and EndEdit bracket an edit
 * session, and EndEdit saves only when a session was begun.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DEFAULT = DALRINOR.Common.Extensions.PCL.ViewAttribute;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    /// <summary>
    /// Implements IAssociatedModel&lt;Inspection&gt;, so a generic host can make a default instance
    /// for a guardrail, order a list of inspections and drive the create, save, delete and
    /// edit-session calls below.
    /// </summary>
    public class Inspection : INotifyPropertyChanged, DALRINOR.Common.DB.PCL.IAssociatedModel<Inspection>
    {
        private DateTime _InspectDate;
        private string _Inspectors;
        private GuardrailCondition _Condition;
        private int _GrailPriority;
        private int _BeamLength;
        private Unit _FlatUnit;
        private int _CurvedBeamLength;
        private Unit _CurvedUnit;
        private short _EstimRadius;
        private Unit _RadiusUnit;
        private short _Posts;
        private short _Terminals;
        private short _Reflectors;
        private bool _ReplaceAttenuator;
        private DateTime _AccidentDate;
        /// <summary>
        /// Holds -1 for an inspection made by the guardrail-only constructor; otherwise it is the
        /// ID passed to the loader or the full constructor.
        /// </summary>
        private int _ID;
        private int _GuardrailID;
        /// <summary>
        /// True between BeginEdit and EndEdit or CancelEdit; EndEdit saves only while it is set.
        /// </summary>
        private bool _inedit = false;
        /// <summary>
        /// Set by OnPropertyChanged whenever a data property changes and cleared by Save.
        /// </summary>
        private bool _IsDirty = false;
        /// <summary>
        /// Comes only from the full constructor, which the loader feeds from the optional IsNew
        /// column; it is exposed read-only.
        /// </summary>
        private bool _IsNew;

        /// <summary>
        /// Loads one inspection by inspection and guardrail ID. Each row of the returned table
        /// builds a fresh Inspection, so with several rows the last one wins and with no rows the
        /// result is null.
        /// </summary>
        public static Inspection GetInspection(int inspectionID, int guardrailID)
        {
            Inspection result = null;

            using (DataTable dt = DAL.OMDAL.Inspection.GetInspection(inspectionID, guardrailID))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Direct casts like this one, and those for EstimRadius, Posts, Terminals,
                    // Reflectors, ReplaceAttenuator and AccidentDate, throw InvalidCastException
                    // when the column is DBNull or holds another type.
                    DateTime inspectDate = (DateTime)dr["InspectDate"];
                    string inspectors = dr["Inspectors"].ToString();
                    byte conditionID;
                    // TryParse sets the out value to 0 when it fails, and DBNull.ToString() gives
                    // an empty string, so a null or non-numeric column becomes the enum member
                    // with value 0 instead of throwing.
                    byte.TryParse(dr["Condition"].ToString(), out conditionID);
                    GuardrailCondition condition = (GuardrailCondition)conditionID;
                    int grailPriority;
                    int.TryParse(dr["GrailPriority"].ToString(), out grailPriority);
                    int beamLength;
                    int.TryParse(dr["BeamLength"].ToString(), out beamLength);
                    byte unitID;
                    byte.TryParse(dr["FlatUnit"].ToString(), out unitID);
                    Unit flatUnit = (Unit)unitID;
                    int curvedBeamLength;
                    int.TryParse(dr["CurvedBeamLength"].ToString(), out curvedBeamLength);
                    // unitID is reused for all three unit columns. TryParse overwrites it even
                    // when it fails, so a bad CurvedUnit or RadiusUnit value yields 0 rather than
                    // carrying over the previous unit.
                    byte.TryParse(dr["CurvedUnit"].ToString(), out unitID);
                    Unit curvedUnit = (Unit)unitID;
                    short estimRadius = (short)dr["EstimRadius"];
                    byte.TryParse(dr["RadiusUnit"].ToString(), out unitID);
                    Unit radiusUnit = (Unit)unitID;
                    short posts = (short)dr["Posts"];
                    short terminals = (short)dr["Terminals"];
                    short reflectors = (short)dr["Reflectors"];   
                    bool replaceAttenuator = (bool)dr["ReplaceAttenuator"];
                    string anchor = dr["Anchor"].ToString();
                    string trafficCtrl = dr["TrafficControl"].ToString();
                    //Crash Info
                    DateTime accidentDate = (DateTime)dr["AccidentDate"];
                    string policeRptNum = (dr["PoliceRptNum"].ToString());
                    string memo = dr["Memo"].ToString();

                    bool isUpdated = false;
                    // These flag columns are optional in the table; when a column is absent its
                    // flag stays false.
                    if (dr.Table.Columns.Contains("IsUpdated"))
                        isUpdated = (bool)dr["IsUpdated"];
                    bool isNew = false;
                    if (dr.Table.Columns.Contains("IsNew"))
                        isNew = (bool)dr["IsNew"];
                    // Uses the full constructor, which writes fields directly, so a loaded object
                    // starts with IsDirty false and has raised no PropertyChanged.
                    result = new Inspection(inspectionID, guardrailID, inspectDate, inspectors, condition,
                        grailPriority, beamLength, flatUnit, curvedBeamLength, curvedUnit, estimRadius,
                        radiusUnit, posts, terminals, reflectors, replaceAttenuator, anchor, trafficCtrl, accidentDate,
                        policeRptNum, memo,isNew);
                }
            }
            return result;
        }

        /// <summary>
        /// Hands list loading to the data layer through its asset-activity interface; the cast
        /// throws InvalidCastException if DAL.OMDAL.Inspection does not implement
        /// IAssetActivityDAL&lt;Inspection&gt;.
        /// </summary>
        public static IEnumerable<Inspection> GetInspections(int guardrailID)
        {
            return ((DALRINOR.Entity.Core.IAssetActivityDAL<Inspection>)DAL.OMDAL.Inspection).LoadActivities(guardrailID);
        }

        #region Constructors
        /// <summary>
        /// Assigns backing fields rather than properties, so building an object from stored values
        /// neither marks it dirty nor fires change events.
        /// </summary>
        public Inspection(int id, int guardrailID, DateTime inspectDate, string inspectors, GuardrailCondition condition,
            int grailPriority, int beamLength, Unit flatunit, int curvedBeamLength, Unit curvedunit, short estimRadius,
            Unit radiusunit, short posts, short terminals, short reflectors, bool replAttenuator, string anchor, string trafficCtl,
            DateTime accidentDate, string policeRptNum, string memo, bool isNew)
        {
            _ID = id;
            _GuardrailID = guardrailID;
            _InspectDate = inspectDate;
            _Inspectors = inspectors;
            _Condition = condition;
            _GrailPriority = grailPriority;
            _BeamLength = beamLength;
            _FlatUnit = flatunit;
            _CurvedBeamLength = curvedBeamLength;
            _CurvedUnit = curvedunit;
            _EstimRadius = estimRadius;
            _RadiusUnit = radiusunit;
            _Posts = posts;
            _Terminals = terminals;
            _Reflectors = reflectors;
            _ReplaceAttenuator = replAttenuator;
            _Anchor = anchor;
            _TrafficCtl = trafficCtl;
            _AccidentDate = accidentDate;
            _PoliceRptNum = policeRptNum;
            _Memo = memo;
            _IsNew = isNew;
        }

        /// <summary>
        /// Builds a blank inspection for the given guardrail, with _ID set to -1.
        /// </summary>
        public Inspection(int guardrailID)
        {
            _ID = -1;
            _GuardrailID = guardrailID;
            // Set through the property, not the field. Today's date differs from the default
            // DateTime, so OnPropertyChanged runs and the new object starts with IsDirty true.
            InspectDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Leaves every field at its default: IDs 0, dates DateTime.MinValue and Inspectors null.
        /// Anchor, TrafficCtl, PoliceRptNum and Memo keep their empty-string initializers.
        /// </summary>
        public Inspection()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Only this class and subclasses can change the flag. The setter raises PropertyChanged
        /// for "IsDirty" only when the value actually changes.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsDirty
        {
            get
            {
                return _IsDirty;
            }
            protected set
            {
                if (_IsDirty != value)
                {
                    _IsDirty = value;
                    OnPropertyChanged("IsDirty");
                }
            }
        }

        public event EventHandler IsDirtyChanged;
        /// <summary>
        /// Raises IsDirtyChanged with EventArgs.Empty; the null check skips the call when nothing
        /// is subscribed.
        /// </summary>
        protected virtual void OnIsDirtyChanged()
        {
            if (IsDirtyChanged != null)
                IsDirtyChanged(this, EventArgs.Empty);
        }

        #region Model Members
        /// <summary>
        /// Read-only; it is set only by the constructors.
        /// </summary>
        [Browsable(false)]
        public int ID { get { return _ID; } }

        [Browsable(false)]
        public int GuardrailID { get { return _GuardrailID; } }

        /// <summary>
        /// Constant group header. Properties marked Parent("CrashGroup", 0) appear under it, and
        /// Display Order 15 places it after the replacement and note fields.
        /// </summary>
        [DEFAULT(DALRINOR.Common.Extensions.PCL.ViewType.GroupBox, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3)]
        [System.ComponentModel.Description("Crash information for this inspection.")]
        [DisplayName("Crash Information")]
        [System.ComponentModel.DataAnnotations.Display(Order = 15)]
        public string CrashGroup { get { return "Crash Information"; } }

        /// <summary>
        /// Header for the replacement quantities; BeamLength, CurvedBeamLength, EstimRadius, Posts,
        /// Terminals, Reflectors and ReplaceAttenuator name it as their Parent.
        /// </summary>
        [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.GroupBox, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3)]
        [Description("Replacement details for this inspection.")]
        [DisplayName("Replacement Detail")]
        [System.ComponentModel.DataAnnotations.Display(Order = 5)]
        public string ReplacementGroup { get { return "Replacement Detail"; } }

        [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Date, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3)]
        [DisplayName("Inspection Date")]
        [Description("Date of inspection.")]
        [Range(typeof(DateTime), "1/1/1900", "12/31/2999")]
        [System.ComponentModel.DataAnnotations.Display(Order = 1)]
        public DateTime InspectDate
        {
            get { return _InspectDate; }
            set
            {
                // Compares before assigning, so setting the same value again neither marks the
                // object dirty nor raises PropertyChanged. Every data property below follows the
                // same pattern.
                if (_InspectDate != value)
                {
                    _InspectDate = value;
                    // CallerMemberName supplies "InspectDate" as the property name.
                    OnPropertyChanged();
                }
            }
        }

        [Browsable(false)]
        public string DateString
        {
            // The "d" format uses the current culture's short date pattern, so the text differs by
            // locale.
            get { return this.InspectDate.ToString("d"); }
        }

        [DisplayName("Inspector(s)")]
        [Description("The name(s) of the inspector(s).")]
        [System.ComponentModel.DataAnnotations.Display(Order = 2)]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Text, PropertyGridAppendRule.None, 3)]
        [StringLength(50, MinimumLength = 0)]
        public string Inspectors
        {
            get { return _Inspectors; }
            set
            {
                // Strings compare by value, so assigning an equal string leaves the object clean,
                // while replacing "" with null counts as a change.
                if (_Inspectors != value)
                {
                    _Inspectors = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The combo box takes its choices from the GuardrailConditions property named in the
        /// lookup attribute.
        /// </summary>
        [DisplayName("Condition")]
        [System.ComponentModel.DataAnnotations.Display(Order = 3)]
        [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.ComboBox, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.LookupProperty("GuardrailConditions", false)]
        public GuardrailCondition Condition
        {
            get { return _Condition; }
            set
            {
                if (_Condition != value)
                {
                    _Condition = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Yields every GuardrailCondition member in the order Enum.GetValues returns them, which
        /// is sorted by underlying value.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<GuardrailCondition> GuardrailConditions
        { get { foreach (GuardrailCondition priority in (GuardrailCondition[])Enum.GetValues(typeof(GuardrailCondition))) { yield return priority; } } }

        /// <summary>
        /// Hidden from the grid but still stored and loaded; changing it marks the object dirty
        /// like any other property.
        /// </summary>
        [Browsable(false)]
        public int GrailPriority
        {
            get { return _GrailPriority; }
            set
            {
                if (_GrailPriority != value)
                {
                    _GrailPriority = value;
                    OnPropertyChanged();
                }
            }
        }

        [DisplayName("Beam Len. Need")]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Text, PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [Range(0, 9999999)]
        [System.ComponentModel.DataAnnotations.Display(Order = 6)]
        public int BeamLength
        {
            get { return _BeamLength; }
            set
            {
                if (_BeamLength != value)
                {
                    _BeamLength = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Appended beside its Parent, BeamLength, so the unit combo sits next to the length value;
        /// its choices come from UnitsLookup.
        /// </summary>
        [View(DALRINOR.Common.Extensions.PCL.ViewType.ComboBox, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3, XAppend = DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.Appended)]
        [DALRINOR.Common.Extensions.PCL.LookupProperty("UnitsLookup", false)]
        [Browsable(true)]
        [DALRINOR.Common.Extensions.PCL.Parent("BeamLength", 0)]
        [DisplayName("Beam Len. Need Units")]
        public Unit FlatUnit
        {
            get { return _FlatUnit; }
            set
            {
                if (_FlatUnit != value)
                {
                    _FlatUnit = value;
                    OnPropertyChanged();
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<Unit> UnitsLookup
        {
            // Rebuilt on each read from all Unit members; the FlatUnit, CurvedUnit and RadiusUnit
            // combos share it.
            get { return Enum.GetValues(typeof(Unit)).Cast<Unit>().AsEnumerable(); }
        }

        [DisplayName("Curved Len. Need")]
        [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Text, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [Range(0, 9999999)]
        [System.ComponentModel.DataAnnotations.Display(Order = 7)]
        public int CurvedBeamLength
        {
            get { return _CurvedBeamLength; }
            set
            {
                if (_CurvedBeamLength != value)
                {
                    _CurvedBeamLength = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same arrangement as FlatUnit, attached to CurvedBeamLength instead.
        /// </summary>
        [View(DALRINOR.Common.Extensions.PCL.ViewType.ComboBox, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3, XAppend = DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.Appended)]
        [DALRINOR.Common.Extensions.PCL.LookupProperty("UnitsLookup", false)]
        [Browsable(true)]
        [DALRINOR.Common.Extensions.PCL.Parent("CurvedBeamLength", 0)]
        [DisplayName("Curved Len. Need Units")]
        public Unit CurvedUnit
        {
            get { return _CurvedUnit; }
            set
            {
                if (_CurvedUnit != value)
                {
                    _CurvedUnit = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Stored as a short, matching the loader's direct cast of the EstimRadius column to short.
        /// </summary>
        [DisplayName("Estim. Radius")]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Text, PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [Range(0, 999999)]
        [System.ComponentModel.DataAnnotations.Display(Order = 8)]
        public short EstimRadius
        {
            get { return _EstimRadius; }
            set
            {
                if (_EstimRadius != value)
                {
                    _EstimRadius = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same arrangement as FlatUnit, attached to EstimRadius.
        /// </summary>
        [View(DALRINOR.Common.Extensions.PCL.ViewType.ComboBox, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3, XAppend = DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.Appended)]
        [LookupProperty("UnitsLookup", false)]
        [Browsable(true)]
        [DALRINOR.Common.Extensions.PCL.Parent("EstimRadius", 0)]
        [DisplayName("Estim. Radius Units")]
        public Unit RadiusUnit
        {
            get { return _RadiusUnit; }
            set
            {
                if (_RadiusUnit != value)
                {
                    _RadiusUnit = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Posts, Terminals and Reflectors are shorts, matching the loader's direct casts; their
        /// Range attributes set a lower bound of 0.
        /// </summary>
        [DisplayName("# Posts Needed")]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Text, PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [Range(0, 99999)]
        [System.ComponentModel.DataAnnotations.Display(Order = 9)]
        public short Posts
        {
            get { return _Posts; }
            set
            {
                if (_Posts != value)
                {
                    _Posts = value;
                    OnPropertyChanged();
                }
            }
        }

        [DisplayName("# Terminals Needed")]
        [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.Text, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [Range(0, 99999)]
        [System.ComponentModel.DataAnnotations.Display(Order = 10)]
        public short Terminals
        {
            get { return _Terminals; }
            set
            {
                if (_Terminals != value)
                {
                    _Terminals = value;
                    OnPropertyChanged();
                }
            }
        }

        [DisplayName("# Reflectors Needed")]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Text, PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [Range(0, 99999)]
        [System.ComponentModel.DataAnnotations.Display(Order = 11)]
        public short Reflectors
        {
            get { return _Reflectors; }
            set
            {
                if (_Reflectors != value)
                {
                    _Reflectors = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Shown as a checkbox with "Yes" and "No" as its display strings.
        /// </summary>
        [DisplayName("Replace Attenuator")]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Checkbox, PropertyGridAppendRule.None, 3)]
        [DALRINOR.Common.Extensions.PCL.BooleanDisplayStrings("Yes", "No", true)]
        [DALRINOR.Common.Extensions.PCL.Parent("ReplacementGroup", 0)]
        [System.ComponentModel.DataAnnotations.Display(Order = 12)]
        public bool ReplaceAttenuator
        {
            get { return _ReplaceAttenuator; }
            set
            {
                if (_ReplaceAttenuator != value)
                {
                    _ReplaceAttenuator = value;
                    OnPropertyChanged();
                }
            }
        }

        [DALRINOR.Common.Extensions.PCL.View(DALRINOR.Common.Extensions.PCL.ViewType.MultiLine, DALRINOR.Common.Extensions.PCL.PropertyGridAppendRule.None, 3, HeightMultiplier = 1.5)]
        [DisplayName("End Anchor Note")]
        [System.ComponentModel.DataAnnotations.Display(Order = 13)]
        [StringLength(50, MinimumLength = 0)]
        public string Anchor
        {
            get { return _Anchor; }
            set
            {
                if (_Anchor != value)
                {
                    _Anchor = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Declared after its property with an empty-string initializer, so an object from the
        /// parameterless or guardrail-only constructor has "" here rather than null.
        /// </summary>
        private String _Anchor = "";

        [DALRINOR.Common.Extensions.PCL.View(ViewType.MultiLine, PropertyGridAppendRule.None, 3, HeightMultiplier = 1.5)]
        [DisplayName("Traffic Ctrl Note")]
        [System.ComponentModel.DataAnnotations.Display(Order = 14)]
        [StringLength(70, MinimumLength = 0)]
        public string TrafficCtl
        {
            get { return _TrafficCtl; }
            set
            {
                if (_TrafficCtl != value)
                {
                    _TrafficCtl = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same empty-string default as _Anchor.
        /// </summary>
        private String _TrafficCtl = "";

        /// <summary>
        /// Listed under CrashGroup. The loader casts this column straight to DateTime, so a null
        /// crash date in storage makes loading throw.
        /// </summary>
        [View(ViewType.Date, PropertyGridAppendRule.None, 3)]
        [DisplayName("Crash Date")]
        [Range(typeof(DateTime), "1/1/1900", "12/31/2999")]
        [DALRINOR.Common.Extensions.PCL.Parent("CrashGroup", 0)]
        [System.ComponentModel.DataAnnotations.Display(Order = 16)]
        public DateTime AccidentDate
        {
            get { return _AccidentDate; }
            set
            {
                if (_AccidentDate != value)
                {
                    _AccidentDate = value;
                    OnPropertyChanged();
                }
            }
        }

        [DisplayName("Police Rpt Num.")]
        [System.ComponentModel.DataAnnotations.Display(Order = 17)]
        [DALRINOR.Common.Extensions.PCL.Parent("CrashGroup", 0)]
        [DALRINOR.Common.Extensions.PCL.View(ViewType.Text, PropertyGridAppendRule.None, 3)]
        [StringLength(30, MinimumLength = 0)]
        public string PoliceRptNum
        {
            get { return _PoliceRptNum; }
            set
            {
                if (_PoliceRptNum != value)
                {
                    _PoliceRptNum = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Same empty-string default as _Anchor.
        /// </summary>
        private String _PoliceRptNum = "";

        /// <summary>
        /// Display Order 100 keeps the memo after all the other ordered fields.
        /// </summary>
        [DALRINOR.Common.Extensions.PCL.View(ViewType.MultiLine, PropertyGridAppendRule.None, 3, HeightMultiplier = 3)]
        [Description("Additional information for this inspection.")]
        [System.ComponentModel.DataAnnotations.Display(Order = 100)]
        [DisplayName("Memo")]
        public string Memo
        {
            get { return _Memo; }
            set
            {
                if (_Memo != value)
                {
                    _Memo = value;
                    OnPropertyChanged();
                }
            }
        }
        private String _Memo = "";

        /// <summary>
        /// No setter; the value comes only from the full constructor.
        /// </summary>
        [Browsable(false)]
        public bool IsNew
        {
            [DebuggerStepThrough]
            get { return _IsNew; }
        }
        #endregion Model Members

        #region View Methods
        /// <summary>
        /// Passes the object to the data layer to insert. Unlike Save, it leaves IsDirty as it was.
        /// </summary>
        public void Create()
        {
            DAL.OMDAL.Inspection.Create(this);
        }

        /// <summary>
        /// Untyped factory for hosts that lack the generic interface. Like the explicit version
        /// below, it returns a blank, already-dirty inspection with ID -1 for the given guardrail.
        /// </summary>
        public object DefaultModel(int assetID)
        {
            return new Inspection(assetID);
        }

        /// <summary>
        /// Explicit IAssociatedModel implementation; gives the same result as the public
        /// DefaultModel.
        /// </summary>
        Inspection IAssociatedModel<Inspection>.DefaultModel(int assocationID) { return new Inspection(assocationID); }

        public IEnumerable<Inspection> DefaultOrder(IEnumerable<Inspection> enumerable)
        {
            // Newest first. OrderByDescending is stable, so inspections on the same date keep
            // their input order, and sorting waits until the result is enumerated.
            return enumerable.OrderByDescending(c => c.InspectDate);
        }

        public bool IsValid(out string reason)
        {
            // Every instance passes whatever its field values: reason is empty and the result is
            // true.
            reason = "";
            return true;
        }

        public void Delete()
        {
            // Passes the object to the data layer; no local state changes.
            DAL.OMDAL.Inspection.Delete(this);
        }

        public void Save()
        {
            DAL.OMDAL.Inspection.Save(this);
            // Cleared only after the data-layer call returns, so if Save throws, the object stays
            // dirty.
            IsDirty = false;
        }

        public void Undo()
        {
            // Only ends the edit session. Property values set since BeginEdit are kept, and
            // IsDirty is unchanged.
            _inedit = false;
        }

        public void BeginEdit()
        {
            // Calling it again while already editing has no effect.
            if (!_inedit)
                _inedit = true;
        }

        public void CancelEdit()
        {
            // Does nothing outside an edit session.
            if (_inedit)
            {
                Undo();
                _inedit = false;
            }
        }

        public void EndEdit()
        {
            // Saves only when BeginEdit came first; without it nothing is saved, even if IsDirty
            // is true. Example: BeginEdit, then Posts set to 4, then EndEdit calls Save, which
            // leaves IsDirty false.
            if (_inedit)
            {
                Save();
                _inedit = false;
            }
        }
        #endregion View Methods

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The field: target applies to the compiler-generated delegate field, so binary
        /// serialization skips the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Without the "IsDirty" check, Save setting IsDirty to false would call this method for
        /// "IsDirty" and set the flag straight back to true.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Set the dirty flag, the models should set their own dirty flag if they truly are dirty.
            if (propertyName != "IsDirty")
                IsDirty = true;
            // Copying to a local avoids a race in which the last handler unsubscribes between the
            // null check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
