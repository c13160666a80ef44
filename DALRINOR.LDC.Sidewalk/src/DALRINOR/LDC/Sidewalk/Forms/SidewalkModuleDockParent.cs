/*
 * Hosts the sidewalk module as a docking panel. It has two side-of-street controls at the top, a
 * strip of action buttons, and a DockPanel that holds the sidewalk, obstruction, docs and activity
 * panels. A map selection goes through SetSelectedSidewalkFromSelection to the data manager's
 * CurrentItem. The data manager's CurrentDataChanged event then sets CurrentSidewalk, which
 * rebinds the panels and watches IsDirty to enable Save. Load restores the saved layout, or the
 * default one, and reads the selection; Shown activates the module's layer and tracks the GPS fix
 * for Add. FormClosing saves or clears the layout, asks about unsaved edits, and then closes and
 * disposes the child panels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Common.WinForms.EntityMirroring;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.LDC.Sidewalk.Controls;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using VELVATEC.Roadsoft.Sidewalk;
using VELVATEC.Tatuk;
using WeifenLuo.WinFormsUI.Docking;
using DALRINOR.GPS;

namespace DALRINOR.LDC.Sidewalk.Forms
{
    /// <summary>
    /// The members used here without a declaration in this class come from PluginDockContent:
    /// PluginMapLayer, LDCManager, App, ResetDelegate and LockDelegate.
    /// </summary>
    public class SidewalkModuleDockParent : PluginDockContent
    {
        /// <summary>
        /// Holds the types of every panel in _Forms when the dictionary was built; a saved layout
        /// that does not restore all of them is thrown away.
        /// </summary>
        readonly SidewalkApp _App;
        /// <summary>
        /// Keyed by each panel's persist string. The LoadFromXml callback matches saved panes
        /// against these keys, CurrentSidewalk rebinds every value, and closing disposes every
        /// value, so a panel that is missing here takes part in none of these.
        /// </summary>
        readonly Dictionary<string, BindingDockContent> _Forms = new Dictionary<string, BindingDockContent>();
        Button _AddButton;
        Button _AdjustButton;
        private ToolStripMenuItem _ApplyDefaultsMenuItem;
        TableLayoutPanel _ButtonsTableLayoutPanel;
        private SidewalkModel _CurrentSidewalk;
        ContextMenuStrip _DefaultContextMenuStrip;
        Button _DefaultsButton;
        DockPanel _DockPanel;
        DocsForm _DocsForm;
        private ToolStripMenuItem _EditDefaultsMenuItem;
        TableLayoutPanel _LayoutPanel;
        NextPrevControl _LeftSidewalkControl;
        /// <summary>
        /// Filled once by InitializeFormDictionary as an array of types and compared by type. If
        /// two panels share one type, restoring either of them satisfies the check for both.
        /// </summary>
        private IEnumerable<Type> _MustLoad;
        ObstructionForm _ObstructionForm;
        /// <summary>
        /// Only ResetDockPanelState assigns this, and it only sets it to true. Once set, the layout
        /// is cleared at every close of this instance.
        /// </summary>
        Boolean _ResetDockState;
        NextPrevControl _RightSidewalkControl;
        Button _SaveButton;
        TableLayoutPanel _SidewalkDisplayPanel;
        SidewalkForm _SidewalkForm;
        Button _SplitButton;

        public SidewalkModuleDockParent( LDCManager ldcManager, SidewalkApp app ) : base( ldcManager )
        {
            // Creates the buttons and table panels, so it has to run before the images are
            // assigned and before InitializeLeftRightControls adds controls to
            // _SidewalkDisplayPanel.
            InitializeComponent();
            _SplitButton.Image = global::DALRINOR.LDC.Sidewalk.Properties.Resources.cursor_v_split;
            _SaveButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.disk;
            _DefaultsButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.menu_defaults;
            _AddButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = global::DALRINOR.LDC.Sidewalk.Properties.Resources.adjust;
            _App = app;

            // _App must already be set here, because both calls read it to build the side controls
            // and the activity panels.
            InitializeLeftRightControls();
            InitializeFormDictionary();

            // Resetting marks the layout for clearing at close and empties the module settings
            // straight away.
            ResetDelegate = delegate
            {
                ResetDockPanelState();
                _App.Settings.Clear();
            };

            // The lock state comes from the manager's DockLockState setting; SetLockPanelState
            // copies it onto the panes.
            LockDelegate = SetLockPanelState;

            // These subscriptions connect the lifecycle: Load restores the layout and selection,
            // Shown sets up the layer and GPS, and FormClosing persists state and tears down. The
            // two LDCManager events are detached again in OnFormClosingEventHandler.
            _App.DataManager.CurrentDataChanged += OnDataManagerOnCurrentDataChanged;
            Shown += OnEventHandler;
            Load += OnHandler;
            FormClosing += OnFormClosingEventHandler;
            ldcManager.RaiseDefaultsForm += RaiseDefaultsFormEvent;
        }

        /// <summary>
        /// Exposes the dock panel so that other code can show panels in it. The layout methods here
        /// go through this getter as well.
        /// </summary>
        public DockPanel ContentDockPanel
        {
            get { return _DockPanel; }
        }

        public override RoadsoftModuleType ImplementsModule
        {
            get { return RoadsoftModuleType.Sidewalk; }
        }

        /// <summary>
        /// Moves the selection handler from the old layer to the new one, so it is never attached
        /// to two layers or attached twice to the same layer.
        /// </summary>
        protected override LDCSqlMapLayer PluginMapLayer
        {
            get { return base.PluginMapLayer; }
            set
            {
                if ( PluginMapLayer != null )
                {
                    PluginMapLayer.SelectionChanged -= _SidewalkLayer_SelectionChanged;
                }
                // The base setter runs between the two checks, so the second check sees the new
                // layer. Assigning null only detaches the handler.
                base.PluginMapLayer = value;
                if ( PluginMapLayer != null )
                {
                    PluginMapLayer.SelectionChanged += _SidewalkLayer_SelectionChanged;
                }
            }
        }

        /// <summary>
        /// Created lazily so only one Click handler is ever attached. Apply needs confirmation, and
        /// then saves straight away, because the defaults overwrite the current sidewalk's values.
        /// </summary>
        private ToolStripMenuItem ApplyDefaultsMenuItem
        {
            get
            {
                if ( _ApplyDefaultsMenuItem == null )
                {
                    _ApplyDefaultsMenuItem = new ToolStripMenuItem( "Apply" );
                    _ApplyDefaultsMenuItem.Click += ( sender, args ) =>
                    {
                        try
                        {
                            if ( MessageBox.Show( "Apply Default Values to the current sidewalk?",
                                "Set Sidewalk to Default:", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.No )
                            {
                                return;
                            }
                            // Nothing happens when no sidewalk is current, even if the user
                            // confirmed.
                            if ( _App.DataManager.CurrentSidewalk != null )
                            {
                                _App.DataManager.CurrentSidewalk.ApplyDefaultsToModel();
                                _App.DataManager.CurrentSidewalk.Save();
                            }
                        }
                        catch ( Exception e )
                        {
                            // A failure from the apply step or the save is shown to the user and
                            // does not leave the click handler.
                            e.DisplayException();
                        }
                    };
                }
                return _ApplyDefaultsMenuItem;
            }
        }

        /// <summary>
        /// Detaches from the old model before swapping, so edits to a model that is no longer
        /// current do not toggle the buttons. When the value is null, the forms keep their old
        /// BindingContext and the buttons are not refreshed.
        /// </summary>
        private SidewalkModel CurrentSidewalk
        {
            get { return _CurrentSidewalk; }
            set
            {
                if ( _CurrentSidewalk != null )
                {
                    _CurrentSidewalk.PropertyChanged -= DataManager_PropertyChanged;
                }
                _CurrentSidewalk = value;
                if ( _CurrentSidewalk != null )
                {
                    foreach ( var o in _Forms )
                    {
                        // Each panel's BindingContext is read again from the data manager instead
                        // of using value. When the setter is called from
                        // OnDataManagerOnCurrentDataChanged, both are the same object.
                        o.Value.BindingContext = _App.DataManager.CurrentSidewalk;
                    }
                    _CurrentSidewalk.PropertyChanged += DataManager_PropertyChanged;
                    ToggleButtons();
                }
            }
        }

        /// <summary>
        /// Built once, with Edit first and Apply second, so that repeated clicks on Defaults do not
        /// add the items again.
        /// </summary>
        private ContextMenuStrip DefaultContextMenuStrip
        {
            get
            {
                if ( _DefaultContextMenuStrip == null )
                {
                    _DefaultContextMenuStrip = new ContextMenuStrip();
                    _DefaultContextMenuStrip.Items.Add( EditDefaultsMenuItem );
                    _DefaultContextMenuStrip.Items.Add( ApplyDefaultsMenuItem );
                }
                return _DefaultContextMenuStrip;
            }
        }

        /// <summary>
        /// The docs, obstruction and sidewalk forms are created on first use. Setting one to null
        /// makes its next read create a new instance.
        /// </summary>
        private DocsForm DocsForm
        {
            get
            {
                if ( _DocsForm == null )
                {
                    DocsForm = new DocsForm( _App.DataManager );
                }
                return _DocsForm;
            }
            set { _DocsForm = value; }
        }

        private ToolStripMenuItem EditDefaultsMenuItem
        {
            get
            {
                if ( _EditDefaultsMenuItem == null )
                {
                    _EditDefaultsMenuItem = new ToolStripMenuItem( "Edit" );
                    _EditDefaultsMenuItem.Click += _EditDefaultsMenuItem_Click;
                }
                return _EditDefaultsMenuItem;
            }
        }

        private ObstructionForm ObstructionForm
        {
            get
            {
                if ( _ObstructionForm == null )
                {
                    ObstructionForm = new ObstructionForm( _App );
                }
                return _ObstructionForm;
            }
            set { _ObstructionForm = value; }
        }

        private SidewalkForm SidewalkForm
        {
            get
            {
                if ( _SidewalkForm == null )
                {
                    // The sidewalk form shares the module's settings object and is opened with
                    // read-write permissions.
                    SidewalkForm = new SidewalkForm( _App )
                    {
                        Settings = _App.Settings,
                        Permissions = ModulePermissions.ReadWrite
                    };
                }
                return _SidewalkForm;
            }
            set { _SidewalkForm = value; }
        }

        /// <summary>
        /// SidewalkForm is shown first so it becomes the main document. The obstruction form goes
        /// to the bottom and the docs form auto-hides on the left. Every other panel auto-hides on
        /// the right.
        /// </summary>
        private void ApplyDefaultDockPanelState()
        {
            SidewalkForm.Show( ContentDockPanel );
            ObstructionForm.Show( ContentDockPanel, DockState.DockBottom );
            foreach ( var o in _Forms )
            {
                // Reading these three properties inside the loop creates nothing new, because
                // InitializeFormDictionary already filled their fields. The check compares by
                // reference against the same instances that are stored in _Forms.
                if ( o.Value != ObstructionForm && o.Value != SidewalkForm && o.Value != DocsForm )
                {
                    o.Value.Show( ContentDockPanel, DockState.DockRightAutoHide );
                }
            }
            DocsForm.Show( ContentDockPanel, DockState.DockLeftAutoHide );
        }

        /// <summary>
        /// Restores the panel layout saved in settings, or the default layout when nothing is
        /// saved. If the saved XML cannot be read, or it does not restore every panel in _MustLoad,
        /// the stored XML is cleared and the default layout is used, so a bad layout is not tried
        /// again on the next load.
        /// </summary>
        private void ApplySavedDockPanelState()
        {
            // Despite its name, this local holds the saved layout XML. An empty or null value
            // means no layout has been saved, or the saved one was cleared.
            String dockPanelParent = _App.Settings.DockPanelStateXML;
            if ( string.IsNullOrEmpty( dockPanelParent ) )
            {
                ApplyDefaultDockPanelState();
                return;
            }
            // Filled by the LoadFromXml callback with the type of each panel that is matched while
            // the layout is read.
            List<Type> didLoad = new List<Type>();
            try
            {
                Trace.WriteLine( "Applying saved dock panel state.", typeof ( SidewalkModuleDockParent ).Name );
                using ( var stream = new MemoryStream() )
                {
                    // The XML is written as UTF-16 and the stream is rewound to the start before
                    // LoadFromXml reads it. Loading happens inside the using block because
                    // disposing the writer also closes the stream.
                    using ( var writer = new StreamWriter( stream, Encoding.Unicode ) )
                    {
                        writer.Write( dockPanelParent );
                        writer.Flush();
                        stream.Seek( 0, SeekOrigin.Begin );
                        // Persist strings with no entry in _Forms make the callback return null,
                        // so that saved pane is skipped. Types that did load are recorded for the
                        // completeness check below.
                        ContentDockPanel.LoadFromXml( stream, persistString =>
                        {
                            BindingDockContent o;
                            _Forms.TryGetValue( persistString, out o );
                            if ( o != null )
                            {
                                didLoad.Add( o.GetType() );
                            }
                            return o;
                        } );
                    }
                }
            }
            catch ( Exception exception )
            {
                Trace.WriteLine( "Swallowed exception (" + exception.GetType().Name
                    + ") Loading Saved DockPanelState: " + exception.ToHumanReadableString(), typeof ( SidewalkModuleDockParent ).Name );
                _App.Settings.DockPanelStateXML = String.Empty;
                ApplyDefaultDockPanelState();
                return;
            }
            //If you didn't load the same objects, then the xml has mismatched state and should be reset.
            if ( _MustLoad.Any( mustLoad => !didLoad.Contains( mustLoad ) ) )
            {
                Trace.WriteLine( "Reverting DockPanelState to default", typeof ( SidewalkModuleDockParent ).Name );
                _App.Settings.DockPanelStateXML = String.Empty;
                ApplyDefaultDockPanelState();
            }
        }

        private void InitializeLeftRightControls()
        {
            // The two controls are the same apart from the side of the street, Location and
            // TabIndex. They go into rows 0 and 1 of the single-column display panel. The map
            // layer passed in is whatever PluginMapLayer holds during construction.
            _LeftSidewalkControl = new NextPrevControl( _App.DataManager, PluginMapLayer, SideOfStreetOffset.Left )
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                Location = new Point( 0, 0 ),
                Margin = new Padding( 0 ),
                Name = "_LeftSidewalkControl",
                Size = new Size( 350, 64 ),
                TabIndex = 0
            };
            _RightSidewalkControl = new NextPrevControl( _App.DataManager, PluginMapLayer, SideOfStreetOffset.Right )
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill,
                Location = new Point( 0, 64 ),
                Margin = new Padding( 0 ),
                Name = "_RightSidewalkControl",
                Size = new Size( 350, 64 ),
                TabIndex = 1
            };
            _SidewalkDisplayPanel.Controls.Add( _LeftSidewalkControl, 0, 0 );
            _SidewalkDisplayPanel.Controls.Add( _RightSidewalkControl, 0, 1 );
        }

        /// <summary>
        /// Builds the persist-string-to-panel map that layout save and restore depend on. The three
        /// lazy forms are set to null first, so their getters create fresh instances that are then
        /// added. Dictionary.Add throws if any persist string repeats, including one the activity
        /// builder already produced.
        /// </summary>
        private void InitializeFormDictionary()
        {
            // Clearing first lets a repeated call rebuild the map; otherwise Add below would throw
            // on persist strings left over from the last build.
            _Forms.Clear();
            // The builder gets a reset action that does nothing. The current-sidewalk delegate is
            // read lazily, so each activity sees the selection at the moment it asks, not the one
            // at construction.
            Action resetFunc = () => { };
            Func<SidewalkModel> currentKeyFunc = () => _App.DataManager.CurrentSidewalk;

            var dict = SidwalkActivityBuilder.BuildSidewalkActivities( _App.OM.Sidewalk, _App.Settings,
                RoadsoftModuleType.Sidewalk, resetFunc, currentKeyFunc, OnSidewalkModuleDockParentOnLookupEditRequested,
                ModulePermissions.ReadWrite, _App.LDCManager.Settings.WorkCrew );
            // Only each activity's Content panel is kept, under the key the builder gave it. These
            // keys are the persist strings that saved layouts refer to.
            _Forms.AddRange( dict.ToDictionary( kvp => kvp.Key, kv => kv.Value.Content ) );
            
            SidewalkForm = null; DocsForm = null; ObstructionForm = null;
            _Forms.Add( SidewalkForm.PersistString, SidewalkForm );
            _Forms.Add( DocsForm.PersistString, DocsForm );
            _Forms.Add( ObstructionForm.PersistString, ObstructionForm );

            // A snapshot of the panel types taken here; it does not follow later changes to
            // _Forms.
            List<Type> value = new List<Type>();
            // Example: three activity panels plus the three forms give an array of six types, each
            // of which must show up in didLoad when a saved layout is restored.
            value.AddRange( _Forms.Select( kvp => kvp.Value.GetType() ) );
            _MustLoad = value.ToArray();
        }

        /// <summary>
        /// Only sets a flag. The saved layout is cleared when the panel closes, so the current
        /// session keeps its layout until then.
        /// </summary>
        public void ResetDockPanelState()
        {
            _ResetDockState = true;
        }

        /// <summary>
        /// Saves the layout through a file in LocalAppDataPath, using only the name part of a temp
        /// file name. If saving or reading fails, the previously stored XML is left as it was. The
        /// file is deleted in every case, and a failed delete is only traced.
        /// </summary>
        private void SaveCurrentDockPanelState()
        {
            // The path is built by plain string concatenation, so it depends on LocalAppDataPath
            // ending with a directory separator. Only the random file name is taken from the temp
            // file.
            String path = PortableUtils.LocalAppDataPath + Path.GetFileName( Path.GetTempFileName() );
            try
            {
                // The library writes the layout to a file, and the file is read back as text, so
                // the XML can be stored in the module settings.
                ContentDockPanel.SaveAsXml( path );
                var toStore = File.ReadAllText( path );
                _App.Settings.DockPanelStateXML = toStore;
            }
            catch ( Exception )
            {
                return;
            }
            finally
            {
                try
                {
                    File.Delete( path );
                }
                catch ( Exception exception )
                {
                    Trace.WriteLine( "Swallowed exception ("+exception.GetType().Name+") trying to delete temp dockpanel state persistance file: " + path + " : " + exception.ToHumanReadableString(), _App.PluginManager.ImplementsModule().Name );
                }
            }
        }

        public void SetLockPanelState()
        {
            // Copies the manager's lock setting onto each pane that exists at this moment. Panes
            // created after this call are not changed by it.
            foreach ( var dockPane in ContentDockPanel.Panes )
            {
                dockPane.AllowDockDragAndDrop = _App.LDCManager.Settings.DockLockState;
            }
        }

        /// <summary>
        /// SelectedUIDs.LastOrDefault gives 0 when nothing is selected; whether that UID matches an
        /// item depends on RetrieveByUID. An item with ID -1 clears the current item. CurrentItem
        /// is assigned only when the ID differs, so reselecting the same sidewalk does not raise
        /// CurrentDataChanged again or rebind the forms.
        /// </summary>
        private void SetSelectedSidewalkFromSelection()
        {
            // Example: if the selected UIDs are 12 and 40, the last one, 40, is used. If the data
            // manager's CurrentData is already 40, nothing is assigned.
            int uid = PluginMapLayer.SelectedUIDs.LastOrDefault();
            var sidewalk = App.OM.ListItem.RetrieveByUID( uid );
            if ( sidewalk != null )
            {
                // The database state is initialised on the retrieved item before its ID is checked
                // or it becomes the current item.
                sidewalk.DatabaseStateInitialized();
            }
            if ( sidewalk != null )
            {
                if ( sidewalk.ID == -1 )
                {
                    _App.DataManager.CurrentItem = null;
                    return;
                }
                if ( _App.DataManager.CurrentData != sidewalk.ID )
                {
                    _App.DataManager.CurrentItem = sidewalk;
                }
            }
        }

        /// <summary>
        /// Reads _CurrentSidewalk.IsDirty whenever the data manager reports a selection, so the
        /// selection and CurrentSidewalk have to be set together.
        /// </summary>
        private void ToggleButtons()
        {
            if ( _App.DataManager.HasSelection() )
            {
                _SaveButton.Enabled = _CurrentSidewalk.IsDirty;
                // Adjust is hidden in InitializeComponent, so enabling it here does not make it
                // visible.
                _AdjustButton.Enabled = true;
                _SplitButton.Enabled = true;
            }
            else
            {
                _SaveButton.Enabled = false;
                _AdjustButton.Enabled = false;
                _SplitButton.Enabled = false;
            }
        }

        /// <summary>
        /// Sets the current segment to the shape the GPS point is referenced to, before the
        /// sidewalk is located. Nothing happens without a GPS helper.
        /// </summary>
        void _AddButton_Click( object sender, EventArgs e )
        {
            try
            {
                if ( _App.LDCManager.GPSHelper != null )
                {
                    _App.LDCManager.CurrentSegmentUID =
                        _App.LDCManager.GPSHelper.CurrentReferencedPoint.ReferencedShapeUID;
                    _App.DataManager.LocateSidewalk();
                }
            }
            catch ( Exception exception )
            {
                // Errors, including any from reading the GPS point, are shown to the user and do
                // not leave the handler.
                exception.DisplayException();
            }
        }

        void _AdjustButton_Click( object sender, EventArgs e )
        {
            try
            {
                _App.DataManager.Adjust();
            }
            catch ( Exception exception )
            {
                exception.DisplayException();
            }
        }

        void _DefaultsButton_Click( object sender, EventArgs e )
        {
            try
            {
                // The Edit and Apply menu opens at the mouse pointer's screen position, not under
                // the button.
                DefaultContextMenuStrip.Show(Cursor.Position);
            }
            catch ( Exception exception )
            {
                exception.DisplayException();
            }
        }

        /// <summary>
        /// A new SidewalkModel is created only so its Defaults can be edited. The dialog is modal
        /// and owned by this panel.
        /// </summary>
        private void _EditDefaultsMenuItem_Click( object sender, EventArgs e )
        {
            try
            {
                var entity = new SidewalkModel();
                var form = new DefaultValuesDockContent()
                {
                    Defaultable = entity.Defaults
                };
                // Fonts are applied before ShowDialog, so the dialog appears already styled.
                // ShowDialog blocks until the user closes it.
                form.SetFontForAllControls();
                form.ShowDialog( this );
            }
            catch ( Exception exception )
            {
                exception.DisplayException();
            }
        }

        /// <summary>
        /// Save and refresh the buttons, so Save turns off once the model is clean.
        /// </summary>
        void _SaveButton_Click( object sender, EventArgs e )
        {
            try
            {
                // Saves the data manager's current sidewalk. ToggleButtons then reads IsDirty from
                // _CurrentSidewalk, which CurrentDataChanged keeps pointing at that same model.
                _App.DataManager.CurrentSidewalk.Save();
                ToggleButtons();
            }
            catch ( Exception exception )
            {
                exception.DisplayException();
            }
        }

        void _SidewalkLayer_SelectionChanged( object sender, EventArgs e )
        {
            try
            {
                SetSelectedSidewalkFromSelection();
            }
            catch ( Exception exception )
            {
                // The error dialog is owned by this panel, because this handler runs from a map
                // event and not from a button.
                exception.DisplayException( this );
            }
        }

        void _SplitButton_Click( object sender, EventArgs e )
        {
            try
            {
                _App.DataManager.Split();
            }
            catch ( Exception exception )
            {
                exception.DisplayException();
            }
        }

        /// <summary>
        /// Only IsDirty changes affect the buttons.
        /// </summary>
        void DataManager_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // The property name is compared as a literal string, so a renamed IsDirty property
            // would no longer refresh the buttons.
            if ( e.PropertyName == "IsDirty" )
            {
                ToggleButtons();
            }
        }

        /// <summary>
        /// Focus moves to Defaults only when the shortcut is aimed at this module's name.
        /// </summary>
        void LDCManager_ControlKeyPressed( object sender, ShortCutKeyEventArgs e )
        {
            try
            {
                // The module name is compared case-insensitively with the literal class name, so
                // "sidewalkmoduledockparent" matches too.
                if ( e.CurrentModule.EqualsIgnoreCase( "SidewalkModuleDockParent" ) )
                {
                    _DefaultsButton.Focus();
                }
            }
            catch ( Exception exception )
            {
                exception.DisplayException( this );
            }
        }

        /// <summary>
        /// The fix handlers swap each other in and out, so only one of FixAcquired or FixLost is
        /// subscribed at any time. Add is enabled only while a fix is held.
        /// </summary>
        void GPSHelper_FixAcquired( object sender, EventArgs e )
        {
            // Sequence: Shown subscribes FixAcquired. A fix swaps it for FixLost and enables Add;
            // losing the fix swaps them back and disables Add again.
            _App.LDCManager.GPSHelper.FixAcquired -= GPSHelper_FixAcquired;
            _App.LDCManager.GPSHelper.FixLost += GPSHelper_FixLost;
            _AddButton.Enabled = true;
        }

        void GPSHelper_FixLost( object sender, EventArgs e )
        {
            _App.LDCManager.GPSHelper.FixLost -= GPSHelper_FixLost;
            _App.LDCManager.GPSHelper.FixAcquired += GPSHelper_FixAcquired;
            _AddButton.Enabled = false;
        }

        private void OnDataManagerOnCurrentDataChanged( object o, EventArgs e )
        {
            CurrentSidewalk = _App.DataManager.CurrentSidewalk;
        }

        /// <summary>
        /// Runs on Shown. Add starts disabled until the first fix. When there is no GPS helper yet,
        /// a handler waits for the GPS connection, removes itself once a helper exists, and then
        /// starts listening for a fix.
        /// </summary>
        private void OnEventHandler( object o, EventArgs e )
        {
            _AddButton.Enabled = false;
            // Makes the module's map layer the manager's active layer when the panel is shown.
            if ( _App.LDCManager.ActiveLayer != PluginMapLayer )
            {
                _App.LDCManager.ActiveLayer = PluginMapLayer;
            }
            if ( _App.LDCManager.GPSHelper == null )
            {
                // The handler is declared as null first, so the lambda can refer to itself and
                // unsubscribe. While the helper is still null, it stays subscribed and checks
                // again at the next connection change.
                EventHandler connected = null;
                connected = ( oo, ee ) =>
                {
                    if ( _App.LDCManager.GPSHelper != null )
                    {
                        _App.LDCManager.GPSConnectionChanged -= connected;
                        _App.LDCManager.GPSHelper.FixAcquired += GPSHelper_FixAcquired;
                    }
                };
                _App.LDCManager.GPSConnectionChanged += connected;
            }
            else
            {
                _App.LDCManager.GPSHelper.FixAcquired += GPSHelper_FixAcquired;
            }
        }

        /// <summary>
        /// Clears or saves the layout first, then asks about unsaved edits. Cancel returns before
        /// the child panels are disposed, so the panel stays usable. Any other exception is shown,
        /// and closing continues.
        /// </summary>
        private void OnFormClosingEventHandler( object o, FormClosingEventArgs e )
        {
            try
            {
                // A reset takes priority: the stored XML is emptied and the current layout is not
                // saved.
                if ( _ResetDockState )
                {
                    _App.Settings.DockPanelStateXML = String.Empty;
                }
                else
                {
                    SaveCurrentDockPanelState();
                }
                //Unsaved changes:
                if ( _App.DataManager.HasSelection() && _App.DataManager.CurrentSidewalk.IsDirty )
                {
                    switch ( MessageBox.Show( "You have unsaved changes on the current sidewalk.  " + "Would you like to save them?",
                        "Discard unsaved changes?", MessageBoxButtons.YesNoCancel ) )
                    {
                        case DialogResult.Yes:
                            _App.DataManager.CurrentSidewalk.Save();
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                            e.Cancel = true;
                            return;
                        default:
                            // A result other than these three buttons is thrown into the catch
                            // below, which shows it, and closing then continues.
                            throw new InvalidOperationException( "Invalid Dialog Result." );
                    }
                }
            }
            catch ( Exception exception )
            {
                exception.DisplayException( this );
            }
            // Child panels are closed and disposed here. The shortcut handler added in OnHandler
            // is also removed here.
            foreach ( var dc in _Forms.Values )
            {
                if ( dc != null )
                {
                    dc.Close();
                    dc.Dispose();
                }
            }
            // Both manager events are detached, so later shortcut or defaults requests no longer
            // reach this closed panel.
            LDCManager.ControlKeyPressed -= LDCManager_ControlKeyPressed;
            LDCManager.RaiseDefaultsForm -= RaiseDefaultsFormEvent;
            // _Forms is emptied after the disposal; _MustLoad still holds the types recorded when
            // the dictionary was built.
            _Forms.Clear();
        }

        /// <summary>
        /// Runs on Load. The layout is applied before the current selection is read and the buttons
        /// are set. A legend that fails to load is reported, and its entry is removed from settings
        /// so it is not tried on the next load.
        /// </summary>
        private void OnHandler( object o, EventArgs e )
        {
            // The layout is applied first so that the panels exist, then the selection is read,
            // and ToggleButtons runs last, after CurrentSidewalk may have changed.
            ApplySavedDockPanelState();
            SetSelectedSidewalkFromSelection();
            ToggleButtons();
            LDCManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
            //Load Legend
            try
            {
                // A legend path is stored per layer name, and only a layer that has an entry gets
                // one loaded.
                if ( LDCManager.Settings.MapLegends.ContainsKey( PluginMapLayer.Name ) )
                {
                    PluginMapLayer.LegendManager.Load( LDCManager.Settings.MapLegends[PluginMapLayer.Name] );
                }
            }
            catch
            {
                // Any exception from the legend load ends up here, and the stored path is read
                // again for the message before its entry is removed.
                MessageBox.Show( "Unable to load the legend saved at: " +
                    LDCManager.Settings.MapLegends[PluginMapLayer.Name] +
                    " for the Layer " + PluginMapLayer.Name + " because the File was not found.");
                LDCManager.Settings.MapLegends.Remove( PluginMapLayer.Name );
            }
        }

        /// <summary>
        /// Passed to the activity builder as its lookup-edit callback. Its body is empty, so
        /// lookup-edit requests from the activity panels have no effect here.
        /// </summary>
        private void OnSidewalkModuleDockParentOnLookupEditRequested( object sender, LookupEditEventArgs e )
        {
        }

        /// <summary>
        /// The shared defaults request opens the editor only when it targets sidewalks.
        /// </summary>
        private void RaiseDefaultsFormEvent( object sender, RaiseDefaultFormEventArgs e )
        {
            if ( e.Target == RaiseDefaultFormEventArgs.ArgTarget.Sidewalks )
            {
                // The menu handler is reused for this request. It does not read sender or e, so
                // passing the event's arguments through changes nothing.
                _EditDefaultsMenuItem_Click( sender, e );
            }
        }

        /// <summary>
        /// Lays out a single-column table with four rows. The side controls span rows 0 and 1, the
        /// button strip sits in row 2, and the dock panel fills row 3, the only row with a
        /// percentage height, so it takes the space left over. In the button strip the first column
        /// is 100 percent wide, so the auto-sized columns after it hold their buttons at natural
        /// size. Side docks take 45 percent of the dock panel's width. Adjust starts hidden, and
        /// the close, minimise and maximise buttons are turned off.
        /// </summary>
        private void InitializeComponent()
        {
            DockPanelSkin dockPanelSkin1 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin1 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient1 = new DockPanelGradient();
            TabGradient tabGradient1 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin1 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient1 = new DockPaneStripGradient();
            TabGradient tabGradient2 = new TabGradient();
            DockPanelGradient dockPanelGradient2 = new DockPanelGradient();
            TabGradient tabGradient3 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient4 = new TabGradient();
            TabGradient tabGradient5 = new TabGradient();
            DockPanelGradient dockPanelGradient3 = new DockPanelGradient();
            TabGradient tabGradient6 = new TabGradient();
            TabGradient tabGradient7 = new TabGradient();
            var resources = new System.ComponentModel.ComponentResourceManager( typeof ( SidewalkModuleDockParent ) );
            this._SidewalkDisplayPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this._LayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SplitButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._DefaultsButton = new System.Windows.Forms.Button();
            this._AddButton = new System.Windows.Forms.Button();
            this._AdjustButton = new System.Windows.Forms.Button();
            this._LayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SidewalkDisplayPanel
            // 
            this._SidewalkDisplayPanel.AutoSize = true;
            this._SidewalkDisplayPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SidewalkDisplayPanel.ColumnCount = 1;
            this._SidewalkDisplayPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._SidewalkDisplayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SidewalkDisplayPanel.Location = new System.Drawing.Point(0, 0);
            this._SidewalkDisplayPanel.Margin = new System.Windows.Forms.Padding(0);
            this._SidewalkDisplayPanel.Name = "_SidewalkDisplayPanel";
            this._SidewalkDisplayPanel.RowCount = 2;
            this._LayoutPanel.SetRowSpan(this._SidewalkDisplayPanel, 2);
            this._SidewalkDisplayPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._SidewalkDisplayPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._SidewalkDisplayPanel.Size = new System.Drawing.Size(350, 1);
            this._SidewalkDisplayPanel.TabIndex = 0;
            // 
            // _DockPanel
            // 
            this._DockPanel.AutoSize = true;
            this._DockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.DockLeftPortion = 0.45D;
            this._DockPanel.DockRightPortion = 0.45D;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this._DockPanel.Location = new System.Drawing.Point(3, 65);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(344, 542);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            autoHideStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            dockPaneStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this._DockPanel.TabIndex = 27;
            // 
            // _LayoutPanel
            // 
            this._LayoutPanel.ColumnCount = 1;
            this._LayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 2);
            this._LayoutPanel.Controls.Add(this._DockPanel, 0, 3);
            this._LayoutPanel.Controls.Add(this._SidewalkDisplayPanel, 0, 0);
            this._LayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._LayoutPanel.Name = "_LayoutPanel";
            this._LayoutPanel.RowCount = 4;
            this._LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LayoutPanel.Size = new System.Drawing.Size(350, 610);
            this._LayoutPanel.TabIndex = 28;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 5;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._SplitButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 4, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._DefaultsButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._AddButton, 3, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._AdjustButton, 2, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(350, 62);
            this._ButtonsTableLayoutPanel.TabIndex = 37;
            // 
            // _SplitButton
            // 
            this._SplitButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SplitButton.AutoSize = true;
            this._SplitButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SplitButton.Location = new System.Drawing.Point(104, 1);
            this._SplitButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._SplitButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SplitButton.Name = "_SplitButton";
            this._SplitButton.Size = new System.Drawing.Size(53, 60);
            this._SplitButton.TabIndex = 35;
            this._SplitButton.Text = "Split";
            this._SplitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SplitButton.UseVisualStyleBackColor = true;
            this._SplitButton.Click += new System.EventHandler(this._SplitButton_Click);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(289, 1);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Size = new System.Drawing.Size(58, 60);
            this._SaveButton.TabIndex = 29;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _DefaultsButton
            // 
            this._DefaultsButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._DefaultsButton.AutoSize = true;
            this._DefaultsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DefaultsButton.Location = new System.Drawing.Point(3, 1);
            this._DefaultsButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._DefaultsButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._DefaultsButton.Name = "_DefaultsButton";
            this._DefaultsButton.Size = new System.Drawing.Size(72, 60);
            this._DefaultsButton.TabIndex = 31;
            this._DefaultsButton.Text = "Defaults";
            this._DefaultsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DefaultsButton.UseVisualStyleBackColor = true;
            this._DefaultsButton.Click += new System.EventHandler(this._DefaultsButton_Click);
            // 
            // _AddButton
            // 
            this._AddButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._AddButton.AutoSize = true;
            this._AddButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddButton.Location = new System.Drawing.Point(231, 1);
            this._AddButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AddButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddButton.Name = "_AddButton";
            this._AddButton.Size = new System.Drawing.Size(52, 60);
            this._AddButton.TabIndex = 33;
            this._AddButton.Text = "Add";
            this._AddButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddButton.UseVisualStyleBackColor = true;
            this._AddButton.Click += new System.EventHandler(this._AddButton_Click);
            // 
            // _AdjustButton
            // 
            this._AdjustButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._AdjustButton.AutoSize = true;
            this._AdjustButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AdjustButton.Location = new System.Drawing.Point(163, 1);
            this._AdjustButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AdjustButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AdjustButton.Name = "_AdjustButton";
            this._AdjustButton.Size = new System.Drawing.Size(62, 60);
            this._AdjustButton.TabIndex = 34;
            this._AdjustButton.Text = "Adjust";
            this._AdjustButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AdjustButton.UseVisualStyleBackColor = true;
            this._AdjustButton.Visible = false;
            this._AdjustButton.Click += new System.EventHandler(this._AdjustButton_Click);
            // 
            // SidewalkModuleDockParent
            // 
            this.ClientSize = new System.Drawing.Size(350, 610);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._LayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SidewalkModuleDockParent";
            this.Text = "Sidewalk";
            this._LayoutPanel.ResumeLayout(false);
            this._LayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
