using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Common.DB.PCL.CustomFields
{
    public interface IEntityModel : IDisposable
    {
        void Save();
        void Delete();
        void Undo();
        void DatabaseStateInitialized();
    }

    /// <summary>
    /// The base of an entity stored by a typed DBSet.
    /// </summary>
    public abstract class BaseModel<T> : CustomDataEntity where T : class, new()
    {
        protected BaseModel(DBSet<T> dbSet, DBContext dbContext) : base(dbContext ?? dbSet?.DBContext, dbSet)
        {
        }
    }
}

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// The base of every stored entity: the ID key and Guid columns, change tracking, and the custom-fields row that
    /// goes with it. Save, Delete and Undo work through the entity's DBSet.
    /// </summary>
    public abstract class CustomDataEntity : IDatabaseEntity, IInstanceDataEntity
    {
        /// <summary>
        /// Properties whose changes are announced without marking the entity dirty.
        /// </summary>
        protected readonly List<string> _NonDirtyingPropertyChangedList = new List<string> { nameof(IsDirty) };

        private CustomFieldTableInstance _CustomData;
        private bool _Initialized;

        protected CustomDataEntity(DBContext dbContext, IDBSet dbSet)
        {
            DBContext = dbContext;
            DBSet = dbSet;
            _CustomData = dbSet?.CustomFieldHelper?.BlankInstance();
            if (_CustomData != null)
                _CustomData.ValueChanged += CustomData_ValueChanged;
            if (dbSet?.CustomFieldHelper != null)
                dbSet.CustomFieldHelper.CustomFieldsDefinitionChanged += CustomFieldHelper_CustomFieldsDefinitionChanged;
        }

        [Browsable(false)]
        public DBContext DBContext { get; }

        /// <summary>The set the entity is saved through; a set that keeps entities elsewhere (<see cref="DefaultsDBSet{T}"/>) binds those it gives out.</summary>
        [Browsable(false)]
        public IDBSet DBSet { get; internal set; }

        [Browsable(false)]
        [Column("ID", SqlDbType.Int)]
        public int ID { get; protected set; }

        [Browsable(false)]
        [Column("Guid", SqlDbType.VarChar, 36)]
        public virtual string Guid { get; set; }

        [Browsable(false)]
        public virtual bool IsDirty { get; protected set; }

        [Browsable(false)]
        public virtual string DisplayValue => GetType().Name + " " + ID;

        [Browsable(false)]
        public bool HasCustomFields { get; set; }

        [Browsable(false)]
        public bool AllowCustomization { get; set; }

        [Browsable(false)]
        public bool CustomFieldDefinitionChangeInProgress { get; private set; }

        [Browsable(false)]
        public EventHandler<CustomFieldForeignEntityEditEventArgs> EditCustomFieldLookup { get; set; }

        [Browsable(false)]
        public CustomFieldTableInstance CustomData
        {
            get => _CustomData;
            set
            {
                if (_CustomData != null)
                    _CustomData.ValueChanged -= CustomData_ValueChanged;
                _CustomData = value;
                if (_CustomData != null)
                    _CustomData.ValueChanged += CustomData_ValueChanged;
                OnCustomFieldDataChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Saved;
        public event EventHandler CustomFieldDataChanged;
        public event EventHandler<CustomFieldsDefinitionChangedEventArgs> CustomFieldsDefinitionChanged;

        public virtual void Save()
        {
            ((IEntityStore)DBSet).SaveEntity(this);
            _Initialized = true;
            IsDirty = false;
            Saved?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Delete()
        {
            ((IEntityStore)DBSet).DeleteEntity(this);
        }

        /// <summary>
        /// Puts back the stored values of the entity's row.
        /// </summary>
        public virtual void Revert()
        {
            if (ID > 0)
                ((IEntityStore)DBSet).RevertEntity(this);
            IsDirty = false;
        }

        public void Undo() => Revert();

        /// <summary>
        /// Called once the entity holds its stored values: from here on, property changes mark it dirty.
        /// </summary>
        public virtual void DatabaseStateInitialized()
        {
            _Initialized = true;
            IsDirty = false;
        }

        public virtual void Dispose()
        {
            if (DBSet?.CustomFieldHelper != null)
                DBSet.CustomFieldHelper.CustomFieldsDefinitionChanged -= CustomFieldHelper_CustomFieldsDefinitionChanged;
            if (_CustomData != null)
                _CustomData.ValueChanged -= CustomData_ValueChanged;
        }

        public override string ToString() => DisplayValue;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (_Initialized && !_NonDirtyingPropertyChangedList.Contains(propertyName) && !IsDirty)
                IsDirty = true;
        }

        protected virtual void OnCustomFieldDataChanged()
        {
            CustomFieldDataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void CustomData_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(CustomData));
            OnCustomFieldDataChanged();
        }

        /// <summary>
        /// A new column is added to the entity's custom-fields row, keeping the values already entered.
        /// </summary>
        private void CustomFieldHelper_CustomFieldsDefinitionChanged(object sender, CustomFieldsDefinitionChangedEventArgs e)
        {
            CustomFieldDefinitionChangeInProgress = true;
            try
            {
                var helper = (CustomFieldHelper)sender;
                var current = _CustomData;
                var updated = helper.BlankInstance();
                if (current != null)
                {
                    updated.ID = current.ID;
                    updated.Guid = current.Guid;
                    foreach (var field in current.CustomFields)
                        updated.Load(field.Column.Name, field.ValueAsObject);
                    updated.IsDirty = current.IsDirty;
                }
                CustomData = updated;
                CustomFieldsDefinitionChanged?.Invoke(this, e);
            }
            finally
            {
                CustomFieldDefinitionChangeInProgress = false;
            }
        }
    }

    /// <summary>
    /// The base of an entity that has a shape on a map layer.
    /// </summary>
    public abstract class MirrorableShapeBaseModel<T> : BaseModel<T>, IMirrorableShapeEntity where T : MirrorableShapeBaseModel<T>, new()
    {
        private bool _IsSelectedOnMap;

        protected MirrorableShapeBaseModel(DBSet<T> dbSet) : base(dbSet, null)
        {
            _NonDirtyingPropertyChangedList.Add(nameof(IsSelectedOnMap));
            _NonDirtyingPropertyChangedList.Add(nameof(UID));
        }

        /// <summary>
        /// The shape's UID on the map layer.
        /// </summary>
        [Browsable(false)]
        public int UID { get; set; }

        [Browsable(false)]
        public bool IsSelectedOnMap
        {
            get => _IsSelectedOnMap;
            set
            {
                if (_IsSelectedOnMap == value)
                    return;
                _IsSelectedOnMap = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Where the shape lies on the road network (a point, line or polygon reference).
        /// </summary>
        [Browsable(false)]
        public virtual object LinearReference { get; set; }
    }
}
