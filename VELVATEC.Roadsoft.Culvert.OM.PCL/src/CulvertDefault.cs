using System.ComponentModel;
using System.Data;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    /// <summary>
    /// The values given to every new culvert when UseDefaults is on (the single CULV_Defaults row). A new instance
    /// reads the stored defaults; with none stored, lookups are their ID 0 entries, sizes 0 and units feet.
    /// </summary>
    public class CulvertDefault : CulvertModelBase
    {
        private bool _UseDefaults;
        private WaterwayLookupValue _Waterway;
        private MaterialType _Material;
        private MaterialSubtypeLookupValue _MaterialSubtype;
        private ShapeType _Shape;
        private short _SkewAngle;
        private short _NumberOfCulverts;
        private bool _IsInlandLakesAct;
        private bool _IsWetlandProtectionAct;
        private string _Description;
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

        /// <summary>
        /// Reads the single defaults row. With none stored, a blank row is used: UseDefaults is
        /// false, sizes are 0 and units are feet.
        /// </summary>
        public CulvertDefault()
        {
            using (DataTable table = DAL.OMDAL.CulvertDefault.GetCulvertDefault())
            {
                DataRow row = table.Rows.Count > 0 ? table.Rows[0] : table.NewRow();
                _UseDefaults = row["fUseDefaults"].ToValueOrDefault<bool>();
                // Unlike the other lookups, an unknown waterway ID is replaced by
                // WaterwayLookupValue.Undefined, so that ID is not kept.
                _Waterway = Lookups.WaterwayLookup.GetByID(row["Waterway"].ToValueOrDefault<int>()) ?? WaterwayLookupValue.Undefined;
                _Material = row["MaterialType"].ToValueOrDefault<MaterialType>();
                _MaterialSubtype = Lookups.MaterialSubtypeLookup.GetByID(row["MaterialSubtype"].ToValueOrDefault<int>()) ?? new MaterialSubtypeLookupValue(row["MaterialSubtype"].ToValueOrDefault<int>(), "");
                _Shape = row["ShapeType"].ToValueOrDefault<ShapeType>();
                _SkewAngle = row["SkewAngle"].ToValueOrDefault<short>();
                _NumberOfCulverts = row["NumCulvs"].ToValueOrDefault<short>();
                _IsInlandLakesAct = row["fInLkesAct"].ToValueOrDefault<bool>();
                _IsWetlandProtectionAct = row["fWetProAct"].ToValueOrDefault<bool>();
                _Description = row["sDesc"].ToSafeString();
                _EntranceStructure = Lookups.EndStructureLookup.GetByID(row["EntrStruct"].ToValueOrDefault<int>()) ?? new EndStructureLookupValue(row["EntrStruct"].ToValueOrDefault<int>(), "");
                _ExitStructure = Lookups.EndStructureLookup.GetByID(row["ExitStruct"].ToValueOrDefault<int>()) ?? new EndStructureLookupValue(row["ExitStruct"].ToValueOrDefault<int>(), "");
                _Height = row["Height"].ToValueOrDefault<decimal>();
                // Only a null column becomes Feet. A stored value is used as it is, even when it
                // is 0.
                _HeightUnit = row["SizeUnit"] is System.DBNull ? Unit.Feet : row["SizeUnit"].ToValueOrDefault<Unit>();
                _Width = row["Width"].ToValueOrDefault<decimal>();
                _WidthUnit = row["WidthUnit"] is System.DBNull ? Unit.Feet : row["WidthUnit"].ToValueOrDefault<Unit>();
                _Length = row["Length"].ToValueOrDefault<decimal>();
                _LengthUnit = row["LengthUnit"] is System.DBNull ? Unit.Feet : row["LengthUnit"].ToValueOrDefault<Unit>();
                _Span = row["Span"].ToValueOrDefault<decimal>();
                _SpanUnit = row["SpanUnit"] is System.DBNull ? Unit.Feet : row["SpanUnit"].ToValueOrDefault<Unit>();
                _Rise = row["Rise"].ToValueOrDefault<decimal>();
                _RiseUnit = row["RiseUnit"] is System.DBNull ? Unit.Feet : row["RiseUnit"].ToValueOrDefault<Unit>();
                _DepthOfCover = row["DepthCovr"].ToValueOrDefault<decimal>();
                _DepthOfCoverUnit = row["CovrUnit"] is System.DBNull ? Unit.Feet : row["CovrUnit"].ToValueOrDefault<Unit>();
            }
        }

        /// <summary>
        /// When false, the other values here are kept but not applied to new culverts.
        /// </summary>
        [DisplayName("Use Defaults?")]
        public bool UseDefaults { get => _UseDefaults; set => SetValue(ref _UseDefaults, value); }
        public WaterwayLookupValue Waterway { get => _Waterway; set => SetValue(ref _Waterway, value); }
        public MaterialType Material { get => _Material; set => SetValue(ref _Material, value); }

        [DisplayName("Material Subtype")]
        public MaterialSubtypeLookupValue MaterialSubtype { get => _MaterialSubtype; set => SetValue(ref _MaterialSubtype, value); }
        public ShapeType Shape { get => _Shape; set => SetValue(ref _Shape, value); }

        /// <summary>
        /// Unlike Culvert, the defaults have no text forms; sizes and counts are set as numbers.
        /// </summary>
        [DisplayName("Skew Angle")]
        public short SkewAngle { get => _SkewAngle; set => SetValue(ref _SkewAngle, value); }

        [DisplayName("Number of Culverts")]
        public short NumberOfCulverts { get => _NumberOfCulverts; set => SetValue(ref _NumberOfCulverts, value); }

        [DisplayName("Inland Lakes Act")]
        public bool IsInlandLakesAct { get => _IsInlandLakesAct; set => SetValue(ref _IsInlandLakesAct, value); }

        [DisplayName("Wetland Protection Act")]
        public bool IsWetlandProtectionAct { get => _IsWetlandProtectionAct; set => SetValue(ref _IsWetlandProtectionAct, value); }
        public string Description { get => _Description; set => SetValue(ref _Description, value); }

        [DisplayName("Entrance Structure")]
        public EndStructureLookupValue EntranceStructure { get => _EntranceStructure; set => SetValue(ref _EntranceStructure, value); }

        [DisplayName("Exit Structure")]
        public EndStructureLookupValue ExitStructure { get => _ExitStructure; set => SetValue(ref _ExitStructure, value); }
        /// <summary>
        /// Height has no Browsable or DisplayName attribute, so it shows under its own name while
        /// its unit stays hidden.
        /// </summary>
        public decimal Height { get => _Height; set => SetValue(ref _Height, value); }

        [Browsable(false)]
        public Unit HeightUnit { get => _HeightUnit; set => SetValue(ref _HeightUnit, value); }
        public decimal Width { get => _Width; set => SetValue(ref _Width, value); }

        [Browsable(false)]
        public Unit WidthUnit { get => _WidthUnit; set => SetValue(ref _WidthUnit, value); }
        public decimal Length { get => _Length; set => SetValue(ref _Length, value); }

        [Browsable(false)]
        public Unit LengthUnit { get => _LengthUnit; set => SetValue(ref _LengthUnit, value); }
        public decimal Span { get => _Span; set => SetValue(ref _Span, value); }

        [Browsable(false)]
        public Unit SpanUnit { get => _SpanUnit; set => SetValue(ref _SpanUnit, value); }
        public decimal Rise { get => _Rise; set => SetValue(ref _Rise, value); }

        [Browsable(false)]
        public Unit RiseUnit { get => _RiseUnit; set => SetValue(ref _RiseUnit, value); }

        [DisplayName("Depth of Cover")]
        public decimal DepthOfCover { get => _DepthOfCover; set => SetValue(ref _DepthOfCover, value); }

        [Browsable(false)]
        public Unit DepthOfCoverUnit { get => _DepthOfCoverUnit; set => SetValue(ref _DepthOfCoverUnit, value); }

        /// <summary>
        /// DataChanged is cleared only after the write returns. A failed save leaves the defaults
        /// marked changed.
        /// </summary>
        public void Save()
        {
            DAL.OMDAL.CulvertDefault.Save(this);
            DataChanged = false;
        }
    }
}
