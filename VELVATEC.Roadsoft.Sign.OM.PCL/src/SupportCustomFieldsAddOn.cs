#region USINGS

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Custom fields add-on model for a support.
    /// </summary>
    [DisplayName("Support")]
    [Table("SIGN_Support", "dbo", IsDataCollectEditable = true)]
    public class SupportCustomFieldsAddOn : CustomDataEntity, IAssociatedModel<SupportCustomFieldsAddOn>
    {
        /// <summary>
        /// CustomFieldsDefinitionChanging event, raised when the DBSet.CustomFieldHelper.CustomFieldsDefinitionChanging event fires.
        /// </summary>
        public event EventHandler<DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
        {
            add
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging += value;
                if (wasEmpty && customFieldsDefinitionChanging != null)
                    SupportCustomFieldsApp.DBContext.SupportCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            remove
            {
                bool hadHandlers = customFieldsDefinitionChanging != null;
                customFieldsDefinitionChanging -= value;
                if (hadHandlers && customFieldsDefinitionChanging == null)
                    SupportCustomFieldsApp.DBContext.SupportCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }

        private EventHandler<DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs> customFieldsDefinitionChanging;

        /// <summary>
        /// IsDirtyChanged event, raised when the IsDirty property changes value.
        /// </summary>
        public event EventHandler IsDirtyChanged;
        
        /// <summary>
        /// Initializes an instance of the <see cref="SupportCustomFieldsAddOn"/> class.
        /// </summary>
        public SupportCustomFieldsAddOn()
            : base(SupportCustomFieldsApp.DBContext, SupportCustomFieldsApp.DBContext.SupportCustomFields)
        {
            // The base class takes both flags; custom fields only load and edit when they are set
            // before any caller touches CustomData.
            HasCustomFields = true;
            AllowCustomization = true;

            // The shared static helper is subscribed only while this instance's
            // CustomFieldsDefinitionChanging event has handlers.
        }

        /// <summary>
        /// External reference ID.
        /// </summary>
        [Browsable(false)]
        [Column("PRNo", SqlDbType.VarChar, 36)]
        public override string Guid
        {
            // Overridden only to map the reference onto the PRNo column, up to 36 characters.
            get { return base.Guid; }
            set { base.Guid = value; }
        }

        /// <summary>
        /// Model is read-only so an entity value is not required.
        /// </summary>
        public override string DisplayValue
        {
            // Any caller that reads the display value gets an exception, so list and combo
            // bindings must not show this model by its display value.
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Flag to indicate model has changed requiring saving.
        /// </summary>
        [Browsable(false)]
        public override bool IsDirty
        {
            // Dirty if either the record columns or the custom field values changed, so an edit to
            // a custom field alone still counts as a pending save.
            get { return base.IsDirty || base.CustomData.IsDirty; }
            protected set
            {
                // Both flags are set together; clearing only the base flag would leave the getter
                // true whenever custom data had changed.
                base.IsDirty = value;
                base.CustomData.IsDirty = value;
                OnPropertyChanged("IsDirty");
                
                // Raised even when the value is unchanged, so handlers may fire more than once per
                // save or cancel.
                OnIsDirtyChanged();
            }
        }
        /// <summary>
        /// Raise any event handlers associated with the IsDirtyChanged event.
        /// </summary>
        protected virtual void OnIsDirtyChanged()
        {
            // The handler list is copied before the null check, so a handler that unsubscribes at
            // that moment does not cause a null reference.
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// CustomFieldHelper CustomFieldsDefinitionChanging event handler, passes the event arguments on and raises the CustomFieldsDefinitionChanging event.
        /// </summary>
        private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs e)
        {
            // Re-raised with this model as sender, so subscribers see the model and not the shared
            // helper.
            OnCustomFieldsDefinitionChanging(e);
        }

        /// <summary>
        /// Raise any event handlers associated with the CustomFieldsDefinitionChanging event.
        /// </summary>
        protected virtual void OnCustomFieldsDefinitionChanging(DALRINOR.Common.DB.PCL.CustomFields.CustomFieldsDefinitionChangingEventArgs e)
        {
            customFieldsDefinitionChanging?.Invoke(this, e);
        }

        #region IAssociatedModel<SupportCustomFieldsAddOn>

        /// <summary>
        /// Begins a data edit session. Nothing is done for this model.
        /// </summary>
        public void BeginEdit()
        {
            //not used
        }

        /// <summary>
        /// Cancels the active data edit session, putting back the stored values and clearing the dirty flag.
        /// </summary>
        public void CancelEdit()
        {
            Revert();
        }
        
        /// <summary>
        /// Returns a new <see cref="IAssociatedModel"/>
        /// </summary>
        /// <param name="assetID">Not used.</param>
        /// <returns>New <see cref="IAssociatedModel"/> of this specific type</returns>
        public object DefaultModel(int assetID)
        {
            //not used
            return new SupportCustomFieldsAddOn();
        }

        /// <summary>
        /// Returns a new <see cref="IAssociatedModel"/>
        /// </summary>
        /// <param name="assocationID">Not used.</param>
        /// <returns>New <see cref="IAssociatedModel"/> of this specific type</returns>
        SupportCustomFieldsAddOn IAssociatedModel<SupportCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            //not used
            return new SupportCustomFieldsAddOn();
        }

        /// <summary>
        /// Return the default order for the list.
        /// </summary>
        /// <param name="enumerable">List to order by.</param>
        /// <returns>Ordered list.</returns>
        public IEnumerable<SupportCustomFieldsAddOn> DefaultOrder(IEnumerable<SupportCustomFieldsAddOn> enumerable)
        {
            // Highest ID first, so with increasing IDs the newest record leads the list.
            return enumerable.OrderByDescending(c => c.ID);
        }

        /// <summary>
        /// Saves the current data edit session.
        /// </summary>
        public void EndEdit()
        {
            // Save runs first; if it throws, the dirty flag stays set and the edit can be retried.
            Save();
            IsDirty = false;
        }

        /// <summary>
        /// Returns true if the entity is valid; otherwise, false.
        /// </summary>
        /// <param name="reason">If the entity is not valid, describes why it is invalid</param>
        /// <returns>true if the entity is valid; otherwise, false.</returns>
        public bool IsValid(out string reason)
        {
            // Always valid, so the reason is empty and no check blocks EndEdit.
            reason = "";
            return true;
        } 
        #endregion
    }
}
