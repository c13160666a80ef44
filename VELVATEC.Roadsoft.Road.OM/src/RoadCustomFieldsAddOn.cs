/*
 * Defines a database context exposing the road custom-fields set, a static holder for one shared
 * context, and an add-on entity for road segments with an edit cycle and dirty tracking.
 * Initialize must run first: each add-on's constructor reads the shared context, and while it is
 * null, construction throws NullReferenceException. EndEdit saves and then clears both dirty
 * flags, while CancelEdit reverts. The definition-changing event subscribes to the shared helper
 * only while this instance has listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.Road.OM
{
    public class RoadDBContext : DBContext
    {
        public DBSet<RoadCustomFieldsAddOn> RoadCustomFields { get; set; }

        /// <summary>
        /// The provider's own language service is passed to the base along with the provider.
        /// </summary>
        public RoadDBContext(IDBConnectionProvider connectionProvider)
            : base(connectionProvider, connectionProvider.LanguageService)
        { }
    }

    public class RoadCustomFieldsApp
    {
        /// <summary>
        /// Each Initialize call replaces the context, but instances already built keep the context
        /// they were given.
        /// </summary>
        public static RoadDBContext DBContext { get; private set; }

        /// <summary>
        /// Must run when a database opens, before any RoadCustomFieldsAddOn is built or a segment is split.
        /// </summary>
        public static void Initialize(IDBConnectionProvider connectionProvider)
        {
            DBContext = new RoadDBContext(connectionProvider);
        }
    }

    /// <summary>
    /// The user-defined fields of road segments: ROAD_Segment's companion table [dbo.ROAD_SegmentCustomFields].
    /// </summary>
    [DisplayName("Road")]
    [Table("ROAD_Segment", "dbo", IsDataCollectEditable = true)]
    public class RoadCustomFieldsAddOn : CustomDataEntity, IAssociatedModel<RoadCustomFieldsAddOn>
    {
        public event EventHandler IsDirtyChanged;

        #region IAssociatedModel<RoadCustomFieldsAddOn>
        public void BeginEdit()
        {
        }
        /// <summary>
        /// The stored field values are put back and the dirty flags cleared.
        /// </summary>
        public void CancelEdit()
        {
            Revert();
        }
        /// <summary>
        /// The asset ID is ignored. The new instance still needs Initialize to have run.
        /// </summary>
        public object DefaultModel(int assetID)
        {
            return new RoadCustomFieldsAddOn();
        }
        RoadCustomFieldsAddOn IAssociatedModel<RoadCustomFieldsAddOn>.DefaultModel(int assocationID)
        {
            return new RoadCustomFieldsAddOn();
        }
        public IEnumerable<RoadCustomFieldsAddOn> DefaultOrder(IEnumerable<RoadCustomFieldsAddOn> enumerable)
        {
            // Higher IDs come first: IDs 3, 7, 5 come out as 7, 5, 3.
            return enumerable.OrderByDescending(c => c.ID);
        }
        public void EndEdit()
        {
            Save();
            // Setting the flag through the setter also clears the custom data flag and raises
            // PropertyChanged and IsDirtyChanged.
            IsDirty = false;
        }
        public bool IsValid(out string reason)
        {
            // Every instance passes validation with an empty reason.
            reason = "";
            return true;
        }
        #endregion

        /// <summary>
        /// Requires RoadCustomFieldsApp.Initialize to have run. While it has listeners, each instance relays
        /// the shared helper's definition changes as its own CustomFieldsDefinitionChanging.
        /// </summary>
        public RoadCustomFieldsAddOn()
            : base(RoadCustomFieldsApp.DBContext, RoadCustomFieldsApp.DBContext.RoadCustomFields)
        {
            HasCustomFields = true;
            AllowCustomization = true;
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
                // Only the change from no listeners to some listeners hooks the shared helper, so
                // each instance subscribes at most once however many handlers attach. Adding a
                // null handler to an empty list leaves it empty, so nothing is hooked.
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging += value;
                if (wasEmpty && customFieldsDefinitionChanging != null)
                    RoadCustomFieldsApp.DBContext.RoadCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
            remove
            {
                bool wasEmpty = customFieldsDefinitionChanging == null;
                customFieldsDefinitionChanging -= value;
                // Only the removal that leaves no listeners unhooks from the helper. Until then,
                // the helper keeps a reference to this instance.
                if (!wasEmpty && customFieldsDefinitionChanging == null)
                    RoadCustomFieldsApp.DBContext.RoadCustomFields.CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
            }
        }

        protected virtual void OnCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
        {
            customFieldsDefinitionChanging?.Invoke(this, e);
        }

        [Browsable(false)]
        public override bool IsDirty
        {
            // The entity counts as dirty if either its own fields or its custom data changed.
            get { return base.IsDirty || CustomData.IsDirty; }
            protected set
            {
                // Both flags receive the same value, and both events fire even when the value does
                // not change.
                base.IsDirty = value;
                CustomData.IsDirty = value;
                OnPropertyChanged("IsDirty");
                OnIsDirtyChanged();
            }
        }

        protected virtual void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
