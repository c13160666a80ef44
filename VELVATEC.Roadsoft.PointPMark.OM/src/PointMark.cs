/*
 * Holds one point pavement marking as an editable model whose properties carry attributes for
 * grouping, ordering and lookup choices in a property grid. Each public setter stores its value
 * only when it differs and then calls OnPropertyChanged, which sets the dirty flags and raises
 * PropertyChanged. Load fills the backing fields straight from the database row, so no events
 * fire, and then clears both flags. Save writes the custom fields and then the model, and clears
 * the flags. Undo reloads from the store. The ID constructor loads at once, while the
 * parameterless one leaves every field at its default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Core;
using DataAnnotations = System.ComponentModel.DataAnnotations;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    /// <summary>
    /// Adds the marking's own attributes and edit tracking to the location data inherited from
    /// PointMarkLocation, and exposes the model to code that works through IAssociatedModel.
    /// </summary>
    public class PointMark : PointMarkLocation, INotifyPropertyChanged, IAssociatedModel<PointMark>, IAssociatedModel
    {
        /// <summary>
        /// Load and Save write these backing fields directly, so those paths raise no
        /// PropertyChanged and never dirty the model; only the public setters go through
        /// OnPropertyChanged.
        /// </summary>
        private decimal _AreaOfMaterial;

        private bool _BlackContrast;

        private ColorLookupValue _Color;

        private PointCondition _Condition;

        private DateTime _DateApplied;

        private string _Description;

        private DateTime _InspectionDate;

        private LaneDirection _LaneDirection;

        private int _LateralOffset;

        private int _Length;

        private WidthUnit _LengthUnit;

        private MaterialLookupValue _Material;

        private PointMarkTypeLookupValue _MarkType;

        private int _MaterialThickness;

        private string _Memo;

        private OffsetSide _OffsetSide;

        private OffsetUnit _OffsetUnit;

        private string _ProjectID;

        private bool _Recessed;

        /// <summary>
        /// Set to true by OnPropertyChanged on any edit that dirties the model, and back to false
        /// by Load, Save and Undo.
        /// </summary>
        private bool _IsDirty;

        private short _ScheduledReplacementYear;

        private int _Width;

        private WidthUnit _WidthUnit;

        /// <summary>
        /// Cache for the custom fields; stays null until the CustomFields getter or Load fills it.
        /// </summary>
        private PointMarkCustomFieldsAddOn _CustomFields;

        [DataAnnotations.Display(Order = 25)]
        [DisplayName("Material Area")]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [StringLength(50, MinimumLength = 0)]
        [Browsable(false)]
        public decimal AreaOfMaterial
        {
            [DebuggerStepThrough]
            get
            {
                return _AreaOfMaterial;
            }
            set
            {
                // Equal values return early, so assigning the current value neither raises
                // PropertyChanged nor marks the model dirty. Every setter in this class follows
                // the same compare, store, notify order.
                if (_AreaOfMaterial != value)
                {
                    _AreaOfMaterial = value;
                    OnPropertyChanged("AreaOfMaterial");
                }
            }
        }

        [DataAnnotations.Display(Order = 25)]
        [DisplayName("Black Contrast")]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.BooleanYesNo, PropertyGridAppendRule.None, 3.0)]
        [BooleanDisplayStrings("Yes", "No", true)]
        public bool BlackContrast
        {
            [DebuggerStepThrough]
            get
            {
                return _BlackContrast;
            }
            set
            {
                if (_BlackContrast != value)
                {
                    _BlackContrast = value;
                    OnPropertyChanged("BlackContrast");
                }
            }
        }

        /// <summary>
        /// Read-only constant used as a group header; Color, MarkType, Material, MaterialThickness,
        /// Length, Width, Recessed, BlackContrast and AreaOfMaterial name it in their Parent
        /// attribute.
        /// </summary>
        [DataAnnotations.Display(Order = 17)]
        [DisplayName("Physical Characteristics")]
        [View(ViewType.IntegralGroup, PropertyGridAppendRule.None, 3.0)]
        [Description("Physical Characteristics for this Point Marking.")]
        public string CharacteristicsGroup
        {
            get
            {
                return "Physical Characteristics";
            }
        }

        [DisplayName("Color")]
        [Description("The color used for point marking.")]
        [DataAnnotations.Display(Order = 21)]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.HidableText, PropertyGridAppendRule.None, 3.0)]
        [LookupProperty("ColorLookupValue", true)]
        public ColorLookupValue Color
        {
            [DebuggerStepThrough]
            get
            {
                return _Color;
            }
            set
            {
                if (_Color != value)
                {
                    _Color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// Source of choices named by the LookupProperty attribute on Color; it returns the shared
        /// Lookups collection rather than a copy made per instance.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LookupValue> ColorLookupValue
        {
            get
            {
                return Lookups.ColorLookup;
            }
        }

        [DisplayName("Condition")]
        [Description("The condition of the point marking.")]
        [DataAnnotations.Display(Order = 28)]
        [Parent("ReplacementGroup", 0)]
        [View(ViewType.Lookup, PropertyGridAppendRule.None, 3.0)]
        [LookupProperty("PointMarkConditions", false)]
        public PointCondition Condition
        {
            [DebuggerStepThrough]
            get
            {
                return _Condition;
            }
            set
            {
                if (_Condition != value)
                {
                    _Condition = value;
                    OnPropertyChanged("Condition");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<PointCondition> PointMarkConditions
        {
            get
            {
                // A lazy iterator, so Enum.GetValues runs again on each enumeration and yields
                // every PointCondition member in declaration order.
                PointCondition[] array = (PointCondition[])Enum.GetValues(typeof(PointCondition));
                foreach (PointCondition item in array)
                {
                    yield return item;
                }
            }
        }

        [Browsable(false)]
        public PointMarkCustomFieldsAddOn CustomFields
        {
            get
            {
                // On the first read this retrieves the custom fields for the current ID and stores
                // them through the setter, and later reads return the cache. If Retrieve returns
                // null, the next read tries again.
                return _CustomFields ?? (CustomFields = PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields.Retrieve(ID));
            }
            set
            {
                _CustomFields = value;
            }
        }

        /// <summary>
        /// Read-only view of the _DataChanged flag, which OnPropertyChanged sets and Load, Save and
        /// Undo clear.
        /// </summary>
        [Browsable(false)]
        public bool DataChanged
        {
            get
            {
                return _DataChanged;
            }
        }

        /// <summary>
        /// Save replaces a value whose year is before 1900, including the default DateTime with
        /// year 1, with midnight on 1/1/1900 before it writes to the database.
        /// </summary>
        [DisplayName("Date Applied")]
        [View(ViewType.Date, PropertyGridAppendRule.None, 3.0)]
        [Range(typeof(DateTime), "1/1/1900", "12/31/2999")]
        [Parent("IdentificationGroup", 0)]
        [DataAnnotations.Display(Order = 4)]
        public DateTime DateApplied
        {
            [DebuggerStepThrough]
            get
            {
                return _DateApplied;
            }
            set
            {
                if (_DateApplied != value)
                {
                    _DateApplied = value;
                    OnPropertyChanged("DateApplied");
                }
            }
        }

        [DisplayName("Description")]
        [Description("The description of point pavement marking.")]
        [DataAnnotations.Display(Order = 2)]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [Parent("IdentificationGroup", 0)]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Save applies the same rule here as for DateApplied: a year before 1900 becomes midnight
        /// on 1/1/1900.
        /// </summary>
        [DisplayName("Inspection Date")]
        [View(ViewType.Date, PropertyGridAppendRule.None, 3.0)]
        [Range(typeof(DateTime), "1/1/1900", "12/31/2099")]
        [Parent("ReplacementGroup", 0)]
        [DataAnnotations.Display(Order = 29)]
        public DateTime InspectionDate
        {
            [DebuggerStepThrough]
            get
            {
                return _InspectionDate;
            }
            set
            {
                if (_InspectionDate != value)
                {
                    _InspectionDate = value;
                    OnPropertyChanged("InspectionDate");
                }
            }
        }

        [DisplayName("Lane Direction")]
        [View(ViewType.Lookup, PropertyGridAppendRule.None, 3.0)]
        [Parent("LocationGroup", 0)]
        [DataAnnotations.Display(Order = 12)]
        [LookupProperty("LaneDirections", false)]
        public LaneDirection LaneDirection
        {
            [DebuggerStepThrough]
            get
            {
                return _LaneDirection;
            }
            set
            {
                if (_LaneDirection != value)
                {
                    _LaneDirection = value;
                    OnPropertyChanged("LaneDirection");
                }
            }
        }

        /// <summary>
        /// Yields each LaneDirection member lazily, re-reading the enum values on each enumeration,
        /// for the Lookup view on LaneDirection.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LaneDirection> LaneDirections
        {
            get
            {
                LaneDirection[] array = (LaneDirection[])Enum.GetValues(typeof(LaneDirection));
                foreach (LaneDirection item in array)
                {
                    yield return item;
                }
            }
        }

        [DisplayName("Lateral Offset")]
        [Description("Length of the point mark.")]
        [DataAnnotations.Display(Order = 10)]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [Parent("LocationGroup", 0)]
        public int LateralOffset
        {
            [DebuggerStepThrough]
            get
            {
                return _LateralOffset;
            }
            set
            {
                if (_LateralOffset != value)
                {
                    _LateralOffset = value;
                    OnPropertyChanged("LateralOffset");
                }
            }
        }

        /// <summary>
        /// Text form of LateralOffset for string-based editors. A setter input that fails
        /// int.TryParse, such as "abc" or "", is ignored and the value stays as it was.
        /// </summary>
        [DisplayName("Lateral Offset")]
        [Browsable(false)]
        public string LateralOffsetString
        {
            get
            {
                return LateralOffset.ToString();
            }
            set
            {
                // For "12" the parse succeeds and LateralOffset becomes 12. The event raised is
                // for "LateralOffset", not for this string property.
                int result = 0;
                if (int.TryParse(value, out result))
                {
                    LateralOffset = result;
                }
            }
        }

        /// <summary>
        /// Shown after LateralOffset on the same row, because its Parent attribute names
        /// LateralOffset and XAppend is After.
        /// </summary>
        [View(ViewType.Lookup, PropertyGridAppendRule.None, 3.0, XAppend = PropertyGridAppendRule.After)]
        [LookupProperty("OffsetUnitsLookup", false)]
        [Parent("LateralOffset", 0)]
        public OffsetUnit OffsetUnit
        {
            [DebuggerStepThrough]
            get
            {
                return _OffsetUnit;
            }
            set
            {
                if (_OffsetUnit != value)
                {
                    _OffsetUnit = value;
                    OnPropertyChanged("OffsetUnit");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<OffsetUnit> OffsetUnitsLookup
        {
            get
            {
                // Gives every OffsetUnit member, through Cast, as the choices for OffsetUnit.
                return Enum.GetValues(typeof(OffsetUnit)).Cast<OffsetUnit>().AsEnumerable();
            }
        }

        [Description("Length of the point mark.")]
        [DisplayName("Length")]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [Parent("CharacteristicsGroup", 0)]
        [DataAnnotations.Display(Order = 22)]
        public int Length
        {
            [DebuggerStepThrough]
            get
            {
                return _Length;
            }
            set
            {
                if (_Length != value)
                {
                    _Length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        /// <summary>
        /// Same parse-or-ignore rule as LateralOffsetString: "40" sets Length to 40 and raises
        /// "Length", while unparsable text leaves Length unchanged.
        /// </summary>
        [DisplayName("Length")]
        [Browsable(false)]
        public string LengthString
        {
            get
            {
                return Length.ToString();
            }
            set
            {
                int result = 0;
                if (int.TryParse(value, out result))
                {
                    Length = result;
                }
            }
        }

        /// <summary>
        /// Shares the WidthUnit enum and the WidthUnitsLookup choices with WidthUnit, and is
        /// appended after Length.
        /// </summary>
        [View(ViewType.Lookup, PropertyGridAppendRule.None, 3.0, XAppend = PropertyGridAppendRule.After)]
        [LookupProperty("WidthUnitsLookup", false)]
        [Parent("Length", 0)]
        public WidthUnit LengthUnit
        {
            [DebuggerStepThrough]
            get
            {
                return _LengthUnit;
            }
            set
            {
                if (_LengthUnit != value)
                {
                    _LengthUnit = value;
                    OnPropertyChanged("LengthUnit");
                }
            }
        }

        [DisplayName("Marking Type")]
        [Description("The type of point pavement marking.")]
        [DataAnnotations.Display(Order = 18)]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.HidableText, PropertyGridAppendRule.None, 3.0)]
        [LookupProperty("MarkTypeLookup", true)]
        public PointMarkTypeLookupValue MarkType
        {
            [DebuggerStepThrough]
            get
            {
                return _MarkType;
            }
            set
            {
                if (_MarkType != value)
                {
                    _MarkType = value;
                    OnPropertyChanged("MarkType");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> MarkTypeLookup
        {
            get
            {
                return Lookups.PointMarkTypeLookup;
            }
        }

        [DisplayName("Material")]
        [Description("The material used for point marking.")]
        [DataAnnotations.Display(Order = 19)]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.HidableText, PropertyGridAppendRule.None, 3.0)]
        [LookupProperty("MaterialTypeLookup", true)]
        public MaterialLookupValue Material
        {
            [DebuggerStepThrough]
            get
            {
                return _Material;
            }
            set
            {
                if (_Material != value)
                {
                    _Material = value;
                    OnPropertyChanged("Material");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> MaterialTypeLookup
        {
            get
            {
                return Lookups.MaterialLookup;
            }
        }

        [DisplayName("Material Thick. (mil)")]
        [Description(" Thickness of the material used for point marking.")]
        [DataAnnotations.Display(Order = 20)]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        public int MaterialThickness
        {
            [DebuggerStepThrough]
            get
            {
                return _MaterialThickness;
            }
            set
            {
                if (_MaterialThickness != value)
                {
                    _MaterialThickness = value;
                    OnPropertyChanged("MaterialThickness");
                }
            }
        }

        /// <summary>
        /// Unparsable input is ignored. Load reads the MaterialThickness column as a short, so a
        /// value set here above short.MaxValue, such as 40000, would not round-trip through that
        /// cast.
        /// </summary>
        [DisplayName("Material Thickness (mil)")]
        [Browsable(false)]
        public string MaterialThicknessString
        {
            get
            {
                return MaterialThickness.ToString();
            }
            set
            {
                int result = 0;
                if (int.TryParse(value, out result))
                {
                    MaterialThickness = result;
                }
            }
        }

        [View(ViewType.MultilineText, PropertyGridAppendRule.None, 3.0, HeightMultiplier = 3.0)]
        [Description("Additional information for this asset.")]
        [DataAnnotations.Display(Order = 101)]
        [Parent("MiscGroup", 0)]
        [DisplayName("Memo")]
        public string Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                if (_Memo != value)
                {
                    _Memo = value;
                    OnPropertyChanged("Memo");
                }
            }
        }

        /// <summary>
        /// Constant header for the Miscellaneous group; Memo names it as its Parent, and Order 100
        /// places the group after the other groups.
        /// </summary>
        [DataAnnotations.Display(Order = 100)]
        [DisplayName("Miscellaneous")]
        [View(ViewType.IntegralGroup, PropertyGridAppendRule.None, 3.0)]
        public string MiscGroup
        {
            get
            {
                return "Miscellaneous";
            }
        }

        [DisplayName("Offset Meas. From")]
        [View(ViewType.Lookup, PropertyGridAppendRule.None, 3.0)]
        [Parent("LocationGroup", 0)]
        [DataAnnotations.Display(Order = 11)]
        [LookupProperty("OffsetSides", false)]
        public OffsetSide OffsetSide
        {
            [DebuggerStepThrough]
            get
            {
                return _OffsetSide;
            }
            set
            {
                if (_OffsetSide != value)
                {
                    _OffsetSide = value;
                    OnPropertyChanged("OffsetSide");
                }
            }
        }

        /// <summary>
        /// Lazily yields each OffsetSide member as the choices for OffsetSide.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<OffsetSide> OffsetSides
        {
            get
            {
                OffsetSide[] array = (OffsetSide[])Enum.GetValues(typeof(OffsetSide));
                foreach (OffsetSide item in array)
                {
                    yield return item;
                }
            }
        }

        [DisplayName("Project ID")]
        [Description("The project identification of the point pavement marking.")]
        [DataAnnotations.Display(Order = 3)]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [Parent("IdentificationGroup", 0)]
        public string ProjectID
        {
            [DebuggerStepThrough]
            get
            {
                return _ProjectID;
            }
            set
            {
                if (_ProjectID != value)
                {
                    _ProjectID = value;
                    OnPropertyChanged("ProjectID");
                }
            }
        }

        [DisplayName("Recessed")]
        [DataAnnotations.Display(Order = 24)]
        [Parent("CharacteristicsGroup", 0)]
        [View(ViewType.BooleanYesNo, PropertyGridAppendRule.None, 3.0)]
        [BooleanDisplayStrings("Yes", "No", true)]
        public bool Recessed
        {
            [DebuggerStepThrough]
            get
            {
                return _Recessed;
            }
            set
            {
                if (_Recessed != value)
                {
                    _Recessed = value;
                    OnPropertyChanged("Recessed");
                }
            }
        }

        /// <summary>
        /// Constant header for the group that Condition, InspectionDate and
        /// ScheduledReplacementYear name as Parent.
        /// </summary>
        [DataAnnotations.Display(Order = 26)]
        [DisplayName("Replacement/Inspection")]
        [View(ViewType.IntegralGroup, PropertyGridAppendRule.None, 3.0)]
        [Description("Physical Characteristics for this Point Marking.")]
        public string ReplacementGroup
        {
            get
            {
                return "Replacement/Inspection Activity";
            }
        }

        /// <summary>
        /// Load clamps the stored year into 1900 to 2099, so a stored 0 comes back as 1900 and 2150
        /// comes back as 2099.
        /// </summary>
        [DisplayName("Year to Replace")]
        [DataAnnotations.Display(Order = 27)]
        [Parent("ReplacementGroup", 0)]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [Range(0, 2099)]
        public short ScheduledReplacementYear
        {
            [DebuggerStepThrough]
            get
            {
                return _ScheduledReplacementYear;
            }
            set
            {
                if (_ScheduledReplacementYear != value)
                {
                    _ScheduledReplacementYear = value;
                    OnPropertyChanged("ScheduledReplacementYear");
                }
            }
        }

        /// <summary>
        /// Parses with short.TryParse, so "2030" sets the year and "70000", which overflows a
        /// short, is ignored.
        /// </summary>
        [DisplayName("Year to be Replaced")]
        [Browsable(false)]
        public string ScheduledReplacementYearString
        {
            get
            {
                return ScheduledReplacementYear.ToString();
            }
            set
            {
                short result = 0;
                if (short.TryParse(value, out result))
                {
                    ScheduledReplacementYear = result;
                }
            }
        }

        [DisplayName("Width")]
        [View(ViewType.Default, PropertyGridAppendRule.None, 3.0)]
        [Parent("CharacteristicsGroup", 0)]
        [Range(0.0, 1000.0)]
        [DataAnnotations.Display(Order = 23)]
        public int Width
        {
            [DebuggerStepThrough]
            get
            {
                return _Width;
            }
            set
            {
                if (_Width != value)
                {
                    _Width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// Unparsable text leaves Width unchanged; "8" sets Width to 8 and raises the "Width"
        /// notification.
        /// </summary>
        [DisplayName("Width")]
        [Browsable(false)]
        public string WidthString
        {
            get
            {
                return Width.ToString();
            }
            set
            {
                int result = 0;
                if (int.TryParse(value, out result))
                {
                    Width = result;
                }
            }
        }

        /// <summary>
        /// Appended after Width, and takes its choices from WidthUnitsLookup.
        /// </summary>
        [View(ViewType.Lookup, PropertyGridAppendRule.None, 3.0, XAppend = PropertyGridAppendRule.After)]
        [LookupProperty("WidthUnitsLookup", false)]
        [Parent("Width", 0)]
        public WidthUnit WidthUnit
        {
            [DebuggerStepThrough]
            get
            {
                return _WidthUnit;
            }
            set
            {
                if (_WidthUnit != value)
                {
                    _WidthUnit = value;
                    OnPropertyChanged("WidthUnit");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<WidthUnit> WidthUnitsLookup
        {
            get
            {
                return Enum.GetValues(typeof(WidthUnit)).Cast<WidthUnit>().AsEnumerable();
            }
        }

        /// <summary>
        /// Changing this raises PropertyChanged for "IsDirty", but because "IsDirty" is in
        /// _NonDirtyingPropertyChangedList, that notification does not set the dirty flags again.
        /// </summary>
        [Browsable(false)]
        public bool IsDirty
        {
            get
            {
                return _IsDirty;
            }
            set
            {
                if (_IsDirty != value)
                {
                    _IsDirty = value;
                    OnPropertyChanged("IsDirty");
                }
            }
        }

        public event EventHandler IsDirtyChanged;

        protected virtual void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Property names whose change notifications must not dirty the model. Each constructor
        /// adds "IsDirty". Without that entry, setting IsDirty to false would call
        /// OnPropertyChanged, which would set IsDirty straight back to true. Derived classes can
        /// add more names.
        /// </summary>
        protected readonly List<string> _NonDirtyingPropertyChangedList = new List<string>();

        /// <summary>
        /// Registers "IsDirty" as non-dirtying before Load runs, then reads the record with this ID
        /// through the DAL.
        /// </summary>
        public PointMark(int ID)
            : base(ID)
        {
            _NonDirtyingPropertyChangedList.Add("IsDirty");
            Load(ID);
        }

        /// <summary>
        /// Builds an empty model with default field values and no database read; CustomFields stays
        /// unloaded until it is first read.
        /// </summary>
        public PointMark()
        {
            _NonDirtyingPropertyChangedList.Add("IsDirty");
        }

        /// <summary>
        /// Factory that returns a fully loaded PointMark for the given ID, typed as object.
        /// </summary>
        public object DefaultModel(int assetID)
        {
            return new PointMark(assetID);
        }

        /// <summary>
        /// Deferred query that orders by ID, highest first: IDs 3, 7 and 5 come back as 7, 5 and 3.
        /// </summary>
        public IEnumerable<PointMark> DefaultOrder(IEnumerable<PointMark> enumerable)
        {
            return from c in enumerable
                   orderby c.ID descending
                   select c;
        }

        /// <summary>
        /// Does nothing; no snapshot is taken, and CancelEdit restores state by reloading from the
        /// database instead.
        /// </summary>
        public void BeginEdit()
        {
        }

        /// <summary>
        /// Drops unsaved edits by calling Undo, which reloads the record by ID.
        /// </summary>
        public void CancelEdit()
        {
            Undo();
        }

        /// <summary>
        /// Commits edits by writing the model and its custom fields through Save.
        /// </summary>
        public void EndEdit()
        {
            Save();
        }

        /// <summary>
        /// The generic IAssociatedModel form of DefaultModel, which loads a new PointMark by ID.
        /// </summary>
        PointMark IAssociatedModel<PointMark>.DefaultModel(int associationID)
        {
            return new PointMark(associationID);
        }

        /// <summary>
        /// Always succeeds with an empty reason; no field is checked here.
        /// </summary>
        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        /// <summary>
        /// Writes each backing field from the row, casting or parsing each column. A DBNull in a
        /// column that is cast or parsed makes Load throw. If the table has several rows, the last
        /// one wins; if it has none, the fields are untouched but the flags are still cleared.
        /// </summary>
        private void Load(int pmarkID)
        {
            using (DataTable pointMark = DAL.OMDAL.PointMark.GetPointMark(pmarkID))
            {
                foreach (DataRow row in pointMark.Rows)
                {
                    _AreaOfMaterial = (decimal)row["AreaOfMaterial"];
                    _BlackContrast = (bool)row["BlackContrast"];
                    // The column text is parsed as a short and resolved against the shared lookup,
                    // so the model holds the lookup entry, not the raw ID.
                    _Color = Lookups.ColorLookup.GetByID(short.Parse(row["ColorID"].ToString()));
                    // Enum columns are read as text and parsed to a number before the cast; a
                    // number with no named member still casts to the enum without error.
                    _Condition = (PointCondition)byte.Parse(row["Condition"].ToString());
                    _DateApplied = (DateTime)row["Applied"];
                    _Description = row["Description"].ToString();
                    _InspectionDate = (DateTime)row["InspectionDate"];
                    _LaneDirection = (LaneDirection)byte.Parse(row["LaneDirection"].ToString());
                    _LateralOffset = (int)row["Offset"];
                    _Length = (int)row["Length"];
                    _LengthUnit = (WidthUnit)int.Parse(row["LengthUnit"].ToString());
                    _Material = Lookups.MaterialLookup.GetByID(short.Parse(row["Material"].ToString()));
                    // The database value is unboxed as a short and then widened into the int
                    // field.
                    _MaterialThickness = (short)row["MaterialThickness"];
                    _Memo = row["Memo"].ToString();
                    _OffsetSide = (OffsetSide)int.Parse(row["OffsetSide"].ToString());
                    _OffsetUnit = (OffsetUnit)int.Parse(row["OffsetUnit"].ToString());
                    _ProjectID = row["ProjectID"].ToSafeString();
                    _Recessed = (bool)row["Recessed"];
                    _ScheduledReplacementYear = (short)row["ScheduledReplaceYear"];
                    // Together with the next test, this clamps the year to 1900..2099; 1850
                    // becomes 1900 and 2200 becomes 2099.
                    if (_ScheduledReplacementYear < 1900)
                    {
                        _ScheduledReplacementYear = 1900;
                    }
                    if (_ScheduledReplacementYear > 2099)
                    {
                        _ScheduledReplacementYear = 2099;
                    }
                    _Width = (int)row["Width"];
                    _WidthUnit = (WidthUnit)int.Parse(row["WidthUnit"].ToString());
                    _MarkType = Lookups.PointMarkTypeLookup.GetByID(short.Parse(row["MarkType"].ToString()));
                    // Replaces any cached custom fields through the setter, so they match the
                    // freshly loaded record.
                    CustomFields = PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields.Retrieve(pmarkID);
                }
            }
            // Runs after the fields are set so the model starts clean. Setting the backing fields
            // directly raised no events, so nothing re-dirties it.
            IsDirty = false;
            _DataChanged = false;
        }

        /// <summary>
        /// Persists the custom fields first and then the model. The date fix-ups below write
        /// backing fields, so they raise no notifications and the final flag reset is not undone.
        /// </summary>
        public void Save()
        {
            // Reading CustomFields here retrieves them by ID if they were never loaded, so a new
            // instance still saves a custom-fields object.
            CustomFields.Save();
            DateTime result = default(DateTime);
            // Converting the date to a string and parsing it back works as a validity check; the
            // year test catches DateTime defaults, whose year is 1, and replaces them with
            // midnight on 1/1/1900.
            if (!DateTime.TryParse(_DateApplied.ToString(), out result) || _DateApplied.Year < 1900)
            {
                _DateApplied = DateTime.Parse("1/1/1900 12:00:00 AM");
            }
            if (!DateTime.TryParse(_InspectionDate.ToString(), out result) || _InspectionDate.Year < 1900)
            {
                _InspectionDate = DateTime.Parse("1/1/1900 12:00:00 AM");
            }
            // Hands the whole model to the DAL, which reads the current property values.
            DAL.OMDAL.PointMark.Save(this);
            _DataChanged = false;
            IsDirty = false;
        }

        /// <summary>
        /// Discards unsaved edits by reloading from the database by ID; Load already clears both
        /// flags, and the extra resets here leave the model clean.
        /// </summary>
        public void Undo()
        {
            _DataChanged = false;
            Load(ID);
            IsDirty = false;
        }

        /// <summary>
        /// Formats the PR name, the milepoint to three decimals, a newline, then the mark type
        /// description; a milepoint of 1.5 shows as "1.500". MarkType must be set or this throws.
        /// </summary>
        public string ToPrettyString()
        {
            return string.Format("{0} MP: {1:0.000}{2}{3}", PR.Name, Milepoint, Environment.NewLine, MarkType.Description);
        }

        /// <summary>
        /// The field-targeted NonSerialized attribute keeps the delegate list out of serialization,
        /// so subscribers are not carried with the model.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The explicit interface event forwards to the public PropertyChanged, so subscribing
        /// either way reaches the same handlers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
            }
            remove
            {
                PropertyChanged -= value;
            }
        }

        /// <summary>
        /// Central notification path for every setter. It marks the model dirty unless the name is
        /// non-dirtying, then raises PropertyChanged. A name of "Selected" is skipped entirely,
        /// with no dirtying and no event.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local before the checks, so a handler removed during the
            // dirty-flag update is still invoked for this change.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (!(propertyName == "Selected"))
            {
                // Setting IsDirty to true here re-enters this method with "IsDirty", which the
                // list excludes, so the recursion stops after a single PropertyChanged for
                // "IsDirty".
                if (!_NonDirtyingPropertyChangedList.Contains(propertyName))
                {
                    _DataChanged = true;
                    IsDirty = true;
                }
                // Listeners get the IsDirty notification, if it changed, before the notification
                // for the property that was edited.
                if (propertyChanged != null)
                {
                    propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
