using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.WinForms.EntityMirroring;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// An entity-mirror asset with its inspections and work orders, which point back at it through
    /// their AssetID and travel with it when the layer is exported. IsNew marks an asset made in
    /// the field, IsAdjusted one whose place was changed there.
    /// </summary>
    public abstract class RoadsoftAssetBase<T, TProject, TWorkOrder, TInspection> : MirrorableShapeBaseModel<T>, IShape, IDefaultableType
        where T : RoadsoftAssetBase<T, TProject, TWorkOrder, TInspection>, new()
        where TWorkOrder : class, new()
        where TInspection : class, new()
    {
        private bool _IsPowerUser;
        private ObservableCollection<TInspection> _Inspections = new ObservableCollection<TInspection>();
        private ObservableCollection<TWorkOrder> _WorkOrders = new ObservableCollection<TWorkOrder>();

        protected RoadsoftAssetBase(DBSet<T> dbSet) : base(dbSet)
        {
            IsNew = true;
            _NonDirtyingPropertyChangedList.Add(nameof(IsPowerUser));
        }

        [Browsable(false)]
        [Column("IsNew", SqlDbType.Bit)]
        public bool IsNew { get; set; }

        [Browsable(false)]
        [Column("IsAdjusted", SqlDbType.Bit)]
        public bool IsAdjusted { get; set; }

        /// <summary>
        /// Whether the user may change how the asset is set up (its custom fields, for example).
        /// </summary>
        [Browsable(false)]
        public bool IsPowerUser
        {
            get => _IsPowerUser;
            set
            {
                if (_IsPowerUser == value)
                {
                    return;
                }
                _IsPowerUser = value;
                OnPropertyChanged();
            }
        }

        [Browsable(false)]
        public virtual bool DisplayCustomFields => DBSet?.CustomFieldHelper?.HasCustomFields ?? false;

        [Browsable(false)]
        [Foreign("E3A1C7C2-6F0B-4D5E-9B7A-2C4D1F8E6A01", "Inspections", ForeignAttribute.TableAttributeSource.OtherTable, LeafKeyPropertyName = "AssetID", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.CarriedAlong | ForeignAttribute.RelationshipFeature.RetrieveLoad | ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        public ObservableCollection<TInspection> Inspections
        {
            get => _Inspections;
            set => _Inspections = value ?? new ObservableCollection<TInspection>();
        }

        [Browsable(false)]
        [Foreign("5B9D2E4F-8C1A-4A37-B6E2-7D0F3C9A4B12", "WorkOrders", ForeignAttribute.TableAttributeSource.OtherTable, LeafKeyPropertyName = "AssetID", CreateForeignKey = false,
            Features = ForeignAttribute.RelationshipFeature.CarriedAlong | ForeignAttribute.RelationshipFeature.RetrieveLoad | ForeignAttribute.RelationshipFeature.SaveLinked,
            Actions = ForeignAttribute.RelationalAction.DeleteModel)]
        public ObservableCollection<TWorkOrder> WorkOrders
        {
            get => _WorkOrders;
            set => _WorkOrders = value ?? new ObservableCollection<TWorkOrder>();
        }

        /// <summary>
        /// The defaults of the asset type, kept in the defaults table beside the asset's table: a <typeparamref name="T"/> that saves there.
        /// </summary>
        [Browsable(false)]
        public object Defaults => new DefaultsDBSet<T>(DBSet.ConnectionProvider).Defaults;

        /// <summary>
        /// Copies onto the asset each default the user set: the stored fields shown for editing (not the key, shape, reference
        /// or change flags) whose default is neither empty nor the value a new asset starts with, which is a default left unset.
        /// </summary>
        public void ApplyDefaultsToModel()
        {
            using (var defaults = (T)Defaults)
            using (var blank = new T())
            {
                var stored = defaults.DBSet.EntityInitializer;
                var fields = stored.ColumnAttributes.Keys
                    .Concat(stored.RelationshipResolvers.OfType<RelationshipResolver>().Where(r => r.HostColumn != null).Select(r => r.InputData.PropertyInfo))
                    .Where(p => p.SetMethod?.IsPublic == true && p.GetCustomAttribute<BrowsableAttribute>(true)?.Browsable != false);
                foreach (var field in fields)
                {
                    var value = field.GetValue(defaults);
                    if (value != null && !"".Equals(value) && !Equals(value, field.GetValue(blank)))
                        field.SetValue(this, value);
                }
            }
        }
    }

    /// <summary>
    /// The set of an asset together with the linear network its entity type lies on (from its
    /// LinearNetworkComponent attribute; the road network without one).
    /// </summary>
    public sealed class AssetDBSet
    {
        internal AssetDBSet(IDBSet set, Type entityType)
        {
            Set = set;
            var attribute = entityType.GetTypeInfo().GetCustomAttribute<LinearNetworkComponentAttribute>();
            Network = attribute == null ? RoadsoftNetwork.Road : RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(n => n.ID == attribute.LinearNetworkID);
        }

        public IDBSet Set { get; }
        public RoadsoftNetwork Network { get; }
    }

    /// <summary>
    /// An asset at a point of the road network.
    /// </summary>
    public abstract class PointAssetBase<T, TProject, TWorkOrder, TInspection> : RoadsoftAssetBase<T, TProject, TWorkOrder, TInspection>, IPoint
        where T : PointAssetBase<T, TProject, TWorkOrder, TInspection>, new()
        where TWorkOrder : class, new()
        where TInspection : class, new()
    {
        protected PointAssetBase(DBSet<T> dbSet) : base(dbSet)
        {
        }

        protected new AssetDBSet DBSet => new AssetDBSet(base.DBSet, GetType());

        [Browsable(false)]
        public virtual PointReference PointReference
        {
            get => LinearReference as PointReference;
            set
            {
                LinearReference = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// An asset along one framework segment of a network. Its Type is a lookup hosted in the
    /// asset's own table.
    /// </summary>
    public abstract class NetworkAssetBase<T, TProject, TWorkOrder, TInspection> : RoadsoftAssetBase<T, TProject, TWorkOrder, TInspection>, ILinkAsset
        where T : NetworkAssetBase<T, TProject, TWorkOrder, TInspection>, new()
        where TWorkOrder : class, new()
        where TInspection : class, new()
    {
        /// <summary>
        /// Names the property whose hosted lookup holds the asset types.
        /// </summary>
        public class TypeRedirect : EntityHostedLookupValue<T, TypeRedirect>.IPropertyNameRedirect
        {
            public string PropertyName => nameof(Type);
        }

        protected readonly DBSet<T> _DBSet;
        private EntityHostedLookupValue<T, TypeRedirect> _Type = EntityHostedLookupValue<T, TypeRedirect>.Undefined;

        protected NetworkAssetBase(DBSet<T> dbSet) : base(dbSet)
        {
            _DBSet = dbSet;
        }

        [DisplayName("Type")]
        public virtual EntityHostedLookupValue<T, TypeRedirect> Type
        {
            get => _Type;
            set
            {
                _Type = value;
                OnPropertyChanged();
            }
        }

        [Browsable(false)]
        public virtual LineSingleLinkReference LineReference
        {
            get => LinearReference as LineSingleLinkReference;
            set
            {
                LinearReference = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// A network asset that carries water (a pipe, a ditch).
    /// </summary>
    public abstract class WaterLinkAssetBase<T, TProject, TWorkOrder, TInspection> : NetworkAssetBase<T, TProject, TWorkOrder, TInspection>
        where T : WaterLinkAssetBase<T, TProject, TWorkOrder, TInspection>, new()
        where TWorkOrder : class, new()
        where TInspection : class, new()
    {
        private static IDBConnectionProvider _LookupConnection;
        private static EntityMirrorLookup<LengthUnitLookupValue> _LengthUnitLookup;
        private static EntityMirrorLookup<ConfidenceGradeLookupValue> _ConfidenceGradeLookup;

        protected WaterLinkAssetBase(DBSet<T> dbSet) : base(dbSet)
        {
        }

        [DisplayName("Structure Features")]
        [View(ViewType.GroupedGrid, PropertyGridAppendRule.Uncategorized)]
        public string StructureFeatures => "Structure Features";

        [DisplayName("Administrative Information")]
        [View(ViewType.GroupedGrid, PropertyGridAppendRule.Uncategorized)]
        public string AdministrativeInformation => "Administrative Information";

        [Browsable(false)]
        public EntityMirrorLookup<LengthUnitLookupValue> LengthUnitLookup
        {
            get
            {
                BindLookups();
                return _LengthUnitLookup;
            }
        }

        [Browsable(false)]
        public EntityMirrorLookup<ConfidenceGradeLookupValue> ConfidenceGradeLookup
        {
            get
            {
                BindLookups();
                return _ConfidenceGradeLookup;
            }
        }

        /// <summary>
        /// The unit and confidence lookups read the shared tables of the database the asset's set works on; they are made again when another database opens.
        /// </summary>
        private void BindLookups()
        {
            if (_LengthUnitLookup != null && _LookupConnection == _DBSet.ConnectionProvider)
            {
                return;
            }
            _LookupConnection = _DBSet.ConnectionProvider;
            _LengthUnitLookup = new EntityMirrorLookup<LengthUnitLookupValue>(new DBSet<LengthUnitLookupValue>(_DBSet.ConnectionProvider, _DBSet.LanguageService));
            _ConfidenceGradeLookup = new EntityMirrorLookup<ConfidenceGradeLookupValue>(new DBSet<ConfidenceGradeLookupValue>(_DBSet.ConnectionProvider, _DBSet.LanguageService));
        }
    }
}
