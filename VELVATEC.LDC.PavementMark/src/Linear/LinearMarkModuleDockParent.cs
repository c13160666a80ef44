/*
 * Hosts the linear pavement-marking module as a dockable plugin window over one shared
 * LinearMarkDataManager, which is passed to each child form. The constructor wires host events,
 * points the OM data layer and lookup registry at this module, and builds a modifier-and-key
 * shortcut table. On load, map legend rules are set on the plugin layer and the four child forms
 * are docked from the saved layout XML, with a fallback to a default layout. On closing, updated
 * flags are spread across framework segments and the live layout is saved unless a reset was
 * requested. Segment selection events from the manager refresh the selected-segment button and the
 * previous and next neighbour buttons.
 */
using DALRINOR.MapComponent;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.ExceptionHandling.WinForms.Handlers;
using WeifenLuo.WinFormsUI.Docking;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Tatuk;
using DockPanel = WeifenLuo.WinFormsUI.Docking.DockPanel;
using VELVATEC.Roadsoft.LinearPavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.PavementMark.Shared.Linear;
using VELVATEC.PavementMark.Shared.Linear.Forms;
using VELVATEC.PavementMark.Shared.WinForms;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Roadsoft.Shared.PCL;
using System.Diagnostics;

#pragma warning disable CA1303 // Do not pass literals as localized parameters

namespace VELVATEC.LDC.PavementMark.Linear
{
    /// <summary>
    /// Shows as a dock content of the host. Every child form reached through the properties below
    /// is built on the same LinearMarkDataManager instance.
    /// </summary>
    public sealed class LinearMarkModuleDockParent : PluginDockContent
    {
        /// <summary>
        /// Backing fields for the lazy form properties. Each stays null until its property is first
        /// read, and is set back to null on a layout reset and on dispose.
        /// </summary>
        private CustomFieldsForm _CustomFieldsForm;
        private InspectionForm _InspectionForm;
        private LinearMarkDataCollectForm _LinearMarkDataCollectForm;
        private LinearMarkDataManager _LinearMarkDataManager;
        /// <summary>
        /// The outer key is the modifier code from GetShortcutCode, from 0 to 7. The inner
        /// dictionary maps a key code to its action. It is filled once by CreateShortcuts in the
        /// constructor and only read after that.
        /// </summary>
        private readonly Dictionary<int, Dictionary<Keys, Action>> _ShortcutDictionary = new Dictionary<int, Dictionary<Keys, Action>>();
        private ProjectForm _ProjectForm;
        /// <summary>
        /// Set only by ResetDockPanelState and never cleared in this class. After a reset, no
        /// layout is saved again for the rest of this instance's life.
        /// </summary>
        private bool _ResetDockState;

        /// <summary>
        /// Ids of the previous and next neighbour segments. They are -1 when there is no neighbour,
        /// and SetFlankingSegments recomputes them on every selection change.
        /// </summary>
        private int _SegmentID1;
        private int _SegmentID2;
        /// <summary>
        /// Each form is created lazily on first read. The setter moves the property-changed handler
        /// from the old grid to the new one, so assigning null also unhooks it.
        /// </summary>
        private CustomFieldsForm CustomFieldsForm
        {
            get
            {
                if (_CustomFieldsForm is null)
                {
                    // The new form is assigned through the property rather than the field, so the
                    // setter attaches the PropertyChanged handler to the new grid.
                    CustomFieldsForm = new CustomFieldsForm(LinearMarkDataManager);
                }
                return _CustomFieldsForm;
            }

            set
            {
                // Assigning the instance already held is a no-op, so a grid never gets the handler
                // twice.
                if (!ReferenceEquals(_CustomFieldsForm, value))
                {
                    if (_CustomFieldsForm is not null)
                    {
                        // Unhooking the old grid means edits in a replaced form no longer set
                        // NeedsSaving on the data-collection form.
                        _CustomFieldsForm.PropertyGrid.PropertyChanged -= CustomFieldsForm_SmartPropertyGrid_PropertyChanged;
                    }

                    _CustomFieldsForm = value;
                    if (_CustomFieldsForm is not null)
                    {
                        _CustomFieldsForm.PropertyGrid.PropertyChanged += CustomFieldsForm_SmartPropertyGrid_PropertyChanged;

                    }
                }
            }
        }
        /// <summary>
        /// Lazy like the other forms, but with no event wiring. The setter only stores the value.
        /// </summary>
        private InspectionForm InspectionForm
        {
            get
            {
                if (_InspectionForm is null)
                {
                    // Reading LinearMarkDataManager here can create the shared manager as well, if
                    // it does not exist yet.
                    InspectionForm = new InspectionForm(LinearMarkDataManager);
                }
                return _InspectionForm;
            }

            set
            {
                if (!ReferenceEquals(_InspectionForm, value))
                {
                    _InspectionForm = value;
                }
            }
        }

        private LinearMarkDataCollectForm LinearMarkDataCollectForm
        {
            get
            {
                if (_LinearMarkDataCollectForm is null)
                {
                    // The current user's pavement permissions are read only at this moment, when
                    // the form is created. A form created earlier keeps whatever it was given
                    // then.
                    LinearMarkDataCollectForm = new LinearMarkDataCollectForm(LinearMarkDataManager, LDCManager.CurrentUserPermissions.Pavement);
                }
                return _LinearMarkDataCollectForm;
            }

            set
            {
                if (!ReferenceEquals(_LinearMarkDataCollectForm, value))
                {
                    _LinearMarkDataCollectForm = value;
                }
            }
        }

        /// <summary>
        /// The setter moves the SegmentSelectionChanged subscription to the new manager. Assigning
        /// null, as Dispose does, unhooks it.
        /// </summary>
        private LinearMarkDataManager LinearMarkDataManager
        {
            get
            {
                if (_LinearMarkDataManager is null)
                {
                    // Built from the host LDCManager, so that property must already be set. The
                    // assignment goes through the setter, which subscribes SegmentSelectionChanged
                    // on the new manager.
                    LinearMarkDataManager = new LinearMarkDataManager(LDCManager);
                }
                return _LinearMarkDataManager;
            }

            set
            {
                if (!ReferenceEquals(_LinearMarkDataManager, value))
                {
                    if (_LinearMarkDataManager is not null)
                    {
                        _LinearMarkDataManager.SegmentSelectionChanged -= LMDataManager_SegmentSelectionChanged;
                    }
                    _LinearMarkDataManager = value;
                    if (_LinearMarkDataManager is not null)
                    {
                        _LinearMarkDataManager.SegmentSelectionChanged += LMDataManager_SegmentSelectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Passes straight through to the base property. SetRenderer reads it to attach legend
        /// rules to this module's map layer.
        /// </summary>
        protected override LDCSqlMapLayer PluginMapLayer
        {
            [DebuggerStepThrough]
            get => base.PluginMapLayer;
            set
            {
                base.PluginMapLayer = value;
            }
        }
        /// <summary>
        /// Lazily created like the other forms. The setter only stores the value and wires no
        /// events.
        /// </summary>
        private ProjectForm ProjectForm
        {
            get
            {
                if (_ProjectForm is null)
                {
                    ProjectForm = new ProjectForm(LinearMarkDataManager);
                }
                return _ProjectForm;
            }

            set
            {
                if (!ReferenceEquals(_ProjectForm, value))
                {
                    _ProjectForm = value;
                }
            }
        }

        /// <summary>
        /// The Name of this module type is the key under which the constructor registers this
        /// module's lookup manager.
        /// </summary>
        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.LinearPavementMarking;
        #region Constructor(s)
        /// <summary>
        /// LDCManager is assigned before its events are subscribed. This sets the settings event
        /// sender and the shared OM data access layer for this connection. Shortcuts are registered
        /// last, after every handler they call exists.
        /// </summary>
        public LinearMarkModuleDockParent(LDCManager ldcManager) : base(ldcManager)
        {
            // The designer controls must exist before the images below are assigned and before the
            // context menu is rebuilt from its items.
            InitializeComponent();

            // Delete and Delete All share one image from the shared resources. The other four
            // images come from this project's resources.
            _DeleteButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.delete;
            _SplitButton.Image = Properties.Resources.split;
            _AdjustButton.Image = Properties.Resources.adjust;
            _DeleteAllButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.delete;
            _ButtonSegment2.Image = Properties.Resources.resultset_next;
            _ButtonSegment1.Image = Properties.Resources.resultset_previous;

            InitializeContextStripMenu();

            LDCManager = ldcManager;
            // Host shortcut events reach ProcessShortcut through LDCManager_ShortCutKeyPressed.
            // That handler acts only when the current module equals this form's Name.
            LDCManager.ShortCutKeyPressed += LDCManager_ShortCutKeyPressed;
            LinearMarkSettings.EventSender = this;
            // Points DAL.OMDAL at a SQLite access layer built on this connection's info.
            DAL.OMDAL = new LinearMarkSQLiteDataAccessLayer(ldcManager.ConnectionInfo);
            // If no lookup dictionary exists yet, a new one is made. The entry for this module's
            // name is added or overwritten and the dictionary is stored back, so entries for other
            // modules are kept.
            var lookupManagers = VELVATEC.Roadsoft.Shared.Forms.EnhancedLookupTableEditForm.LookupManagerDictionary ?? new Dictionary<string, ILookupManager>();
            lookupManagers[ImplementsModule.Name] = VELVATEC.Roadsoft.PavementMark.OM.Lookups.Instance();
            VELVATEC.Roadsoft.Shared.Forms.EnhancedLookupTableEditForm.LookupManagerDictionary = lookupManagers;
            // The host raises this event to request a defaults form. Only requests aimed at the
            // mark module open one here.
            ldcManager.RaiseDefaultsForm += RaiseDefaultsFormEvent;

            // The shortcut handler compares this value with the host's current module. The
            // designer sets the same text, and this line sets it again from the type name.
            Name = nameof(LinearMarkModuleDockParent);
            // The host calls these two delegates to reset the saved layout or to apply the pane
            // lock setting.
            ResetDelegate = ResetDockPanelState;
            LockDelegate = SetLockPanelState;


            // CreateShortcut throws on a repeated modifier-and-key combination, so a duplicate
            // entry in CreateShortcuts would stop construction at this point.
            CreateShortcuts();
        }

        #endregion Constructor(s)

        #region Public Members
        /// <summary>
        /// The default layout is written to settings right away and the flag is set.
        /// SaveCurrentDockPanelState then skips saving on close, so the live layout cannot
        /// overwrite the reset.
        /// </summary>
        public void ResetDockPanelState()
        {
            // The default XML is copied into the live setting and saved at once, so the next load
            // of this module starts from the default layout.
            LinearMarkSettings.DockPanelStateXML = LinearMarkSettings.DefaultDockPanelStateXML;
            LinearMarkSettings.Save();
            _ResetDockState = true;
        }
        /// <summary>
        /// Every pane follows the shared DockLockState setting for drag-and-drop.
        /// </summary>
        public void SetLockPanelState()
        {
            // Each pane of this dock panel gets AllowDockDragAndDrop set to the DockLockState
            // setting as it is stored, whether true or false.
            foreach (DockPane item in _DockPanel.Panes)
            {
                item.AllowDockDragAndDrop = _LinearMarkDataManager.LDCManager.Settings.DockLockState;
            }
        }

        #endregion Public Members

        #region Private Members
        /// <summary>
        /// Each form is disposed and its property set to null, so the lazy getters below create
        /// fresh instances. CustomFieldsForm docks inside the data-collection form's own dock
        /// panel, so that form must be shown before it. The final Show brings the data-collection
        /// form to the front.
        /// </summary>
        private void ApplyDefaultDockPanelState()
        {
            Trace.WriteLine("Applying default Dock Panel state", typeof(LinearMarkModuleDockParent).Name);
            // Each form is disposed before its property is set to null. The property reads below
            // then build new instances, and the forms from any earlier load are dropped.
            _CustomFieldsForm?.Dispose();
            CustomFieldsForm = null;

            _InspectionForm?.Dispose();
            InspectionForm = null;

            _ProjectForm?.Dispose();
            ProjectForm = null;

            _LinearMarkDataCollectForm?.Dispose();
            LinearMarkDataCollectForm = null;

            // These reads create the new forms, each on the same shared data manager, and dock the
            // first three as document tabs of the module's panel.
            InspectionForm.Show(_DockPanel, DockState.Document);
            ProjectForm.Show(_DockPanel, DockState.Document);
            LinearMarkDataCollectForm.Show(_DockPanel, DockState.Document);
            CustomFieldsForm.Show(LinearMarkDataCollectForm._DockPanel);

            LinearMarkDataCollectForm.Show();
        }

        /// <summary>
        /// Rebuilds the dock layout from the saved XML. An empty or null setting goes straight to
        /// the default layout.
        /// </summary>
        private void ApplySavedDockPanelState()
        {
            // An empty or null value can come from a first run, from the fallback paths below that
            // clear it, or from a reset.
            var dockPanelStateXml = LinearMarkSettings.DockPanelStateXML;
            if (string.IsNullOrEmpty(dockPanelStateXml))
            {
                ApplyDefaultDockPanelState();
                return;
            }

            // Collects the type of each form the XML actually restored, so the check after loading
            // can tell whether any of the four is missing.
            var loadedFormTypes = new List<Type>();
            // DockPanel Suite identifies each content by its persist string, compared here with
            // the full type name. Each match records its type so forms left out of the XML can be
            // detected afterwards. Unknown strings return null.
            DeserializeDockContent getContentFromPersistString = (string persistString) =>
            {
                if (persistString == typeof(InspectionForm).ToString())
                {
                    loadedFormTypes.Add(typeof(InspectionForm));
                    // Returning the property creates the form if needed, so DockPanel Suite always
                    // receives a live instance for a known persist string.
                    return InspectionForm;
                }
                else if (persistString == typeof(ProjectForm).ToString())
                {
                    loadedFormTypes.Add(typeof(ProjectForm));
                    return ProjectForm;
                }
                else if (persistString == typeof(LinearMarkDataCollectForm).ToString())
                {
                    loadedFormTypes.Add(typeof(LinearMarkDataCollectForm));
                    return LinearMarkDataCollectForm;
                }
                else if (persistString == typeof(CustomFieldsForm).ToString())
                {
                    loadedFormTypes.Add(typeof(CustomFieldsForm));
                    return CustomFieldsForm;
                }
                return null;
            };

            try
            {
                Trace.WriteLine("Applying saved dock panel state.", typeof(LinearMarkModuleDockParent).Name);
                // The memory stream and the writer are disposed as soon as LoadFromXml returns.
                // Only the forms it placed on the panel live on.
                using (var ms = new MemoryStream())
                {
                    // The XML is written as UTF-16 into memory and the stream is rewound to the
                    // start before LoadFromXml reads it. Without the rewind, the load would read
                    // from the end of the stream.
                    using (var writer = new StreamWriter(ms, System.Text.Encoding.Unicode))
                    {
                        writer.Write(dockPanelStateXml);
                        writer.Flush();
                        ms.Seek(0, SeekOrigin.Begin);
                        // LoadFromXml calls getContentFromPersistString once for each content
                        // recorded in the XML, and docks whatever instance it returns.
                        _DockPanel.LoadFromXml(ms, getContentFromPersistString);
                    }
                }
                // If any of the four forms was not restored, the saved layout is cleared and the
                // default is used. This way every form is always present after loading.
                Type[] expectedTypes = { typeof(InspectionForm), typeof(ProjectForm), typeof(LinearMarkDataCollectForm), typeof(CustomFieldsForm) };
                // For example, if the XML recorded only the inspection, project and
                // data-collection forms, the check finds CustomFieldsForm missing and falls back
                // to the default layout. The break makes sure the default is applied only once.
                foreach (var type in expectedTypes)
                {
                    if (!loadedFormTypes.Contains(type))
                    {
                        Trace.WriteLine("Reverting DockPanelState to default", typeof(LinearMarkModuleDockParent).Name);
                        // Clearing the setting sends the next load straight to the default layout,
                        // unless a new layout is saved when the form closes.
                        LinearMarkSettings.DockPanelStateXML = string.Empty;
                        ApplyDefaultDockPanelState();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed load is only traced, never shown to the user. Clearing the setting and
                // applying the default layout then replace whatever part of the XML had loaded.
                Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) Loading Saved DockPanelState: {ex.ToHumanReadableString()}", typeof(LinearMarkModuleDockParent).Name);
                LinearMarkSettings.DockPanelStateXML = string.Empty;
                ApplyDefaultDockPanelState();
            }
        }

        /// <summary>
        /// Shortcuts are stored first by modifier code and then by key code. Registering the same
        /// modifiers and key twice throws, so each combination can have only one action.
        /// </summary>
        private void CreateShortcut(bool control, bool alt, bool shift, Keys keyCode, Action action)
        {
            // For example, Ctrl alone gives 1, so every Ctrl shortcut below shares the same inner
            // dictionary.
            int KeyValue = GetShortcutCode(control, alt, shift);
            if (_ShortcutDictionary.TryGetValue(KeyValue, out var keyValues))
            {
                // A key already present under this modifier code means the same combination was
                // registered twice.
                if (keyValues.TryGetValue(keyCode, out var _))
                {
                    throw new LinearMarkOMException("Duplicate shortcut key was added");
                }
                else
                {
                    keyValues.Add(keyCode, action);
                }
            }
            else
            {
                // The first shortcut with a given modifier code creates the inner dictionary for
                // that code.
                keyValues = new Dictionary<Keys, Action>();
                keyValues.Add(keyCode, action);
                _ShortcutDictionary.Add(KeyValue, keyValues);
            }
        }
        /// <summary>
        /// Registers the combinations handled by this module. Ctrl+Enter and Ctrl+Shift+Enter both
        /// save. Alt+S and Alt+A call the manager directly, without the pre-save and checks that
        /// the Split and Adjust buttons perform.
        /// </summary>
        private void CreateShortcuts()
        {

            // The Ctrl+digit shortcuts and the Save shortcut use the form field directly. They
            // assume the data-collection form has already been created by the layout load.
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.Enter, action: () =>
              {
                  _LinearMarkDataCollectForm.Save();
              });

            // Ctrl+Space and Ctrl+L both toggle the selection lock.
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.Space, action: ToggleSegmentLock);

            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.L, action: ToggleSegmentLock);

            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.R, action: () =>
              {
                  _LinearMarkDataCollectForm.UseLastMarks();
              });
            // Ctrl+1 through Ctrl+9 map to zero-based orders 0 through 8.
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D1, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(0);
              });

            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D2, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(1);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D3, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(2);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D4, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(3);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D5, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(4);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D6, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(5);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D7, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(6);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D8, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(7);
              });
            CreateShortcut(control: true, alt: false, shift: false, keyCode: Keys.D9, action: () =>
              {
                  _LinearMarkDataCollectForm.AddMarkByOrder(8);
              });

            // Ctrl+Shift has code 5 and Ctrl alone has code 1, so this entry does not clash with
            // Ctrl+Enter above.
            CreateShortcut(control: true, alt: false, shift: true, keyCode: Keys.Enter, action: () =>
              {
                  _LinearMarkDataCollectForm.Save();
              });

            // The three Alt shortcuts share modifier code 2 and act on the manager field. The
            // segment is passed as this window, as the Split button does.
            CreateShortcut(control: false, alt: true, shift: false, keyCode: Keys.S, action: () =>
              {
                  _LinearMarkDataManager.SplitCurrentSegmentUsingGPS(this);
              });

            CreateShortcut(control: false, alt: true, shift: false, keyCode: Keys.A, action: () =>
              {
                  _LinearMarkDataManager.AdjustCurrentSegment(this);
              });

            CreateShortcut(control: false, alt: true, shift: false, keyCode: Keys.D, action: () =>
              {
                  // Passes true, the same argument the Delete button uses, but skips the button's
                  // checks for a selected, split segment.
                  _LinearMarkDataManager.DeleteCurrentSegmentSplit(true);
              });
        }


        /// <summary>
        /// Called from the FormClosing handler once the updated flags have been spread.
        /// </summary>
        private void DisposeDataAndSaveSettings()
        {
            // SaveCurrentDockPanelState already saves the settings when it writes a layout. The
            // second Save covers the reset case, where the layout is skipped.
            SaveCurrentDockPanelState();
            LinearMarkSettings.Save();
        }
        /// <summary>
        /// Packs the modifier keys into one bit set: Ctrl is 1, Alt is 2 and Shift is 4. For
        /// example, Ctrl+Shift gives 1 + 4 = 5 and Alt alone gives 2, so every combination gets its
        /// own key in the outer dictionary.
        /// </summary>
        private int GetShortcutCode(bool control, bool alt, bool shift)
        {
            // The result is always between 0 and 7. For example, Ctrl+Alt+Shift gives 1 + 2 + 4 =
            // 7.
            return (control ? 1 : 0) + (alt ? 2 : 0) + (shift ? 4 : 0);
        }
        /// <summary>
        /// The designer items are cleared and added again in a fixed order, then an empty hosted
        /// control is appended at the end.
        /// </summary>
        private void InitializeContextStripMenu()
        {
            // Clearing first means the two designer items appear exactly once each, in this order,
            // ahead of the hosted control.
            _SettingsContextMenuStrip.Items.Clear();
            _SettingsContextMenuStrip.Items.Add(_EditMarkTypesToolStripMenuItem);
            _SettingsContextMenuStrip.Items.Add(editMarkTypeDisplayOrderToolStripMenuItem);
            // The hosted control is a plain Control with no content of its own.
            var stripControl = new Control();
            var controlhost = new ToolStripControlHost(stripControl);
            _SettingsContextMenuStrip.Items.Add(controlhost);
        }
        /// <summary>
        /// Returns false when no action is registered for the combination. The caller then leaves
        /// the key event unhandled for others to process.
        /// </summary>
        private bool ProcessShortcut(bool control, bool alt, bool shift, Keys keyCode)
        {
            int KeyValue = GetShortcutCode(control, alt, shift);
            // Both lookups must succeed. An unregistered modifier code or an unregistered key
            // returns false without running anything.
            if (_ShortcutDictionary.TryGetValue(KeyValue, out var keyValues) && keyValues.TryGetValue(keyCode, out var action))
            {
                // The action runs synchronously. Any exception it throws reaches the catch in
                // LDCManager_ShortCutKeyPressed, which displays it.
                action.Invoke();
                return true;
            }
            return false;
        }
        /// <summary>
        /// The temp-file call is used only to get a unique file name, which is placed under the
        /// local app data path. SaveAsXml writes the file, its text is copied into settings, and
        /// the file is then deleted. A failure to delete is only traced.
        /// </summary>
        private void SaveCurrentDockPanelState()
        {
            try
            {
                // After ResetDockPanelState, this skip keeps the default XML it saved from being
                // overwritten by the live layout.
                if (!_ResetDockState)
                {
                    // The name is appended to LocalAppDataPath by plain string concatenation, so
                    // any separator must come from that path.
                    var tempFile = CoreUtils.LocalAppDataPath + Path.GetFileName(Path.GetTempFileName());
                    try
                    {
                        _DockPanel.SaveAsXml(tempFile);
                        // The settings hold the XML text itself rather than a file path, so the
                        // file is only needed briefly.
                        LinearMarkSettings.DockPanelStateXML = File.ReadAllText(tempFile);
                        LinearMarkSettings.Save();
                    }
                    finally
                    {
                        try
                        {
                            // The delete sits in a finally block, so the file is removed even when
                            // SaveAsXml or the settings save throws.
                            File.Delete(tempFile);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to delete temp dockpanel state persistance file: {tempFile} : {ex.ToHumanReadableString()}", typeof(LinearMarkModuleDockParent).Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure outside the file delete is shown to the user, with this window as
                // owner.
                e.DisplayException(this);
            }
        }

        /// <summary>
        /// Finds the neighbours of the current segment on the same PR. The previous segment is the
        /// one whose EMP equals the current BMP, and the next is the one whose BMP equals the
        /// current EMP. Archived and deleted rows are ignored. -1 with a disabled button means
        /// there is no neighbour on that side.
        /// </summary>
        private void SetFlankingSegments()
        {
            // Starting from "no neighbour" means any query that finds nothing leaves that side
            // disabled.
            _SegmentID1 = -1;
            _SegmentID2 = -1;
            _ButtonSegment1.Enabled = false;
            _ButtonSegment2.Enabled = false;

            // With no segment selected, both IDs stay -1 and both buttons stay disabled.
            if (_LinearMarkDataManager.CurrentSegment == null)
            {
                return;
            }

            string query;
            object scalar;

            // The previous segment is the active row whose end measure touches the current
            // segment's begin measure on the same PR.
            query = "SELECT rd.id FROM lmark_linearsegment AS rd " +
                    "WHERE rd.prno = @PRNo " +
                    "AND rd.EMP = @BMP " +
                    "AND rd.Archived=0 " +
                    "AND rd.IsDeleted=0";
            // The parameter array alternates names and values: first "@PRNo" and the PR number,
            // then "@BMP" and the current BMP.
            scalar = DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo, query, new object[]
            {
                "@PRNo",
                _LinearMarkDataManager.CurrentSegment.PR.PRNo,
                "@BMP",
                _LinearMarkDataManager.CurrentSegment.BMP
            });
            // GetScalar yields null or DBNull when no row matches, so the button stays disabled in
            // that case.
            if (scalar != null && scalar != DBNull.Value)
            {
                // Convert.ToInt32 accepts whatever integer type the provider returns for the
                // scalar. If several rows match, only the value GetScalar returns is used.
                _SegmentID1 = System.Convert.ToInt32(scalar);
                _ButtonSegment1.Enabled = true;
            }

            // The next segment is the active row whose begin measure equals the current segment's
            // end measure.
            query = "SELECT rd.id FROM lmark_linearsegment AS rd " +
                    "WHERE rd.prno = @PRNo " +
                    "AND rd.BMP = @EMP  " +
                    "AND rd.Archived=0 " +
                    "AND rd.IsDeleted=0";
            scalar = DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo, query, new object[]
            {
                "@PRNo",
                _LinearMarkDataManager.CurrentSegment.PR.PRNo,
                "@EMP",
                _LinearMarkDataManager.CurrentSegment.EMP
            });
            if (scalar != null && scalar != DBNull.Value)
            {
                _SegmentID2 = System.Convert.ToInt32(scalar);
                _ButtonSegment2.Enabled = true;
            }
        }
        /// <summary>
        /// Adds map legend rules on the numeric Status field: orange for Approaching and lawn green
        /// for InProgress, both with a black outline. A saved legend for this layer is then loaded
        /// on top of these rules.
        /// </summary>
        private void SetRenderer()
        {
            // The plugin layer from the base class. Both legend rules below are added to its
            // LegendManager.
            var layer = PluginMapLayer;

            // Add Condition Legends
            var field = new LegendField(LegendFieldType.Numeric, "Status");
            // The legend value is the enum's integer written as a string, matching the numeric
            // Status field declared above.
            var value = new LegendValue(((int)MarkCollectionStatus.Approaching).ToString());
            var lQuery = new LegendQuery(field, value);
            var p = layer.LegendManager.AddQuery(lQuery);
            p.Line.Color = Color.Orange;
            p.Line.Width = -3;
            p.Line.OutlineColor = Color.Black;
            p.Line.OutlineWidth = -1;

            field = new LegendField(LegendFieldType.Numeric, "Status");
            value = new LegendValue(((int)MarkCollectionStatus.InProgress).ToString());
            lQuery = new LegendQuery(field, value);
            p = layer.LegendManager.AddQuery(lQuery);
            p.Line.Color = Color.LawnGreen;
            p.Line.Width = -3;
            p.Line.OutlineColor = Color.Black;
            p.Line.OutlineWidth = -1;

            try
            {
                // The key is checked first, so a layer with no saved legend keeps only the two
                // rules above.
                if (LinearMarkDataManager.LDCManager.Settings.MapLegends.ContainsKey(layer.Name))
                {
                    layer.LegendManager.Load(_LinearMarkDataManager.LDCManager.Settings.MapLegends[layer.Name]);
                }
            }
            catch
            {
                // Any exception from the load shows this message and removes the saved entry, so
                // the same legend is not tried again.
                System.Windows.Forms.MessageBox.Show("Unable to load the legend saved at: " + LDCManager.Settings.MapLegends[layer.Name] +
                    " for the Layer " + layer.Name + " because the File was not found.");
                _LinearMarkDataManager.LDCManager.Settings.MapLegends.Remove(layer.Name);
            }
            // Update is called on both paths, after the rules and any saved legend are in place.
            layer.Update();
        }

        private void SetSelectedSegment()
        {
            // Text and colour change only when there is a segment. With none, the button keeps its
            // last text.
            if (_LinearMarkDataManager.CurrentSegment != null)
            {
                SetCurrentSegmentTextAndColor();
            }
            // Called even with no selection, so both neighbour buttons get disabled and both IDs
            // reset to -1.
            SetFlankingSegments();
        }
        private void ToggleSegmentLock()
        {
            // Inverts the host's lock flag: true becomes false and false becomes true.
            if (LDCManager.IsSelectionLocked)
                LDCManager.IsSelectionLocked = false;
            else
                LDCManager.IsSelectionLocked = true;
        }

        #region Event handlers
        /// <summary>
        /// Unsaved mark edits are saved before the segment is checked. Adjusting needs a selected
        /// segment that already has user-defined splits.
        /// </summary>
        private void AdjustButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The field is checked rather than the property, so no form is created just to
                // test NeedsSaving.
                if (_LinearMarkDataCollectForm != null && _LinearMarkDataCollectForm.NeedsSaving)
                {
                    _LinearMarkDataCollectForm.Save();
                }

                // Each refusal shows a tooltip at the Delete button's location for 2000 ms, and
                // then nothing else happens.
                if (_LinearMarkDataManager.CurrentSegment == null)
                {
                    var tt = new ToolTip();
                    tt.Show("No segment currently selected.", this, _DeleteButton.Location, 2000);
                }
                else if (!_LinearMarkDataManager.CurrentSegmentIsSplit())
                {
                    var tt = new ToolTip();
                    tt.Show("No user-defined splits exist on this segment. Unable to delete.", this, _DeleteButton.Location, 2000);
                }
                else
                {
                    _LinearMarkDataManager.AdjustCurrentSegment(this);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// IDs below 1 mean there is no neighbour. The call returns early when the looked-up
        /// segment is already current. Selection is locked before the shape is selected and flashed
        /// on the map.
        /// </summary>
        private void ButtonSegment1_Click(object sender, EventArgs e)
        {
            try
            {
                // The -1 that SetFlankingSegments stores when there is no neighbour fails this
                // test, so the click does nothing.
                if (_SegmentID1 < 1)
                {
                    return;
                }

                // The neighbour is fetched again by its ID, so a row changed since the last
                // selection event is seen as it is now.
                var segment = Segment.RetrieveByID(_SegmentID1);
                if (segment != null && segment.ID == _LinearMarkDataManager.CurrentSegment.ID)
                {
                    return;
                }

                _LinearMarkDataManager.LDCManager.IsSelectionLocked = true;

                if (segment != null)
                {
                    _LinearMarkDataManager.LinearMarkLayer.SelectShape(segment.UID, true);
                    _LinearMarkDataManager.LinearMarkLayer.Update();
                    _LinearMarkDataManager.LinearMarkLayer.FlashShape(segment.UID, 1, 50);
                }
                else
                {
                    // Thrown only so that the catch below shows the failure to the user.
                    throw new NullReferenceException("Segment was null, previous segment.");
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        /// <summary>
        /// Same as the previous-segment button, but it uses the next segment, found from the
        /// current EMP.
        /// </summary>
        private void ButtonSegment2_Click(object sender, EventArgs e)
        {
            try
            {
                if (_SegmentID2 < 1)
                {
                    return;
                }

                var segment = Segment.RetrieveByID(_SegmentID2);
                if (segment != null && segment.ID == _LinearMarkDataManager.CurrentSegment.ID)
                {
                    return;
                }

                _LinearMarkDataManager.LDCManager.IsSelectionLocked = true;

                if (segment != null)
                {
                    _LinearMarkDataManager.LinearMarkLayer.SelectShape(segment.UID, true);
                    _LinearMarkDataManager.LinearMarkLayer.Update();
                    _LinearMarkDataManager.LinearMarkLayer.FlashShape(segment.UID, 1, 50);
                }
                else
                {
                    throw new NullReferenceException("Segment was null, next segment.");

                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
        /// <summary>
        /// Any edit in the custom fields grid enables the data-collection form's save button.
        /// </summary>
        private void CustomFieldsForm_SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            // Reading the property creates the data-collection form if it does not exist yet, so
            // the flag always lands on a live form.
            LinearMarkDataCollectForm.NeedsSaving = true;
        }
        /// <summary>
        /// This acts on the whole current framework segment, not only the selected split, so
        /// explicit confirmation is required.
        /// </summary>
        private void _DeleteAllButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog offers only Yes and No, so every answer other than No goes on to the
                // delete.
                if (DialogResult.No == MessageBox.Show("Deletes all linear segments and splits that have been added to this framework segment. Also deletes all the marks on the framework segment. Are you sure?", "Delete All Linear Segments On Framework Segment?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    return;
                }

                // Acts on the manager's current framework segment, not on CurrentSegment.
                _LinearMarkDataManager.DeleteFrameworkSegmentSplitsAndData(_LinearMarkDataManager.CurrentFrameworkSegment);
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }
        /// <summary>
        /// Only user-defined splits can be deleted, so an unsplit segment shows a tooltip and does
        /// nothing.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_LinearMarkDataManager.CurrentSegment == null)
                {
                    var tt = new ToolTip();
                    tt.Show("No segment currently selected.", this, _DeleteButton.Location, 2000);
                }
                else if (!_LinearMarkDataManager.CurrentSegmentIsSplit())
                {
                    var tt = new ToolTip();
                    tt.Show("No user-defined splits exist on this segment. Unable to delete.", this, _DeleteButton.Location, 2000);
                }
                else
                {
                    _LinearMarkDataManager.DeleteCurrentSegmentSplit(true);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }
        private void EditMarkTypeDisplayOrderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the display-order editor on the shared linear mark type lookup.
                EditDisplayOrder.ShowForm(VELVATEC.Roadsoft.PavementMark.OM.Lookups.LinearMarkTypeLookup);
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }
        private void EditMarkTypesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The map layer is looked up by the Tatuk name for the linear pavement-marking
                // layer. The using block disposes the dialog once it closes.
                using (var frm = new MarkTypeEditorForm(_LinearMarkDataManager.LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.LinearPavementMarking)], LDCManager.CurrentUserPermissions.Pavement))
                {
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }
        /// <summary>
        /// Shortcuts are acted on only while this module is the current one. This relies on Name
        /// being set in the constructor.
        /// </summary>
        private void LDCManager_ShortCutKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            try
            {
                // Events for other modules are ignored, and Handled is left as the host set it.
                if (e.CurrentModule.Equals(Name))
                {
                    if (ProcessShortcut(e.Control, e.Alt, e.Shift, e.KeyCode))
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        // Set explicitly so that an unregistered combination is reported as
                        // unhandled.
                        e.Handled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Before saving settings, every linear segment that shares a framework segment with any
        /// updated segment is marked updated too. Once one part of a framework segment changes, all
        /// of its parts carry IsUpdated=1.
        /// </summary>
        private void LinearMarkModuleDockParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // For example, if two linear segments share FWSegID 10 and only one has
                // IsUpdated=1, the subquery returns 10 and both rows end up with IsUpdated=1.
                const string query = @"UPDATE LMARK_LinearSegment SET IsUpdated=1 
                                               WHERE FWSegID IN (SELECT DISTINCT FWSegID 
                                               FROM LMARK_LinearSegment WHERE IsUpdated=1)";
                // The query runs on the manager's connection before any settings are saved.
                DALUtils.Inline.ExecuteNonQuery(_LinearMarkDataManager.LDCManager.ConnectionInfo, query);
                // If the UPDATE throws, this call is skipped, so neither the layout nor the
                // settings are saved.
                DisposeDataAndSaveSettings();
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        private void LinearMarkModuleDockParentForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The legend rules are set before the forms are docked. A failure in either step
                // is shown, and the rest of the load is skipped.
                SetRenderer();
                ApplySavedDockPanelState();
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// The manager's direction of travel is applied to the newly selected segment only under
        /// three conditions: the direction is known, it differs from the segment's direction, and
        /// the current GPS point lies on the same framework segment. After that, the button text
        /// and flanking segments are refreshed.
        /// </summary>
        private void LMDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (_LinearMarkDataManager.CurrentSegment is not null)
                {
                    // An Unknown direction on the manager never overwrites the segment's
                    // direction.
                    if (_LinearMarkDataManager.DirectionOfTravel != DirectionOfTravel.Unknown && _LinearMarkDataManager.DirectionOfTravel != _LinearMarkDataManager.CurrentSegment.DirectionOfTravel)
                    {
                        // The direction is applied only while the GPS-referenced point is on the
                        // same framework segment as the new selection.
                        if (LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID == _LinearMarkDataManager.CurrentSegment.FWSegID)
                        {
                            _LinearMarkDataManager.CurrentSegment.SetDirectionOfTravel(_LinearMarkDataManager.DirectionOfTravel, _LinearMarkDataManager.MarkList);
                        }
                    }
                    // A handler is added for every selection event, so the button colour follows
                    // later direction changes.
                    _LinearMarkDataManager.CurrentSegment.DirectionOfTravelChanged += CurrentSegment_DirectionOfTravelChanged;
                }
                // Also runs when the selection is cleared, which disables both neighbour buttons.
                SetSelectedSegment();
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }

        /// <summary>
        /// Raised by a segment when its direction changes. It repaints the selected-segment button
        /// to match.
        /// </summary>
        private void CurrentSegment_DirectionOfTravelChanged(object sender, Segment.DirectionOfTravelChangedEventArgs e)
        {
            try
            {
                SetCurrentSegmentTextAndColor();
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }
        /// <summary>
        /// Colours show direction: yellow for increasing, orange for decreasing and khaki for
        /// unknown. Any other enum value throws. The caller must ensure CurrentSegment is not null.
        /// </summary>
        private void SetCurrentSegmentTextAndColor()
        {
            // The switch covers the three known directions, and any other value throws.
            var dot = _LinearMarkDataManager.CurrentSegment.DirectionOfTravel;

            switch (dot)
            {
                case DirectionOfTravel.Increasing:
                    _ButtonSelectedSegment.BackColor = Color.Yellow;
                    break;
                case DirectionOfTravel.Decreasing:
                    _ButtonSelectedSegment.BackColor = Color.Orange;
                    break;
                case DirectionOfTravel.Unknown:
                    _ButtonSelectedSegment.BackColor = Color.Khaki;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The text comes from the segment itself. Its designer default reads as a BMP–EMP
            // range, the PR and the direction.
            _ButtonSelectedSegment.Text = _LinearMarkDataManager.CurrentSegment.ToPrettyString();
        }

        private void RaiseDefaultsFormEvent(object sender, RaiseDefaultFormEventArgs e)
        {
            try
            {
                // Other targets are left for other modules to handle.
                if (e.Target == RaiseDefaultFormEventArgs.ArgTarget.MarkModule)
                {
                    // The using block disposes the settings dialog once it closes.
                    using (var frm = new LinearMarkSettingsForm(LDCManager))
                    {
                        frm.ShowDialog(this);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Unsaved mark edits are saved first. A split is refused when nothing is selected or when
        /// the segment is too short to split.
        /// </summary>
        private void SplitButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_LinearMarkDataCollectForm != null && _LinearMarkDataCollectForm.NeedsSaving)
                {
                    _LinearMarkDataCollectForm.Save();
                }
                // This tooltip is placed at the Delete button, but the too-short tooltip below is
                // placed at the Split button.
                if (_LinearMarkDataManager.CurrentSegment == null)
                {
                    var tt = new ToolTip();
                    tt.Show("No segment currently selected.", this, _DeleteButton.Location, 2000);
                }
                else if (_LinearMarkDataManager.CurrentSegmentIsTooShortToSplit())
                {
                    var tt = new ToolTip();
                    tt.Show("Segment is too short to split.", this, _SplitButton.Location, 2000);
                }
                else
                {
                    // Splits at the GPS position, with this window passed to the manager.
                    _LinearMarkDataManager.SplitCurrentSegmentUsingGPS(this);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException();
            }
        }
        #endregion Event handlers

        #endregion Private Members
        #region Dispose
        /// <summary>
        /// Each form is disposed inside its own try block, so a failure on one does not stop the
        /// others from being released. Setting the manager to null unhooks its selection event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the designer components, such as the context menu strip, before the
                // forms are disposed.
                if (components != null) components.Dispose();
                try
                {
                    // Unhooking first stops the host from calling back into a disposed form.
                    LDCManager.RaiseDefaultsForm -= RaiseDefaultsFormEvent;
                    // Null is assigned through the property, so the setter removes the
                    // SegmentSelectionChanged handler.
                    if (_LinearMarkDataManager != null) LinearMarkDataManager = null;
                }
                catch (Exception Ex)
                {
                    Trace.WriteLine($"Swallowed exception ({Ex.GetType().Name}) Unhooking LinearMarkDataManager events: {Ex.ToString()}", typeof(LinearMarkModuleDockParent).Name);
                }

                try
                {
                    if (_InspectionForm != null)
                        _InspectionForm.Dispose();
                    // Assigning null through the property only clears the field. Reading the
                    // getter afterwards would build a new form.
                    InspectionForm = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the InspectionForm: {ex.ToHumanReadableString()}", typeof(LinearMarkModuleDockParent).Name);
                }

                try
                {
                    if (_LinearMarkDataCollectForm != null)
                        _LinearMarkDataCollectForm.Dispose();
                    LinearMarkDataCollectForm = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the LinearMarkDataCollectForm: {ex.ToHumanReadableString()}", typeof(LinearMarkModuleDockParent).Name);
                }

                try
                {
                    if (_ProjectForm != null)
                        _ProjectForm.Dispose();
                    ProjectForm = null;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the ProjectForm: {ex.ToHumanReadableString()}", typeof(LinearMarkModuleDockParent).Name);
                }


                
            }
            // Runs whether or not disposing is true, after the forms have been released.
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Designer
        /// <summary>
        /// Designer-created controls. InitializeComponent assigns them before the constructor uses
        /// any of them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DockPanel _DockPanel;
        private System.Windows.Forms.ContextMenuStrip _SettingsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _EditMarkTypesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editMarkTypeDisplayOrderToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel _TriTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _LTableLayoutPanel;
        private System.Windows.Forms.Button _ButtonSegment2;
        private System.Windows.Forms.TableLayoutPanel _MTableLayoutPanel;
        private System.Windows.Forms.Button _ButtonSelectedSegment;
        private System.Windows.Forms.TableLayoutPanel _RTableLayoutPanel;
        private System.Windows.Forms.Button _ButtonSegment1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        TableLayoutPanel tableLayoutPanel3;
        private Button _DeleteButton;
        private Button _SplitButton;
        private Button _AdjustButton;
        private Button _DeleteAllButton;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearMarkModuleDockParent));
            DockPanelSkin dockPanelSkin2 = new DockPanelSkin();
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
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _TriTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _LTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _MTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            _DeleteButton = new Button();
            _SplitButton = new Button();
            _AdjustButton = new Button();
            _DeleteAllButton = new Button();
            _RTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            _ButtonSegment2 = new System.Windows.Forms.Button();
            _ButtonSelectedSegment = new System.Windows.Forms.Button();
            _ButtonSegment1 = new System.Windows.Forms.Button();
            _DockPanel = new DockPanel();
            _SettingsContextMenuStrip = new ContextMenuStrip(components);
            _EditMarkTypesToolStripMenuItem = new ToolStripMenuItem();
            editMarkTypeDisplayOrderToolStripMenuItem = new ToolStripMenuItem();
            tableLayoutPanel1.SuspendLayout();
            _TriTableLayoutPanel.SuspendLayout();
            _MTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            _SettingsContextMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(_TriTableLayoutPanel, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel1.Controls.Add(_DockPanel, 0, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(430, 361);
            tableLayoutPanel1.TabIndex = 4;
            // 
            // _TriTableLayoutPanel
            // 
            _TriTableLayoutPanel.AutoSize = true;
            _TriTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _TriTableLayoutPanel.ColumnCount = 3;
            _TriTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _TriTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _TriTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _TriTableLayoutPanel.Controls.Add(_LTableLayoutPanel, 2, 0);
            _TriTableLayoutPanel.Controls.Add(_MTableLayoutPanel, 1, 0);
            _TriTableLayoutPanel.Controls.Add(_RTableLayoutPanel, 0, 0);
            _TriTableLayoutPanel.Dock = DockStyle.Fill;
            _TriTableLayoutPanel.Location = new Point(0, 68);
            _TriTableLayoutPanel.Margin = new Padding(0);
            _TriTableLayoutPanel.Name = "_TriTableLayoutPanel";
            _TriTableLayoutPanel.RowCount = 1;
            _TriTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _TriTableLayoutPanel.Size = new Size(430, 68);
            _TriTableLayoutPanel.TabIndex = 8;
            // 
            // _LTableLayoutPanel
            // 
            _LTableLayoutPanel.AutoSize = true;
            _LTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _LTableLayoutPanel.BackColor = SystemColors.Control;
            _LTableLayoutPanel.ColumnCount = 1;
            _LTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _LTableLayoutPanel.Dock = DockStyle.Fill;
            _LTableLayoutPanel.Location = new Point(430, 0);
            _LTableLayoutPanel.Margin = new Padding(1, 0, 0, 0);
            _LTableLayoutPanel.Name = "_LTableLayoutPanel";
            _LTableLayoutPanel.RowCount = 1;
            _LTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _LTableLayoutPanel.Size = new Size(1, 68);
            _LTableLayoutPanel.TabIndex = 41;
            // 
            // _MTableLayoutPanel
            // 
            _MTableLayoutPanel.AutoSize = true;
            _MTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _MTableLayoutPanel.BackColor = SystemColors.Control;
            _MTableLayoutPanel.ColumnCount = 1;
            _MTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _MTableLayoutPanel.Controls.Add(tableLayoutPanel3, 0, 0);
            _MTableLayoutPanel.Dock = DockStyle.Fill;
            _MTableLayoutPanel.Location = new Point(1, 0);
            _MTableLayoutPanel.Margin = new Padding(0);
            _MTableLayoutPanel.Name = "_MTableLayoutPanel";
            _MTableLayoutPanel.RowCount = 1;
            _MTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _MTableLayoutPanel.Size = new Size(428, 68);
            _MTableLayoutPanel.TabIndex = 40;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this._DeleteButton, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this._SplitButton, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this._AdjustButton, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this._DeleteAllButton, 1, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(3, 3);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new Size(422, 62);
            this.tableLayoutPanel3.TabIndex = 7;
            // 
            // _DeleteButton
            // 
            this._DeleteButton.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this._DeleteButton.AutoSize = true;
            this._DeleteButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._DeleteButton.Location = new Point(3, 1);
            this._DeleteButton.Margin = new Padding(3, 1, 3, 1);
            this._DeleteButton.MinimumSize = new Size(0, 60);
            this._DeleteButton.Name = "_DeleteButton";
            this._DeleteButton.Size = new Size(64, 60);
            this._DeleteButton.TabIndex = 39;
            this._DeleteButton.Text = "Delete";
            this._DeleteButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new EventHandler(this.DeleteButton_Click);
            // 
            // _SplitButton
            // 
            this._SplitButton.Anchor = AnchorStyles.None;
            this._SplitButton.AutoSize = true;
            this._SplitButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._SplitButton.Location = new Point(366, 1);
            this._SplitButton.Margin = new Padding(3, 1, 3, 1);
            this._SplitButton.MinimumSize = new Size(0, 60);
            this._SplitButton.Name = "_SplitButton";
            this._SplitButton.Size = new Size(53, 60);
            this._SplitButton.TabIndex = 37;
            this._SplitButton.Text = "Split";
            this._SplitButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._SplitButton.UseVisualStyleBackColor = true;
            this._SplitButton.Click += new EventHandler(this.SplitButton_Click);
            // 
            // _AdjustButton
            // 
            this._AdjustButton.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom);
            this._AdjustButton.AutoSize = true;
            this._AdjustButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._AdjustButton.ForeColor = SystemColors.ControlText;
            this._AdjustButton.Location = new Point(298, 1);
            this._AdjustButton.Margin = new Padding(3, 1, 3, 1);
            this._AdjustButton.MinimumSize = new Size(0, 60);
            this._AdjustButton.Name = "_AdjustButton";
            this._AdjustButton.Size = new Size(62, 60);
            this._AdjustButton.TabIndex = 38;
            this._AdjustButton.Text = "Adjust";
            this._AdjustButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._AdjustButton.UseVisualStyleBackColor = true;
            this._AdjustButton.Click += new EventHandler(this.AdjustButton_Click);
            // 
            // _DeleteAllButton
            // 
            this._DeleteAllButton.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this._DeleteAllButton.AutoSize = true;
            this._DeleteAllButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._DeleteAllButton.Location = new Point(73, 1);
            this._DeleteAllButton.Margin = new Padding(3, 1, 3, 1);
            this._DeleteAllButton.MinimumSize = new Size(0, 60);
            this._DeleteAllButton.Name = "_DeleteAllButton";
            this._DeleteAllButton.Size = new Size(78, 60);
            this._DeleteAllButton.TabIndex = 40;
            this._DeleteAllButton.Text = "Delete All";
            this._DeleteAllButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this._DeleteAllButton.UseVisualStyleBackColor = true;
            this._DeleteAllButton.Click += new EventHandler(this._DeleteAllButton_Click);
            // 
            // _RTableLayoutPanel
            // 
            _RTableLayoutPanel.AutoSize = true;
            _RTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _RTableLayoutPanel.BackColor = SystemColors.Control;
            _RTableLayoutPanel.ColumnCount = 1;
            _RTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _RTableLayoutPanel.Dock = DockStyle.Fill;
            _RTableLayoutPanel.Location = new Point(0, 0);
            _RTableLayoutPanel.Margin = new Padding(0, 0, 1, 0);
            _RTableLayoutPanel.Name = "_RTableLayoutPanel";
            _RTableLayoutPanel.RowCount = 1;
            _RTableLayoutPanel.RowStyles.Add(new RowStyle());
            _RTableLayoutPanel.Size = new Size(1, 68);
            _RTableLayoutPanel.TabIndex = 39;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.Controls.Add(_ButtonSegment2, 2, 0);
            tableLayoutPanel2.Controls.Add(_ButtonSelectedSegment, 1, 0);
            tableLayoutPanel2.Controls.Add(_ButtonSegment1, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(3, 3);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new Size(424, 62);
            tableLayoutPanel2.TabIndex = 9;
            // 
            // _ButtonSegment2
            // 
            this._ButtonSegment2.Anchor = AnchorStyles.None;
            this._ButtonSegment2.Location = new Point(378, 1);
            this._ButtonSegment2.Margin = new Padding(1);
            this._ButtonSegment2.MinimumSize = new Size(45, 60);
            this._ButtonSegment2.Name = "_ButtonSegment2";
            this._ButtonSegment2.Size = new Size(45, 60);
            this._ButtonSegment2.TabIndex = 3;
            this._ButtonSegment2.UseVisualStyleBackColor = true;
            this._ButtonSegment2.Click += new EventHandler(this.ButtonSegment2_Click);
            // 
            // _ButtonSelectedSegment
            // 
            _ButtonSelectedSegment.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            _ButtonSelectedSegment.AutoSize = true;
            _ButtonSelectedSegment.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _ButtonSelectedSegment.BackColor = Color.Khaki;
            _ButtonSelectedSegment.Location = new Point(48, 1);
            _ButtonSelectedSegment.Margin = new Padding(1);
            _ButtonSelectedSegment.MinimumSize = new Size(0, 60);
            _ButtonSelectedSegment.Name = "_ButtonSelectedSegment";
            _ButtonSelectedSegment.Size = new Size(328, 60);
            _ButtonSelectedSegment.TabIndex = 2;
            _ButtonSelectedSegment.Text = "0.000 - 0.000\r\n[PR - PRName]\r\nDirection Of Travel: Unknown";
            _ButtonSelectedSegment.UseVisualStyleBackColor = false;
            // 
            // _ButtonSegment1
            // 
            this._ButtonSegment1.Anchor = AnchorStyles.None;
            this._ButtonSegment1.Location = new Point(1, 1);
            this._ButtonSegment1.Margin = new Padding(1);
            this._ButtonSegment1.MinimumSize = new Size(45, 60);
            this._ButtonSegment1.Name = "_ButtonSegment1";
            this._ButtonSegment1.Size = new Size(45, 60);
            this._ButtonSegment1.TabIndex = 1;
            this._ButtonSegment1.UseVisualStyleBackColor = true;
            this._ButtonSegment1.Click += new EventHandler(this.ButtonSegment1_Click);
            // 
            // _DockPanel
            // 
            _DockPanel.Dock = DockStyle.Fill;
            _DockPanel.DockLeftPortion = 0.45;
            _DockPanel.DockRightPortion = 0.45;
            _DockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            _DockPanel.Location = new Point(3, 139);
            _DockPanel.Name = "_DockPanel";
            _DockPanel.Size = new Size(424, 219);
            dockPanelGradient1.EndColor = SystemColors.ControlLight;
            dockPanelGradient1.StartColor = SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = SystemColors.Control;
            tabGradient1.StartColor = SystemColors.Control;
            tabGradient1.TextColor = SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            autoHideStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            dockPanelSkin2.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = SystemColors.ControlLightLight;
            tabGradient2.StartColor = SystemColors.ControlLightLight;
            tabGradient2.TextColor = SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = SystemColors.Control;
            dockPanelGradient2.StartColor = SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = SystemColors.ControlLight;
            tabGradient3.StartColor = SystemColors.ControlLight;
            tabGradient3.TextColor = SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            dockPaneStripSkin1.TextFont = new System.Drawing.Font(
                "Segoe UI",
                9F);
            tabGradient4.EndColor = SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = SystemColors.Control;
            tabGradient5.StartColor = SystemColors.Control;
            tabGradient5.TextColor = SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = SystemColors.ControlLight;
            dockPanelGradient3.StartColor = SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = SystemColors.InactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = SystemColors.InactiveCaptionText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = Color.Transparent;
            tabGradient7.StartColor = Color.Transparent;
            tabGradient7.TextColor = SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin2.DockPaneStripSkin = dockPaneStripSkin1;
            _DockPanel.TabIndex = 6;
            // 
            // _SettingsContextMenuStrip
            // 
            _SettingsContextMenuStrip.BackColor = SystemColors.Control;
            _SettingsContextMenuStrip.Items.AddRange(new ToolStripItem[] { _EditMarkTypesToolStripMenuItem, editMarkTypeDisplayOrderToolStripMenuItem });
            _SettingsContextMenuStrip.Name = "_SettingsContextMenuStrip";
            _SettingsContextMenuStrip.Size = new Size(227, 48);
            // 
            // _EditMarkTypesToolStripMenuItem
            // 
            _EditMarkTypesToolStripMenuItem.Name = "_EditMarkTypesToolStripMenuItem";
            _EditMarkTypesToolStripMenuItem.Size = new Size(226, 22);
            _EditMarkTypesToolStripMenuItem.Text = "Edit Mark Types";
            _EditMarkTypesToolStripMenuItem.Click += new EventHandler(EditMarkTypesToolStripMenuItem_Click);
            // 
            // editMarkTypeDisplayOrderToolStripMenuItem
            // 
            editMarkTypeDisplayOrderToolStripMenuItem.Name = "editMarkTypeDisplayOrderToolStripMenuItem";
            editMarkTypeDisplayOrderToolStripMenuItem.Size = new Size(226, 22);
            editMarkTypeDisplayOrderToolStripMenuItem.Text = "Edit Mark Type Display Order";
            editMarkTypeDisplayOrderToolStripMenuItem.Click += new EventHandler(EditMarkTypeDisplayOrderToolStripMenuItem_Click);
            // 
            // LinearMarkModuleDockParent
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(430, 361);
            CloseButton = false;
            CloseButtonVisible = false;
            Controls.Add(tableLayoutPanel1);
            ForeColor = SystemColors.ControlText;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "LinearMarkModuleDockParent";
            Text = "Linear Mark";
            FormClosing += new FormClosingEventHandler(LinearMarkModuleDockParentForm_FormClosing);
            Load += new EventHandler(LinearMarkModuleDockParentForm_Load);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            _TriTableLayoutPanel.ResumeLayout(false);
            _TriTableLayoutPanel.PerformLayout();
            _MTableLayoutPanel.ResumeLayout(false);
            _MTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            _SettingsContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #endregion Designer
    }
}
