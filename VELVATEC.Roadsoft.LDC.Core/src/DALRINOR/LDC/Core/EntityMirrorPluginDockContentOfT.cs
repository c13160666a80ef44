/*
 * A docked WinForms editor for one mirrored shape layer of type T. It stacks a row of
 * previous/selected/next buttons, an action row (Defaults on the left, Save/Add/Adjust on the
 * right) and an inner DockPanel that hosts the asset form, document attachments and one list pane
 * per sub-asset or activity model. Selecting a shape on the map loads the matching record from the
 * DB set into the data manager, whose CurrentDataChanged event then refreshes the navigation
 * buttons. On Load the pane layout is restored from XML in the module settings, and it falls back
 * to a default layout when that XML is empty, fails to load or lacks a known pane. Events from the
 * model lists are raised again as this class's IForeignModelHandler events.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.EntityMirroring;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.WinForms.Controls;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Core.Properties;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using WeifenLuo.WinFormsUI.Docking;

#endregion

namespace DALRINOR.LDC.Core
{
    /// <summary>
    /// T must have a parameterless constructor because the Edit defaults menu item creates a blank
    /// T to reach its default values.
    /// </summary>
    public sealed class EntityMirrorPluginDockContent<T> : EntityMirrorPluginDockContent, IForeignModelHandler
        where T : class, IMirrorableShapeEntity, new()
    {
        #region Fields

        /// <summary>
        /// The DB set supplies records by shape ID, the module type and user icon, the shape
        /// layer's image resource name and the entity initializer that lists sub-asset and activity
        /// models.
        /// </summary>
        private readonly RoadsoftShapeDBSet<T>                            _DBSet;
        /// <summary>
        /// Created in the constructor rather than lazily because MainPanel places it in its third
        /// row, which takes all remaining height.
        /// </summary>
        private readonly DockPanel                                        _DockPanel;
        private readonly RoadsoftLayerType                                _LayerType;
        /// <summary>
        /// Looked up in LDCManager.MapLayers by the layer's TatukLayerName and cast, so the
        /// registered layer must be an LDCSqlMapLayer or construction throws.
        /// </summary>
        private readonly LDCSqlMapLayer                                   _MapLayer;
        /// <summary>
        /// Keyed by each list pane's PersistString, so the dock XML deserializer can map saved
        /// entries back to live panes; InitializeModelLists rebuilds it.
        /// </summary>
        private readonly Dictionary<string, ModelListInitializationHelper> _ModelListHelper;
        private readonly IRoadsoftModuleSettings                          _Settings;

        /// <summary>
        /// Backing fields for controls built on first read of their matching property and reused
        /// afterward.
        /// </summary>
        private TableLayoutPanel    _ActionPanel;
        private Button              _AddButton;
        private Button              _AdjustButton;
        private AssetContent        _AssetContent;
        private DocsForm            _DocumentAttachments;
        private Button              _DefaultsButton;
        private Panel               _JustForLooksPanel;
        private FlowLayoutPanel     _LeftActionPanel;
        private TableLayoutPanel    _MainPanel;
        private Button              _NextButton;
        private Button              _PrevButton;
        private FlowLayoutPanel     _RightActionPanel;
        private Button              _SaveButton;
        private Button              _SelectedButton;
        private TableLayoutPanel    _SelectionPanel;
        private Bitmap _ModuleBitmap;
        
        private ToolStripMenuItem _EditDefaultsMenuItem;
        private ToolStripMenuItem _ApplyDefaultsMenuItem;
        private ContextMenuStrip _DefaultContextMenuStrip;
        private System.Resources.ResourceManager _ResourceManager;

        #endregion

        #region Properties

        /// <summary>
        /// Set once in the constructor; its concrete type depends on the entity initializer's type.
        /// </summary>
        public EntityMirrorDataManager<T> DataManager { get; }

        #endregion

        #region Constructors

        public EntityMirrorPluginDockContent(RoadsoftShapeDBSet<T> dbSet, LDCManager ldcManager, RoadsoftModuleType module, System.Resources.ResourceManager resourceManager, IRoadsoftModuleSettings settings) : base(null)
        {
            _ModelListHelper = new Dictionary<string, ModelListInitializationHelper>();
            // With DocumentStyle.DockingWindow and both portions at 0.50, left- and right-docked
            // panes each take half the panel width when shown; sub-asset lists default to the left
            // and activity lists to the right.
            _DockPanel       = new DockPanel
            {
                Dock         = DockStyle.Fill,
                DocumentStyle = DocumentStyle.DockingWindow,
                DockRightPortion = 0.50,
                DockLeftPortion = .50,
            };
            _ResourceManager = resourceManager;
            _DBSet           = dbSet;
            _Settings     = settings;

            _LayerType = module.GetLayerForModule();
            // The layer is chosen from the module, so each module type maps to exactly one map
            // layer here.
            _MapLayer  = (LDCSqlMapLayer) ldcManager.MapLayers[_LayerType.TatukLayerName];

            // Reading MainPanel builds the selection row, action row and buttons. SelectedButton's
            // text reads _MapLayer.DisplayName, so _MapLayer must be assigned before this line.
            Controls.Add(MainPanel);
            // ModuleBitmap reads _DBSet and _ResourceManager, which is why both are assigned
            // above.
            Icon = Icon.FromHandle(ModuleBitmap.GetHicon());

            CloseButton        = false;
            CloseButtonVisible = false;
            ImplementsModule   = module;
            LDCManager         = ldcManager;

            Text = _MapLayer.DisplayName;

            // Drainage structures get their own data manager when the initializer's type equals
            // that manager's ENTITY_TYPE constant; every other entity type uses the generic
            // manager.
            if(dbSet.EntityInitializer.Type == DrainageStructureDataManger<T>.ENTITY_TYPE)
            {
                DataManager = new DrainageStructureDataManger<T>(dbSet);
            }
            else
            {
                DataManager = new EntityMirrorDataManager<T>(dbSet);
            }
            // Subscribed before any entity is loaded, so the first selection already updates the
            // navigation buttons.
            DataManager.CurrentDataChanged += DataManager_CurrentDataChanged;
            
            // The saved dock layout is applied on Load, not in the constructor.
            Load += EntityMirrorPluginDockContent_Load;
            // Map selection is the path by which an entity becomes current; see
            // MapLayer_SelectionChanged.
            _MapLayer.SelectionChanged += MapLayer_SelectionChanged;
            
            // Reset puts the panels back in the default layout (also for the next start); lock
            // sets whether the panes can be dragged from the DockLockState setting.
            ResetDelegate = ResetDockPanelState;
            LockDelegate  = SetLockPanelState;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Built on first use with the data manager; the first read normally happens while the dock
        /// layout is being restored.
        /// </summary>
        public DocsForm DocumentAttachments => _DocumentAttachments ?? (_DocumentAttachments = new DocsForm(DataManager));

        public override RoadsoftModuleType ImplementsModule { get; }

        /// <summary>
        /// The trailing Apply binds to the parenthesised assignment, not to the ?? result, so the
        /// delete handler is attached once when the form is created and not on every read. The same
        /// holds for the Apply chains on the buttons below.
        /// </summary>
        internal AssetContent AssetContent => _AssetContent ?? (_AssetContent = new AssetContent(_Settings)
        {
            TabText = "Asset Content",
            CloseButtonVisible = false,
            Permissions = ModulePermissions.ReadWrite,
            Settings = _Settings,
            ShowDefaultEditButton = false,
            BindingContext = DataManager.CurrentEntity,
            ShowPrintScreenButton = false,
            ShowMultiEditButton = false
        }).Apply(_ => _.DeleteLocationRequested += _AssetContent_DeleteLocationRequested);

        /// <summary>
        /// One auto-sized row with two auto-sized columns: the Defaults panel in column 0 and the
        /// Save/Add/Adjust panel in column 1.
        /// </summary>
        private TableLayoutPanel ActionPanel => _ActionPanel ?? (_ActionPanel = new TableLayoutPanel
        {
            Dock        = DockStyle.Fill,
            AutoSize    = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Anchor      = AnchorStyles.Left | AnchorStyles.Right,
            Padding     = new Padding(0),
            Margin      = new Padding(0),
            RowStyles   =
            {
                new RowStyle(SizeType.AutoSize)
            },
            ColumnStyles =
            {
                new ColumnStyle(SizeType.AutoSize),
                new ColumnStyle(SizeType.AutoSize)
            },
            Controls =
            {
                {
                    LeftActionPanel,
                    0,
                    0
                },
                {
                    RightActionPanel,
                    1,
                    0
                }
            }
        });

        /// <summary>
        /// As with the other action buttons, exceptions from the data manager are caught and shown
        /// to the user instead of escaping the click handler.
        /// </summary>
        private Button AddButton => _AddButton ?? (_AddButton = new Button
        {
            Text  = "Add",
            Size  = new Size(60, 60),
            Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add
        }).Apply(_ => _.Default())
          .Apply(_ => _.Click += (sender, args) =>
        {
            try
            {
                DataManager.AddEntity();
            }
            catch(Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
            }
        });

        private Button AdjustButton => _AdjustButton ?? (_AdjustButton = new Button
        {
            Text  = "Adjust",
            Size  = new Size(60, 60),
            Image = Resources.adjust
        }).Apply(_ => _.Default())
          .Apply(_ => _.Click += (sender, args) =>
        {
            try
            {
                DataManager.AdjustEntity();
            }
            catch(Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
            }
        });

        /// <summary>
        /// Opens the Edit/Apply defaults context menu at the mouse position.
        /// </summary>
        private Button DefaultsButton => _DefaultsButton ?? (_DefaultsButton = new Button
        {
            Image         = Resources.application_cascade,
            TextImageRelation = TextImageRelation.ImageBeforeText,
            Text          = "Defaults",
            AutoSize      = true,
            MinimumSize   = new Size(60, 60),
            Anchor        = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left
        }).Apply(_ => _.Click += (sender, args) =>
        {
            try
            {
                ShowTools();
            }
            catch(Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
            }
        });

        private Panel JustForLooksPanel => _JustForLooksPanel ?? (_JustForLooksPanel = new Panel
        {
            Anchor     = (AnchorStyles.Left | AnchorStyles.Right),
            AutoSize   = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            BackColor  = SystemColors.ActiveBorder,
            Location   = new Point(3, 3),
            Margin     = new Padding(3, 3, 3, 1),
            Name       = "_JustForLooksPanel",
            Padding    = new Padding(1),
            Size       = new Size(344, 64),
            TabIndex   = 39
        });

        private FlowLayoutPanel LeftActionPanel => _LeftActionPanel ?? (_LeftActionPanel = new FlowLayoutPanel
        {
            Dock         = DockStyle.Fill,
            Anchor       = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left,
            Padding      = new Padding(0),
            Margin       = new Padding(0),
            AutoSize     = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            FlowDirection = FlowDirection.LeftToRight,
            Controls =
            {
                DefaultsButton
            }
        });

        /// <summary>
        /// Rows 0 and 1 size to the selection and action rows, and row 2 takes 100 percent of what
        /// is left, so the dock panel fills the rest of the window.
        /// </summary>
        private TableLayoutPanel MainPanel => _MainPanel ?? (_MainPanel = new TableLayoutPanel
        {
            Dock        = DockStyle.Fill,
            AutoSize    = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            RowStyles   =
            {
                new RowStyle(SizeType.AutoSize),
                new RowStyle(SizeType.AutoSize),
                new RowStyle(SizeType.Percent, 100)
            },
            ColumnStyles =
            {
                new ColumnStyle(SizeType.Percent, 100)
            },
            Controls =
            {
                {
                    SelectionPanel,
                    0,
                    0
                },
                {
                    ActionPanel,
                    0,
                    1
                },
                {
                    _DockPanel,
                    0,
                    2
                }
            },
            Padding = new Padding(0),
            Margin  = new Padding(0)
        });

        /// <summary>
        /// Prefers the module's user icon when it is non-null and non-empty; otherwise it takes the
        /// resource named by the shape layer's ImageSource. Either source is cast to byte[].
        /// </summary>
        public override Bitmap ModuleBitmap
        {
            get
            {
                // When neither source yields data the field stays null, so later reads try the
                // lookup again.
                if(_ModuleBitmap == null)
                {
                    var iconData = _DBSet.RoadsoftModuleType.UserIcon != null && !_DBSet.RoadsoftModuleType.UserIcon.IsEmpty()
                                       ? _DBSet.RoadsoftModuleType.UserIcon
                                       : _ResourceManager.GetObject(_DBSet.ShapeLayer.ImageSource);
                    if(iconData != null)
                    {
                        // The decoded image is copied into a new bitmap, so the stream can be
                        // disposed once the copy has been made.
                        using(var stream = new MemoryStream((byte[]) iconData))
                        using(var image = Image.FromStream(stream))
                        {
                            _ModuleBitmap = new Bitmap(image);
                        }
                    }
                }
                return _ModuleBitmap;
            }
        }

        /// <summary>
        /// Its text and Enabled state are set from the data manager in
        /// DataManager_CurrentDataChanged, not here.
        /// </summary>
        private Button NextButton => _NextButton ?? (_NextButton = new Button
        {
            Image   = Resources.resultset_next
        }).Apply(_ => _.Default())
          .Apply(_ => _.Padding = new Padding(0))
          .Apply(_ => _.Margin  = new Padding(0))
          .Apply(_ => _.Click  += (sender, args) =>
          {
              try
              {
                  DataManager.NextEntity();
              }
              catch(Exception ex)
              {
                  DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
              }
          });

        private Button PrevButton => _PrevButton ?? (_PrevButton = new Button
        {
            Image   = Resources.resultset_previous
        }).Apply(_ => _.Default())
          .Apply(_ => _.Margin  = new Padding(0))
          .Apply(_ => _.Padding = new Padding(0))
          .Apply(_ => _.Click += (sender, args) =>
          {
              try
              {
                  DataManager.PreviousEntity();
              }
              catch(Exception ex)
              {
                  DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
              }
          });

        /// <summary>
        /// RightToLeft flow puts the first control rightmost: Save at the far right, then Add, then
        /// Adjust.
        /// </summary>
        private FlowLayoutPanel RightActionPanel => _RightActionPanel ?? (_RightActionPanel = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.RightToLeft,
            Dock        = DockStyle.None,
            Anchor      = AnchorStyles.Right,
            AutoSize    = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Padding     = new Padding(0),
            Margin      = new Padding(0),
            Controls    =
            {
                SaveButton,
                AddButton,
                AdjustButton
            }
        });

        private Button SaveButton => _SaveButton ?? (_SaveButton = new Button
        {
            Text  = "Save",
            Size  = new Size(60, 60),
            Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept
        }).Apply(_ => _.Default())
          .Apply(_ => _.Click += SaveButton_Click);

        /// <summary>
        /// Shows the "No … Selected" text until the data manager reports a current entity, then
        /// shows CurrentEntityText.
        /// </summary>
        private Button SelectedButton => _SelectedButton ?? (_SelectedButton = new Button
        {
            Text      = $@"No {_MapLayer.DisplayName} Selected",
            Dock      = DockStyle.Fill
        }).Apply(_ => _.Default())
          .Apply(_ => _.Margin          = new Padding(0))
          .Apply(_ => _.Padding         = new Padding(0))
          .Apply(_ => _.UseVisualStyleBackColor = false)
          .Apply(_ => _.BackColor       = Color.Yellow)
          .Apply(_ => _.Anchor          = AnchorStyles.Left | AnchorStyles.Right);

        /// <summary>
        /// The middle column takes 100 percent, so the selected-entity button stretches between the
        /// auto-sized Prev and Next buttons.
        /// </summary>
        private TableLayoutPanel SelectionPanel => _SelectionPanel ?? (_SelectionPanel = new TableLayoutPanel
        {
            Dock        = DockStyle.Fill,
            RowStyles   =
            {
                new RowStyle(SizeType.Percent, 100)
            },
            ColumnStyles =
            {
                new ColumnStyle(SizeType.AutoSize),
                new ColumnStyle(SizeType.Percent, 100),
                new ColumnStyle(SizeType.AutoSize)
            },
            Controls =
            {
                {
                    PrevButton,
                    0,
                    0
                },
                {
                    SelectedButton,
                    1,
                    0
                },
                {
                    NextButton,
                    2,
                    0
                }
            },
            AutoSize     = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Padding      = new Padding(0),
            Margin       = new Padding(0)
        });

        #endregion

        #region Methods

        /// <summary>
        /// Lists are built only when none exist yet, so a reset reuses the panes already created.
        /// Calling Show on a pane already in the panel moves it back to its default dock state.
        /// </summary>
        private void ApplyDefaultDockPanelState()
        {
            if(!_ModelListHelper.Any())
            {
                InitializeModelLists();
            }

            // The asset form is the central document; attachments open collapsed at the bottom.
            AssetContent.Show(_DockPanel, DockState.Document);
            DocumentAttachments.Show(_DockPanel, DockState.DockBottomAutoHide);

            Margin = new Padding(0);
            foreach(var modelListHelper in _ModelListHelper.Values)
            {
                modelListHelper.Content.Show(_DockPanel, modelListHelper.DefaultDockState);
            }
        }

        private void ApplySavedDockPanelState()
        {
            // The model lists must exist before loading, because the deserializer resolves their
            // persist strings through _ModelListHelper.
            InitializeModelLists();

            if(BindingContext != null)
            {
                BindForms();
            }

            // An empty setting means no layout was saved, or it was cleared by a reset or an
            // earlier failure.
            var dockState = _Settings.DockPanelStateXML;

            if(string.IsNullOrEmpty(dockState))
            {
                ApplyDefaultDockPanelState();
                return;
            }

            var loadedPersistStrings = new List<string>();

            // Returns the existing instance for each known persist string and records it. A string
            // that matches nothing returns null.
            DeserializeDockContent deserializer = (persistString) =>
            {
                if(persistString == AssetContent.PersistString)
                {
                    loadedPersistStrings.Add(AssetContent.PersistString);
                    return AssetContent;
                }

                if(persistString == DocumentAttachments.PersistString)
                {
                    loadedPersistStrings.Add(DocumentAttachments.PersistString);

                    return DocumentAttachments;
                }

                if(_ModelListHelper.TryGetValue(persistString, out var helper))
                {
                    loadedPersistStrings.Add(helper.Content.PersistString);

                    return helper.Content;
                }

                return null;
            };

            try
            {
                Trace.WriteLine($"Applying saved dock panel state.", typeof(EntityMirrorPluginDockContent).Name);
                // The XML is written as UTF-16 to a memory stream and rewound so LoadFromXml reads
                // from the start. Loading happens inside the writer's using block because
                // disposing the writer would also close the stream.
                using(var stream = new MemoryStream())
                {
                    using(var writer = new StreamWriter(stream, Encoding.Unicode))
                    {
                        writer.Write(dockState);
                        writer.Flush();

                        stream.Seek(0, SeekOrigin.Begin);

                        _DockPanel.LoadFromXml(stream, deserializer);
                    }
                }

                // Every known pane must have been found in the XML. For example, if the entity now
                // has an activity list whose persist string is absent from the saved layout, that
                // pane would never be placed, so the whole saved layout is dropped and the default
                // is applied.
                var dockModelPersistStrings = new List<string> {AssetContent.PersistString, DocumentAttachments.PersistString};
                dockModelPersistStrings.AddRange(_ModelListHelper.Keys);

                foreach(var persistString in dockModelPersistStrings)
                {
                    if(!loadedPersistStrings.Contains(persistString))
                    {
                        Trace.WriteLine($"Reverting DockPanelState to default", typeof(EntityMirrorPluginDockContent).Name);
                        _Settings.DockPanelStateXML = string.Empty;
                        ApplyDefaultDockPanelState();

                        // One missing pane is enough, so the default layout is applied only once.
                        break;
                    }
                }
            }
            catch(Exception ex)
            {
                // Clearing the setting as well as applying the default means the next start does
                // not retry the same failing XML.
                Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) Loading Saved DockPanelState: {ex.ToHumanReadableString()}", typeof(EntityMirrorPluginDockContent).Name);
                _Settings.DockPanelStateXML = string.Empty;
                ApplyDefaultDockPanelState();
            }
        }

        /// <summary>
        /// Points the asset form and every list pane at the current entity; the document
        /// attachments pane is not rebound here.
        /// </summary>
        private void BindForms()
        {
            AssetContent.BindingContext = DataManager.CurrentEntity;

            foreach(var helper in _ModelListHelper.Values)
            {
                var modelListContent = helper.Content;
                modelListContent.BindingContext = DataManager.CurrentEntity;
            }
        }

        /// <summary>
        /// Rebuilds the pane set from scratch. It adds one pane per model whose resolver has
        /// ShowCollectionForm set; sub-assets default to left auto-hide and activities to right
        /// auto-hide.
        /// </summary>
        private void InitializeModelLists()
        {
            _ModelListHelper.Clear();

            var list = _DBSet.EntityInitializer.LocateActivityAndSubAssetsForAsset();

            foreach(var model in list)
            {
                var resolver = model.Resolver;
                if(resolver.ShowCollectionForm == false)
                {
                    continue;
                }

                ModelListContentBase modelListContent;
                DockState            dockState;
                switch(model.Type)
                {
                    case ModuleListModelType.ModelType.Asset:
                    {
                        modelListContent = ModelListContentBase.CreateSubAssetDockContent(resolver, ModulePermissions.ReadWrite, _Settings);
                        dockState         = DockState.DockLeftAutoHide;
                        break;
                    }
                    case ModuleListModelType.ModelType.Activity:
                    {
                        modelListContent = ModelListContentBase.CreateActivityDockContent(resolver, ModulePermissions.ReadWrite, _Settings);
                        dockState         = DockState.DockRightAutoHide;
                        break;
                    }
                    default:
                        // Any model type other than Asset or Activity aborts the build with this
                        // exception.
                        throw new ArgumentOutOfRangeException();
                }
                var editorAttribute = resolver.ForeignRelationshipPropertyType.GetCustomAttribute<ModelEditorAttribute>();
                // Only relationships with no ModelEditorAttribute, or one set to the default
                // editor, have their list events relayed. Otherwise the list is switched to a
                // custom editor and raises nothing through this class.
                if(editorAttribute == null || editorAttribute.Editor == ModelEditorAttribute.EditorType.Default)
                {
                    // modelListContent and resolver are declared inside the loop, so each lambda
                    // captures its own list and resolver. The event args carry the model, that
                    // list's Models and the resolver.
                    modelListContent.ModelSaved    += (sender, args) => OnForeignModelSaved(new ForeignModelEventArgs(args.Model, modelListContent.Models, resolver));
                    modelListContent.ModelCreating += (sender, args) => OnForeignModelCreating(new ForeignModelEventArgs(args.Model, modelListContent.Models, resolver));
                    modelListContent.ModelCreated  += (sender, args) => OnForeignModelCreated(new ForeignModelEventArgs(args.Model, modelListContent.Models, resolver));
                    modelListContent.ModelDeleted  += (sender, args) => OnForeignModelDeleted(new ForeignModelEventArgs(args.Model, modelListContent.Models, resolver));
                }
                else
                {
                    modelListContent.UseCustomEditor = true;
                }

                // Dictionary.Add throws if two list panes report the same PersistString.
                _ModelListHelper.Add(modelListContent.PersistString, new ModelListInitializationHelper(modelListContent, dockState));
            }
        }

        /// <summary>
        /// Wired up as ResetDelegate. Clearing the saved XML first means the default layout is also
        /// what the next Load restores.
        /// </summary>
        private void ResetDockPanelState()
        {
            _Settings.DockPanelStateXML = string.Empty;
            ApplyDefaultDockPanelState();
        }

        /// <summary>
        /// Applies the DockLockState setting to each pane currently in the panel. Panes created
        /// later are not covered until this runs again.
        /// </summary>
        private void SetLockPanelState()
        {
            foreach(var pane in _DockPanel.Panes)
            {
                pane.AllowDockDragAndDrop = LDCManager.Settings.DockLockState;
            }
        }

        private void ShowTools()
        {
            DefaultContextMenuStrip.Show(Cursor.Position);
        }
        private ToolStripMenuItem EditDefaultsMenuItem => _EditDefaultsMenuItem ?? (_EditDefaultsMenuItem = new ToolStripMenuItem("Edit").Apply(_ => _.Click += (sender, args) =>
        {
            try
            {
                // A fresh T is created only to reach its defaults through IDefaultableType. The
                // dialog below is modal and owned by this content.
                var model = new T();

                var content = new DefaultValuesDockContent
                {
                    Defaultable = (model as IDefaultableType).Defaults
                };
                content.SetFontForAllControls();
                content.ShowDialog(this);
            }
            catch(Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }));

        private ToolStripMenuItem ApplyDefaultsMenuItem => _ApplyDefaultsMenuItem ?? (_ApplyDefaultsMenuItem = new ToolStripMenuItem("Apply").Apply(_ => _.Click += (sender, args) =>
        {
            try
            {
                // Without a current entity the click does nothing. Answering No to the prompt
                // leaves the entity unchanged.
                if(DataManager.CurrentEntity != null)
                {
                    if(MessageBox.Show($"Apply Default Values to the current {ImplementsModule.Description}?", $"Set {ImplementsModule.Description} to Default:", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }

                    (DataManager.CurrentEntity as IDefaultableType).ApplyDefaultsToModel();
                }
            }
            catch(Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }));

        /// <summary>
        /// Built once, on first use, with Edit above Apply.
        /// </summary>
        private ContextMenuStrip DefaultContextMenuStrip
        {
            get
            {
                if(_DefaultContextMenuStrip == null)
                {
                    _DefaultContextMenuStrip = new ContextMenuStrip();
                    _DefaultContextMenuStrip.Items.Add(EditDefaultsMenuItem);
                    _DefaultContextMenuStrip.Items.Add(ApplyDefaultsMenuItem);
                }
                return _DefaultContextMenuStrip;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Deletes the current record, then removes its shape from the plugin layer by UID and
        /// saves the layer. The UID is read before CurrentEntity is set to null, so this order must
        /// be kept.
        /// </summary>
        private void _AssetContent_DeleteLocationRequested(object sender, EventArgs e)
        {
            DataManager.CurrentEntity.Delete();

            PluginLayer.Delete(DataManager.CurrentEntity.UID);

            PluginLayer.SaveAll();
            // After the selection is cleared and the entity detached, the asset form no longer
            // shows the deleted record.
            PluginMapLayer.ClearSelections(true);
            DataManager.CurrentEntity = null;
            AssetContent.BindingContext = null;
        }

        /// <summary>
        /// Copies the data manager's navigation text and availability onto the Prev/Next buttons
        /// and the selected-entity button.
        /// </summary>
        private void DataManager_CurrentDataChanged(object sender, EventArgs args)
        {
            NextButton.Text   = DataManager.NextEntityText;
            PrevButton.Text   = DataManager.PrevEntityText;
            NextButton.Enabled = DataManager.HasNextEntity;
            PrevButton.Enabled = DataManager.HasPrevEntity;

            SelectedButton.Text = DataManager.CurrentEntityText;
        }

        private void EntityMirrorPluginDockContent_Load(object sender, EventArgs e)
        {
            try
            {
                // Exceptions that escape the restore are shown to the user instead of failing the
                // Load event.
                ApplySavedDockPanelState();
            }
            catch(Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        private void MapLayer_SelectionChanged(object sender, EventArgs args)
        {
            // An empty selection is ignored, so the current entity stays loaded when the map
            // selection is cleared.
            if(!_MapLayer.SelectedUIDs.Any())
            {
                return;
            }

            // With several shapes selected, only the first selected UID is used.
            var selectedShape = _MapLayer.GetShape(_MapLayer.SelectedUIDs.First());

            // The shape's ID field must hold a boxed long; it is unboxed and then narrowed to int
            // (a stored 42L becomes 42). A boxed int here would throw InvalidCastException.
            var selectedID = (int) (long) selectedShape.GetField("ID");

            DataManager.CurrentEntity = _DBSet.Retrieve(selectedID);
            // The shape UID is copied onto the entity so the delete handler can remove the
            // matching shape from the plugin layer.
            DataManager.CurrentEntity.UID = selectedShape.Uid;
            BindForms();
        }

        /// <summary>
        /// Raised only for list panes that use the default editor; see InitializeModelLists.
        /// </summary>
        public event EventHandler<ForeignModelEventArgs> ForeignModelCreating;
        public event EventHandler<ForeignModelEventArgs> ForeignModelCreated;
        public event EventHandler<ForeignModelEventArgs> ForeignModelSaved;
        public event EventHandler<ForeignModelEventArgs> ForeignModelDeleted;

        private void OnForeignModelCreating(ForeignModelEventArgs e)
        {
            // When there are no subscribers the null-conditional call makes the relay a no-op.
            ForeignModelCreating?.Invoke(this, e);
        }

        private void OnForeignModelCreated(ForeignModelEventArgs e)
        {
            ForeignModelCreated?.Invoke(this, e);
        }

        private void OnForeignModelSaved(ForeignModelEventArgs e)
        {
            ForeignModelSaved?.Invoke(this, e);
        }

        private void OnForeignModelDeleted(ForeignModelEventArgs e)
        {
            ForeignModelDeleted?.Invoke(this, e);
        }

        #endregion

        private void SaveButton_Click(object sender, EventArgs args)
        {
            try
            {
                // Does nothing when no entity is current; save errors are shown to the user
                // instead of being thrown.
                DataManager.CurrentEntity?.Save();
            }
            catch(Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex);
            }
        }
    }
}
