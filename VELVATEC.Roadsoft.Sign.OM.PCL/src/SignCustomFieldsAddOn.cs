/*
 * Models a sign's custom field data, mapped to the SIGN table, and takes part in editing through
 * IAssociatedModel. It is stored through SignCustomFieldsApp.DBContext.SignCustomFields, so
 * SignCustomFieldsApp.Initialize must have run before the constructor reads that property. EndEdit
 * saves and then clears the dirty state, and CancelEdit undoes changes through Revert; the dirty
 * state covers both the base fields and CustomData. Handlers of CustomFieldsDefinitionChanging are
 * linked to the DB set's custom field helper only while at least one handler is attached.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
	/// <summary>
	/// Addon used only to model CustomFields for sign up in this ViewModel assembly
	/// to avoid circular dependency.
	/// </summary>
	[Table("SIGN", "dbo", IsDataCollectEditable = true), DisplayName("Sign")]
	public class SignCustomFieldsAddOn : BaseModel<SignCustomFieldsAddOn>, IAssociatedModel<SignCustomFieldsAddOn>
	{
        #region FIELDS

        /// <summary>
        /// Cached result of Sign.GetMUTCD, filled on the first read of the MUTCD property.
        /// </summary>
        private MUTCD _MUTCD;

        #endregion FIELDS

        #region INTERFACE: IAssociatedModel

        /// <summary>
        /// Raised by OnIsDirtyChanged on every set of IsDirty.
        /// </summary>
        public event EventHandler IsDirtyChanged;

        public void BeginEdit()
        {
            //NOTE: Not being implemented because we don't want to call IEditableObject.BeginEdit
        }

        /// <summary>
        /// Puts back the stored field values and clears the dirty flags.
        /// </summary>
        public void CancelEdit()
        {
            Revert();
        }

        /// <summary>
        /// The asset ID is not used; a new, empty instance is returned.
        /// </summary>
        public Object DefaultModel(Int32 assetID)
        {
            return new SignCustomFieldsAddOn();
        }

        /// <summary>
        /// Explicit interface version, which also ignores its ID and returns a new instance.
        /// </summary>
        SignCustomFieldsAddOn IAssociatedModel<SignCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            return new SignCustomFieldsAddOn();
        }

        /// <summary>
        /// Returns the Sign Custom Fields ordered so that the most recent entry is on top.
        /// </summary>
        /// <param name="enumerable"></param>
        /// <returns></returns>
        public IEnumerable<SignCustomFieldsAddOn> DefaultOrder(IEnumerable<SignCustomFieldsAddOn> enumerable)
        {
            return enumerable.OrderByDescending(c => c.ID);
        }

        public void EndEdit()
        {
            // Save runs first, so if it throws, the dirty state stays set. Clearing IsDirty also
            // clears CustomData's flag and raises both change notifications.
            Save();
            IsDirty = false;
        }
        /// <summary>
        /// No checks are made: every instance is valid and the reason is empty.
        /// </summary>
        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        #endregion INTERFACE: IAssociatedModel

        #region CTOR

        /// <summary>
        /// Reads SignCustomFieldsApp.DBContext, so it throws NullReferenceException if Initialize
        /// has not been called.
        /// </summary>
        public SignCustomFieldsAddOn() : base(SignCustomFieldsApp.DBContext.SignCustomFields, null)
        {
            //NOTE: HasCustomFields on child dialogs must be set to get the editing bar to appear
            HasCustomFields = true;
            AllowCustomization = true;

            // These names go into the base class's non-dirtying list, including the two flags set
            // just above.
            _NonDirtyingPropertyChangedList.Add(nameof(Guid));
            _NonDirtyingPropertyChangedList.Add(nameof(ID));
            _NonDirtyingPropertyChangedList.Add("DisplayFieldCustomizationCommand");
            _NonDirtyingPropertyChangedList.Add(nameof(HasCustomFields));
            _NonDirtyingPropertyChangedList.Add(nameof(AllowCustomization));
        }

        #endregion CTOR

        #region PROPERTIES

        /// <summary>
        /// Guid is overridden only to map it to the MMUTCD column as a 36-character varchar and to
        /// hide it from property browsers.
        /// </summary>
        [Column("MMUTCD", System.Data.SqlDbType.VarChar, 36), Browsable(false)]
        public override string Guid { get => base.Guid; set => base.Guid = value; }

        [Browsable(false)]
        public MUTCD MUTCD
        {
            get
            {
                // Loaded by ID once per instance; a null result is fetched again on the next read.
                if (_MUTCD == null)
                    _MUTCD = Sign.GetMUTCD(ID);

                return _MUTCD;
            }
        }

        [Browsable(false)]
        public override bool IsDirty
        {
            get
            {
                // Dirty when either the base fields or the custom data are dirty.
                return base.IsDirty || CustomData.IsDirty;
            }
            protected set
            {
                // Both flags get the same value, and PropertyChanged and IsDirtyChanged are raised
                // on every set, even when the value does not change.
                base.IsDirty = value;
                this.CustomData.IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
                OnIsDirtyChanged();
            }
        }

        #endregion PROPERTIES

        #region EVENT HANDLERS

        /// <summary>
        /// Re-raises the helper's event with this instance as the sender.
        /// </summary>
        private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, CustomFieldsDefinitionChangingEventArgs e)
        {
            OnCustomFieldsDefinitionChanging(e);
        }

        #endregion EVENT HANDLERS

        #region EVENTS

        private EventHandler<CustomFieldsDefinitionChangingEventArgs> _CustomFieldsDefinitionChanging;

        public event EventHandler<CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
        {
            add
            {
                // The helper subscription is added when the first handler arrives and removed when
                // the last handler leaves, so the helper holds a reference to this instance only
                // while something is listening.
                bool wasEmpty = _CustomFieldsDefinitionChanging == null;
                _CustomFieldsDefinitionChanging += value;
                //NOTE: This is the safest way to get DirtyStateCoordinator to watch the changes of the custom fields definition
                if (wasEmpty && _CustomFieldsDefinitionChanging != null)
                    ((DBSetInternal<SignCustomFieldsAddOn>)SignCustomFieldsApp.DBContext.SignCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            remove
            {
                bool hadHandlers = _CustomFieldsDefinitionChanging != null;
                _CustomFieldsDefinitionChanging -= value;
                if (hadHandlers && _CustomFieldsDefinitionChanging == null)
                    ((DBSetInternal<SignCustomFieldsAddOn>)SignCustomFieldsApp.DBContext.SignCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }

        protected virtual void OnCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
        {
            // Raised with this instance as the sender; nothing happens when no handler is
            // attached.
            _CustomFieldsDefinitionChanging?.Invoke(this, e);
        }

        protected virtual void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion EVENTS
    }
}
