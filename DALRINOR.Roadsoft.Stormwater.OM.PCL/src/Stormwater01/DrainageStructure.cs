using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using VELVATEC.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// A drainage structure (catch basin, manhole, inlet, outfall): the node of the stormwater network
    /// that pipes enter through its pipe entrances.
    /// </summary>
    [Table("DrainageStructure", Stormwater.StormwaterSchemaVersion.ONE, TableAttribute.InheritanceRule.DoNotInherit, IsDataCollectEditable = true)]
    [DisplayName("Drainage Structure")]
    [MapShapeLayer(typeof(DrainageStructureMapLayer), ImageSource = "structure16png", LinearReferenceType = LinearReferenceType.Point, AllowGeoReferenceOnly = true, IsLDCSupported = true)]
    [LinearNetworkComponent(LinearNetworkComponentAttribute.LinearNetworkComponentType.Nodes)]
    public sealed class DrainageStructure : PointAssetBase<DrainageStructure, DrainageStructureProject, DrainageStructureWorkOrder, DrainageStructureInspection>,
        ILinkableNode, IAssociatedModel<DrainageStructure>
    {
        /// <summary>
        /// The same relationship is shared by both unit lookups below.
        /// </summary>
        private const string LookupRelationship = "0B2D4AC0-A80A-4F9D-A73F-384EF983C20E";

        /// <summary>
        /// Static, so both lookups are shared by every structure and built on first use.
        /// </summary>
        private static EntityMirrorLookup<LengthUnitLookupValue> _LengthUnitLookup;
        private static EntityMirrorLookup<VolumeUnitLookupValue> _VolumeUnitLookup;
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string _ExternalUniqueID = "";
        private string _GroupName = "";
        private double _StructureDepth;
        private LengthUnitLookupValue _StructureDepthUnit = LengthUnitLookupValue.Undefined;
        private double _SumpCapacity;
        private VolumeUnitLookupValue _SumpCapacityUnit = VolumeUnitLookupValue.Undefined;
        private ObservableCollection<DrainageStructurePipe> _PipeEntrances = new ObservableCollection<DrainageStructurePipe>();
        private bool _InEdit;

        public DrainageStructure() : base(App.Stormwater.StructureDBContext.DrainageStructure)
        {
        }

        [FindField]
        [RoadsoftLabelField]
        [Column("ExternalUniqueID", SqlDbType.VarChar, 50)]
        [System.ComponentModel.DisplayName("External Unique ID")]
        [Abbreviation("Ext. ID")]
        [StringLength(50)]
        [System.ComponentModel.Description("The identifier another system (a GIS or a maintenance system) gives this asset.")]
        public string ExternalUniqueID
        {
            get => _ExternalUniqueID;
            set
            {
                _ExternalUniqueID = value;
                OnPropertyChanged();
            }
        }

        [FindField]
        [ReportDefault(false)]
        [RoadsoftLabelField]
        [Column("GroupName", SqlDbType.VarChar, 50)]
        [System.ComponentModel.DisplayName("Group Name")]
        [Abbreviation("GroupName")]
        [StringLength(50)]
        [System.ComponentModel.Description("An identifier of a particular portion of the network (Facility IDs, Geography, Maintenance district, etc.).")]
        public string GroupName
        {
            get => _GroupName;
            set
            {
                // Unlike the other properties, change notification is raised only when the value
                // actually differs.
                if (_GroupName != value)
                {
                    _GroupName = value;
                    OnPropertyChanged();
                }
            }
        }

        [Column("StructureDepth", SqlDbType.Decimal, Precision = 19, Scale = 4)]
        [System.ComponentModel.DisplayName("Structure Depth")]
        [Abbreviation("Depth")]
        [Range(-1d, 999d)]
        [System.ComponentModel.Description("Depth from the rim to the lowest point of the structure (along with the unit of measurement).")]
        public double StructureDepth
        {
            get => _StructureDepth;
            set
            {
                _StructureDepth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The unit is shown next to its parent value, StructureDepth.
        /// </summary>
        [View(ViewType.Static, PropertyGridAppendRule.Fixed, 3, XAppend = PropertyGridAppendRule.Dynamic)]
        [LookupProperty(nameof(LengthUnitLookup))]
        [Parent(nameof(StructureDepth))]
        [Foreign(LookupRelationship, nameof(StructureDepthUnit))]
        [System.ComponentModel.DisplayName("Structure Depth Unit")]
        public LengthUnitLookupValue StructureDepthUnit
        {
            get => _StructureDepthUnit;
            set
            {
                _StructureDepthUnit = value;
                OnPropertyChanged();
            }
        }

        [Column("SumpCapacity", SqlDbType.Decimal, Precision = 19, Scale = 4)]
        [System.ComponentModel.DisplayName("Sump Capacity")]
        [Abbreviation("Sump Cap.")]
        [Range(-1d, 99999d)]
        [System.ComponentModel.Description("Volume the sump below the lowest pipe holds (along with the unit of measurement).")]
        public double SumpCapacity
        {
            get => _SumpCapacity;
            set
            {
                _SumpCapacity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The unit is shown next to its parent value, SumpCapacity.
        /// </summary>
        [View(ViewType.Static, PropertyGridAppendRule.Fixed, 3, XAppend = PropertyGridAppendRule.Dynamic)]
        [LookupProperty(nameof(VolumeUnitLookup))]
        [Parent(nameof(SumpCapacity))]
        [Foreign(LookupRelationship, nameof(SumpCapacityUnit))]
        [System.ComponentModel.DisplayName("Sump Capacity Unit")]
        public VolumeUnitLookupValue SumpCapacityUnit
        {
            get => _SumpCapacityUnit;
            set
            {
                _SumpCapacityUnit = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Whether documents are filed for the structure; the map layer keeps the same value in a
        /// calculated column.
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.DisplayName("Has Documents")]
        [HasDocumentsColumn]
        public bool HasDocuments => ID > 0 && HasDocumentsColumnAttribute.HasDocuments(DBSet.Set.ConnectionProvider, ShapeLayerModuleID, ID);

        [Browsable(false)]
        public EntityMirrorLookup<LengthUnitLookupValue> LengthUnitLookup =>
            _LengthUnitLookup ?? (_LengthUnitLookup = new EntityMirrorLookup<LengthUnitLookupValue>(App.Stormwater.StructureDBContext.LengthUnit));

        [Browsable(false)]
        public EntityMirrorLookup<VolumeUnitLookupValue> VolumeUnitLookup =>
            _VolumeUnitLookup ?? (_VolumeUnitLookup = new EntityMirrorLookup<VolumeUnitLookupValue>(App.Stormwater.StructureDBContext.VolumeUnit));

        [DALRINOR.Common.Extensions.PCL.ReadOnly]
        [Browsable(false)]
        [SubCategoryModel("PointReferenceCategoryName", false)]
        [Foreign("ShapeReferenceRelationship", "PointReference", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.GetSetLinkedID | ForeignAttribute.RelationshipFeature.LinkInMemory | ForeignAttribute.RelationshipFeature.RetrieveLoad | ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        [TwoKey("ID", "AssetID", "38", "LayerTypeID")]
        public override PointReference PointReference
        {
            get
            {
                // Creates the point reference on the set's network when there is none; the value
                // returned is the base property's.
                if (LinearReference == null)
                    LinearReference = new PointReference(DBSet.Network);
                return base.PointReference;
            }
            set => base.PointReference = value;
        }

        /// <summary>
        /// Where pipes enter the structure; each entrance names its pipe.
        /// </summary>
        [System.ComponentModel.DisplayName("Pipe Information")]
        [Foreign("BB772DAE-5B88-448C-A87E-1DD78133585B", nameof(PipeEntrances), ForeignAttribute.TableAttributeSource.OtherTable, LeafKeyPropertyName = "NodeID", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.CarriedAlong | ForeignAttribute.RelationshipFeature.RetrieveLoad | ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        public ObservableCollection<DrainageStructurePipe> PipeEntrances
        {
            get => _PipeEntrances;
            // Null is replaced by an empty collection, so the property never returns null.
            set => _PipeEntrances = value ?? new ObservableCollection<DrainageStructurePipe>();
        }

        [Browsable(false)]
        public IEnumerable<INodeEdgeLink> NodeEdgeLinks => PipeEntrances;

        /// <summary>
        /// The module of the structure layer; HasDocuments looks up documents under this module.
        /// </summary>
        private int ShapeLayerModuleID => App.Stormwater.StructureDBContext.DrainageStructure.ShapeLayer.LayerDefaults.ModuleID;

        public event EventHandler IsDirtyChanged;

        public void AddNode(INodeEdgeLink node)
        {
            // An entrance whose ID is already in the list is ignored.
            if (PipeEntrances.Any(entrance => entrance.ID == node.ID))
                return;
            // Throws InvalidCastException if the link is not a DrainageStructurePipe.
            var entrance = (DrainageStructurePipe)node;
            // The entrance is re-pointed at this structure; for an unsaved structure this is the
            // ID it currently holds.
            entrance.NodeID = ID;
            PipeEntrances.Add(entrance);
        }

        public INodeEdgeLink CreateNode()
        {
            // The new entrance points at this structure but is not added to PipeEntrances.
            return new DrainageStructurePipe { NodeID = ID };
        }

        public void BeginEdit()
        {
            _InEdit = true;
        }

        public void CancelEdit()
        {
            // A cancel without a BeginEdit does not revert.
            if (!_InEdit)
                return;
            Revert();
            _InEdit = false;
        }

        public void EndEdit()
        {
            if (!_InEdit)
                return;
            // Save comes before the flag is cleared, so if Save throws, the structure stays in
            // edit.
            Save();
            _InEdit = false;
        }

        public DrainageStructure DefaultModel(int associationID)
        {
            var structure = new DrainageStructure();
            structure.DatabaseStateInitialized();
            return structure;
        }

        public IEnumerable<DrainageStructure> DefaultOrder(IEnumerable<DrainageStructure> items)
        {
            // Highest ID first.
            return items.OrderByDescending(structure => structure.ID);
        }

        public bool IsValid(out string reason)
        {
            // Every structure is valid, and the reason is empty.
            reason = "";
            return true;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // IsDirty is read before and after the base call, so IsDirtyChanged is raised only
            // when a property change flips it.
            bool wasDirty = IsDirty;
            base.OnPropertyChanged(propertyName);
            if (wasDirty != IsDirty)
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        public class DrainageStructureMapLayer : MapShapeLayerAttribute.MapLayerDefinition<DrainageStructureMapLayer>
        {
            public DrainageStructureMapLayer() : base(Default)
            {
            }

            public override ImageProvider ImageProvider => new DrainageStructureImageProvider();

            /// <summary>
            /// Layer 38 of module 23, the stormwater layer; its legacy name is that layer's.
            /// </summary>
            private static LayerDefaultLookupValue Default => new LayerDefaultLookupValue(38, "Drainage Structure", "Drainage Structure", "TTK_Storm_DrainageStructure", "Stormwater",
                TGISShapeType.ShapePoint, 0x0000FF, 0, 1, 12, 0x000000, 0, 0, 1, 100, "AssetType", 0, false, false, 1, DefaultViewMember.Pipe) { ModuleID = 23 };
        }
    }
}
