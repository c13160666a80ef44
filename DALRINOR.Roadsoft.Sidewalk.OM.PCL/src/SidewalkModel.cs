using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// A sidewalk: a stretch beside a route, from BMP to EMP on one side, drawn on the sidewalk map layer.
    /// </summary>
    [Table("Sidewalk", "dbo", TableAttribute.InheritanceRule.NoInheritance, IsDataCollectEditable = true)]
    [DisplayName("Sidewalk")]
    [MapShapeLayer(typeof(SidewalkMapLayer), LinearReferenceType = LinearReferenceType.Line, OffsetOptions = LinearReferenceOffsetOption.LeftRight, IsLDCSupported = true)]
    public class SidewalkModel : MirrorableShapeBaseModel<SidewalkModel>
    {
        /// <summary>
        /// SidewalkSplitUtilities puts this whole name in one pair of brackets, [dbo.Sidewalk]. In
        /// SQLite that names a single table whose name contains the dot, so changing the value
        /// changes the table the split works on.
        /// </summary>
        public const string TablePlural = "dbo.Sidewalk";
        public const string FEATable = "TTK_Sidewalk_FEA";

        private int _AltPRNo;
        private int _FWSegID;
        private decimal _BMP;
        private decimal _EMP;
        private int _Side;
        private string _BPT = string.Empty;
        private string _EPT = string.Empty;
        private decimal _BPTOffset;
        private decimal _EPTOffset;
        private double _Length;
        private double _Width;
        private int _MaterialID;
        private int _ConditionID;
        private int _SideOfStreetID;
        private int _RelationToStreetID;
        private DateTime? _DateInstalled;
        private string _Contractor;
        private string _Permit;
        private string _Memo;
        private ObservableCollection<Inspection> _Inspections = new ObservableCollection<Inspection>();
        private ObservableCollection<WorkOrder> _WorkOrders = new ObservableCollection<WorkOrder>();

        public SidewalkModel() : base(App.OM?.Sidewalk)
        {
            // Replacing either collection raises a property change but does not mark the sidewalk
            // dirty.
            _NonDirtyingPropertyChangedList.Add(nameof(Inspections));
            _NonDirtyingPropertyChangedList.Add(nameof(WorkOrders));
        }

        /// <summary>
        /// Each access calls SidewalkDefaults.Current and so reads the database again.
        /// </summary>
        [Browsable(false)]
        public SidewalkDefaults Defaults => SidewalkDefaults.Current;

        /// <summary>Announced as a property change: the module window turns its Save button on and off with it.</summary>
        [Browsable(false)]
        public override bool IsDirty
        {
            get => base.IsDirty;
            // The early return keeps an unchanged value from raising an event. The event raised
            // below carries the name "IsDirty" through CallerMemberName.
            protected set
            {
                if (base.IsDirty == value)
                    return;
                base.IsDirty = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// AltPRNo is stored in the PRNo column.
        /// </summary>
        [Browsable(false)]
        [Column("PRNo", SqlDbType.Int)]
        public int AltPRNo { get => _AltPRNo; set { _AltPRNo = value; OnPropertyChanged(); } }

        [Browsable(false)]
        [Column("FWSegID", SqlDbType.Int)]
        public int FWSegID { get => _FWSegID; set { _FWSegID = value; OnPropertyChanged(); } }

        /// <summary>
        /// Three decimal places. SidewalkSplitUtilities rounds the split point to match.
        /// </summary>
        [ReadOnly(true)]
        [Column("BMP", SqlDbType.Decimal, Precision = 6, Scale = 3)]
        public decimal BMP { get => _BMP; set { _BMP = value; OnPropertyChanged(); } }

        [ReadOnly(true)]
        [Column("EMP", SqlDbType.Decimal, Precision = 6, Scale = 3)]
        public decimal EMP { get => _EMP; set { _EMP = value; OnPropertyChanged(); } }

        /// <summary>
        /// The side of the route the sidewalk lies on (the offset position of its line).
        /// </summary>
        [Browsable(false)]
        [Column("Side", SqlDbType.SmallInt)]
        public int Side { get => _Side; set { _Side = value; OnPropertyChanged(); } }

        [Browsable(false)]
        [Column("BPT", SqlDbType.VarChar, 40)]
        public string BPT { get => _BPT; set { _BPT = value ?? string.Empty; OnPropertyChanged(); } }

        [Browsable(false)]
        [Column("EPT", SqlDbType.VarChar, 40)]
        public string EPT { get => _EPT; set { _EPT = value ?? string.Empty; OnPropertyChanged(); } }

        [Browsable(false)]
        [Column("BPTOffset", SqlDbType.Decimal, Precision = 6, Scale = 3)]
        public decimal BPTOffset { get => _BPTOffset; set { _BPTOffset = value; OnPropertyChanged(); } }

        [Browsable(false)]
        [Column("EPTOffset", SqlDbType.Decimal, Precision = 6, Scale = 3)]
        public decimal EPTOffset { get => _EPTOffset; set { _EPTOffset = value; OnPropertyChanged(); } }

        /// <summary>
        /// In feet.
        /// </summary>
        [ReadOnly(true)]
        [Column("Length", SqlDbType.Decimal, Precision = 8, Scale = 2)]
        public double Length { get => _Length; set { _Length = value; OnPropertyChanged(); } }

        [Category("Sidewalk")]
        [Column("Width", SqlDbType.Decimal, Precision = 8, Scale = 2)]
        public double Width { get => _Width; set { _Width = value; OnPropertyChanged(); } }

        [Category("Sidewalk")]
        [DisplayName("Material")]
        [Column("MaterialID", SqlDbType.TinyInt)]
        public int MaterialID { get => _MaterialID; set { _MaterialID = value; OnPropertyChanged(); } }

        [Category("Sidewalk")]
        [DisplayName("Condition")]
        [Column("ConditionID", SqlDbType.TinyInt)]
        public int ConditionID { get => _ConditionID; set { _ConditionID = value; OnPropertyChanged(); } }

        [Category("Sidewalk")]
        [DisplayName("Side of Street")]
        [Column("SideOfStreetID", SqlDbType.TinyInt)]
        public int SideOfStreetID { get => _SideOfStreetID; set { _SideOfStreetID = value; OnPropertyChanged(); } }

        [Category("Sidewalk")]
        [DisplayName("Relation to Street")]
        [Column("RelationToStreetID", SqlDbType.TinyInt)]
        public int RelationToStreetID { get => _RelationToStreetID; set { _RelationToStreetID = value; OnPropertyChanged(); } }

        [Category("Administration")]
        [DisplayName("Date Installed")]
        [Column("DateInstalled", SqlDbType.SmallDateTime)]
        public DateTime? DateInstalled { get => _DateInstalled; set { _DateInstalled = value; OnPropertyChanged(); } }

        [Category("Administration")]
        [Column("Contractor", SqlDbType.VarChar, 255)]
        public string Contractor { get => _Contractor; set { _Contractor = value; OnPropertyChanged(); } }

        [Category("Administration")]
        [Column("Permit", SqlDbType.VarChar, 50)]
        public string Permit { get => _Permit; set { _Permit = value; OnPropertyChanged(); } }

        [Category("Administration")]
        [Column("Memo", SqlDbType.Text)]
        public string Memo { get => _Memo; set { _Memo = value; OnPropertyChanged(); } }

        /// <summary>
        /// Inspections carry the CarriedAlong, SaveLinked and DeleteModel options, which WorkOrders
        /// lacks.
        /// </summary>
        [Browsable(false)]
        [Foreign("6C1E2A40-3B7D-4F0E-9A51-5D2B8C7E1F03", "Inspections", ForeignAttribute.TableAttributeSource.OtherTable, LeafKeyPropertyName = "SidewalkID", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.CarriedAlong | ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        public ObservableCollection<Inspection> Inspections { get => _Inspections; set { _Inspections = value; OnPropertyChanged(); } }

        /// <summary>
        /// Work orders reach a sidewalk through their items ([dbo.Sidewalk_WOSidewalk]); the module loads them.
        /// </summary>
        [Browsable(false)]
        [Foreign("9F4B7D21-0C6A-4E8B-B3D2-7A1E5C9F2B04", "WorkOrders", ForeignAttribute.TableAttributeSource.OtherTable, LeafKeyPropertyName = "SidewalkID", CreateForeignKey = false)]
        public ObservableCollection<WorkOrder> WorkOrders { get => _WorkOrders; set { _WorkOrders = value; OnPropertyChanged(); } }

        /// <summary>
        /// For example ID 12, BMP 1.5 and EMP 2.25 give "Sidewalk 12 (1.500 - 2.250)". The decimal
        /// separator follows the current culture.
        /// </summary>
        public override string DisplayValue => "Sidewalk " + ID + " (" + BMP.ToString("0.000") + " - " + EMP.ToString("0.000") + ")";

        /// <summary>
        /// Copies the default values onto the sidewalk's own fields; the location stays as it is.
        /// </summary>
        public void ApplyDefaultsToModel()
        {
            // Defaults is read once into d, because every access of Defaults queries the database.
            // Length, Memo and the location fields are left alone. Each assignment raises a
            // property change and can mark the sidewalk dirty.
            var d = Defaults;
            Width = d.Width;
            MaterialID = d.MaterialID;
            ConditionID = d.ConditionID;
            SideOfStreetID = d.SideOfStreetID;
            RelationToStreetID = d.RelationToStreetID;
            Contractor = d.Contractor;
            Permit = d.Permit;
            DateInstalled = d.DateInstalled;
        }

        public sealed class SidewalkMapLayer : MapShapeLayerAttribute.MapLayerDefinition<SidewalkMapLayer>
        {
            public SidewalkMapLayer() : base(new LayerDefaultLookupValue(RoadsoftLayerType.Sidewalk.ID, "Sidewalk", "Sidewalk", "TTK_Sidewalk", RoadsoftLayerType.Sidewalk.LegacyName,
                TGISShapeType.Line, 0x808080, 7, 1, 3, 0x00010101, 7, 1, 1, 100, "Label", 0, false, false, 4, default(DefaultViewMember)) { ModuleID = RoadsoftModuleType.Sidewalk.ID })
            {
            }

            /// <summary>
            /// A new provider is created on every access.
            /// </summary>
            public override ImageProvider ImageProvider => new SidewalkImageProvider();
        }
    }
}
