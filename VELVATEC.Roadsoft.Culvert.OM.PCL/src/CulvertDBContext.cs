/*
 * Sets up culvert custom-field storage: a database context with one culvert set, a static holder
 * for that context, a model for culvert rows with custom fields, and a module exception type.
 * CulvertCustomFieldsApp.Initialize fills the static context, and every model's constructor and
 * event accessors read it. A model counts as dirty when either its base fields or its custom data
 * have changed. EndEdit saves and clears both flags, and CancelEdit reverts. Definition-changing
 * events from the set's shared custom-field helper are passed on to each model's own listeners.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.View.Core;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using System;
using System.Linq;

namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    using System.ComponentModel;

    /// <summary>
    /// The parameterless constructor chains through the two-argument one with _DefaultMessage and
    /// no inner exception.
    /// </summary>
    public class CulvertOMException : Exception
    {
        public CulvertOMException() : this(_DefaultMessage, null) { }
        public CulvertOMException(string message) : this(message, null) { }
        public CulvertOMException(string message, Exception innerException) : base(message, innerException) { }

        private static string _DefaultMessage = "An unspecified VELVATEC.Roadsoft.Culvert.OM exception has occured";

        
    }
    /// <summary>
    /// The language service passed to the base comes from the same provider as the connection.
    /// </summary>
    public class CulvertDBContext : DBContext
    {
        /// <summary>
        /// The event accessors of CulvertCustomFieldsAddOn cast this set to DBSetInternal to reach
        /// its custom-field helper.
        /// </summary>
        public DBSet<CulvertCustomFieldsAddOn> CulvertCustomFields { get; set; }
        
        /// <summary>
        /// connectionProvider must not be null, because its LanguageService is read while the base
        /// constructor is being called.
        /// </summary>
        public CulvertDBContext(IDBConnectionProvider connectionProvider) :
            base(connectionProvider,connectionProvider.LanguageService)
        { }
        
    }
     
    [DisplayName("Culvert")]
    [Table("Culvert", "dbo", IsDataCollectEditable = true)]
    public class CulvertCustomFieldsAddOn : BaseModel<CulvertCustomFieldsAddOn>, IAssociatedModel<CulvertCustomFieldsAddOn>, IAssociatedModel
    {
       
        #region IAssociatedModel
        /// <summary>
        /// Raised by OnIsDirtyChanged every time the IsDirty setter runs, even when the value does
        /// not change.
        /// </summary>
        public event EventHandler IsDirtyChanged;
        /// <summary>
        /// No snapshot is taken here, so CancelEdit depends only on the base class's Revert.
        /// </summary>
        public void BeginEdit() { }
        /// <summary>
        /// Puts back the stored field values and clears the dirty flag.
        /// </summary>
        public void CancelEdit()
        {
            this.Revert();
        }
        public void Create()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// assetID is ignored. The fresh model still reads the static context, so Initialize must
        /// already have run.
        /// </summary>
        public object DefaultModel(int assetID)
        {
            return new CulvertCustomFieldsAddOn();
        }
        CulvertCustomFieldsAddOn IAssociatedModel<CulvertCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            return new CulvertCustomFieldsAddOn();
        }
        /// <summary>
        /// Orders newest first by ID. For example, IDs 3, 7 and 5 come back as 7, 5, 3.
        /// </summary>
        public System.Collections.Generic.IEnumerable<CulvertCustomFieldsAddOn> DefaultOrder(System.Collections.Generic.IEnumerable<CulvertCustomFieldsAddOn> enumerable)
        {
            return enumerable.OrderByDescending(c => c.ID);
        }
        /// <summary>
        /// Save runs first. Then the IsDirty setter clears both the base flag and the custom-data
        /// flag and raises PropertyChanged and IsDirtyChanged.
        /// </summary>
        public void EndEdit()
        {
            Save();
            this.IsDirty = false;
        }
        /// <summary>
        /// No checks are made. Every model is valid and the reason is empty.
        /// </summary>
        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }
        #endregion IAssociatedModel

        /// <summary>
        /// Every instance reads the static context, so CulvertCustomFieldsApp.Initialize must run
        /// before the first one is built or this throws on a null DBContext. Each instance is
        /// subscribed to the shared helper's definition-changing event only while it has listeners.
        /// </summary>
        public CulvertCustomFieldsAddOn()
            :
            base(CulvertCustomFieldsApp.DBContext.CulvertCustomFields, null)
        {
            HasCustomFields = true;
            AllowCustomization = true;
            // Changes to these properties do not mark the model dirty, so assigning ID or Guid on
            // load or save leaves IsDirty as it was.
            _NonDirtyingPropertyChangedList.Add("Guid");
            _NonDirtyingPropertyChangedList.Add("ID");
            _NonDirtyingPropertyChangedList.Add("DisplayFieldCustomizationCommand");
            _NonDirtyingPropertyChangedList.Add("HasCustomFields");
            _NonDirtyingPropertyChangedList.Add("AllowCustomization");
        }

        /// <summary>
        /// Passes the helper's arguments on to this instance's listeners, with this model as the
        /// sender.
        /// </summary>
        private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, CustomFieldsDefinitionChangingEventArgs e)
        {
            this.OnCustomFieldsDefinitionChanging(e);
        }

        /// <summary>
        /// Stored in the UniqueID column. Its 36 characters fit a hyphenated GUID string.
        /// </summary>
        [Browsable(false)]
        [Column("UniqueID", System.Data.SqlDbType.VarChar, 36)]
        public override string Guid { get => base.Guid; set => base.Guid = value; }

        public override string DisplayValue => throw new NotImplementedException();

        /// <summary>
        /// True when either the row fields or the custom data have changed. The setter writes the
        /// same value to both.
        /// </summary>
        [Browsable(false)]
        public override bool IsDirty
        {
            get => base.IsDirty || base.CustomData.IsDirty;
            protected set
            {
                base.IsDirty = value;
                base.CustomData.IsDirty = value;
                this.OnPropertyChanged(nameof(this.IsDirty));
                this.OnIsDirtyChanged();
            }
        }

        /// <summary>
        /// Backing delegate for the custom add and remove accessors below.
        /// </summary>
        private EventHandler<CustomFieldsDefinitionChangingEventArgs> customFieldsDefinitionChanging;

        public event EventHandler<CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
        {
            // Subscribes to the helper only when the first listener arrives. Adding null to an
            // empty list leaves it null, so no subscription happens in that case.
            add
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging += value;
                if (wasEmpty && customFieldsDefinitionChanging != null)
                    ((DBSetInternal<CulvertCustomFieldsAddOn>)CulvertCustomFieldsApp.DBContext.CulvertCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            // Unsubscribes from the helper only when the last listener is removed, which matches
            // the single subscription made in add.
            remove
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging -= value;
                if (!wasEmpty && customFieldsDefinitionChanging == null)
                    ((DBSetInternal<CulvertCustomFieldsAddOn>)CulvertCustomFieldsApp.DBContext.CulvertCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }

        /// <summary>
        /// The delegate is copied to a local first, so a removal between the null check and the
        /// call cannot leave a null to invoke.
        /// </summary>
        protected virtual void OnCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
        {
            EventHandler<CustomFieldsDefinitionChangingEventArgs> handler = this.customFieldsDefinitionChanging;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnIsDirtyChanged()
        {
            var handler = this.IsDirtyChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Each call to Initialize replaces DBContext. Models built after the call use the new context.
    /// </summary>
    public class CulvertCustomFieldsApp
    {
        /// <summary>
        /// Stays null until Initialize has been called.
        /// </summary>
        public static CulvertDBContext DBContext { get; private set; }
        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            DBContext = new CulvertDBContext(connectionProvider);
        }
    }

}
