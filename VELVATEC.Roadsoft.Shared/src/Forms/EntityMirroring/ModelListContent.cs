/*
 * Panel that lists the models of type T related to the bound entity in a smart property grid and
 * lets the user add, edit and delete them. When the binding context changes, the collection is
 * fetched through the relationship resolver, the grid is cleared and rebuilt, and its handlers are
 * reattached. Every later change to the collection rebuilds the grid again. Adding and editing
 * open a modal ModelAddEditWindow unless UseCustomEditor is set, in which case a custom-editor
 * request is raised instead. Saving, undoing and deleting are left to the models themselves. The
 * edit button finds its model through ParentPropertyItemMap, so grid builders must record each
 * model's top-level property there.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Input;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using static DALRINOR.Entity.View.WinForms.ModelAddEditWindow;
using InvalidOperationException = System.InvalidOperationException;

#endregion

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    /// <summary>
    /// A Listcontent for a list of models represents a panel with a smart property grid that represents the items in the list and a button to add a new item to the list.
    /// </summary>
    /// <typeparam name="T">The type of model this content will edit.</typeparam>
    public abstract class ModelListContent<T> : ModelListContentBase where T : IDatabaseEntity, IEntityModel, new()
    {
        /// <summary>
        /// Reads the bound entity's collection of T. When it is null, the binding context change
        /// keeps the current collection.
        /// </summary>
        private readonly IRelationshipResolver _PropertyInfo;

        /// <summary>
        /// Runs on every collection change as well as on binding changes. Only the binding change
        /// clears the grid first, so implementations are called repeatedly on the same grid.
        /// </summary>
        protected abstract void InitializePropertyGrid(PropertyGrid smartPropertyGrid);

        /// <summary>
        /// Writing this field directly skips the setter below, so the CollectionChanged
        /// subscription would stay on the old collection.
        /// </summary>
        protected ObservableCollection<T> _ModelCollection = new ObservableCollection<T>();
        /// <summary>
        /// Maps a grid property to the model it displays. The edit-button handler climbs from the
        /// clicked property up to an entry here.
        /// </summary>
        protected Dictionary<Property, T> ParentPropertyItemMap { get; } = new Dictionary<Property, T>();

        protected ModelListContent(IRelationshipResolver pi, IRoadsoftModuleSettings settings) : base(settings)
        {
            _PropertyInfo = pi;
            _ModelCollection.CollectionChanged += ModelCollection_CollectionChanged;

            Name = "Model";
            // InstanceProperties on this shared list are replaced by AddInstanceDataAwareness each
            // time an instance-data item is prepared.
            PropertyList = typeof(T).BuildModelForView(false);

            BindingContextChanged += ModelContent_BindingContextChanged;
            Shown += Content_Shown;

            AddButton.Click += AddButton_Click;

            // The static event would otherwise keep this panel reachable after disposal. Handlers
            // are removed when the panel is disposed.
            SmartPropertyGridExtensions.HyperLinkClicked += SmartPropertyGridExtensions_HyperLinkClicked;
            Disposed += (s, args) => SmartPropertyGridExtensions.HyperLinkClicked -= SmartPropertyGridExtensions_HyperLinkClicked;
        }
        protected string GridSettingKey => BuildGridSettingsKey(typeof(T), typeof(ModelListContentBase));
        /// <summary>
        /// Enumerates lazily over whatever collection is current when iteration starts.
        /// </summary>
        public override IEnumerable<object> Models
        {
            get
            {
                foreach (T entity in ModelCollection)
                {
                    yield return entity;
                }
            }
        }
        protected ObservableCollection<T> ModelCollection
        {
            get => _ModelCollection;
            // Moves the CollectionChanged handler from the old collection to the new one, so only
            // the current collection triggers rebuilds. Null is allowed and leaves no
            // subscription. Assigning does not itself raise CollectionChanged.
            private set
            {
                if (_ModelCollection != null)
                {
                    _ModelCollection.CollectionChanged -= ModelCollection_CollectionChanged;
                }

                _ModelCollection = value;

                if (_ModelCollection != null)
                    _ModelCollection.CollectionChanged += ModelCollection_CollectionChanged;

            }
        }


        /// <summary>
        /// Any add, remove or reset rebuilds the whole grid.
        /// </summary>
        private void ModelCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InitializePropertyGrid();
        }
        protected DynamicPropertyListBase PropertyList { get; private set; }
        /// <summary>
        /// The key depends on the runtime type of the binding context. It is empty when no context
        /// is set.
        /// </summary>
        protected override string SizeSettingKey => ((BindingContext != null) ? "ModelListContentSizeConfig" + BindingContext.GetType().FullName : "");
        /// <summary>
        /// Points the shared property list at this item's custom fields, disables customization,
        /// and sends lookup edit requests to the panel's handler.
        /// </summary>
        protected void AddInstanceDataAwareness(IInstanceDataEntity item)
        {
            PropertyList.InstanceProperties = item.CustomData.CustomFields;
            item.AllowCustomization = false;
            item.EditCustomFieldLookup = InstanceData_CustomFieldsLookupEditRequested;
        }
        /// <summary>
        /// Flow: the new T goes through the creating hook and instance-data setup before
        /// DatabaseStateInitialized, and only then is shown in the add dialog. OK or Yes saves the
        /// item, adds it and raises created. Any other result undoes the instance-data setup and
        /// disposes the item, and it never enters the collection.
        /// </summary>
        private void CreateModel()
        {
            T item = new T();
            OnModelCreating(item);

            if (item is IInstanceDataEntity)
            {
                AddInstanceDataAwareness((IInstanceDataEntity)item);
            }

            item.DatabaseStateInitialized();

            using (ModelAddEditWindow addEditWindow = new ModelAddEditWindow(AddEditMode.Add, Settings) { ShowIcon = ShowIcon, Icon = Icon, Settings = Settings, BindingContext = item })
            {
                //lookup edit event notification outward from inner dockpanels
                addEditWindow.LookupEditRequested += (o, args) => OnLookupEditRequested(args.PropertyInfo, args.TargetInstance);

                DialogResult result = addEditWindow.ShowDialog(this);

                if (result == DialogResult.Yes || result == DialogResult.OK)
                {
                    item.Save();
                    // Adding fires CollectionChanged, which rebuilds the grid with the saved item.
                    ModelCollection.Add(item);
                    OnModelCreated(item);
                    addEditWindow.Dispose();
                    GC.Collect();

                }
                else
                {
                    if (item is IInstanceDataEntity)
                    {
                        RemoveInstanceDataAwareness((IInstanceDataEntity)item);
                    }
                    item.Dispose();
                    addEditWindow.Dispose();
                    GC.Collect();
                }
            }
        }
        /// <summary>
        /// Removing before adding keeps exactly one ButtonResized subscription, however often this
        /// runs.
        /// </summary>
        protected void InitializeComponents()
        {
            ButtonResized -= ModelListContent_ButtonResized;
            ButtonResized += ModelListContent_ButtonResized;
        }

        public void InitializePropertyGrid()
        {
            InitializePropertyGrid(SmartPropertyGrid);
            InitializeComponents();
        }

        /// <summary>
        /// Only turns customization off. The property list's instance properties and the lookup
        /// delegate stay as they were.
        /// </summary>
        protected void RemoveInstanceDataAwareness(IInstanceDataEntity item)
        {
            item.AllowCustomization = false;
        }
        /// <summary>
        /// The sender must be an IInstanceDataEntity or the cast throws. Rebuilds are skipped while
        /// a definition change is in progress, and the definition-changed handler below rebuilds
        /// once it completes.
        /// </summary>
        protected void InstanceData_CustomFieldDataChanged(object sender, EventArgs e)
        {
            if (!((IInstanceDataEntity)sender).CustomFieldDefinitionChangeInProgress)
            {
                InitializePropertyGrid();
            }
        }
        protected void InstanceData_CustomFieldsDefinitionChanged(object sender, EventArgs e)
        {
            InitializePropertyGrid();
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            //Replace the "..." with "edit" on the button of grid items that are models.
            if (e.InPlaceCtrl is PropInPlaceButton)
            {
                ((PropInPlaceButton)e.InPlaceCtrl).ButtonText = "Edit";
            }
        }

        /// <summary>
        /// item is never assigned, so the loop ends only through break when an ancestor of the
        /// clicked property is found in ParentPropertyItemMap. The walk relies on such an ancestor
        /// existing. Errors are shown by the catch.
        /// </summary>
        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                T item = default(T);
                PropertyEnumerator current = e.PropertyEnum;

                while (item == null)
                {
                    if (ParentPropertyItemMap.TryGetValue(current.Property, out var tItem))
                    {
                        break;
                    }

                    current = current.Parent;
                }

                // Reads the model for the ancestor property that the walk stopped on.
                T Item = ParentPropertyItemMap[current.Property];

                if (!UseCustomEditor)
                {
                    using (ModelAddEditWindow addEditWindow = new ModelAddEditWindow(AddEditMode.Edit, Settings) { Icon = Icon, ShowIcon = ShowIcon, Settings = Settings, BindingContext = Item })
                    {
                        Utilities.SetFontForAllControls(addEditWindow);

                        //lookup edit event notification outward from inner dockpanels
                        addEditWindow.LookupEditRequested += (o, args) => OnLookupEditRequested(args.PropertyInfo, args.TargetInstance);

                        DialogResult result = addEditWindow.ShowDialog(this);

                        if (result == DialogResult.Yes || result == DialogResult.OK)
                        {
                            Item.Save();
                            OnModelSaved(Item);
                        }
                        else
                        {
                            // Undo reverts the edits made in the dialog. The collection has not
                            // changed, so the grid is rebuilt explicitly to drop the edited values
                            // from the display.
                            Item.Undo();
                            InitializePropertyGrid();
                        }
                    }
                }
                else
                {
                    OnCustomEditorRequested(Item, CustomEditorEventArgs.EditAction.Edit);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// In custom-editor mode the new T is neither initialized, saved nor added to the
        /// collection here.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!UseCustomEditor)
                {
                    CreateModel();
                }
                else
                {
                    T item = new T();
                    OnCustomEditorRequested(item, CustomEditorEventArgs.EditAction.New);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// The add button is enabled only with a binding context and ReadWrite permission, the same
        /// rule the binding handler applies.
        /// </summary>
        private void Content_Shown(object sender, EventArgs e)
        {
            try
            {
                if (BindingContext == null)
                {
                    AddButton.Enabled = false;
                }
                else
                {
                    AddButton.Enabled = Permissions == ModulePermissions.ReadWrite;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }


        /// <summary>
        /// Handlers are detached and the grid cleared before any rebuild, so reattaching below
        /// never doubles a subscription. The collection assignment does not raise
        /// CollectionChanged, so the grid is rebuilt explicitly. AdjustLabelColumn sits outside the
        /// try and runs even after a displayed error.
        /// </summary>
        private void ModelContent_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                if (SmartPropertyGrid == null)
                {
                    InitializeComponents();
                }
                else
                {
                    SmartPropertyGrid.InPlaceCtrlVisible -= _SmartPropertyGrid_InPlaceCtrlVisible;
                    SmartPropertyGrid.HyperLinkPropertyClicked -= SmartPropertyGrid_HyperLinkPropertyClicked;
                    SmartPropertyGrid.PropertyButtonClicked -= _SmartPropertyGrid_PropertyButtonClicked;
                    SmartPropertyGrid.Clear();
                }
                if (BindingContext != null)
                {
                    if (_PropertyInfo != null)
                    {
                        // The resolver must return an ObservableCollection<T>. Any other type
                        // throws InvalidCastException, which the catch displays.
                        ModelCollection = (ObservableCollection<T>)_PropertyInfo.GetRelationshipValue((IEntityModel)BindingContext);
                    }
                    InitializePropertyGrid();
                    SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
                    SmartPropertyGrid.HyperLinkPropertyClicked += SmartPropertyGrid_HyperLinkPropertyClicked;
                    SmartPropertyGrid.PropertyButtonClicked += _SmartPropertyGrid_PropertyButtonClicked;

                    if (Permissions == ModulePermissions.ReadWrite)
                    {
                        AddButton.Enabled = true;
                    }
                    else
                    {
                        AddButton.Enabled = false;
                    }
                }
                else
                {
                    AddButton.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
            SmartPropertyGrid.AdjustLabelColumn();
        }


        /// <summary>
        /// Adds delta to the button height as its new minimum. For example, height 23 with delta 4
        /// gives a minimum height of 27. The re-registration that follows leaves a single
        /// subscription.
        /// </summary>
        private void ModelListContent_ButtonResized(object sender, int delta)
        {
            Size size = AddButton.MinimumSize;
            size.Height = AddButton.Height + delta;
            AddButton.MinimumSize = size;
            InitializeComponents();
        }

        /// <summary>
        /// Only properties whose Tag is an ICommand react, and the command runs with a null
        /// parameter.
        /// </summary>
        private void SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Tag is ICommand command)
                    command.Execute(null);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The event is static and raised for every grid, so only clicks from this panel's grid are
        /// handled. A lookup link resolves the named property by reflection on the bound item's
        /// runtime type. A delete link asks for confirmation, removes the item (which rebuilds the
        /// grid), deletes it, notifies and disposes it. Any other link type throws
        /// ArgumentOutOfRangeException, which is not caught here.
        /// </summary>
        protected void SmartPropertyGridExtensions_HyperLinkClicked(object sender, SPGExtensionsHyperlinkEventArgs e)
        {
            if (e.Grid == SmartPropertyGrid)
            {
                switch (e.LinkClicked)
                {
                    case SmartPropertyGridExtensions.PropertyTypeIDs.HyperlinkLookupEdit:
                        PropertyEnumerator propEnum = e.Args.PropertyEnum;
                        IDatabaseEntity item = (IDatabaseEntity)e.BindingContext;
                        PropertyInfo lookupInfo = item.GetType().GetProperty(e.LinkPropertyData.Property);
                        OnLookupEditRequested(lookupInfo, item);
                        break;
                    case SmartPropertyGridExtensions.PropertyTypeIDs.HyperlinkDelete:
                        {
                            // The prompt reads "Delete " plus T's display name plus "?". Any
                            // answer other than Yes leaves the item untouched.
                            if (MessageBox.Show(string.Concat("Delete ", typeof(T).DisplayName(), "?"), "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                            {
                                return;
                            }
                            T item2 = (T)e.BindingContext;
                            ModelCollection.Remove(item2);
                            item2.Delete();
                            OnModelDeleted(item2);
                            item2.Dispose();
                            break;
                        }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
