using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// A type or category an asset belongs to, from which work order items are made.
    /// </summary>
    public interface ITypeCategoryEntity
    {
        int ID { get; }
        string Name { get; }
    }

    /// <summary>
    /// Whether a record may be changed in the field: records made there may, records brought
    /// from the office are history and may not.
    /// </summary>
    public sealed class EntityDataState
    {
        internal EntityDataState(bool allowEdit)
        {
            AllowEdit = allowEdit;
        }

        public bool AllowEdit { get; }
    }

    /// <summary>
    /// A record kept for an asset (AssetID) over time, with the date it was entered. The models
    /// of a module share its settings.
    /// </summary>
    public abstract class ActivityBase<T> : BaseModel<T>, IRoadsoftActivity<T> where T : ActivityBase<T>, new()
    {
        private int _AssetID;
        private DateTime _EntryDate = DateTime.Now;

        protected ActivityBase(DBSet<T> dbSet, IModuleSettingsPortable moduleSettings) : base(dbSet, null)
        {
            ModuleSettings = moduleSettings;
            IsNew = true;
        }

        [Browsable(false)]
        public IModuleSettingsPortable ModuleSettings { get; }

        [Browsable(false)]
        [Column("AssetID", SqlDbType.Int)]
        public int AssetID
        {
            get => _AssetID;
            set
            {
                _AssetID = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Entry Date")]
        [Column("EntryDate", SqlDbType.DateTime)]
        public DateTime EntryDate
        {
            get => _EntryDate;
            set
            {
                _EntryDate = value;
                OnPropertyChanged();
            }
        }

        [Browsable(false)]
        [Column("IsNew", SqlDbType.Bit)]
        public bool IsNew { get; set; }

        [Browsable(false)]
        public EntityDataState DataState => new EntityDataState(IsNew);

        public event EventHandler IsDirtyChanged;

        public virtual void BeginEdit()
        {
        }

        public virtual void CancelEdit()
        {
            Revert();
        }

        public virtual void EndEdit()
        {
            Save();
        }

        public virtual T DefaultModel(int associationID)
        {
            var model = new T { AssetID = associationID };
            model.DatabaseStateInitialized();
            return model;
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public virtual IEnumerable<T> DefaultOrder(IEnumerable<T> items)
        {
            return items.OrderByDescending(item => item.EntryDate);
        }

        public virtual bool IsValid(out string reason)
        {
            reason = AssetID > 0 ? string.Empty : "The record belongs to no asset.";
            return AssetID > 0;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            bool wasDirty = IsDirty;
            base.OnPropertyChanged(propertyName);
            if (wasDirty != IsDirty)
            {
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// An inspection of an asset; one that finds work to do can lead to a work order.
    /// </summary>
    public abstract class InspectionBase<T, TWorkOrder> : ActivityBase<T>, IInspection
        where T : InspectionBase<T, TWorkOrder>, new()
        where TWorkOrder : class, new()
    {
        private string _Comments = string.Empty;
        private TWorkOrder _WorkOrder;

        protected InspectionBase(DBSet<T> dbSet, IModuleSettingsPortable moduleSettings) : base(dbSet, moduleSettings)
        {
        }

        [DisplayName("Comments")]
        [Column("Comments", SqlDbType.VarChar, 500)]
        public string Comments
        {
            get => _Comments;
            set
            {
                _Comments = value;
                OnPropertyChanged();
            }
        }

        [Browsable(false)]
        [Foreign("8F4C6A1E-3D2B-4E9A-A5C7-1B0E9D6F2A34", "WorkOrder", CreateForeignKey = false)]
        public TWorkOrder WorkOrder
        {
            get => _WorkOrder;
            set
            {
                _WorkOrder = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// A work order for an asset: its status (open until done), priority and the items made from
    /// the asset's type categories.
    /// </summary>
    public abstract class WorkOrderBase<T> : ActivityBase<T> where T : WorkOrderBase<T>, new()
    {
        private string _Description = string.Empty;
        private DateTime? _DateCompleted;
        private WorkOrderStatusLookupValue _Status = WorkOrderStatusLookupValue.Open;
        private WorkOrderPriorityLookupValue _Priority;
        private EntityHostedLookupValue<T, ReasonRedirect> _Reason = EntityHostedLookupValue<T, ReasonRedirect>.Undefined;

        /// <summary>
        /// Names the property whose hosted lookup holds the reasons for work orders.
        /// </summary>
        public class ReasonRedirect : EntityHostedLookupValue<T, ReasonRedirect>.IPropertyNameRedirect
        {
            public string PropertyName => nameof(Reason);
        }

        protected WorkOrderBase(DBSet<T> dbSet, IModuleSettingsPortable moduleSettings) : base(dbSet, moduleSettings)
        {
        }

        [DisplayName("Reason")]
        [ForeignLookup("_Reasons")]
        public EntityHostedLookupValue<T, ReasonRedirect> Reason
        {
            get => _Reason;
            set
            {
                _Reason = value;
                OnPropertyChanged();
            }
        }

        [Browsable(false)]
        public abstract EntityMirrorLookup<WorkOrderPriorityLookupValue> Priorities { get; }

        [Browsable(false)]
        public abstract EntityMirrorLookup<WorkOrderStatusLookupValue> Statuses { get; }

        [DisplayName("Description")]
        [Column("Description", SqlDbType.VarChar, 500)]
        public string Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Date Completed")]
        [Column("DateCompleted", SqlDbType.DateTime)]
        public DateTime? DateCompleted
        {
            get => _DateCompleted;
            set
            {
                _DateCompleted = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Status")]
        [Foreign("2C7E9B3D-5A41-4F08-9E6B-D3A2F1C8B705", "Status", CreateForeignKey = false)]
        public WorkOrderStatusLookupValue Status
        {
            get => _Status;
            set
            {
                _Status = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Priority")]
        [Foreign("9A3F1D6C-2B8E-4C57-A0D4-6E1B7F2C9D48", "Priority", CreateForeignKey = false)]
        public WorkOrderPriorityLookupValue Priority
        {
            get => _Priority;
            set
            {
                _Priority = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The asset's type categories the work order covers; they are not stored.
        /// </summary>
        [Browsable(false)]
        public List<ITypeCategoryEntity> Items { get; } = new List<ITypeCategoryEntity>();

        /// <summary>
        /// Ties the work order to the asset and lists the given type categories as its items.
        /// </summary>
        public void PopulateWorkOrderItems(IMirrorableShapeEntity asset, List<ITypeCategoryEntity> typeCategories)
        {
            if (asset != null)
            {
                AssetID = asset.ID;
            }
            Items.Clear();
            Items.AddRange(typeCategories);
        }
    }
}
