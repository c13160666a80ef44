using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    public class DrivewayDBContext : DBContext
    {
        public DBSet<DrivewayCustomFieldsAddOn> DrivewayCustomFields { get; set; }

        public DrivewayDBContext(IDBConnectionProvider connectionProvider)
            : base(connectionProvider, connectionProvider.LanguageService)
        { }
    }

    public class DrivewayCustomFieldsApp
    {
        public static DrivewayDBContext DBContext { get; private set; }

        /// <summary>
        /// Must run before any DrivewayCustomFieldsAddOn is constructed. The add-on constructor
        /// reads DBContext and its DrivewayCustomFields set, and a null context throws there.
        /// Calling it again replaces the shared context only for instances built afterwards.
        /// </summary>
        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            // establish DB connection
            DBContext = new DrivewayDBContext(connectionProvider);
        }
    }

    [DisplayName("Driveway")]
    [Table("Driveway", "dbo", IsDataCollectEditable=true)]
    public class DrivewayCustomFieldsAddOn : CustomDataEntity,
                                                    IAssociatedModel<DrivewayCustomFieldsAddOn>
    {
        public event EventHandler IsDirtyChanged;

        #region IAssociatedModel<DrivewayCustomFieldsAddOn>
        public void BeginEdit()
        {
        }
        public void CancelEdit()
        {
            // The stored field values are put back and the dirty flags cleared.
            Revert();
        }
        public object DefaultModel(int assetID)
        {
            return new DrivewayCustomFieldsAddOn();
        }
        DrivewayCustomFieldsAddOn IAssociatedModel<DrivewayCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            return new DrivewayCustomFieldsAddOn();
        }
        public IEnumerable<DrivewayCustomFieldsAddOn> DefaultOrder(IEnumerable<DrivewayCustomFieldsAddOn> enumerable)
        {
            // Highest ID first.
            return enumerable.OrderByDescending(c => c.ID);
        }
        public void EndEdit()
        {
            // IsDirty is cleared only after Save returns, so an exception from Save leaves the
            // record marked dirty.
            Save();
            IsDirty = false;
        }
        public bool IsValid(out string reason)
        {
            reason = "";
            // No validation: always valid, with an empty reason.
            return true;
        }
        #endregion

        #region constructors
        /// <summary>
        /// An instance hooks the helper of the shared context while it has listeners, so one definition
        /// change reaches those add-ons through their own CustomFieldsDefinitionChanging.
        /// </summary>
        public DrivewayCustomFieldsAddOn()
            : base(DrivewayCustomFieldsApp.DBContext, DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields)
        {
            HasCustomFields = true;
            AllowCustomization = true;
        }

        #region EventHandling
        private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs e)
        {
            OnCustomFieldsDefinitionChanging(e);
        }

        private EventHandler<DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs> customFieldsDefinitionChanging;

        public event EventHandler<DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
        {
            add
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging += value;
                // IMPORTANT: subscribe to custom field def changes so we can add them as dynamic properties
                if (wasEmpty && customFieldsDefinitionChanging != null)
                    DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            remove
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging -= value;
                if (!wasEmpty && customFieldsDefinitionChanging == null)
                    DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }

        /// <summary>
        /// This is raised before any changes to the custom field definion take effect (new props added or removed, etc...).
        /// Keep in mind that any custom field values that exist for this driveway at run time, that do not have a "place holder" in the custom field definiton 
        /// will be "dropped".
        /// </summary>
        virtual protected void OnCustomFieldsDefinitionChanging(DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs e)
        {
            if (customFieldsDefinitionChanging != null)
            {	// raise
                customFieldsDefinitionChanging(this, e);
            }
        }
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// The Guid is stored in the PRNo column, limited to 36 characters.
        /// </summary>
        [Browsable(false), Column("PRNo", SqlDbType.VarChar, 36)]
        public override string Guid
        {
            get
            {
                return base.Guid;
            }
            set
            {
                base.Guid = value;
            }
        }

        [Browsable(false)]
        public override bool IsDirty
        {	// return true if model is dirty or CustomData isDirty
            get
            {
                // Dirty if either the mapped columns or the custom field values have changed.
                return base.IsDirty || base.CustomData.IsDirty;
            }
            protected set
            {
                // Writing sets both flags to the same value and raises both notifications, even
                // when the value does not change.
                base.IsDirty = value;
                base.CustomData.IsDirty = value;
                OnPropertyChanged("IsDirty");

                this.OnIsDirtyChanged();
            }
        }
        #endregion
        protected virtual void OnIsDirtyChanged()
        {
            if (this.IsDirtyChanged != null)
            {
                this.IsDirtyChanged(this, EventArgs.Empty);
            }
        }
    }
}
