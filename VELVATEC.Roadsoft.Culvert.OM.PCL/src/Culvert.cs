using System;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// A culvert's inventory record (the Culvert row) on top of its location. Each size is paired with its unit,
    /// and the sizes the screens edit as text have a ...String form that ignores text that is not a number.
    /// Codes with no lookup entry are kept (as a value with that ID and no text), so saving never loses them.
    /// </summary>
    public class Culvert : CulvertLocation, ICulvert
    {
        private CulvertCustomFieldsAddOn _CustomFields;
        private ScheduledMaintenance _ScheduledMaintenance;
        private string _UserCulvertNo;
        private WaterwayLookupValue _Waterway;
        private CulvertTypeLookupValue _Type;
        private ShapeLookupValue _Shape;
        private MaterialType _MaterialType;
        private MaterialSubtypeLookupValue _MaterialSubtype;
        private ShapeType _ShapeType;
        private short _SkewAngle;
        private short _NumberOfCulverts;
        private DateTime _DateBuilt;
        private bool _IsInlandLakesAct;
        private bool _IsWetlandProtectionAct;
        private string _Description;
        private string _Memo;
        private EndStructureLookupValue _EntranceStructure;
        private EndStructureLookupValue _ExitStructure;
        private decimal _Height;
        private Unit _HeightUnit;
        private decimal _Width;
        private Unit _WidthUnit;
        private decimal _Length;
        private Unit _LengthUnit;
        private decimal _Span;
        private Unit _SpanUnit;
        private decimal _Rise;
        private Unit _RiseUnit;
        private decimal _DepthOfCover;
        private Unit _DepthOfCoverUnit;
        private decimal _UpstreamRoadSurfaceElevation;
        private decimal _DownstreamRoadSurfaceElevation;
        private decimal _UpstreamInvertElevation;
        private decimal _DownstreamInvertElevation;
        private Unit _ElevationUnit;
        private decimal _WallThickness;
        private Unit _WallThicknessUnit;
        private string _WallThicknessNote;
        private OwnershipLookupValue _Owner;
        private OwnershipLookupValue _Custodian;

        /// <summary>
        /// The record is read at once. An ID with no stored row still builds, from a blank row,
        /// with empty text, zero sizes and lookup values of ID 0.
        /// </summary>
        public Culvert(int id) : base(id)
        {
            Load();
        }

        /// <summary>
        /// Also true when the scheduled maintenance has changed; clearing it clears both.
        /// </summary>
        [Browsable(false)]
        public override bool DataChanged
        {
            get { return base.DataChanged || (_ScheduledMaintenance != null && _ScheduledMaintenance.DataChanged); }
            set
            {
                base.DataChanged = value;
                // Only false is passed on to the scheduled maintenance. Setting true marks the
                // culvert alone.
                if (!value && _ScheduledMaintenance != null)
                    _ScheduledMaintenance.DataChanged = false;
            }
        }

        [Browsable(false)]
        public CulvertCustomFieldsAddOn CustomFields => _CustomFields ?? (_CustomFields = CulvertCustomFieldsApp.DBContext.CulvertCustomFields.Retrieve(ID));

        [Browsable(false)]
        public ScheduledMaintenance scheduledMaintenance { get => _ScheduledMaintenance; set => SetValue(ref _ScheduledMaintenance, value); }

        [DisplayName("User Culvert No.")]
        public string UserCulvertNo { get => _UserCulvertNo; set => SetValue(ref _UserCulvertNo, value); }
        public WaterwayLookupValue Waterway { get => _Waterway; set => SetValue(ref _Waterway, value); }

        [DisplayName("Culvert Type")]
        public CulvertTypeLookupValue Type { get => _Type; set => SetValue(ref _Type, value); }

        [DisplayName("Culvert Shape")]
        public ShapeLookupValue Shape { get => _Shape; set => SetValue(ref _Shape, value); }

        [DisplayName("Material Type")]
        public MaterialType MaterialType { get => _MaterialType; set => SetValue(ref _MaterialType, value); }

        [DisplayName("Material Subtype")]
        public MaterialSubtypeLookupValue MaterialSubtype { get => _MaterialSubtype; set => SetValue(ref _MaterialSubtype, value); }

        [DisplayName("Shape")]
        public ShapeType ShapeType { get => _ShapeType; set => SetValue(ref _ShapeType, value); }

        [Browsable(false)]
        public short SkewAngle { get => _SkewAngle; set => SetValue(ref _SkewAngle, value, nameof(SkewAngleString)); }

        [DisplayName("Skew Angle")]
        public string SkewAngleString { get => _SkewAngle.ToString(); set => ParseShort(value, v => SkewAngle = v); }

        [Browsable(false)]
        public short NumberOfCulverts { get => _NumberOfCulverts; set => SetValue(ref _NumberOfCulverts, value, nameof(NumberOfCulvertsString)); }

        [DisplayName("Number of Culverts")]
        public string NumberOfCulvertsString { get => _NumberOfCulverts.ToString(); set => ParseShort(value, v => NumberOfCulverts = v); }

        [DisplayName("Date Built")]
        public DateTime DateBuilt { get => _DateBuilt; set => SetValue(ref _DateBuilt, value); }

        [DisplayName("Inland Lakes Act")]
        public bool IsInlandLakesAct { get => _IsInlandLakesAct; set => SetValue(ref _IsInlandLakesAct, value); }

        [DisplayName("Wetland Protection Act")]
        public bool IsWetlandProtectionAct { get => _IsWetlandProtectionAct; set => SetValue(ref _IsWetlandProtectionAct, value); }
        public string Description { get => _Description; set => SetValue(ref _Description, value); }
        public string Memo { get => _Memo; set => SetValue(ref _Memo, value); }

        [DisplayName("Entrance Structure")]
        public EndStructureLookupValue EntranceStructure { get => _EntranceStructure; set => SetValue(ref _EntranceStructure, value); }

        [DisplayName("Exit Structure")]
        public EndStructureLookupValue ExitStructure { get => _ExitStructure; set => SetValue(ref _ExitStructure, value); }

        [Browsable(false)]
        public decimal Height { get => _Height; set => SetValue(ref _Height, value, nameof(HeightString)); }

        [DisplayName("Height")]
        public string HeightString => _Height.ToString();

        [Browsable(false)]
        public Unit HeightUnit { get => _HeightUnit; set => SetValue(ref _HeightUnit, value); }

        [Browsable(false)]
        public decimal Width { get => _Width; set => SetValue(ref _Width, value, nameof(WidthString)); }

        [DisplayName("Width")]
        public string WidthString { get => _Width.ToString(); set => ParseDecimal(value, v => Width = v); }

        [Browsable(false)]
        public Unit WidthUnit { get => _WidthUnit; set => SetValue(ref _WidthUnit, value); }

        [Browsable(false)]
        public decimal Length { get => _Length; set => SetValue(ref _Length, value, nameof(LengthString)); }

        [DisplayName("Length")]
        public string LengthString { get => _Length.ToString(); set => ParseDecimal(value, v => Length = v); }

        [Browsable(false)]
        public Unit LengthUnit { get => _LengthUnit; set => SetValue(ref _LengthUnit, value); }

        [Browsable(false)]
        public decimal Span { get => _Span; set => SetValue(ref _Span, value, nameof(SpanString)); }

        [DisplayName("Span")]
        public string SpanString { get => _Span.ToString(); set => ParseDecimal(value, v => Span = v); }

        [Browsable(false)]
        public Unit SpanUnit { get => _SpanUnit; set => SetValue(ref _SpanUnit, value); }

        [Browsable(false)]
        public decimal Rise { get => _Rise; set => SetValue(ref _Rise, value, nameof(RiseString)); }

        [DisplayName("Rise")]
        public string RiseString { get => _Rise.ToString(); set => ParseDecimal(value, v => Rise = v); }

        [Browsable(false)]
        public Unit RiseUnit { get => _RiseUnit; set => SetValue(ref _RiseUnit, value); }

        [Browsable(false)]
        public decimal DepthOfCover { get => _DepthOfCover; set => SetValue(ref _DepthOfCover, value, nameof(DepthOfCoverString)); }

        [DisplayName("Depth of Cover")]
        public string DepthOfCoverString { get => _DepthOfCover.ToString(); set => ParseDecimal(value, v => DepthOfCover = v); }

        [Browsable(false)]
        public Unit DepthOfCoverUnit { get => _DepthOfCoverUnit; set => SetValue(ref _DepthOfCoverUnit, value); }

        /// <summary>
        /// The road surface elevations have no text form, and a change notifies only their own
        /// name. ElevationUnit covers them as well.
        /// </summary>
        [Browsable(false)]
        public decimal UpstreamRoadSurfaceElevation { get => _UpstreamRoadSurfaceElevation; set => SetValue(ref _UpstreamRoadSurfaceElevation, value); }

        [Browsable(false)]
        public decimal DownstreamRoadSurfaceElevation { get => _DownstreamRoadSurfaceElevation; set => SetValue(ref _DownstreamRoadSurfaceElevation, value); }

        [Browsable(false)]
        public decimal UpstreamInvertElevation { get => _UpstreamInvertElevation; set => SetValue(ref _UpstreamInvertElevation, value, nameof(UpstreamElevationString)); }

        [DisplayName("Upstream Invert Elevation")]
        public string UpstreamElevationString { get => _UpstreamInvertElevation.ToString(); set => ParseDecimal(value, v => UpstreamInvertElevation = v); }

        [Browsable(false)]
        public decimal DownstreamInvertElevation { get => _DownstreamInvertElevation; set => SetValue(ref _DownstreamInvertElevation, value, nameof(DownstreamElevationString)); }

        [DisplayName("Downstream Invert Elevation")]
        public string DownstreamElevationString { get => _DownstreamInvertElevation.ToString(); set => ParseDecimal(value, v => DownstreamInvertElevation = v); }

        [Browsable(false)]
        public Unit ElevationUnit { get => _ElevationUnit; set => SetValue(ref _ElevationUnit, value); }

        [Browsable(false)]
        public decimal WallThickness { get => _WallThickness; set => SetValue(ref _WallThickness, value, nameof(WallThicknessString)); }

        [DisplayName("Wall Thickness")]
        public string WallThicknessString { get => _WallThickness.ToString(); set => ParseDecimal(value, v => WallThickness = v); }

        [Browsable(false)]
        public Unit WallThicknessUnit { get => _WallThicknessUnit; set => SetValue(ref _WallThicknessUnit, value); }

        [DisplayName("Wall Thickness Note")]
        public string WallThicknessNote { get => _WallThicknessNote; set => SetValue(ref _WallThicknessNote, value); }
        public OwnershipLookupValue Owner { get => _Owner; set => SetValue(ref _Owner, value); }
        public OwnershipLookupValue Custodian { get => _Custodian; set => SetValue(ref _Custodian, value); }

        /// <summary>
        /// Saves the custom fields (when loaded) and the inventory, and marks the culvert updated for export.
        /// </summary>
        public void Save()
        {
            // Custom fields are stored before the inventory. A culvert whose custom fields were
            // never read skips this step.
            if (_CustomFields != null && _CustomFields.IsDirty)
                _CustomFields.Save();
            DAL.OMDAL.Culvert.Save(this);
            // Runs only if the save above returns. It also clears the scheduled maintenance flag
            // through the override, so a failed save leaves the culvert marked changed.
            DataChanged = false;
        }

        /// <summary>
        /// Drops unsaved edits by reading the stored record again.
        /// </summary>
        public void Undo()
        {
            // Without this, the cached custom fields would keep their unsaved edits after the
            // undo.
            _CustomFields = null;
            Load();
            // Load writes the fields directly and raises nothing. An empty name tells bindings
            // that every property changed.
            OnPropertyChanged(string.Empty);
            // Goes through the override, so the newly loaded scheduled maintenance is cleared too.
            DataChanged = false;
        }

        private void Load()
        {
            using (DataTable table = DAL.OMDAL.Culvert.GetCulvert(ID))
            {
                // A detached new row has only default column values, so a missing record reads as
                // empty text, zeros and ID 0 lookups.
                DataRow row = table.Rows.Count > 0 ? table.Rows[0] : table.NewRow();
                _UserCulvertNo = row["UserCvrtNo"].ToSafeString();
                // Unknown IDs fall back to a value with that ID and empty text, so the stored code
                // survives a save.
                _Waterway = Lookups.WaterwayLookup.GetByID(row["Waterway"].ToValueOrDefault<int>()) ?? new WaterwayLookupValue(row["Waterway"].ToValueOrDefault<int>(), "");
                _Type = Lookups.CulvertTypeLookup.GetByID(row["Type"].ToValueOrDefault<int>()) ?? new CulvertTypeLookupValue(row["Type"].ToValueOrDefault<int>(), "");
                _Shape = Lookups.ShapeLookup.GetByID(row["Shape"].ToValueOrDefault<int>()) ?? new ShapeLookupValue(row["Shape"].ToValueOrDefault<int>(), "");
                // MaterialType and ShapeType are enums read directly, not lookup values.
                _MaterialType = row["MaterialType"].ToValueOrDefault<MaterialType>();
                _MaterialSubtype = Lookups.MaterialSubtypeLookup.GetByID(row["MaterialSubType"].ToValueOrDefault<int>()) ?? new MaterialSubtypeLookupValue(row["MaterialSubType"].ToValueOrDefault<int>(), "");
                _ShapeType = row["ShapeType"].ToValueOrDefault<ShapeType>();
                _SkewAngle = row["SkewAngle"].ToValueOrDefault<short>();
                _NumberOfCulverts = row["NumCulvs"].ToValueOrDefault<short>();
                _DateBuilt = row["DateBuilt"].ToValueOrDefault<DateTime>();
                _IsInlandLakesAct = row["fInLkesAct"].ToValueOrDefault<bool>();
                _IsWetlandProtectionAct = row["fWetProAct"].ToValueOrDefault<bool>();
                _Description = row["sDesc"].ToSafeString();
                _Memo = row["Memo"].ToSafeString();
                _EntranceStructure = Lookups.EndStructureLookup.GetByID(row["EntrStruct"].ToValueOrDefault<int>()) ?? new EndStructureLookupValue(row["EntrStruct"].ToValueOrDefault<int>(), "");
                _ExitStructure = Lookups.EndStructureLookup.GetByID(row["ExitStruct"].ToValueOrDefault<int>()) ?? new EndStructureLookupValue(row["ExitStruct"].ToValueOrDefault<int>(), "");
                _Height = row["Height"].ToValueOrDefault<decimal>();
                // The height's unit column is SizeUnit; the other sizes use a unit column named
                // after themselves.
                _HeightUnit = row["SizeUnit"].ToValueOrDefault<Unit>();
                _Width = row["Width"].ToValueOrDefault<decimal>();
                _WidthUnit = row["WidthUnit"].ToValueOrDefault<Unit>();
                _Length = row["Length"].ToValueOrDefault<decimal>();
                _LengthUnit = row["LengthUnit"].ToValueOrDefault<Unit>();
                _Span = row["Span"].ToValueOrDefault<decimal>();
                _SpanUnit = row["SpanUnit"].ToValueOrDefault<Unit>();
                _Rise = row["Rise"].ToValueOrDefault<decimal>();
                _RiseUnit = row["RiseUnit"].ToValueOrDefault<Unit>();
                _DepthOfCover = row["DepthCovr"].ToValueOrDefault<decimal>();
                _DepthOfCoverUnit = row["CovrUnit"].ToValueOrDefault<Unit>();
                _UpstreamRoadSurfaceElevation = row["UpRoadElev"].ToValueOrDefault<decimal>();
                _DownstreamRoadSurfaceElevation = row["DnRoadElev"].ToValueOrDefault<decimal>();
                _UpstreamInvertElevation = row["UpInvertElev"].ToValueOrDefault<decimal>();
                _DownstreamInvertElevation = row["DnInvertElev"].ToValueOrDefault<decimal>();
                _ElevationUnit = row["ElevUnit"].ToValueOrDefault<Unit>();
                _WallThickness = row["WallThickness"].ToValueOrDefault<decimal>();
                _WallThicknessUnit = row["WallThicknessUnit"].ToValueOrDefault<Unit>();
                _WallThicknessNote = row["WallThicknessNote"].ToSafeString();
                _Owner = Lookups.OwnershipLookup.GetByID(row["OwnerCode"].ToValueOrDefault<int>()) ?? new OwnershipLookupValue(row["OwnerCode"].ToValueOrDefault<int>(), "");
                _Custodian = Lookups.OwnershipLookup.GetByID(row["CustodianCode"].ToValueOrDefault<int>()) ?? new OwnershipLookupValue(row["CustodianCode"].ToValueOrDefault<int>(), "");
                // Built from the SM columns. SMMaterialSubType and SMCulvType use the same lookups
                // and the same fallbacks as the inventory fields.
                _ScheduledMaintenance = new ScheduledMaintenance(row["SMYear"].ToValueOrDefault<int>(), row["SMMonth"].ToValueOrDefault<Month>(),
                    Lookups.ActivityLookup.GetByID(row["SMActivity"].ToValueOrDefault<int>()) ?? new ActivityLookupValue(row["SMActivity"].ToValueOrDefault<int>(), ""),
                    row["SMMaterialType"].ToValueOrDefault<MaterialType>(),
                    Lookups.MaterialSubtypeLookup.GetByID(row["SMMaterialSubType"].ToValueOrDefault<int>()) ?? new MaterialSubtypeLookupValue(row["SMMaterialSubType"].ToValueOrDefault<int>(), ""),
                    Lookups.CulvertTypeLookup.GetByID(row["SMCulvType"].ToValueOrDefault<int>()) ?? new CulvertTypeLookupValue(row["SMCulvType"].ToValueOrDefault<int>(), ""));
            }
            // Clears only the culvert's own flag. The scheduled maintenance built above keeps
            // whatever flag its constructor left.
            base.DataChanged = false;
        }
    }
}
