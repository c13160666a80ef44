/*
 * Stores custom fields for a point marking in PMARK_Point, keyed by the PRNo column through the
 * overridden Guid. The record counts as dirty when its own fields or its custom data have changed,
 * and setting IsDirty raises both PropertyChanged and IsDirtyChanged. The record re-raises
 * definition-change events from the custom-field helper, which it reaches through the shared
 * static context. It subscribes to the helper only while this instance has listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.PointPMark.OM
{

    /// <summary>
    /// Custom fields attached to a point marking
    /// </summary>
    [DisplayName("PointMarking")]
    [Table("PMARK_Point", "dbo", IsDataCollectEditable = true)]
    public partial class PointMarkCustomFieldsAddOn : CustomDataEntity, IAssociatedModel<PointMarkCustomFieldsAddOn>, IAssociatedModel, INotifyPropertyChanged
    {

        /// <summary>
        /// Raised every time the IsDirty setter runs, even when the value stays the same.
        /// </summary>
        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Backing delegate for CustomFieldsDefinitionChanging. When it is null there are no
        /// listeners, and the accessors use that to decide when to attach to or detach from the
        /// helper.
        /// </summary>
        private EventHandler<CustomFieldsDefinitionChangingEventArgs> customFieldsDefinitionChanging;

        public event EventHandler<CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
        {
            add
            {
                // The helper is hooked only on the first subscriber, so adding two handlers
                // attaches once. Adding a null handler to an empty list leaves the delegate null,
                // so nothing is hooked.
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging += value;
                if (wasEmpty && customFieldsDefinitionChanging != null)
                    ((DBSetInternal<PointMarkCustomFieldsAddOn>)PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            remove
            {
                // The helper is unhooked only when the last handler is removed. Removing from an
                // empty list, or removing a handler that was never added, leaves the helper
                // subscription as it was.
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging -= value;
                if (!wasEmpty && customFieldsDefinitionChanging == null)
                    ((DBSetInternal<PointMarkCustomFieldsAddOn>)PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }


        /// <summary>
        /// PointMarkCustomFieldsApp.Initialize must run before the first instance is built, since
        /// the base call and the handler hookup on the first listener both read the static DBContext.
        /// </summary>
        public PointMarkCustomFieldsAddOn()
            : base(PointMarkCustomFieldsApp.DBContext, PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields)
        {
            HasCustomFields = true;
            AllowCustomization = true;
        }


        [Browsable(false)]
        [Column("PRNo", SqlDbType.VarChar, 36)]
        public override string Guid
        {
            get { return base.Guid; }
            set { base.Guid = value; }
        }


        [Browsable(false)]
        public override bool IsDirty
        {
            // Editing only a custom field still marks the whole record dirty.
            get { return base.IsDirty || CustomData.IsDirty; }
            // The same value is written to both parts before the notifications go out.
            protected set
            {
                base.IsDirty = value;
                CustomData.IsDirty = value;
                OnPropertyChanged("IsDirty");
                OnIsDirtyChanged();
            }
        }


        #region IAssociatedModel Members

        /// <summary>
        /// Both DefaultModel overloads ignore their ID argument and return a new, empty instance,
        /// which reads the static context.
        /// </summary>
        public object DefaultModel(int assetID)
        {
            return new PointMarkCustomFieldsAddOn();
        }

        PointMarkCustomFieldsAddOn IAssociatedModel<PointMarkCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            return new PointMarkCustomFieldsAddOn();
        }

        /// <summary>
        /// Sorts by ID from highest to lowest, and the sort runs only when the result is
        /// enumerated.
        /// </summary>
        public IEnumerable<PointMarkCustomFieldsAddOn> DefaultOrder(IEnumerable<PointMarkCustomFieldsAddOn> enumerable)
        {
            return enumerable.OrderByDescending(c => c.ID);
        }

        #endregion


        #region IEditCollection Members

        /// <summary>
        /// Does nothing
        /// </summary>
        public void BeginEdit()
        {
        }


        /// <summary>
        /// Puts back the stored field values and sets IsDirty to false
        /// </summary>
        public void CancelEdit()
        {
            Revert();
        }


        /// <summary>
        /// Calls Save and sets IsDirty to false
        /// </summary>
        public void EndEdit()
        {
            // Save runs before the flag is cleared, so if Save throws, the record stays dirty.
            Save();
            IsDirty = false;
        }

        #endregion


        #region IValidated Members

        /// <summary>
        /// Always returns true
        /// </summary>
        /// <param name="reason">Nothing returned</param>
        /// <returns>True</returns>
        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        #endregion


        /// <summary>
        /// Relays the helper's event so that subscribers receive this instance as the sender
        /// instead of the helper.
        /// </summary>
        private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, CustomFieldsDefinitionChangingEventArgs e)
        {
            OnCustomFieldsDefinitionChanging(e);
        }


        protected virtual void OnCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
        {
            customFieldsDefinitionChanging?.Invoke(this, e);
        }


        /// <summary>
        /// Passes EventArgs.Empty, so listeners have to read IsDirty themselves to learn the new
        /// state.
        /// </summary>
        protected virtual void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
