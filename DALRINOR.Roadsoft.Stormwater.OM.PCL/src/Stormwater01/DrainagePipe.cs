/*
 * Defines the persisted drainage pipe asset, a link in the stormwater network stored in the
 * DrainagePipe table of the Stormwater01 schema, with diameter, unit, confidence grade, material,
 * surface type, shape type and group name properties. It keeps a collection of
 * DrainageStructurePipe records, each joined to this pipe through EdgeID, and the
 * CollectionChanged handler rewrites ConnectedStructures with the collection's count after every
 * change. Lookup sources for material, surface type and shape type sit in static fields, so they
 * are built once on first access and then shared by every instance. Deleting a pipe first sets
 * EdgeID to -1 on each linked record and saves it, then runs the base delete. The nested
 * DrainagePipeMapLayer supplies the default map layer settings used by the MapShapeLayer
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using EntityMirroring = DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using Extensions = DALRINOR.Common.Extensions;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// The attributes register the pipe as a linear network component and a data-collect editable
    /// table without inheritance, and bind its map layer to DrainagePipeMapLayer drawn as lines,
    /// with georeference-only placement and all offset options allowed.
    /// </summary>
    [LinearNetworkComponent(1)]
    [Common.DB.PCL.Table("DrainagePipe", "Stormwater01", Common.DB.PCL.TableAttribute.InheritanceRule.NoInheritance, IsDataCollectEditable = true)]
    [System.ComponentModel.DisplayName("Drainage Pipe")]
    [MapShapeLayer(typeof(DrainagePipeMapLayer), ImageSource = "pipe16png", LinearReferenceType = LinearReferenceType.Line, AllowGeoReferenceOnly = true, IsLDCSupported = true, OffsetOptions = LinearReferenceOffsetOption.All)]
    public sealed class DrainagePipe : WaterLinkAssetBase<DrainagePipe, DrainagePipeProject, DrainagePipeWorkOrder, DrainagePipeInspection>, ILinkableEdge, Common.DB.PCL.IAssociatedModel<DrainagePipe>
    {
        /// <summary>
        /// Used by DrainagePipeMapLayer.Default as both the layer name and its display name.
        /// </summary>
        private const string NAME = "Drainage Pipe";
        #region BackingFields

        /// <summary>
        /// Holds the number of linked structure records and is saved to the ConnectedStructures
        /// column; the collection handler writes it, not the user.
        /// </summary>
        private int _ConnectedStructures;
        private double _Diameter;

        // lookup backing fields
        static EntityHostedLookup<DrainagePipe, DrainagePipe.MaterialRedirect> _MaterialLookup;
        /// <summary>
        /// Lookup values start as Undefined rather than null, so the getters never return null for
        /// a freshly built pipe.
        /// </summary>
        private ConfidenceGradeLookupValue _ConfidenceGradeDiameter = ConfidenceGradeLookupValue.Undefined;
        private LengthUnitLookupValue _DiameterUnit = LengthUnitLookupValue.Undefined;
        private string _GroupName = "";
        /// <summary>
        /// Instance value for Material; the lookup it draws from is the shared static
        /// _MaterialLookup.
        /// </summary>
        EntityHostedLookupValue<DrainagePipe, DrainagePipe.MaterialRedirect> _Material = EntityHostedLookupValue<DrainagePipe, DrainagePipe.MaterialRedirect>.Undefined;
        /// <summary>
        /// Created non-null so the constructor can subscribe to CollectionChanged before any data
        /// is loaded.
        /// </summary>
        private ObservableCollection<DrainageStructurePipe> _StructurePipeInformation = new ObservableCollection<DrainageStructurePipe>();
        /// <summary>
        /// Static, so one surface type lookup serves every DrainagePipe; SurfaceTypesLookup creates
        /// it lazily.
        /// </summary>
        static EntityMirrorLookup<UtilitySurfaceType> _SurfaceTypesLookup;
        private UtilitySurfaceType _SurfaceType = UtilitySurfaceType.Undefined;
        /// <summary>
        /// Static shape type lookup shared by all instances and created on the first read of
        /// TypeLookup.
        /// </summary>
        static EntityHostedLookup<DrainagePipe, EntityMirroring.NetworkAssetBase<DrainagePipe, DrainagePipeProject, DrainagePipeWorkOrder, DrainagePipeInspection>.TypeRedirect> _TypeLookup;
        #endregion

        #region Constructors
        /// <summary>
        /// Passes the pipe DB set to the base, then describes how structures associate with this
        /// pipe: DrainageStructurePipe rows keyed by EdgeID, treated as inbound edge-node links,
        /// with CompassOrientation as an extra column.
        /// </summary>
        public DrainagePipe()
            : base(App.Stormwater.PipeDBContext.DrainagePipe)
        {
            PipeAssociationConfiguration = new AssetAssociationConfiguration(typeof (DrainageStructurePipe), "EdgeID", 2, GraphEdgeNodeLinkAttribute.EdgeNodeType.Inbound,
                                                                                    CommonPCLTypeExtensions.BuildModelForView(
                                                                                        typeof (DrainageStructurePipe),
                                                                                        false, "", ""),
                                                                                    new List<string>
                                                                                        {
                                                                                            "CompassOrientation"
                                                                                        },
                                                                                    () => StructurePipeInformation,
                                                                                    App.Stormwater.PipeDBContext.DrainagePipe);
            // Keeps ConnectedStructures equal to the collection's count; the property setter moves
            // this subscription when the collection is replaced.
            StructurePipeInformation.CollectionChanged += StructurePipeInformation_CollectionChanged;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The confidence grade for the inside diameter; its Parent attribute places it under
        /// Diameter at index 1, while DiameterUnit uses index 0 under the same parent.
        /// </summary>
        [EntityMirroring.ReportDefault(false)]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.Static, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [Common.Extensions.PCL.LookupProperty("ConfidenceGradeLookup")]
        [Common.DB.PCL.Foreign("0B2D4AC0-A80A-4F9D-A73F-384EF983C20E", "ConfidenceGradeDiameter")]
        [System.ComponentModel.DisplayName("Inside Diameter Confidence Grade")]
        [Common.Extensions.PCL.Abbreviation("InsdDiam ConfGrd")]
        [System.ComponentModel.DataAnnotations.Display(Order = 5)]
        [Common.Extensions.PCL.Parent("Diameter", 1)]
        [System.ComponentModel.Description("Confidence in the accuracy of the associated data field.\r\n\r\nConfidence Grade:\r\n\r\n1 - Highly Reliable (+/- 2%) - Data is complete. Data accuracy estimate is +/- 2%.\r\n2 - Reliable (+/- 10%) - Data is substantially complete and contains minimal extrapolations. Data accuracy estimate is +/- 10%.\r\n3 - Uncertain (+/- 25%) - Data is somewhat complete but contains up to 50% extrapolations. Data accuracy estimate is +/- 25%.\r\n4 - Very Uncertain (+/- 40%) - Data is not fully complete and contains estimations or extrapolations for most data. Data accuracy estimate is +/- 40%.\r\n5 - All data estimated -Estimations made for all data in this category.\r\n")]
        public ConfidenceGradeLookupValue ConfidenceGradeDiameter
        {
            get { return this._ConfidenceGradeDiameter; }
            set
            {
                this._ConfidenceGradeDiameter = value;
                // Raises the change notification even when the new value equals the old, unlike
                // GroupName.
                OnPropertyChanged("ConfidenceGradeDiameter");
            }
        }

        /// <summary>
        /// Hidden from the property grid but usable as a filter; its value comes from the
        /// collection handler.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [Common.PCL.FilterField(true)]
        [Common.DB.PCL.Column("ConnectedStructures", System.Data.SqlDbType.Int)]
        public int ConnectedStructures
        {
            get { return this._ConnectedStructures; }
            set
            {
                this._ConnectedStructures = value;
                OnPropertyChanged("ConnectedStructures");
            }
        }

        /// <summary>
        /// Range(-1, 999) is only an annotation for validators; the setter below stores any double
        /// it receives.
        /// </summary>
        [Common.DB.PCL.Column("Diameter", System.Data.SqlDbType.Decimal)]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.static_text, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [System.ComponentModel.DisplayName("Diameter")]
        [Common.Extensions.PCL.Abbreviation("Diamtr")]
        [System.ComponentModel.DataAnnotations.Range(-1, 999)]
        [System.ComponentModel.Description("Diameter measurement of the selected asset (along with the unit of measurement).")]
        [Common.Extensions.PCL.Parent("StructureFeatures", 0)]
        public double Diameter
        {
            get { return this._Diameter; }
            set
            {
                // No range check here, so values such as 1500 or -5 are stored and raised
                // unchanged.
                this._Diameter = value;
                OnPropertyChanged("Diameter");
            }
        }

        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.Static, Extensions.PCL.PropertyGridAppendRule.Fixed, 3, XAppend = Extensions.PCL.PropertyGridAppendRule.Dynamic)]
        [Common.Extensions.PCL.LookupProperty("LengthUnitLookup")]
        [Common.Extensions.PCL.Parent("Diameter", 0)]
        [Common.DB.PCL.Foreign("0B2D4AC0-A80A-4F9D-A73F-384EF983C20E", "DiameterUnit")]
        [System.ComponentModel.DisplayName("Diameter Unit")]
        public LengthUnitLookupValue DiameterUnit
        {
            get { return this._DiameterUnit; }
            set
            {
                this._DiameterUnit = value;
                OnPropertyChanged("DiameterUnit");
            }
        }

        /// <summary>
        /// GroupName is a find field and one of the label fields, capped at 50 characters by both
        /// the column and StringLength.
        /// </summary>
        [EntityMirroring.FindField]
        [EntityMirroring.ReportDefault(false)]
        [EntityMirroring.RoadsoftLabelField]
        [Common.DB.PCL.Column("GroupName", System.Data.SqlDbType.VarChar, 50)]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.static_text, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [System.ComponentModel.DisplayName("Group Name")]
        [Common.Extensions.PCL.Abbreviation("GroupName")]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [System.ComponentModel.Description("An identifier of a particular portion of the network (Facility IDs, Geography, Maintenance district, etc.).")]
        [Common.Extensions.PCL.Parent("AdministrativeInformation", 0)]
        public string GroupName
        {
            get { return this._GroupName; }
            set
            {
                // Notification fires only on a real change; null and the empty-string default
                // count as different values, so setting null on a new pipe still raises it.
                if (this._GroupName != value)
                {
                    this._GroupName = value;
                    OnPropertyChanged("GroupName");
                }
            }
        }

        /// <summary>
        /// The override only adds mapping attributes; the reference itself is kept by the base
        /// class and loaded one-to-one through AssetID.
        /// </summary>
        [Common.Extensions.PCL.ReadOnly]
        [System.ComponentModel.Browsable(false)]
        [Common.Extensions.PCL.SubCategoryModel("LineReferenceCategoryName", false, 0, "")]
        [Common.DB.PCL.Foreign("ShapeReferenceRelationship", "LineReference", Common.DB.PCL.ForeignAttribute.TableAttributeSource.OtherTable,
            LeafKeyPropertyName = "AssetID",
            OneToOneForeignColumnName = "AssetID",
            CreateForeignKey=false,
            Actions=Common.DB.PCL.ForeignAttribute.RelationalAction.DependencyEmbedExpand)]
        [TwoKey("ID", "AssetID", "40", "LayerTypeID", true, true, false, true)]
        public override LineSingleLinkReference LineReference
        {
            // Reads and writes are passed straight to the base property.
            get { return base.LineReference; }
            set { base.LineReference = value; }
        }

        [EntityMirroring.ReportDefault(false)]
        [EntityMirroring.RoadsoftLabelField]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.Static, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [Common.Extensions.PCL.LookupProperty("MaterialLookup", true)]
        [Common.DB.PCL.ForeignLookup("_Materials")]
        [System.ComponentModel.DisplayName("Material")]
        [Common.Extensions.PCL.Abbreviation("Mat.")]
        [Common.Extensions.PCL.Parent("StructureFeatures", 0)]
        public EntityHostedLookupValue<DrainagePipe, DrainagePipe.MaterialRedirect> Material
        {
            get { return this._Material; }
            set
            {
                this._Material = value;
                OnPropertyChanged("Material");
            }
        }

        /// <summary>
        /// The first read by any instance builds the lookup from the pipe context's keyed lookup
        /// for the Material property; later reads on any instance return the same object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityHostedLookup<DrainagePipe, DrainagePipe.MaterialRedirect> MaterialLookup
        {
            get
            {
                if (_MaterialLookup == null)
                {
                    _MaterialLookup = new EntityHostedLookup<DrainagePipe, DrainagePipe.MaterialRedirect> (App.Stormwater.PipeDBContext.EntityKeyedLookupHelper(typeof(DrainagePipe), typeof(DrainagePipe), "Material"));
                }

                return _MaterialLookup;
            }
        }

        /// <summary>
        /// Exposes the structure link collection itself as INodeEdgeLink items, so edits through
        /// the collection show up here too.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IEnumerable<INodeEdgeLink> NodeEdgeLinks
        {
            get { return StructurePipeInformation; }
        }

        [AssetAssociationView()]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.Form, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [System.ComponentModel.DisplayName("Linked Drainage Assets")]
        [System.ComponentModel.Browsable(false)]
        public AssetAssociationConfiguration PipeAssociationConfiguration { get; set; }

        /// <summary>
        /// Loaded from the other table through EdgeID without creating a foreign key, and hidden
        /// from both the grid and the form.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [Common.Extensions.PCL.ViewForm(Show = false)]
        [Common.DB.PCL.Foreign("BB772DAE-5B88-448C-A87E-1DD78133585B", "StructurePipeInformation", Common.DB.PCL.ForeignAttribute.TableAttributeSource.OtherTable,
            CreateForeignKey=false, 
            LeafKeyPropertyName = "EdgeID")]
        public ObservableCollection<DrainageStructurePipe> StructurePipeInformation
        {
            get { return this._StructurePipeInformation; }
            set
            {
                // Unhooks the old collection first, so changes to it no longer rewrite
                // ConnectedStructures for this pipe.
                if (this._StructurePipeInformation != null)
                    this._StructurePipeInformation.CollectionChanged -= StructurePipeInformation_CollectionChanged;
                // A null value is allowed; the setter raises no notification, and
                // ConnectedStructures is next recomputed on the first change to the new
                // collection.
                this._StructurePipeInformation = value;
                if (this._StructurePipeInformation != null)
                    this._StructurePipeInformation.CollectionChanged += StructurePipeInformation_CollectionChanged;
            }
        }

        [EntityMirroring.ReportDefault(false)]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.Static, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [Common.Extensions.PCL.LookupProperty("SurfaceTypesLookup", true)]
        [Common.DB.PCL.Foreign("0B2D4AC0-A80A-4F9D-A73F-384EF983C20E", "SurfaceType")]
        [System.ComponentModel.DisplayName("Surface Type")]
        [Common.Extensions.PCL.Abbreviation("SurfType")]
        [System.ComponentModel.Description("Type of surface at the location of the selected asset.")]
        [Common.Extensions.PCL.Parent("StructureFeatures", 0)]
        public UtilitySurfaceType
            SurfaceType
        {
            get { return this._SurfaceType; }
            set
            {
                this._SurfaceType = value;
                OnPropertyChanged("SurfaceType");
            }
        }

        /// <summary>
        /// Built once on first access over a DBSet from the shared OM connection provider, then
        /// reused by every pipe.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityMirrorLookup<UtilitySurfaceType> SurfaceTypesLookup
        {
            get
            {
                if (_SurfaceTypesLookup == null)
                {
                    _SurfaceTypesLookup =
                        new EntityMirrorLookup
                            <UtilitySurfaceType>(
                            new DBSet <UtilitySurfaceType>(SharedDAL.OM.
                                ConnectionProvider));
                }
                return _SurfaceTypesLookup;
            }
        }

        /// <summary>
        /// Overrides the base shape type only to attach its lookup and grid attributes and to raise
        /// a Type change notification after the base stores the value.
        /// </summary>
        [EntityMirroring.RoadsoftLabelField]
        [Common.Extensions.PCL.View(Extensions.PCL.ViewType.Static, Extensions.PCL.PropertyGridAppendRule.Fixed, 3)]
        [Common.Extensions.PCL.LookupProperty("TypeLookup", true)]
        [Common.DB.PCL.ForeignLookup("_ShapeTypes")]
        [System.ComponentModel.DisplayName("Shape Type")]
        [Common.Extensions.PCL.Parent("StructureFeatures", 0)]
        public override EntityHostedLookupValue<DrainagePipe, EntityMirroring.NetworkAssetBase<DrainagePipe, DrainagePipeProject, DrainagePipeWorkOrder, DrainagePipeInspection>.TypeRedirect> Type
        {
            get { return base.Type; }
            set
            {
                base.Type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Lazily builds the shared shape type lookup from the pipe context's keyed lookup for the
        /// Type property.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityHostedLookup<DrainagePipe, EntityMirroring.NetworkAssetBase<DrainagePipe, DrainagePipeProject, DrainagePipeWorkOrder, DrainagePipeInspection>.TypeRedirect> TypeLookup
        {
            get
            {
                if (_TypeLookup == null)
                {
                    _TypeLookup = new EntityHostedLookup<DrainagePipe, EntityMirroring.NetworkAssetBase<DrainagePipe, DrainagePipeProject, DrainagePipeWorkOrder, DrainagePipeInspection>.TypeRedirect>(App.Stormwater.PipeDBContext.EntityKeyedLookupHelper(typeof(DrainagePipe), typeof(DrainagePipe), "Type"));
                }
                return _TypeLookup;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gives the hosted Material lookup value the property name it should resolve against,
        /// fixed to "Material".
        /// </summary>
        public class MaterialRedirect : EntityHostedLookupValue<DrainagePipe, DrainagePipe.MaterialRedirect>.IPropertyNameRedirect
        {
            public string PropertyName
            {
                get
                {
                    return "Material";
                }
            }
        }

        /// <summary>
        /// Adds a link only if no existing record has the same ID, so adding a link with ID 12
        /// twice leaves one record. The cast throws InvalidCastException if the link is not a
        /// DrainageStructurePipe.
        /// </summary>
        public void AddNodeLink(INodeEdgeLink link)
        {
            if (!StructurePipeInformation.Any(pipe => pipe.ID == link.ID))
            {
                // The add raises CollectionChanged, which updates ConnectedStructures.
                StructurePipeInformation.Add((DrainageStructurePipe)link);
            }
        }

        /// <summary>
        /// No state is captured here; CancelEdit restores values through _DBSet.Revert instead.
        /// </summary>
        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
            // Restores the persisted values through the DB set, then clears IsDirty so the
            // reverted pipe is no longer seen as changed.
            _DBSet.Revert(this);
            IsDirty = false;
        }

        public void EndEdit()
        {
            // Ending an edit saves at once.
            Save();
        }

        /// <summary>
        /// When called on the class type, this returns a new DrainageStructure; callers using
        /// IAssociatedModel&lt;DrainagePipe&gt; get the explicit version below, which returns a new
        /// DrainagePipe. Both ignore the ID.
        /// </summary>
        public object DefaultModel(int assocationID)
        {
            return new DrainageStructure();
        }

        DrainagePipe Common.DB.PCL.IAssociatedModel<DrainagePipe>.DefaultModel(int assocationID)
        {
            return new DrainagePipe();
        }

        public IEnumerable<DrainagePipe> DefaultOrder(IEnumerable<DrainagePipe> enumerable)
        {
            // Newest first by ID: IDs 3, 9 and 5 come out as 9, 5, 3.
            return enumerable.OrderByDescending(c => c.ID);
        }

        public event EventHandler IsDirtyChanged;

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        public override void Delete()
        {
            // Each linked structure record is detached by setting EdgeID to -1 and saving it, so
            // the records remain but no longer point at the deleted pipe.
            foreach (DrainageStructurePipe p in StructurePipeInformation)
            {
                p.EdgeID = -1;
                p.Save();
            }

            // The base delete runs only after every link has been saved.
            base.Delete();
        }

        public void FireIsDirtyPropertyChanged()
        {
            // Lets outside code raise the IsDirty notification after it changes the dirty state by
            // some other route.
            OnPropertyChanged("IsDirty");
        }

        public void RemoveNodeLink(INodeEdgeLink link)
        {
            // Finds the first record with a matching ID; if none exists, nothing changes.
            var pipe = StructurePipeInformation.FirstOrDefault(pip => pip.ID == link.ID);
            if (pipe != null)
                StructurePipeInformation.Remove(pipe);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Counts the whole collection again on every add, remove, replace or reset, instead of
        /// applying a delta; with three links, removing one sets ConnectedStructures to 2.
        /// </summary>
        void StructurePipeInformation_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.ConnectedStructures = this.StructurePipeInformation.Count;
        }

        #endregion

        /// <summary>
        /// Map layer definition for pipes; the constructor hands the Default settings to the base.
        /// </summary>
        public class DrainagePipeMapLayer : MapShapeLayerAttribute.MapLayerDefinition<DrainagePipeMapLayer>
        {
            public DrainagePipeMapLayer()
                : base(Default)
            {
            }

            /// <summary>
            /// Returns a new DrainagePipeImageProvider on each read.
            /// </summary>
            public override ImageProvider ImageProvider
            {
                get
                {
                    return new DrainagePipeImageProvider();
                }
            }

            /// <summary>
            /// Builds the default layer record with ID 40, the same 40 given in the TwoKey
            /// attribute on LineReference, using line geometry, the pipe NAME and the listed table
            /// source.
            /// </summary>
            static LayerDefaultLookupValue Default
            {
                get
                {
                    // info retrieved from TTK_Storm_DrainageLine - record ID 40
                    var ID = "A6B238BD-25BA-494C-BEA1-F";
                    var ShapeType = TGISShapeType.Line;
                    var Name = DrainagePipe.NAME;
                    var tableSource = "TTK_Storm_DrainageLine";

                    // The positional values go to LayerDefaultLookupValue unchanged, and the
                    // object initializer then sets ModuleID.
                    return new LayerDefaultLookupValue(40, Name, Name, tableSource, ID, ShapeType, 0x808080, 7, 1, 16, 0x00010101, 7, 1, 3, 100, "AssetType", 0, false, false, 4, VELVATEC.Roadsoft.Shared.PCL.DefaultViewMember.Pipe) {
                        ModuleID = 26
                    };
                }
            }
        }

    }

}
