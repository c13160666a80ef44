/*
 * Holds the custom field values for a guardrail row of the dbo.Grail table, stored through the
 * DBSet that GuardrailCustomFieldsApp.DBContext exposes. GuardrailCustomFieldsApp.Initialize must
 * run before any instance is built, because the constructor reads that context. Dirty state
 * combines the entity's own flag with CustomData's. Definition-change notices from the shared
 * CustomFieldHelper are relayed to this instance's own subscribers.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    [DisplayName("Guardrail")]
    [Table("Grail", "dbo", IsDataCollectEditable = true)]
    public class GuardrailCustomFieldsAddOn : CustomDataEntity, IAssociatedModel<GuardrailCustomFieldsAddOn>
    {
        public event EventHandler IsDirtyChanged;
        public void BeginEdit()
        {
        }

        /// <summary>
        /// Puts back the stored field values and clears the dirty flag.
        /// </summary>
        public void CancelEdit()
        {
            Revert();
        }

        /// <summary>
        /// Ignores assetID and returns a blank instance. The explicit interface version below does
        /// the same.
        /// </summary>
        public object DefaultModel(int assetID)
        {
            return new GuardrailCustomFieldsAddOn();
        }

        GuardrailCustomFieldsAddOn IAssociatedModel<GuardrailCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            return new GuardrailCustomFieldsAddOn();
        }

        public IEnumerable<GuardrailCustomFieldsAddOn> DefaultOrder(IEnumerable<GuardrailCustomFieldsAddOn> enumerable)
        {
            return enumerable.OrderByDescending(c => c.ID);
        }

        /// <summary>
        /// Saves, then clears dirty through the IsDirty setter. The setter also clears CustomData's
        /// flag and raises both change events.
        /// </summary>
        public void EndEdit()
        {
            Save();
            IsDirty = false;
        }

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        /// <summary>
        /// Reading DBContext.GuardrailCustomFields throws NullReferenceException if Initialize has
        /// not run yet.
        /// </summary>
        public GuardrailCustomFieldsAddOn() : base(GuardrailCustomFieldsApp.DBContext, GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields)
        {
            HasCustomFields = true;
            AllowCustomization = true;

            // The shared helper is subscribed only while this instance has listeners of its own.
        }

        /// <summary>
        /// Maps the Guid to the RefPRNo column as varchar(36), the length of a GUID in its usual
        /// hyphenated text form.
        /// </summary>
        [ColumnAttribute("RefPRNo", System.Data.SqlDbType.VarChar, 36)]
        [Browsable(false)]
        public override string Guid { get => base.Guid; set => base.Guid = value; }

        [Browsable(false)]
        public override bool IsDirty
        {
            // Reports dirty when either the entity fields or the custom field values have changed.
            get => base.IsDirty || CustomData.IsDirty;
            protected set
            {
                // Both flags are written so that a later read returns exactly the value set.
                // Clearing only the base flag would still leave IsDirty true through CustomData.
                base.IsDirty = value;
                CustomData.IsDirty = value;


                OnPropertyChanged("IsDirty");
                OnIsDirtyChanged();
            }
        }

        private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, CustomFieldsDefinitionChangingEventArgs e)
        {
            OnCustomFieldsDefinitionChanging(e);
        }

        private EventHandler<CustomFieldsDefinitionChangingEventArgs> customFieldsDefinitionChanging;

        public event EventHandler<CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
        {
            add
            {
                // Comparing wasEmpty with the list after the change detects the first add and the
                // last remove. Adding null to an empty list leaves it null, so no helper
                // subscription is made.
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging += value;
                if (wasEmpty && customFieldsDefinitionChanging != null)
                    GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging +=
                        CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            remove
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging -= value;
                if (!wasEmpty && customFieldsDefinitionChanging == null)
                    GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging -=
                        CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }

        protected virtual void OnCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
        {
            customFieldsDefinitionChanging?.Invoke(this, e);
        }

        protected virtual void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
