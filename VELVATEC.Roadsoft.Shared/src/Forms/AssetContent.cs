/*
 * Shows one database entity, taken from the form's BindingContext, in a property grid with a
 * bottom row of Delete, Save, Undo, Multi-edit, Defaults and Print buttons. When the binding
 * context changes, the handler offers to save or undo unsaved edits on the previous entity, stores
 * the new one through the Asset setter, hooks its change events, sets button enablement from the
 * module permissions and calls Build. Build only draws after the Shown handler has set _Shown, so
 * a binding that arrives before the form opens is drawn when it appears. Entity change events
 * update a cached dirty flag that restyles the buttons and, when the entity is clean, rebuilds the
 * grid. Most actions that need outside work, such as multi-edit, print, location edit or delete
 * and lookup edits, are raised as events for the host to handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.Cloning;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;
using VELVATEC.Roadsoft.Shared.Properties;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using DALRINOR.Common.WinForms.EntityMirroring;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Shared.PCL;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace VELVATEC.Roadsoft.Shared.Forms
{
    /// <summary>
    /// Each instance tracks one entity at a time through the private Asset property, and that
    /// entity is replaced every time BindingContext changes.
    /// </summary>
    [Obsolete("When convenient, switch to the EntityContent form in DALRINOR.Entity.View.WinForms\r\nAdapt by using the PropertyGridPopulated event to add location data to the smart property grid if it's not done through the object model.\r\nAlso see new properties: GridTitle and IsEditable")]
    public sealed class AssetContent : RoadsoftBindingDockContent
    {

        #region Fields

        /// <summary>
        /// Created on first access by ApplyDefaultsMenuItem and reused after that.
        /// </summary>
        private ToolStripMenuItem _ApplyDefaultsMenuItem;
        private IDatabaseEntity _Asset;
        private FlowLayoutPanel _ButtonsPanel;
        private MenuItem _CopyPropertiesMenuItem;
        private ContextMenuStrip _DefaultContextMenuStrip;
        private Button _DefaultsButton;
        /// <summary>
        /// Cached dirty flag. PropertyChanged copies it from Asset.IsDirty, and it is reset to
        /// false on every entity swap and after a successful Save or Undo.
        /// </summary>
        private bool _Dirty;
        private ToolStripMenuItem _EditDefaultsMenuItem;
        private Button _Multiedit;
        private MenuItem _PastePropertiesMenuItem;
        private Button _Print;
        /// <summary>
        /// Sets the initial Visible of the Multi-edit, Save, Undo, Delete and Defaults buttons when
        /// they are created. The ShowMultiEditButton setter later updates all of them except
        /// Delete.
        /// </summary>
        private bool _ShowMultiEditButton = true;
        private bool _ShowPrintScreenButton = true;
        /// <summary>
        /// View model built from the entity's runtime type. It is reused across Build calls until
        /// the Asset setter builds a new one for the next entity.
        /// </summary>
        private DynamicPropertyListBase _Properties;
        private Button _Delete;
        private Button _Save;
        /// <summary>
        /// Expanded or collapsed state keyed by property display name, so that a rebuild can
        /// restore what the user opened. Properties that share a display name share one entry.
        /// </summary>
        private readonly Dictionary<string, bool> _PropertyNameExpansionState = new Dictionary<string, bool>();
        /// <summary>
        /// True from the Shown event until FormClosing. Build draws only while it is set, and the
        /// binding handler asks about unsaved changes only while it is set.
        /// </summary>
        private bool _Shown;
        private PropertyGrid _SmartPropertyGrid;
        /// <summary>
        /// Runtime type of the current entity, or null when there is none.
        /// </summary>
        private Type _Type;

        private Button _Undo;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize creates the grid and the buttons through their lazy getters before anything
        /// else runs, so later lines here that read _SmartPropertyGrid directly find it non-null.
        /// </summary>
        public AssetContent(IRoadsoftModuleSettings settings)
            : base(settings)
        {
            // The name set here is also reused as the tab text further down.
            Name = "Asset";

            Initialize();

            // Runs after Initialize so that the font reaches the grid and buttons it just added.
            DALRINOR.WinForms.Controls.Utilities.SetFontForAllControls(this);

            // This handler drives the whole load cycle: every new binding context becomes the
            // displayed entity.
            BindingContextChanged += AssetContent_BindingContextChanged;

            // The column lock is released only around the resize, so that the 0.1 label ratio and
            // the fit take effect; it is then restored.
            Shown += (o, e) =>
            {
                try
                {
                    SmartPropertyGrid.ColumnsLock = false;
                    SmartPropertyGrid.LabelColumnWidthRatio = 0.1;
                    SmartPropertyGrid.AdjustLabelColumn();
                    SmartPropertyGrid.ColumnsLock = true;

                    // Must be set before building, because Build returns without drawing while
                    // _Shown is false.
                    _Shown = true;

                    // When no view model exists yet, one is built with a title of the module
                    // description plus " Information" before the first draw.
                    if (Properties == null)
                    {
                        if (Asset != null)
                        {
                            var name = ((IModuleSettingsPortable)RoadsoftSettings).Module.Description + " Information";
                            Properties = Asset.GetType().BuildModelForView(false, "", name); //extension method
                            Build();
                        }
                    }
                    else
                    {
                        if (Asset != null)
                        {
                            Build();
                        }
                    }
                }
                catch (Exception exception)
                {
                    CommonUtils.DisplayException(exception);
                }
            };

            // Stops entity notifications into a closing form. Clearing _SmartPropertyGrid means
            // any later read of SmartPropertyGrid creates a new grid that is not on the form.
            FormClosing += (o, e) =>
            {
                try
                {
                    // Clearing this stops further Build calls from drawing and suppresses the
                    // unsaved-changes prompt.
                    _Shown = false;
                    if (Asset != null)
                    {
                        Asset.PropertyChanged -= AssetContent_PropertyChanged;
                       
                    }
                    _SmartPropertyGrid = null;
                    BindingContextChanged -= AssetContent_BindingContextChanged;
                }
                catch (Exception exception)
                {
                    CommonUtils.DisplayException(exception);
                }
            }
            ;


            // When permissions change, only Multi-edit and the grid's editability follow here.
            // Save, Undo, Delete and Defaults are set in the binding handler.
            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "Permissions")
                {
                    var enable = Permissions == ModulePermissions.ReadWrite;
                    MultiEditButton.Enabled = enable;
                    if (Properties != null)
                    {
                        BindingDockContent.EnableAllProperties(_SmartPropertyGrid, Properties, enable);
                    }    
                }
            };

            

            // Strips the window chrome so the form acts as docked content.
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            ShowIcon = false;

            TabText = Name;
            Dock = DockStyle.Fill;
            _SmartPropertyGrid.Dock = DockStyle.Fill;
            // This is a static event, so it fires for every grid. The handler ignores clicks from
            // other grids, and Dispose removes the subscription.
            DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.HyperLinkClicked += SmartPropertyGridExtensions_HyperLinkClicked;
        }


        #endregion

        #region Properties

        /// <summary>
        /// The setter toggles Multi-edit, Save, Undo and Defaults together. These buttons already
        /// exist because Initialize built ButtonsPanel.
        /// </summary>
        public bool ShowMultiEditButton
        {
            get
            {
                return _ShowMultiEditButton;
            }
            set
            {
                _ShowMultiEditButton = value;
                _Multiedit.Visible = value;
                _Save.Visible = value;
                _Undo.Visible = value;
                _DefaultsButton.Visible = value;
            }
        }

        /// <summary>
        /// Controls only the Print button, independently of ShowMultiEditButton.
        /// </summary>
        public bool ShowPrintScreenButton
        {
            get
            {
                return _ShowPrintScreenButton;
            }
            set
            {
                _ShowPrintScreenButton = value;
                _Print.Visible = value;
            }
        }

        /// <summary>
        /// The click handler asks for confirmation using the module description, and answering No
        /// leaves the entity untouched. Yes applies the entity's defaults to the model.
        /// </summary>
        private ToolStripMenuItem ApplyDefaultsMenuItem
        {
            get
            {
                if (_ApplyDefaultsMenuItem == null)
                {
                    _ApplyDefaultsMenuItem = new ToolStripMenuItem("Apply");
                    _ApplyDefaultsMenuItem.Click += (sender, args) =>
                    {
                        try
                        {
                            if (MessageBox.Show(
                                "Apply Default Values to the current " +
                                ((IModuleSettingsPortable)RoadsoftSettings).Module.Description +
                                "?",
                                                "Set " + ((IModuleSettingsPortable)RoadsoftSettings).Module.Description +
                                                " to Default:",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.No)
                                return;
                            (Asset as IDefaultableType).ApplyDefaultsToModel();
                            // Refresh makes the grid show the values that the defaults wrote into
                            // the model.
                            _SmartPropertyGrid.Refresh();
                        }
                        catch (Exception exception)
                        {
                            CommonUtils.DisplayException(exception);
                        }
                    };
                }

                return _ApplyDefaultsMenuItem;
            }
        }

        /// <summary>
        /// The setter moves every event hook from the old entity to the new one. This includes
        /// clearing EditCustomFieldLookup, so the previous entity can no longer call back into this
        /// form.
        /// </summary>
        private IDatabaseEntity Asset
        {
            get
            {
                return _Asset;
            }
            set
            {
                if (_Asset != null)
                {
                    _Asset.PropertyChanged -= AssetContent_PropertyChanged;
                    _Asset.Saved -= _Asset_Saved;
                    if (_Asset is IInstanceDataEntity)
                    {
                        var instanceData = (IInstanceDataEntity)_Asset;
                        instanceData.CustomFieldsDefinitionChanged -= InstanceData_CustomFieldsDefinitionChanged;
                        instanceData.EditCustomFieldLookup = null;  
                        instanceData.CustomFieldDataChanged -= InstanceData_CustomFieldDataChanged;
                    }
                }

                _Asset = value;

                // A new entity always starts clean here, whatever its own IsDirty reports.
                // PropertyChanged later re-reads the real state.
                Dirty = false;
                _Type = null;

                if (_Asset != null)
                {
                    _SmartPropertyGrid.Visible = true;
                    _Asset.PropertyChanged += AssetContent_PropertyChanged;
                    _Asset.Saved += _Asset_Saved;
                    _Type = Asset.GetType();

                    // Builds a fresh model titled "Information". The module-description title is
                    // used only when Build or Shown find Properties still null.
                    Properties = Asset.GetType().BuildModelForView(true, "", "Information");
                }
                else
                {
                    _SmartPropertyGrid.Visible = false;
                }

                // Dirty is false at this point, so this always calls Build and resets the button
                // styling. Build draws nothing until the form has been shown.
                ApplyDirtyState(Dirty);
            }
        }

        /// <summary>
        /// Notifies AssetSaved listeners, then restyles the buttons from the cached flag. A clean
        /// flag also rebuilds the grid.
        /// </summary>
        private void _Asset_Saved(object sender, EventArgs e)
        {
            OnAssetSaved();
            ApplyDirtyState(Dirty);
        }

        /// <summary>
        /// Flow runs right to left, so the first control added, Delete, sits at the far right. The
        /// order from right to left is Delete, Save, Undo, Multi-edit, Defaults, Print.
        /// </summary>
        private FlowLayoutPanel ButtonsPanel
        {
            get
            {
                if (_ButtonsPanel == null)
                {
                    _ButtonsPanel = new FlowLayoutPanel()
                    {
                        Dock = DockStyle.Bottom,
                        FlowDirection = FlowDirection.RightToLeft,
                        AutoSize = true,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink
                    };


                    _ButtonsPanel.Controls.Add(DeleteButton);
                    _ButtonsPanel.Controls.Add(SaveButton);
                    _ButtonsPanel.Controls.Add(UndoButton);
                    _ButtonsPanel.Controls.Add(MultiEditButton);
                    _ButtonsPanel.Controls.Add(DefaultsButton);
                    _ButtonsPanel.Controls.Add(PrintButton);
                }

                return _ButtonsPanel;
            }
        }

        /// <summary>
        /// The click casts Asset to ICopyable. An entity that lacks that interface throws, and the
        /// handler catches the error and displays it.
        /// </summary>
        private MenuItem CopyPropertiesMenuItem
        {
            get
            {
                if (_CopyPropertiesMenuItem == null)
                {
                    _CopyPropertiesMenuItem = new MenuItem(
                        "Copy Data...",
                        (sender, args) =>
                        {
                            try
                            {
                                ((ICopyable)Asset).CopyData();
                            }
                            catch (Exception exception)
                            {
                                CommonUtils.DisplayException(exception);
                            }
                        });
                }

                return _CopyPropertiesMenuItem;
            }
        }

        /// <summary>
        /// Despite its name, Build checks this flag, together with write permission and the
        /// desktop-client application type, before inserting the Edit Location link.
        /// </summary>
        public bool ShowDefaultEditButton { get; set; } = true;
        /// <summary>
        /// Menu opened by the Defaults button, with Edit listed before Apply.
        /// </summary>
        private ContextMenuStrip DefaultContextMenuStrip
        {
            get
            {
                if (_DefaultContextMenuStrip == null)
                {
                    _DefaultContextMenuStrip = new ContextMenuStrip();
                    _DefaultContextMenuStrip.Items.Add(EditDefaultsMenuItem);
                    _DefaultContextMenuStrip.Items.Add(ApplyDefaultsMenuItem);
                }

                return _DefaultContextMenuStrip;
            }
        }

        /// <summary>
        /// Clicking the button opens DefaultContextMenuStrip at the cursor instead of acting
        /// directly.
        /// </summary>
        private Button DefaultsButton
        {
            get
            {
                if (_DefaultsButton == null)
                {
                    _DefaultsButton = new Button
                    {
                        Name = "Defaults",
                        Text = "Defaults",
                        Image = Resources.book_edit,
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        Margin = new Padding(3),
                        Padding = new Padding(2),
                        Visible = _ShowMultiEditButton
                    };


                    _DefaultsButton.Click += _DefaultsButton_MouseClick;
                }

                return _DefaultsButton;
            }
        }

        private bool Dirty
        {
            get
            {
                return _Dirty;
            }
            set
            {
                _Dirty = value;
            }
        }

        /// <summary>
        /// Opens a modal dialog on the entity's Defaults object. ShowDialog(this) blocks until the
        /// user closes it.
        /// </summary>
        private ToolStripMenuItem EditDefaultsMenuItem
        {
            get
            {
                if (_EditDefaultsMenuItem == null)
                {
                    _EditDefaultsMenuItem = new ToolStripMenuItem("Edit");
                    _EditDefaultsMenuItem.Click += (sender, args) =>
                    {
                        try
                        {
                            var dockContent = new DefaultValuesDockContent()
                            {
                                Defaultable = (Asset as IDefaultableType).Defaults
                            };
                            DALRINOR.WinForms.Controls.Utilities.SetFontForAllControls(dockContent);
                            dockContent.ShowDialog(this);
                        }
                        catch (Exception exception)
                        {
                            CommonUtils.DisplayException(exception);
                        }
                    };
                }


                return _EditDefaultsMenuItem;
            }
        }

        /// <summary>
        /// Click raises MultiEditRequested. Enablement follows ReadWrite permission in both the
        /// binding handler and the Permissions change handler.
        /// </summary>
        private Button MultiEditButton
        {
            get
            {
                if (_Multiedit == null)
                {
                    _Multiedit = new Button()
                    {
                        Name = "Multiedit",
                        Text = "Multi-edit",
                        Image = Resources.table_multiple,
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        Margin = new Padding(3),
                        Padding = new Padding(2),
                        Visible = _ShowMultiEditButton
                    };


                    _Multiedit.Click += Multiedit_MouseClick;
                }

                return _Multiedit;
            }
        }

        /// <summary>
        /// After pasting copied data into the entity, the grid is refreshed so the pasted values
        /// appear.
        /// </summary>
        private MenuItem PastePropertiesMenuItem
        {
            get
            {
                if (_PastePropertiesMenuItem == null)
                {
                    _PastePropertiesMenuItem = new MenuItem(
                        "Paste Data...",
                        (sender, args) =>
                        {
                            try
                            {
                                ((ICopyable)Asset).PasteCopiedData();
                                _SmartPropertyGrid.Refresh();
                            }
                            catch (Exception exception)
                            {
                                CommonUtils.DisplayException(exception);
                            }
                        });
                }

                return _PastePropertiesMenuItem;
            }
        }

        /// <summary>
        /// Visibility comes from ShowPrintScreenButton after creation, not from the multi-edit flag
        /// used by the other buttons.
        /// </summary>
        private Button PrintButton
        {
            get
            {
                if (_Print == null)
                {
                    _Print = new Button
                    {
                        Name = "Print",
                        Text = "Print",
                        Image = Resources.printer,
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        Margin = new Padding(3),
                        Padding = new Padding(2)
                    };


                    _Print.Click += Print_MouseClick;
                    _Print.Visible = ShowPrintScreenButton;
                }

                return _Print;
            }
        }

        /// <summary>
        /// Read by Build and the Shown handler, which build a model only when this is null. The
        /// Asset setter and the custom-field handlers write to it.
        /// </summary>
        private DynamicPropertyListBase Properties
        {
            get
            {
                return _Properties;
            }
            set
            {
                _Properties = value;
            }
        }

        /// <summary>
        /// The Click handler saves the entity and then refreshes the grid.
        /// </summary>
        private Button SaveButton
        {
            get
            {
                if (_Save == null)
                {
                    _Save = new Button()
                    {
                        Name = "Save",
                        Text = "Save",
                        Image = Resources.save,
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        Margin = new Padding(3),
                        Padding = new Padding(2),
                        Visible = _ShowMultiEditButton
                    };


                    _Save.Click += Save_MouseClick;
                }

                return _Save;
            }
        }

        /// <summary>
        /// Click raises DeleteLocationRequested; the entity itself is not deleted here.
        /// </summary>
        private Button DeleteButton
        {
            get
            {
                if (_Delete == null)
                {
                    _Delete = new Button()
                    {
                        Name = "Delete",
                        Text = "Delete",
                        Image = Resources.delete,
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        Margin = new Padding(3),
                        Padding = new Padding(2),
                        Visible = _ShowMultiEditButton
                    };


                    _Delete.Click += Delete_MouseClick;
                }

                return _Delete;
            }
        }

        /// <summary>
        /// Created on first access with the shared editable-with-comments style. Its expansion
        /// events are recorded so that rebuilds can restore them.
        /// </summary>
        public PropertyGrid SmartPropertyGrid
        {
            get
            {
                // SMART PropertyGrid
                if (_SmartPropertyGrid == null)
                {
                    _SmartPropertyGrid = new PropertyGrid
                    {
                        Dock = DockStyle.Fill,
                        AutoScroll = true
                    };


                    _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

                    _SmartPropertyGrid.PropertyExpanded += _SmartPropertyGrid_PropertyExpanded;
                }

                return _SmartPropertyGrid;
            }
        }

        /// <summary>
        /// Inserts or updates the latest expanded state for the property's display name. Build
        /// passes this map to EnableAllProperties after each rebuild.
        /// </summary>
        private void _SmartPropertyGrid_PropertyExpanded(object sender, PropertyExpandedEventArgs e)
        {
            try
            {
                if (_PropertyNameExpansionState.ContainsKey(e.PropertyEnum.Property.DisplayName))
                {
                    _PropertyNameExpansionState[e.PropertyEnum.Property.DisplayName] = e.Expanded;
                }
                else
                {
                    _PropertyNameExpansionState.Add(e.PropertyEnum.Property.DisplayName, e.Expanded);
                }
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private Button UndoButton
        {
            get
            {
                if (_Undo == null)
                {
                    _Undo = new Button()
                    {
                        Name = "Undo",
                        Text = "Undo",
                        Image = Resources.undo_blue,
                        ImageAlign = ContentAlignment.MiddleCenter,
                        TextAlign = ContentAlignment.MiddleLeft,
                        TextImageRelation = TextImageRelation.ImageBeforeText,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        AutoSize = true,
                        Margin = new Padding(3),
                        Padding = new Padding(2),
                        Visible = _ShowMultiEditButton
                    };


                    _Undo.Click += Undo_MouseClick;
                }

                return _Undo;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The freeze is paired with EndVerticalFreeze in the finally block, so the grid is
        /// unfrozen on every path, including the early returns.
        /// </summary>
        public void Build()
        {
            try
            {
                SmartPropertyGrid.BeginVerticalFreeze();

                // A form that is being disposed, or has been disposed, is not touched.
                if (Disposing || IsDisposed)
                    return;

                // With no entity, the placeholder is shown even before the form has been shown.
                if (Asset == null)
                {
                    ConfigureViewForNoSelection();
                    return;
                }

                if (_Shown)
                {
                    // The grid is hidden while it is cleared and refilled, and made visible again
                    // at the end of this branch.
                    SmartPropertyGrid.Visible = false;
                    SmartPropertyGrid.Clear();
                    var enabled = Permissions == ModulePermissions.ReadWrite;

                    if (Properties == null)
                    {
                        var name = ((IModuleSettingsPortable)RoadsoftSettings).Module.Description + " Information";
                        Properties = Asset.GetType().BuildModelForView(false, "", name); //extension method
                    }
                    // Per-module field view settings are applied to the model before the grid is
                    // built from it.
                    BindingDockContent.ApplySettingsToPropertyList(RoadsoftSettings.ModulePropertyGridAssetFieldViewSettings, Properties);
                    SmartPropertyGrid?.BuildFromModel(
                            Properties,
                            Asset,
                            false);


                    // The link is inserted relative to the second property: FirstProperty advanced
                    // once. 2000 is passed as its identifier.
                    if (enabled && ShowDefaultEditButton && RoadsoftSettings.ApplicationType == RoadsoftSuiteApplicationType.DesktopClient)
                    {
                        var lastProp = SmartPropertyGrid.FirstProperty;
                        lastProp.MoveNext();
                        var link = SmartPropertyGrid.InsertHyperLinkProperty(lastProp, 2000, "Edit Location...", "Edit the linear referenced location.");

                        SmartPropertyGrid.HyperLinkPropertyClicked += (sender, args) =>
                            {
                                try
                                {
                                    // Only clicks on this link are turned into a Reference
                                    // hyperlink event, which the shared hyperlink handler converts
                                    // into EditLocationRequested.
                                    if (args.PropertyEnum.Property == link.Property)
                                    {
                                        SmartPropertyGridExtensions_HyperLinkClicked(sender,
                                                                               new SPGExtensionsHyperlinkEventArgs(
                                                                                   SmartPropertyGrid,
                                                                                   args,
                                                                                   SmartPropertyGridExtensions
                                                                                         .PropertyTypeIDs.Reference,
                                                                                   null,
                                                                                   Asset));
                                    }
                                }
                                catch (Exception exception)
                                {
                                    CommonUtils.DisplayException(exception);
                                }
                            };
                    }

                    // The label column is refitted to the new rows, with the lock released only
                    // for the fit.
                    SmartPropertyGrid.ColumnsLock = false;
                    SmartPropertyGrid.AdjustLabelColumn();
                    SmartPropertyGrid.ColumnsLock = true;
                    // Makes every property editable or read-only from the permission, and restores
                    // expanded states from the recorded map.
                    BindingDockContent.EnableAllProperties(SmartPropertyGrid, Properties, enabled, _PropertyNameExpansionState);
                    SmartPropertyGrid.Visible = true;
                }
            }
            finally
            {
                SmartPropertyGrid.EndVerticalFreeze();
            }
        }

        /// <summary>
        /// Shows a single "No Asset Selected" category and disables all six buttons. The binding
        /// handler enables them again when an entity arrives.
        /// </summary>
        private void ConfigureViewForNoSelection()
        {
            SmartPropertyGrid.Clear();
            SmartPropertyGrid.Visible = true;
            SmartPropertyGrid.AppendRootCategory(0, "No Asset Selected");

            DeleteButton.Enabled = false;
            SaveButton.Enabled = false;
            UndoButton.Enabled = false;
            PrintButton.Enabled = false;
            MultiEditButton.Enabled = false;
            DefaultsButton.Enabled = false;
        }

        /// <summary>
        /// Besides the base disposal, this drops the custom-field hooks on the current entity and
        /// the static hyperlink subscription. Without that, the static event would keep this form
        /// reachable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_Asset is IInstanceDataEntity)
            {
                var instanceData = (IInstanceDataEntity)_Asset;
                instanceData.CustomFieldsDefinitionChanged -= InstanceData_CustomFieldsDefinitionChanged;
                instanceData.EditCustomFieldLookup = null;
                instanceData.CustomFieldDataChanged -= InstanceData_CustomFieldDataChanged;
            }

            BindingContextChanged -= AssetContent_BindingContextChanged;
            DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.HyperLinkClicked -= SmartPropertyGridExtensions_HyperLinkClicked;
        }

        public void HideButtons()
        {
            ButtonsPanel.Visible = false;
        }

        /// <summary>
        /// Delete is left as it is; only Undo and Save are forced visible.
        /// </summary>
        public void ShowOnlySaveUndoButtons()
        {
            _Undo.Visible = true;
            _Save.Visible = true;
            _Print.Visible = false;
            _Multiedit.Visible = false;
            _DefaultsButton.Visible = false;
        }

        /// <summary>
        /// The grid is added before the panel. WinForms docks the last-added control first, so the
        /// bottom panel takes its height and the grid fills what remains.
        /// </summary>
        private void Initialize()
        {
            Controls.Add(SmartPropertyGrid);
            Controls.Add(ButtonsPanel);
            Dock = DockStyle.Fill;
            // Mono lays out an auto-sized form's controls only when the form grows, so the docked grid kept its first size.
            AutoSize = false;

            // The user cannot close or hide this content from its tab.
            HideOnClose = false;
            CloseButton = false;
            CloseButtonVisible = false;
        }

        /// <summary>
        /// Dirty is cleared only after Asset.Save returns. If the save throws, the error reaches
        /// the caller's handler and the flag stays true.
        /// </summary>
        private void Save()
        {

            Asset.Save();
            Dirty = false;
        }

        /// <summary>
        /// As with Save, the flag is cleared only when Asset.Undo returns normally.
        /// </summary>
        private void Undo()
        {
            Asset.Undo();
            Dirty = false;
        }

        private void _DefaultsButton_MouseClick(object sender, EventArgs e)
        {
            try
            {
                DefaultContextMenuStrip.Show(Cursor.Position);
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// The prompt appears only while the form is shown and both the cached flag and the entity
        /// report changes. At this point Asset still refers to the previous entity, so Yes saves it
        /// and No reverts it.
        /// </summary>
        private void AssetContent_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {   
                if (_Shown && Dirty && Asset.IsDirty)
                {
                    switch (MessageBox.Show(
                        "The current selection has unsaved changes.  Would you like to save changes?",
                        "Revert current selection changes?",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            Save();
                            break;
                        case DialogResult.No:
                            Undo();
                            break;
                    }
                }

                // Assigning Asset runs the setter, which rehooks events, builds a new model and
                // resets the dirty state for the new entity.
                Asset = (IDatabaseEntity)BindingContext;

                if (Asset != null)
                {
                    // Clears any data bindings on the buttons so that none stay tied to the
                    // previous entity.
                    SaveButton.DataBindings.Clear();
                    DeleteButton.DataBindings.Clear();
                    UndoButton.DataBindings.Clear();
                    PrintButton.Enabled = true;

                    // Save, Undo, Defaults and Delete are enabled only with ReadWrite permission.
                    // Print is enabled for any permission.
                    if (Permissions == ModulePermissions.ReadWrite)
                    {
                        SaveButton.Enabled = true;
                        UndoButton.Enabled = true;
                        DefaultsButton.Enabled = true;
                        DeleteButton.Enabled = true;
                    }
                    else
                    {
                        SaveButton.Enabled = false;
                        UndoButton.Enabled = false;
                        DefaultsButton.Enabled = false;
                        DeleteButton.Enabled = false;
                    }

                    MultiEditButton.Enabled = Permissions == ModulePermissions.ReadWrite;
                }
                else
                {
                    ConfigureViewForNoSelection();
                }

                // Each event is removed before it is added, so binding the same entity again does
                // not subscribe twice. The entity's custom fields are also loaded into the model.
                if (BindingContext is IInstanceDataEntity instanceData)
                {
                    Properties.InstanceProperties = instanceData.CustomData.CustomFields;
                    instanceData.CustomFieldsDefinitionChanged -= InstanceData_CustomFieldsDefinitionChanged;
                    instanceData.CustomFieldsDefinitionChanged += InstanceData_CustomFieldsDefinitionChanged;
                    instanceData.EditCustomFieldLookup = InstanceData_CustomFieldsLookupEditRequested;
                    instanceData.CustomFieldDataChanged -= InstanceData_CustomFieldDataChanged;
                    instanceData.CustomFieldDataChanged += InstanceData_CustomFieldDataChanged;
                }

                

                // The final Build runs after the custom fields are in the model, so they appear as
                // rows.
                Build();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Re-reads IsDirty after every entity property change. A clean result, for example after
        /// an edit is reverted, rebuilds the grid; a dirty result only restyles the buttons.
        /// </summary>
        private void AssetContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (Asset == null)
                {
                    return;
                }

                Dirty = Asset.IsDirty;
                ApplyDirtyState(Dirty);
                
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Every new font is derived from UndoButton.Font, so Save and Delete copy Undo's family
        /// and size. Dirty makes the three buttons bold and red. Clean rebuilds the grid and
        /// returns them to regular style and the default colour.
        /// </summary>
        private void ApplyDirtyState(bool dirty)
        {

            if (!dirty)
            {
                Build();
                UndoButton.Font = new Font(UndoButton.Font, FontStyle.Regular);
                UndoButton.ForeColor = Control.DefaultForeColor;
                SaveButton.Font = new Font(UndoButton.Font, FontStyle.Regular);
                SaveButton.ForeColor = Control.DefaultForeColor;
                DeleteButton.Font = new Font(UndoButton.Font, FontStyle.Regular);
                DeleteButton.ForeColor = Control.DefaultForeColor;
            }
            else
            {
                UndoButton.Font = new Font(UndoButton.Font, FontStyle.Bold);
                UndoButton.ForeColor = Color.Red;
                SaveButton.Font = new Font(UndoButton.Font, FontStyle.Bold);
                SaveButton.ForeColor = Color.Red;
                DeleteButton.Font = new Font(UndoButton.Font, FontStyle.Bold);
                DeleteButton.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Reloads the custom field values into the model and rebuilds, so the grid shows the
        /// entity's current custom data.
        /// </summary>
        private void InstanceData_CustomFieldDataChanged(object sender, EventArgs e)
        {
            if(BindingContext is IInstanceDataEntity instanceData)
            {
                Properties.InstanceProperties = instanceData.CustomData.CustomFields;
            }
            Build();
        }

        /// <summary>
        /// The field instance for the first new column is looked up before Build, because Build
        /// clears and refills the grid rows. It is selected after the rebuild. Adding one column
        /// therefore rebuilds the grid and focuses that column's row.
        /// </summary>
        private void InstanceData_CustomFieldsDefinitionChanged(object sender, CustomFieldsDefinitionChangedEventArgs e)
        {
            if (BindingContext is IInstanceDataEntity instanceData)
            {
                Properties.InstanceProperties = instanceData.CustomData.CustomFields;
                PropertyInstanceBase changedProp = null;
                if (e.NewColumns.Any())
                {
                    changedProp = instanceData.CustomData.FieldInstanceForColumn(e.NewColumns.First());
                }
                Build();
                if (e.NewColumns.Any())
                {
                    SelectRow(changedProp);
                }
            }
        }

        /// <summary>
        /// Walks the grid from the first displayed property, comparing each row's value target with
        /// the instance. If no row matches, the walk stops on the last property and that row is
        /// selected.
        /// </summary>
        private void SelectRow(PropertyInstanceBase propInstance)
        {
            var prop = _SmartPropertyGrid.FirstDisplayedProperty;
            while(prop.Property != _SmartPropertyGrid.LastProperty.Property) 
            {
                if(prop.Property?.Value?.TargetInstance == propInstance)
                {
                    break;
                }
                prop.MoveNext();
            }
            if (prop != null)
            {
                _SmartPropertyGrid.SelectAndFocusProperty(prop);
            }
        }

        /// <summary>
        /// Passes the custom-field lookup request straight to CustomFieldLookupEditRequested
        /// subscribers.
        /// </summary>
        private void InstanceData_CustomFieldsLookupEditRequested(object sender, CustomFieldForeignEntityEditEventArgs e)
        {
            OnCustomFieldLookupEditRequested(e);
        }
        /// <summary>
        /// The form does no multi-edit work itself; it only notifies the host.
        /// </summary>
        private void Multiedit_MouseClick(object sender, EventArgs e)
        {
            try
            {
                OnMultiEditRequested();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void Print_MouseClick(object sender, EventArgs e)
        {
            try
            {
                OnPrintScreenReportRequested();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void Save_MouseClick(object sender, EventArgs e)
        {
            try
            {
                Save();
                SmartPropertyGrid.Refresh();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Raises the delete request for the host to handle, then refreshes the grid.
        /// </summary>
        private void Delete_MouseClick(object sender, EventArgs e)
        {
            try
            {
                OnDeleteLocationRequested();
                SmartPropertyGrid.Refresh();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Raised from the entity's Saved event, before the buttons are restyled.
        /// </summary>
        public event EventHandler AssetSaved;

        /// <summary>
        /// Carries the PropertyInfo found by name on the entity's runtime type, along with the
        /// entity itself.
        /// </summary>
        public event EventHandler<LookupEditEventArgs> LookupEditRequested;

        public event EventHandler<CustomFieldForeignEntityEditEventArgs> CustomFieldLookupEditRequested;

        public event EventHandler MultiEditRequested;

        /// <summary>
        /// Raised both by the Edit Location link and by Reference or New hyperlinks in the grid.
        /// </summary>
        public event EventHandler EditLocationRequested;

        public event EventHandler DeleteLocationRequested;

        public event EventHandler PrintScreenReportRequested;

        public event EventHandler UndoActivated;
        
        /// <summary>
        /// The event is static, so clicks from other forms' grids are ignored. Lookup resolves the
        /// property by name and raises LookupEditRequested. Reference and New raise
        /// EditLocationRequested, Nullify raises DeleteLocationRequested, and any other kind
        /// throws.
        /// </summary>
        private void SmartPropertyGridExtensions_HyperLinkClicked(object sender, SPGExtensionsHyperlinkEventArgs e)
        {
            if (e.Grid == SmartPropertyGrid)
            {
                switch (e.LinkClicked)
                {
                    case SmartPropertyGridExtensions.PropertyTypeIDs.Lookup:

                        var asset = (IDatabaseEntity)e.BindingContext;
                        // Type.GetProperty returns null when no public property has that name, and
                        // that null is passed on in the event arguments.
                        var property = asset.GetType().GetProperty(e.LinkPropertyData.Property);
                        OnLookupEditRequested(property, asset);
                        break;
                    case SmartPropertyGridExtensions.PropertyTypeIDs.Reference:

                        OnEditLocationRequested();
                        break;

                    case SmartPropertyGridExtensions.PropertyTypeIDs.Nullify:

                        OnDeleteLocationRequested();
                        break;

                    case SmartPropertyGridExtensions.PropertyTypeIDs.New:

                        OnEditLocationRequested();
                        break;
                    default:

                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Reverts the entity and refreshes the grid before notifying UndoActivated listeners, so
        /// they see the restored values.
        /// </summary>
        private void Undo_MouseClick(object sender, EventArgs e)
        {
            try
            {
                Undo();
                SmartPropertyGrid.Refresh();
                OnUndoActivated();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Every On method uses a null-conditional invoke, so raising an event with no subscribers
        /// does nothing.
        /// </summary>
        private void OnAssetSaved()
        {
            AssetSaved?.Invoke(this, EventArgs.Empty);
        }

        private void OnCustomFieldLookupEditRequested(CustomFieldForeignEntityEditEventArgs e)
        {
            CustomFieldLookupEditRequested?.Invoke(this, e);
        }

        private void OnDeleteLocationRequested()
        {
            DeleteLocationRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnEditLocationRequested()
        {
            EditLocationRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnLookupEditRequested(PropertyInfo propertyInfo, object targetInstance)
        {
            LookupEditRequested?.Invoke(this, new LookupEditEventArgs(propertyInfo, targetInstance));
        }

        private void OnMultiEditRequested()
        {
            MultiEditRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnPrintScreenReportRequested()
        {
            PrintScreenReportRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnUndoActivated()
        {
            UndoActivated?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }

}
