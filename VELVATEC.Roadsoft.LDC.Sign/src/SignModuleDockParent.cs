/*
 * Hosts the sign module's dockable work area. It owns one SignDataManager and creates the child
 * dock forms on demand; all of them share that manager, and it restores or saves their layout as
 * XML kept in settings. Selecting a shape on the map turns into the current support through a
 * UID-to-ID database lookup. The panel then queries neighbouring supports on the same PR by
 * milepoint for the previous and next buttons, and rebuilds the strip of sign images. Load must
 * touch the SignDataManager property before any dock form is built, because the form getters pass
 * the backing field straight through. Closing saves the dock layout unless a reset was requested.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Sign.Properties;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;
using VisualHint.SmartPropertyGrid;
using WeifenLuo.WinFormsUI.Docking;
using Cursor = System.Windows.Forms.Cursor;
using TatukMapLayer = VELVATEC.Tatuk.MapLayer;
using TGIS = TatukGIS.NDK;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    public partial class SignModuleDockParent : PluginDockContent
    {
        #region Fields
        /// <summary>
        /// Filled only through the SignDataManager property, whose setter also hooks the manager's
        /// events. Child-form getters pass this field directly, so they see null if reached before
        /// Load has touched the property.
        /// </summary>
        private SignDataManager _SignDataManager;

        //States stored for next / previous
        private List<int> _PreviousUIDs;
        private List<int> _NextUIDs;

        /// <summary>
        /// Set by ResetDockPanelState so that SaveCurrentDockPanelState, run on closing, does not
        /// overwrite the restored default layout with the current one.
        /// </summary>
        private bool _ResetDockState;

        private SupportDefaultsFormDockParent _SupportDefaultsFormDockParent;
        private SignDefaultsFormDockParent _SignDefaultsFormDockParent;
        /// <summary>
        /// Backing fields for the child dock forms. Each is created on first read of its property
        /// and set back to null through that property after disposal, so any event handlers are
        /// unhooked.
        /// </summary>
        private DocsForm _DocsForm;
        private InspectionForm _InspectionForm;
        private InspectionOnTheMoveForm _InspectionOnTheMoveForm;

        private MaintenanceForm _MaintenanceForm;
        private RetroForm _RetroForm;
        private RetroRatingForm _RetroRatingForm;
        private SignForm _SignForm;
        private SupportForm _SupportForm;
        private WorkOrderListForm _WorkOrderListForm;
        /// <summary>
        /// Two instances of the same form type. The constructor flag picks support fields (true) or
        /// sign fields (false). Both feed the same property-changed handler.
        /// </summary>
        private CustomFieldsForm _SupportCustomFieldsForm = null;
        private CustomFieldsForm _SignCustomFieldsForm = null;
        #endregion

        /// <summary>
        /// Builds the designer controls, assigns the button images, and points the sign object
        /// model's shared data layer at this manager's connection before any form loads data.
        /// </summary>
        public SignModuleDockParent(LDCManager ldcManager) : base(ldcManager)
        {
            InitializeComponent();

            //Windows forms wasnt identifying that the resources stored in the VELVATEC.Roadsoft.Shared.Properties was accessible. So I explicitly call it from the assembly.
            this._SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;
            this._DefaultsButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.menu_defaults;
            this._AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            this._AdjustButton.Image = VELVATEC.Roadsoft.LDC.Core.Properties.Resources.adjust;
            this._NextSupportButton.Image = VELVATEC.Roadsoft.LDC.Core.Properties.Resources.resultset_next;
            this._PreviousSupportButton.Image = VELVATEC.Roadsoft.LDC.Core.Properties.Resources.resultset_previous;
            this._ReorderSignsButton.Image = VELVATEC.Roadsoft.LDC.Sign.Properties.Resources.arrow_switch;

            // SignDAL needs to be set and point to the saved DB in use
            VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL = new SignSQLiteDataAccessLayer(ldcManager.ConnectionInfo);

            // Start empty. SetFlankingSupports replaces them whenever a support is selected from a
            // different PR.
            this._PreviousUIDs = new List<int>();
            this._NextUIDs = new List<int>();

            // Stored on the base class so the host can reset or lock this module's layout without
            // knowing the concrete type.
            this.ResetDelegate = () => this.ResetDockPanelState();
            this.LockDelegate = () => this.SetLockPanelState();
        }

        //Menu items opening DockContent need to call reopen in case they have been handed over to their parents by a "tear out"
        #region DataManager and DocsForm Getter/Setters

        #region DocsForm
        private DocsForm DocsForm 
        {
            // Lazy creation goes through the setter, like every other child-form property here, so
            // any hook-up logic in a setter also runs for the first instance.
            get
            {
                if (_DocsForm == null)
                {
                    this.DocsForm = new DocsForm(this._SignDataManager);
                }
                return _DocsForm;
            }
            set
            {
                if (this._DocsForm != value)
                {
                    this._DocsForm = value;
                }
            }
        }
        #endregion

        public override RoadsoftModuleType ImplementsModule { get { return RoadsoftModuleType.Sign; } }

        #region InspectionForm

        /// <summary>
        /// Created against the shared data manager. ApplyDefaultDockPanelState and Dispose set it
        /// back to null.
        /// </summary>
        private InspectionForm InspectionForm
        {
            get 
            {
                if (this._InspectionForm == null)
                {
                    this.InspectionForm = new InspectionForm(this._SignDataManager);
                }
                return _InspectionForm;
            }
            set
            {
                if (this._InspectionForm != value)
                {
                    this._InspectionForm = value;
                }
            }
        }
        #endregion

        #region InspectionOnTheMoveForm

        /// <summary>
        /// The setter moves the SupportSelectionChanged subscription to the new instance. It reuses
        /// the retro rating handler, so choosing a support in this form also selects its shape on
        /// the map.
        /// </summary>
        private InspectionOnTheMoveForm InspectionOnTheMoveForm
        {
            get
            {
                if (this._InspectionOnTheMoveForm == null)
                {
                    this.InspectionOnTheMoveForm = new InspectionOnTheMoveForm(this._SignDataManager);
                }
                return this._InspectionOnTheMoveForm;
            }
            set
            {
                if (this._InspectionOnTheMoveForm != value)
                {
                    // Unhooking before the swap stops a replaced or disposed instance from still
                    // driving map selection.
                    if (this._InspectionOnTheMoveForm != null)
                    {
                        //unhook events on old form instance.
                        _InspectionOnTheMoveForm.SupportSelectionChanged -= _RetroRatingForm_SupportSelectionChanged;
                    }

                    this._InspectionOnTheMoveForm = value;

                    if (this._InspectionOnTheMoveForm != null)
                    {
                        //hook events on new form instance form instance.
                        _InspectionOnTheMoveForm.SupportSelectionChanged += _RetroRatingForm_SupportSelectionChanged;
                    }

                }
            }
        }
        #endregion

        #region MaintenanceForm

        private MaintenanceForm MaintenanceForm
        {
            get 
            {
                if (this._MaintenanceForm == null)
                {
                    // Unlike the other forms, this one also receives the LDCManager.
                    this.MaintenanceForm = new MaintenanceForm(this._SignDataManager, LDCManager);
                }

                return _MaintenanceForm;
            }
            set
            {
                if (this._MaintenanceForm != value)
                {
                    this._MaintenanceForm = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps exactly one SelectionChanged subscription on whichever map layer is current, so
        /// map clicks reach _SignLayer_SelectionChanged for the active layer only.
        /// </summary>
        protected override LDCSqlMapLayer PluginMapLayer
        {
            get => base.PluginMapLayer;
            set
            {
                // Read through the getter before base assignment, so this is still the old layer.
                if(this.PluginMapLayer != null)
                {
                    this.PluginMapLayer.SelectionChanged -= this._SignLayer_SelectionChanged;
                }

                base.PluginMapLayer = value;

                if(this.PluginMapLayer != null)
                {
                    this.PluginMapLayer.SelectionChanged += this._SignLayer_SelectionChanged;
                }
            }
        }

        #region RetroForm

        /// <summary>
        /// Reloaded by _SignDataManager_SaveSignAndSupportChanged after each save.
        /// </summary>
        private RetroForm RetroForm
        {
            get 
            {
                if (this._RetroForm == null)
                {
                    this.RetroForm = new RetroForm(this._SignDataManager);
                }
                return _RetroForm;
            }
            set
            {
                if (this._RetroForm != value)
                {
                    this._RetroForm = value;
                }
            }
        }
        #endregion

        #region RetroRatingForm

        /// <summary>
        /// The setter keeps SupportSelectionChanged wired only to the live instance, with the same
        /// rule as the on-the-move form.
        /// </summary>
        private RetroRatingForm RetroRatingForm
        {
            get 
            {
                if (this._RetroRatingForm == null)
                {
                    this.RetroRatingForm = new RetroRatingForm(this._SignDataManager);
                }
                return _RetroRatingForm;
            }
            set
            {
                if (this._RetroRatingForm != value)
                {
                    if (this._RetroRatingForm != null)
                    {
                        //unhook events on old form instance.
                        _RetroRatingForm.SupportSelectionChanged -= _RetroRatingForm_SupportSelectionChanged;
                    }

                    this._RetroRatingForm = value;

                    if (this._RetroRatingForm != null)
                    {
                        //hook events on new form instance form instance.
                        _RetroRatingForm.SupportSelectionChanged += _RetroRatingForm_SupportSelectionChanged;
                    }

                }
            }
        }
        #endregion

        #region SignForm

        /// <summary>
        /// The setter wires SignUpdatedEvent to _SignForm_SignUpdated, which recomputes the
        /// support's sign codes and rebuilds the sign strip.
        /// </summary>
        private SignForm SignForm
        {
            get 
            {
                if (this._SignForm == null)
                {
                    this.SignForm = new SignForm(this._SignDataManager);
                }
                return _SignForm;
            }
            set
            {
                if(this._SignForm != value)
                {
                    if(this._SignForm != null)
                    {
                        //unhook events on old form instance.
                        _SignForm.SignUpdatedEvent -= _SignForm_SignUpdated;
                    }

                    this._SignForm = value;

                    if (this._SignForm != null)
                    {
                        //hook events on new form instance form instance.
                        _SignForm.SignUpdatedEvent += _SignForm_SignUpdated;
                    }

                }
            }
        }
        #endregion

        #region SignDataManager
        /// <summary>
        /// The getter creates the manager from LDCManager on first use. The setter moves six
        /// subscriptions between old and new instances, including ControlKeyPressed on the
        /// manager's own LDCManager. Assigning null, as Dispose does, therefore unhooks everything.
        /// </summary>
        private SignDataManager SignDataManager
        {
            get
            {
                if (this._SignDataManager == null)
                {
                    this.SignDataManager = new SignDataManager(LDCManager);
                }
                return this._SignDataManager;
            }
            set
            {
                if (this._SignDataManager != value)
                {

                    if (this._SignDataManager != null)
                    {
                        //unhook events on old data manager instance.
                        this._SignDataManager.SignSelectionChanged -= _SignDataManager_SignSelectionChanged;
                        this._SignDataManager.SupportSelectionChanged -= _SignDataManager_SupportSelectionChanged;
                        this._SignDataManager.SaveSignAndSupportChanged -= _SignDataManager_SaveSignAndSupportChanged;
                        this._SignDataManager.LDCManager.ControlKeyPressed -= LDCManager_ControlKeyPressed;
                        this._SignDataManager.SignFieldVisibilityUpdated -= _SignDataManager_SignFieldVisibilityUpdated;
                        this._SignDataManager.SupportFieldVisibilityUpdated -= _SignDataManager_SupportFieldVisibilityUpdated;

                    }

                    this._SignDataManager = value;

                    if (this._SignDataManager != null)
                    {
                        //hook events on new data manager instance.
                        this._SignDataManager.SignSelectionChanged += _SignDataManager_SignSelectionChanged;
                        this._SignDataManager.SupportSelectionChanged += _SignDataManager_SupportSelectionChanged;
                        this._SignDataManager.SaveSignAndSupportChanged += _SignDataManager_SaveSignAndSupportChanged;
                        this._SignDataManager.LDCManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
                        this._SignDataManager.SignFieldVisibilityUpdated += _SignDataManager_SignFieldVisibilityUpdated;
                        this._SignDataManager.SupportFieldVisibilityUpdated += _SignDataManager_SupportFieldVisibilityUpdated;
                    }
                }
            }
        }

        /// <summary>
        /// PopulateSupportGrid needs a support ID, so field visibility changes with no current
        /// support are ignored.
        /// </summary>
        private void _SignDataManager_SupportFieldVisibilityUpdated(object sender, EventArgs e)
        {
            if (this._SignDataManager.CurrentSupport != null)
            {
                this.SupportForm.PopulateSupportGrid(this._SignDataManager.CurrentSupport.ID);
            }
        }

        /// <summary>
        /// Reading SignForm here creates the form if it does not exist yet.
        /// </summary>
        private void _SignDataManager_SignFieldVisibilityUpdated(object sender, EventArgs e)
        {
            this.SignForm.PopulateSignGrid();
        }
        #endregion

        #region SupportForm

        /// <summary>
        /// The setter routes the form's Delete event to _SupportForm_DeleteRequest, which removes
        /// the current support from data and map.
        /// </summary>
        private SupportForm SupportForm
        {
            get
            {
                if (this._SupportForm == null)
                {
                    this.SupportForm = new SupportForm(this._SignDataManager);
                }
                return _SupportForm;
            }
            set
            {
                if (this._SupportForm != value)
                {
                    if(this._SupportForm != null)
                    {
                        //unhook events on old form instance.
                        _SupportForm.Delete -= _SupportForm_DeleteRequest;
                    }

                    this._SupportForm = value;

                    if (this._SupportForm != null)
                    {
                        //hook events on new form instance form instance.
                        _SupportForm.Delete += _SupportForm_DeleteRequest;
                    }

                }
            }
        }
        #endregion

        #region CustomFieldsForm
        /// <summary>
        /// Sign-level custom fields, chosen by the false constructor flag.
        /// </summary>
        private CustomFieldsForm SignCustomFieldsForm
        {
            get
            {
                if (this._SignCustomFieldsForm == null)
                {
                    this.SignCustomFieldsForm = new CustomFieldsForm(this._SignDataManager, false);
                }

                return _SignCustomFieldsForm;
            }
            set
            {
                if (this._SignCustomFieldsForm != value)
                {
                    if (this._SignCustomFieldsForm != null)
                    {
                        _SignCustomFieldsForm.PropertyGrid.PropertyChanged -= this.CustomFieldsForm_SmartPropertyGrid_PropertyChanged;
                    }

                    _SignCustomFieldsForm = value;

                    if (this._SignCustomFieldsForm != null)
                    {
                        _SignCustomFieldsForm.PropertyGrid.PropertyChanged += this.CustomFieldsForm_SmartPropertyGrid_PropertyChanged;
                    }
                }
            }
        }
        /// <summary>
        /// Support-level custom fields, chosen by the true flag. When a saved layout is restored,
        /// the first CustomFieldsForm entry is given this instance.
        /// </summary>
        private CustomFieldsForm SupportCustomFieldsForm
        {
            get
            {
                if (this._SupportCustomFieldsForm == null)
                {
                    this.SupportCustomFieldsForm = new CustomFieldsForm(this._SignDataManager, true);
                }

                return _SupportCustomFieldsForm;
            }
            set
            {
                if (this._SupportCustomFieldsForm != value)
                {
                    if (this._SupportCustomFieldsForm != null)
                    {
                        _SupportCustomFieldsForm.PropertyGrid.PropertyChanged -= this.CustomFieldsForm_SmartPropertyGrid_PropertyChanged;
                    }

                    _SupportCustomFieldsForm = value;

                    if (this._SupportCustomFieldsForm != null)
                    {
                        _SupportCustomFieldsForm.PropertyGrid.PropertyChanged += this.CustomFieldsForm_SmartPropertyGrid_PropertyChanged;
                    }
                }
            }
        }
        #endregion
        #region WorkOrderListForm

        /// <summary>
        /// Plain lazy property with no events.
        /// </summary>
        private WorkOrderListForm WorkOrderListForm
        {
            get 
            {
                if (this._WorkOrderListForm == null)
                {
                    this.WorkOrderListForm = new WorkOrderListForm(this._SignDataManager);
                }
                return _WorkOrderListForm;
            }
            set
            {
                if (this._WorkOrderListForm != value)
                {
                    this._WorkOrderListForm = value;
                }
            }
        }
        #endregion
        #endregion

        #region Event Handlers
        /// <summary>
        /// A PR number below 1 means GPS has no referenced road segment, so a new support would
        /// have nowhere to go. The tooltip shows for 2000 ms.
        /// </summary>
        private void _AddButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AddButton.Location, 2000);
                    return;
                }

                this._SignDataManager.AddNewSupport();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Checks for a current support first and GPS second, so with neither the user only sees
        /// the selection message.
        /// </summary>
        private void _AdjustButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SignDataManager.CurrentSupport == null)
                {
                    _ToolTips.Show("No Support/Sign Selected", this, _AdjustButton.Location, 2000);
                    return;
                }

                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AdjustButton.Location, 2000);
                    return;
                }
                this._SignDataManager.AdjustSupportLocation();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        /// <summary>
        /// Any edit in either custom fields grid marks data as unsaved. Only a successful Save
        /// click clears the marker.
        /// </summary>
        private void CustomFieldsForm_SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            this.Toggle_SaveButton_State(true);
        }
        /// <summary>
        /// Shows the defaults menu at the mouse position rather than under the button.
        /// </summary>
        private void _DefaultsButton_Click(object sender, EventArgs e)
        {
            try
            {
                this._DefaultsContextMenuStrip.Show(Cursor.Position);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Opening the defaults editor is left to the host. This panel only raises the request on
        /// LDCManager with the support target.
        /// </summary>
        private void _EditSupportDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //The support defaults form is opened from the menu tab in the main form. The user can select any existing support defaults record and edit or add defaults from this form.
                RaiseDefaultFormEventArgs raiseDefault = new RaiseDefaultFormEventArgs(RaiseDefaultFormEventArgs.ArgTarget.SupportDefaults);
                this._SignDataManager.LDCManager.RaiseDefaultsFormEvent(raiseDefault);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Same request as the support item, with the sign defaults target.
        /// </summary>
        private void _EditSignDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //The sign defaults form is opened from the menu tab in the main form. The user can select any existing sign defaults record and edit or add defaults from this form.
                RaiseDefaultFormEventArgs raiseDefault = new RaiseDefaultFormEventArgs(RaiseDefaultFormEventArgs.ArgTarget.SignDefaults);
                this._SignDataManager.LDCManager.RaiseDefaultsFormEvent(raiseDefault);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Order matters. Reading SignDataManager here creates the manager and hooks its events
        /// before the dock forms that take the backing field are built. The layout is restored
        /// before the selection sync so the forms exist when the data events fire. Any failure
        /// closes the panel.
        /// </summary>
        private void SignModuleDockParent_Load(object sender, EventArgs e)
        {
            try
            {
                // An empty legend setting is replaced by "Status" and written back before it is
                // used for rendering.
                if (this.SignDataManager.LDCManager.Settings.SignLegend.IsNullOrEmpty())
                {
                    this.SignDataManager.LDCManager.Settings.SignLegend = "Status";
                }

                this.SignDataManager.SetRenderer(this._SignDataManager.LDCManager.Settings.SignLegend);

                ApplySavedDockPanelState();
                SetSelectedSupportFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
                this.Close();
            }
        }

        /// <summary>
        /// Saves on every close, but SaveCurrentDockPanelState skips the write after a reset.
        /// </summary>
        private void SignModuleDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveCurrentDockPanelState();
        }
        /// <summary>
        /// The host broadcasts shortcuts to every module, so this reacts only when the reported
        /// module name matches this class, compared without regard to case.
        /// </summary>
        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            try
            {
                if (e.CurrentModule.EqualsIgnoreCase("SignModuleDockParent"))
                {
                    this._SaveButton.Focus();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Example: Previous [12], current 7, Next [9, 15]. After the click, Previous is [7, 12],
        /// Next is [15], and shape 9 gets selected. The selection change reaches
        /// SetSelectedSupportFromSelection, which keeps these lists when the new support is on the
        /// same PR.
        /// </summary>
        private void _NextSupportButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_NextUIDs.Count <= 0)
                {
                    return;
                }

                if (this._SignDataManager.CurrentSupport == null)
                {
                    return;
                }
                _PreviousUIDs.Insert(0, this._SignDataManager.CurrentSupport.UID);

                int newUID = _NextUIDs.First();
                // Remove drops the first match, which is the head element just read.
                _NextUIDs.Remove(newUID);

                // While this scope is open, HushHelper.IsKeyHushed(this) is true. If the selection
                // event runs inside it, SetSelectedSupportFromSelection keeps the old PR and the
                // lists are not queried again.
                using (new HushHelper(this))
                {
                    this.PluginMapLayer.SelectShape(newUID, true);
                    this.PluginMapLayer.Update();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        /// <summary>
        /// Mirror of the Next handler. The current UID goes to the front of Next and the head of
        /// Previous becomes the selection.
        /// </summary>
        private void _PreviousSupportButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_PreviousUIDs.Count <= 0)
                {
                    return;
                }

                if (this._SignDataManager.CurrentSupport == null)
                {
                    return;
                }

                _NextUIDs.Insert(0, this._SignDataManager.CurrentSupport.UID);

                int newUID = _PreviousUIDs.First();
                _PreviousUIDs.Remove(newUID);

                using (new HushHelper(this))
                {
                    this.PluginMapLayer.SelectShape(newUID, true);
                    this.PluginMapLayer.Update();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Reordering needs at least two signs. Sign codes and the strip are refreshed only when
        /// the dialog reports a change.
        /// </summary>
        private void _ReorderSignsButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SignDataManager.CurrentSupport == null || this._SignDataManager.CurrentSupport.Signs.Count <= 1)
                {
                    return;
                }

                using (var reorderSignsForm = new ReorderSignsForm(this._SignDataManager.CurrentSupport))
                {
                    reorderSignsForm.ShowDialog(this);
                    if (reorderSignsForm.SignsReordered)
                    {
                        this._SignDataManager.UpdateSupportSignCodes(this._SignDataManager.CurrentSupport.ID);
                        PopulateSignListDGV();
                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Shared by the retro rating and on-the-move forms. Selecting the support's shape on the
        /// map makes the map selection, not the form, the source that updates the current support.
        /// </summary>
        private void _RetroRatingForm_SupportSelectionChanged(UpdateSupportEventArgs e)
        {
            try
            {
                this.PluginMapLayer.SelectShape(e.Support.UID, true);
                this.PluginMapLayer.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// A successful save clears the bold red unsaved styling. On an exception the styling stays
        /// as it was.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SignDataManager.CurrentSupport == null)
                {
                    _ToolTips.Show("No Support/Sign Selected", this, _SaveButton.Location, 2000);
                    return;
                }
                this._SignDataManager.SaveSignAndSupportData();
                this.Toggle_SaveButton_State(false);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Opens a modal list of supports built from the plugin map layer, starting at the current
        /// support.
        /// </summary>
        private void _SelectedSignButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SignDataManager.CurrentSupport == null)
                {
                    _ToolTips.Show("No Support/Sign Selected", this, _SelectedSignButton.Location, 2000);
                    return;
                }

                using (SupportListForm supportListForm = new SupportListForm(this.PluginMapLayer, this._SignDataManager.CurrentSupport))
                {
                    supportListForm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Each default is copied only when it holds a value: positive numbers, non-empty strings,
        /// lookups whose description is not "undefined", and enums other than TBD. For example, a
        /// default with NumberOfLegs 0 leaves the support's legs unchanged.
        /// </summary>
        private void _SetSupportToDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SignDataManager.CurrentSupport == null)
                {
                    _ToolTips.Show("No Support/Sign Selected", this, _DefaultsButton.Location, 2000);

                    return;
                }

                if (MessageBox.Show("Apply default values to the current support?", "Set Support to Default", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.No)
                {
                    return;
                }

                //Load the Support Default and assign the relevant values over the current support
                SupportDefault supportDefault = new SupportDefault();

                if (supportDefault.LatOffset > 0)
                {
                    this._SignDataManager.CurrentSupport.LatOffset = supportDefault.LatOffset;
                }
                if (!supportDefault.Description.IsNullOrEmpty())
                {
                    this._SignDataManager.CurrentSupport.Description = supportDefault.Description;
                }
                if (!supportDefault.LocaleType.Description.EqualsIgnoreCase("undefined"))
                {
                    this._SignDataManager.CurrentSupport.LocaleType = supportDefault.LocaleType;
                }
                if (supportDefault.SideOfStreet != SideOfStreet.TBD)
                {
                    this._SignDataManager.CurrentSupport.SideOfStreet = supportDefault.SideOfStreet;
                }
                if (!supportDefault.Type.Description.EqualsIgnoreCase("undefined"))
                {
                    this._SignDataManager.CurrentSupport.Type = supportDefault.Type;
                }
                if (!supportDefault.Material.Description.EqualsIgnoreCase("undefined"))
                {
                    this._SignDataManager.CurrentSupport.Material = supportDefault.Material;
                }
                if (!supportDefault.BaseType.Description.EqualsIgnoreCase("undefined"))
                {
                    this._SignDataManager.CurrentSupport.BaseType = supportDefault.BaseType;
                }
                if (supportDefault.NumberOfLegs > 0)
                {
                    this._SignDataManager.CurrentSupport.NumberOfLegs = supportDefault.NumberOfLegs;
                }
                if (supportDefault.Length > 0)
                {
                    this._SignDataManager.CurrentSupport.Length = supportDefault.Length;
                }
                if (supportDefault.LengthUnit != Unit.TBD)
                {
                    this._SignDataManager.CurrentSupport.LengthUnit = supportDefault.LengthUnit;
                }
                if (!supportDefault.Size.IsNullOrEmpty())
                {
                    this._SignDataManager.CurrentSupport.Size = supportDefault.Size;
                }
                if (!supportDefault.Memo.IsNullOrEmpty())
                {
                    this._SignDataManager.CurrentSupport.Memo = supportDefault.Memo;
                }
                if (supportDefault.PayCode != SupportPayCode.TBD)
                {
                    this._SignDataManager.CurrentSupport.PayCode = supportDefault.PayCode;
                }
                // Status is the one field copied unconditionally, even when the default's status
                // is empty or TBD-like.
                this._SignDataManager.CurrentSupport.Status = supportDefault.Status;
                if (supportDefault.LogJobNumber > 0)
                {
                    this._SignDataManager.CurrentSupport.LogJobNumber = supportDefault.LogJobNumber;
                }

                // Saved straight away, and then the support grid is redrawn through the backing
                // field. That field is expected to have been created when the layout loaded.
                this._SignDataManager.CurrentSupport.Save();

                this._SupportForm.PopulateSupportGrid(this._SignDataManager.CurrentSupport.ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Only a current support is checked here. SetSignToDefaults reads CurrentSign directly.
        /// </summary>
        private void _SetSignToDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._SignDataManager.CurrentSupport == null)
                {
                    _ToolTips.Show("No Support/Sign Selected", this, _DefaultsButton.Location, 2000);
                    return;
                }
                SetSignToDefaults();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// After a save, the retro form reloads for the current sign's ID. The cast reaches the
        /// concrete Sign type, which exposes ID.
        /// </summary>
        private void _SignDataManager_SaveSignAndSupportChanged(object sender, EventArgs e)
        {
            try
            {
                this._RetroForm.PopulateData(((VELVATEC.Roadsoft.Sign.PCL.OM.Sign)this._SignDataManager.CurrentSign).ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The strip has one column per sign plus a final add column. With 3 signs it has 4
        /// columns, so a sign list of the same length proves the strip is current and only the
        /// column selection moves. Otherwise the strip is rebuilt.
        /// </summary>
        private void _SignDataManager_SignSelectionChanged(object sender, EventArgs e)
        {
            //This event fires whenever the sign selection is changed via the sign dgv. It no longer fires when the support is changed.
            //This is executed on both single-click and double-click. Old implementation avoided this by only focusing on the signs cell on Mouse Up.
            
            try
            {
                if (this._SignDataManager.CurrentSign == null)
                {
                    return;
                }
                _SignListDataGridView.ClearSelection();

                // Matched by ID, because CurrentSign is a SignDetails wrapper built from a list
                // entry.
                VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign = this._SignDataManager.CurrentSupport.Signs
                    .FirstOrDefault(s => s.ID == this._SignDataManager.CurrentSign.ID);

                if (sign != null)
                {
                    int columnIndex = this._SignDataManager.CurrentSupport.Signs.IndexOf(sign);
                    //13/09/2025 : Force reload when datagridview has been overwritten by number of signs.
                    if (_SignListDataGridView.ColumnCount - 1 == this._SignDataManager.CurrentSupport.Signs.Count)
                    {
                        _SignListDataGridView.Columns[columnIndex].Selected = true;
                    }
                    else
                    {
                        this.PopulateSignListDGV();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Rebuilding the strip also picks the current sign, keeping the earlier sign if the new
        /// support still has it and falling back to the first one otherwise.
        /// </summary>
        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            //This event fires when the support selection is changed : via further up the chain inside DataManager.SetCurrentSupport --> which is an event that is fired by FBM and Map event handler once a new support is selected.
            try
            {
                this.PopulateSignListDGV();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// An edited sign can change the support's sign codes and MUTCD header, so both are
        /// refreshed together.
        /// </summary>
        private void _SignForm_SignUpdated(UpdateSupportEventArgs e)
        {
            try
            {
                this._SignDataManager.UpdateSupportSignCodes(this._SignDataManager.CurrentSupport.ID);
                this.PopulateSignListDGV();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Map selection is the main way the current support changes. The same sync also runs once
        /// on Load.
        /// </summary>
        private void _SignLayer_SelectionChanged(object sender, EventArgs e)
        {
            //This event fires on both a single-click and double-click when a support is clicked on the map.
            try
            {
                SetSelectedSupportFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Order matters. Documents, sign and support go first. The layer shape is removed using
        /// CurrentSupport.UID before CurrentSupport is set to null. Only after that are the
        /// selection, labels and navigation lists reset. A missing current sign is skipped by the
        /// null-conditional call.
        /// </summary>
        private void _SupportForm_DeleteRequest(object sender, EventArgs e)
        {
            try
            {
                this._DocsForm.DeleteAllDocs();
                ((VELVATEC.Roadsoft.Sign.PCL.OM.Sign)this._SignDataManager.CurrentSign)?.Delete();
                ((VELVATEC.Roadsoft.Sign.PCL.OM.Support)this._SignDataManager.CurrentSupport).Delete();

                //Delete layer entry.
                base.PluginLayer.Delete(this._SignDataManager.CurrentSupport.UID);
                
                // Persists the shape removal before the map selection is cleared.
                base.PluginLayer.SaveAll();
                
                this.PluginMapLayer.ClearSelections(true);

                this._SignDataManager.CurrentSupport = null;
                this._SignDataManager.CurrentSign = null;

                // Same placeholder text that SetSelectedSupportFromSelection uses when nothing is
                // selected.
                this._SelectedSignButton.Text = "MP: [0.000]" + Environment.NewLine + "[No Support/Sign Selected]";
                this._PreviousSupportButton.Text = this._NextSupportButton.Text = String.Empty;

                _PreviousSupportButton.Enabled = _NextSupportButton.Enabled = false;
                // Cleared so the navigation buttons cannot jump to a list built around the deleted
                // support.
                this._PreviousUIDs.Clear();
                this._NextUIDs.Clear();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }

        }

        /// <summary>
        /// A hit column of -1 means the click missed every column, which also covers an empty grid.
        /// The last column is always the add column. Cell tags in row 0 hold the Sign objects
        /// placed there by PopulateSignListDGV.
        /// </summary>
        private void _SignListDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView.HitTestInfo hit = this._SignListDataGridView.HitTest(e.X, e.Y);

                if (hit.ColumnIndex == -1)
                {
                    return;
                }

                switch (e.Button)
                {
                    // A left click on the add column adds a sign. A left click on the already
                    // selected sign does nothing, so the selection event is not raised again. Any
                    // other sign becomes current.
                    case MouseButtons.Left:
                        {
                            //Add Sign
                            if (hit.ColumnIndex == this._SignListDataGridView.ColumnCount - 1)
                            {
                                this._SignDataManager.AddNewSign();
                                break;
                            }

                            //Switch Sign Item
                            if (this._SignListDataGridView.Rows[0].Cells[hit.ColumnIndex].Selected)
                            {
                                break;
                            }



                            SignDetails sd = new SignDetails(
                                (VELVATEC.Roadsoft.Sign.PCL.OM.Sign)this._SignListDataGridView.Rows[0].Cells[hit.ColumnIndex].Tag);
                            this._SignDataManager.CurrentSign = sd;

                            break;
                        }
                    // Example with 3 signs, so ColumnCount is 4. Column 0 disables Move Left and
                    // enables Move Right. Column 2 enables Left and disables Right because 2 < 2
                    // fails. A ColumnCount of 2 means one sign, so both are disabled.
                    case MouseButtons.Right:
                        {
                            if (hit.ColumnIndex == this._SignListDataGridView.ColumnCount - 1)
                            {
                                break;
                            }

                            SignDetails sd = new SignDetails(
                                (VELVATEC.Roadsoft.Sign.PCL.OM.Sign)this._SignListDataGridView.Rows[0].Cells[hit.ColumnIndex].Tag);
                            this._SignDataManager.CurrentSign = sd;

                            if (hit.ColumnIndex > 0 && this._SignListDataGridView.ColumnCount != 2)
                            {
                                _MoveLeft.Enabled = true;
                            }
                            else
                            {
                                _MoveLeft.Enabled = false;
                            }
                            if (hit.ColumnIndex < this._SignListDataGridView.ColumnCount - 2 && this._SignListDataGridView.ColumnCount != 2)
                            {
                                _MoveRight.Enabled = true;
                            }
                            else
                            {
                                _MoveRight.Enabled = false;
                            }

                            this._SignContextMenuStrip.Show(Cursor.Position);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Takes the Ordering of the neighbour on the chosen side, hands it to Reorder on the
        /// current sign, then reloads the support's signs, recomputes codes and rebuilds the strip.
        /// Only the menu items enabled by the right-click handler have a neighbour at index ±1.
        /// </summary>
        private void _SignContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            List<VELVATEC.Roadsoft.Sign.PCL.OM.Sign> signs = this._SignDataManager.CurrentSupport.Signs;
            var newOrdering = 0;
            var index = signs.IndexOf(this._SignDataManager.CurrentSign);
            switch (e.ClickedItem.Tag.ToSafeString())
            {
                case "left":
                    newOrdering = this._SignDataManager.CurrentSupport.Signs[index - 1].Ordering;
                    break;
                case "right":
                    newOrdering = this._SignDataManager.CurrentSupport.Signs[index + 1].Ordering;
                    break;
            }

            this._SignDataManager.CurrentSign.Reorder(newOrdering);
            this._SignDataManager.CurrentSupport.PopulateSigns(this._SignDataManager.CurrentSupport.ID);
            this._SignDataManager.UpdateSupportSignCodes(this._SignDataManager.CurrentSupport.ID);

            PopulateSignListDGV();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Disposes every existing child form and sets each to null through its setter, which
        /// unhooks its events. The getters then rebuild the forms. Inspection, maintenance and work
        /// orders auto-hide on the right. Custom fields and retro auto-hide on the left. The rest
        /// use their own default dock hint.
        /// </summary>
        private void ApplyDefaultDockPanelState()
        {
            Trace.WriteLine("Applying default Dock Panel state", nameof(SignModuleDockParent));

            if (this._InspectionForm != null)
            {
                _InspectionForm.Dispose();
                this.InspectionForm = null;
            }
            if (this._MaintenanceForm != null)
            {
                _MaintenanceForm.Dispose();
                this.MaintenanceForm = null;
            }
            if (this._WorkOrderListForm != null)
            {
                _WorkOrderListForm.Dispose();
                this.WorkOrderListForm = null;
            }
            if (this._RetroForm != null)
            {
                _RetroForm.Dispose();
                this.RetroForm = null;
            }
            if (this._RetroRatingForm != null)
            {
                _RetroRatingForm.Dispose();
                this.RetroRatingForm = null;
            }
            if (this._InspectionOnTheMoveForm != null)
            {
                _InspectionOnTheMoveForm.Dispose();
                this.InspectionOnTheMoveForm = null;
            }
            if (this._DocsForm != null)
            {
                _DocsForm.Dispose();
                this.DocsForm = null;
            }
            if (this._SupportForm != null)
            {
                _SupportForm.Dispose();
                this.SupportForm = null;
            }
            if (this._SignForm != null)
            {
                _SignForm.Dispose();
                this.SignForm = null;
            }
            if(this._SupportCustomFieldsForm != null)
            {
                this._SupportCustomFieldsForm.Dispose();
                this.SupportCustomFieldsForm = null;
            }
            if(this._SignCustomFieldsForm != null)
            {
                this._SignCustomFieldsForm.Dispose();
                this.SignCustomFieldsForm = null;
            }

            // Each backing field is null at this point, so every getter below creates a fresh
            // instance.
            this.InspectionForm.Show(this._DockPanel, DockState.DockRightAutoHide);
            this.MaintenanceForm.Show(this._DockPanel, DockState.DockRightAutoHide);
            this.WorkOrderListForm.Show(this._DockPanel, DockState.DockRightAutoHide);
            this.SupportCustomFieldsForm.Show(this._DockPanel, DockState.DockLeftAutoHide);
            this.SignCustomFieldsForm.Show(this._DockPanel, DockState.DockLeftAutoHide);
            this.RetroForm.Show(this._DockPanel, DockState.DockLeftAutoHide);
            this.RetroRatingForm.Show(this._DockPanel);
            this.InspectionOnTheMoveForm.Show(this._DockPanel);
            this.DocsForm.Show(this._DockPanel);
            this.SupportForm.Show(this._DockPanel);
            this.SignForm.Show(this._DockPanel);
        }

        /// <summary>
        /// An empty saved layout goes straight to defaults. Otherwise the deserializer maps each
        /// saved type name to this panel's form instance and records which types appeared. Unknown
        /// names return null.
        /// </summary>
        private void ApplySavedDockPanelState()
        {
            string dps = VELVATEC.Roadsoft.LDC.Sign.Properties.Settings.Default.DockPanelStateXML;
            if (String.IsNullOrEmpty(dps))
            {
                this.ApplyDefaultDockPanelState();
                return;
            }

            // Records the form types found in the XML. It is checked after loading to decide
            // whether the layout is complete.
            var loadedFormTypes = new List<Type>();
            DeserializeDockContent deserializeDockContent = new DeserializeDockContent(delegate (string persistString)
            {
                if (persistString == typeof(SignForm).ToString())
                {
                    loadedFormTypes.Add(typeof(SignForm));
                    return this.SignForm;
                }

                if (persistString == typeof(MaintenanceForm).ToString())
                {
                    loadedFormTypes.Add(typeof(MaintenanceForm));
                    return this.MaintenanceForm;
                }
                if (persistString == typeof(InspectionForm).ToString())
                {
                    loadedFormTypes.Add(typeof(InspectionForm));
                    return this.InspectionForm;
                }
                if (persistString == typeof(WorkOrderListForm).ToString())
                {
                    loadedFormTypes.Add(typeof(WorkOrderListForm));
                    return this.WorkOrderListForm;
                }
                if (persistString == typeof(RetroForm).ToString())
                {
                    loadedFormTypes.Add(typeof(RetroForm));
                    return this.RetroForm;
                }
                if (persistString == typeof(RetroRatingForm).ToString())
                {
                    loadedFormTypes.Add(typeof(RetroRatingForm));
                    return this.RetroRatingForm;
                }
                if (persistString == typeof(InspectionOnTheMoveForm).ToString())
                {
                    loadedFormTypes.Add(typeof(InspectionOnTheMoveForm));
                    return this.InspectionOnTheMoveForm;
                }
                if (persistString == typeof(SupportForm).ToString())
                {
                    loadedFormTypes.Add(typeof(SupportForm));
                    return this.SupportForm;
                }
                // Both custom fields forms share one type name, so order decides the instance. The
                // first entry gets the support form and the second gets the sign form. Only the
                // first entry is recorded in the list.
                if(persistString == typeof(CustomFieldsForm).ToString())
                {
                    if (!loadedFormTypes.Contains(typeof(CustomFieldsForm)))
                    {
                        loadedFormTypes.Add(typeof(CustomFieldsForm));
                        return this.SupportCustomFieldsForm;
                    }
                    return this.SignCustomFieldsForm;
                }
                if (persistString == typeof(DocsForm).ToString())
                {
                    loadedFormTypes.Add(typeof(DocsForm));
                    return this.DocsForm;
                }

                return null;
            });

            try
            {
                Trace.WriteLine("Applying saved dock panel state.", nameof(SignModuleDockParent));
                // The XML string is written as UTF-16 into memory and the stream rewound to its
                // start, because LoadFromXml reads from a stream.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(ms, Encoding.Unicode))
                    {
                        sw.Write(dps);
                        sw.Flush();
                        ms.Seek(0, SeekOrigin.Begin);

                        //Apply Dock State
                        this._DockPanel.LoadFromXml(ms, deserializeDockContent);
                    }
                }

                //Ensure that all required types are reopened.
                //This could also have been handled inside the deserializer. As we are writing XML and not a binary message, we dont necessarily have to offload this to the sqlite datalayer.
                //If the XML for SignSQLiteDataAccessLayer changes, it will read the default panelstate, which will have all form types.
                Type[] loadedTypes = new Type[] { typeof(SignForm), typeof(MaintenanceForm), typeof(InspectionForm), typeof(WorkOrderListForm), typeof(RetroForm), typeof(RetroRatingForm), typeof(InspectionOnTheMoveForm), typeof(SupportForm), typeof(DocsForm), typeof(CustomFieldsForm) };
                // If any expected type never appeared, the saved XML is cleared and the default
                // layout is built. That disposes the forms already loaded. One CustomFieldsForm
                // entry is enough to pass this check.
                foreach (var loadedType in loadedTypes)
                {
                    if (!loadedFormTypes.Contains(loadedType))
                    {
                        Trace.WriteLine("Reverting DockPanelState to default", nameof(SignModuleDockParent));
                        Settings.Default.DockPanelStateXML = string.Empty;

                        ApplyDefaultDockPanelState();

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                //17-09-25 : As the user cannot easily identify why the dock panel isnt loading which is affecting their ability to work. This has broken during markup because we are not updating the xml in SQLite.

                Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") Loading Saved DockPanelState: " + e.ToHumanReadableString(), nameof(SignModuleDockParent));

                // A failed load falls back to defaults without showing an error. The exception is
                // only traced, and the cleared setting is saved with the next close.
                Settings.Default.DockPanelStateXML = string.Empty;
                this.ApplyDefaultDockPanelState();
            }
        }


        /// <summary>
        /// Moved to default dockpane publicly to allow host to representing the module to reset the dock panel.
        /// </summary>
        public void ResetDockPanelState()
        {
            // The running layout is left as is. The default XML takes effect on the next load, and
            // the flag stops closing from overwriting it.
            Settings.Default.DockPanelStateXML = Settings.Default.DefaultDockPanelStateXML;
            Settings.Default.Save();
            this._ResetDockState = true;
        }

        /// <summary>
        /// DockPanel saves to a file, so the layout is written to a temporary file, read back as
        /// text into settings, and the file is deleted. A failed delete is only traced.
        /// </summary>
        private void SaveCurrentDockPanelState()
        {
            try
            {
                //Save dock panel state file
                if (!this._ResetDockState)
                {
                    // Only the file name of a new temp file is reused, joined to the local app
                    // data path.
                    string fileName = CoreUtils.LocalAppDataPath + Path.GetFileName(Path.GetTempFileName());

                    try
                    {
                        this._DockPanel.SaveAsXml(fileName);

                        string dockStateXml = File.ReadAllText(fileName);
                        Settings.Default.DockPanelStateXML = dockStateXml;
                        Settings.Default.Save();
                    }
                    finally
                    {
                        try
                        {
                            File.Delete(fileName);
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to delete temp dockpanel state persistance file: {fileName} : {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Rebuilds the one-row strip. Each sign gets an image column headed by its MUTCD code,
        /// then a final add column follows. With no support, the current sign is cleared. Otherwise
        /// the sign that was current stays selected if still present, and the first sign is used if
        /// not.
        /// </summary>
        private void PopulateSignListDGV()
        {
            // Populate list of signs associated with the support
            _SignListDataGridView.ColumnCount = 0;
            _SignListDataGridView.Rows.Clear();

            if (this._SignDataManager.CurrentSupport == null)
            {
                this._SignDataManager.CurrentSign = null;
            }
            else
            {
                // Column index of the sign to select. It stays -1 until the current sign's ID is
                // found.
                int firstSignID = -1;

                int currentSignID = this._SignDataManager.CurrentSign == null ? -1 : this._SignDataManager.CurrentSign.ID;

                int i = 0;
                foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in this._SignDataManager.CurrentSupport.Signs)
                {
                    DataGridViewImageColumn newCol = new DataGridViewImageColumn();
                    _SignListDataGridView.Columns.Add(newCol);
                    _SignListDataGridView.Columns[i].HeaderText = sign.MUTCDCode;

                    //Keep a hold of the selected sign ID (so we can select it)
                    if (currentSignID == sign.ID)
                    {
                        // Example: the current sign ID sits in the third sign, so this becomes 2.
                        // Columns 0 to 2 hold signs and column 3 adds.
                        firstSignID = i;
                    }

                    i += 1;
                }

                //Avoid last column being autoselected.
                if (firstSignID == -1)
                {
                    // Falls back to the first sign so the add column is never the selected one.
                    firstSignID = 0;
                }

                //The last column holds the add button; each sign cell stores its sign in the cell tag.
                int addButtonUIDCol = this._SignDataManager.CurrentSupport.Signs.Count;

                // Add extra column for the add button
                DataGridViewImageColumn addCol = new DataGridViewImageColumn();
                _SignListDataGridView.Columns.Add(addCol);
                // The add column's minimum width and the row height are scaled for screen DPI from
                // 50.
                _SignListDataGridView.Columns[addButtonUIDCol].MinimumWidth = SharedUtils.AdjustSizeDimensionForDPI(50, this);

                _SignListDataGridView.Rows.Add();
                _SignListDataGridView.Rows[0].MinimumHeight = SharedUtils.AdjustSizeDimensionForDPI(50, this);

                i = 0;
                foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in this._SignDataManager.CurrentSupport.Signs)
                {
                    // Column index equals the sign's position in the support's list, which the
                    // MouseDown and context menu handlers rely on.
                    i = this._SignDataManager.CurrentSupport.Signs.IndexOf(sign);

                    //Display the MUTCD image
                    Image image = (Image)new ImageConverter().ConvertFrom(((SignLibraryItem)sign).Image);
                    // Thumbnail scaled proportionally to fit a DPI-adjusted 45, slightly smaller
                    // than the 50 cell.
                    Size size = SharedUtils.GetProportionalSize(image.Size, SharedUtils.AdjustSizeDimensionForDPI(45, this));
                    image = image.GetThumbnailImage(size.Width, size.Height, null, IntPtr.Zero);
                    _SignListDataGridView.Rows[0].Cells[i].Value = image;
                    _SignListDataGridView.Rows[0].Cells[i].ToolTipText = sign.MUTCDCode;
                    _SignListDataGridView.Rows[0].Cells[i].Tag = sign;
                }

                _SignListDataGridView.Rows[0].Cells[addButtonUIDCol].Value = _AddButton.Image;
                _SignListDataGridView.Rows[0].Cells[addButtonUIDCol].ToolTipText = "Add New Sign to Support";

                // With zero signs only the add column shows and CurrentSign is left unchanged.
                if (this._SignDataManager.CurrentSupport.Signs.Count > 0)
                {
                    this._SignListDataGridView.ClearSelection();
                    this._SignListDataGridView.Rows[0].Cells[firstSignID].Selected = true;
                    SignDetails currSign = new SignDetails(this._SignDataManager.CurrentSupport.Signs[firstSignID]);
                    this._SignDataManager.CurrentSign = currSign;
                }
            }

            // Applied last so sizing covers the columns and row just added.
            _SignListDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            _SignListDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }

        /// <summary>
        /// Two modes. When previousPR equals the current support's PR, the existing lists are kept
        /// and only the button labels are refreshed from each list's head. Otherwise both lists are
        /// queried again for that PR, and the method calls itself with the current PR to run the
        /// labelling branch. That call ends the recursion.
        /// </summary>
        private void SetFlankingSupports(int previousPR)
        {
            try
            {
                this.SuspendLayout();
                // Buttons start blank and disabled, so each is enabled only when its list has an
                // entry that resolves.
                this._PreviousSupportButton.Text = this._NextSupportButton.Text = string.Empty;
                this._PreviousSupportButton.Enabled = this._NextSupportButton.Enabled = false;
                if (this._SignDataManager.CurrentSupport == null)
                {
                    // No support means no neighbours, so both lists start over.
                    _PreviousUIDs = new List<int>();
                    _NextUIDs = new List<int>();
                    return;
                }

                //Detect whether this is a load or a select.
                if (previousPR == this._SignDataManager.CurrentSupport.PR.PRNo)
                {
                    string query = @"
                  SELECT s.mp, s.signsmutcddesc
                     FROM sign_support AS s INNER JOIN ttk_sign_fea AS ttk ON s.ID = ttk.ID 
                     WHERE ttk.UID = @UID AND s.IsDeleted=0
               ";

                    if (_PreviousUIDs.Count > 0)
                    {
                        using (DataTable dt = LDCManager.ConnectionInfo.GetDataTable(query, new object[]
                        {
                            "@UID",
                            _PreviousUIDs.First()
                        }))
                        {
                            // Expects the UID to resolve to a non-deleted support row. The
                            // milepoint is shown to three decimals, so 1.2 reads "MP: 1.200".
                            double mp = System.Convert.ToDouble(dt.Rows[0]["MP"]);
                            string mutcdDesc = dt.Rows[0]["signsmutcddesc"].ToSafeString();
                            // Descriptions of 15 characters or more are cut to 13 plus "...". A
                            // 20-character text becomes 16 characters, while a 14-character text
                            // stays whole.
                            mutcdDesc = mutcdDesc.Length >= 15 ? mutcdDesc.Substring(0, 13) + "..." : mutcdDesc;
                            this._PreviousSupportButton.Text = $"MP: {mp:0.000}{Environment.NewLine}{mutcdDesc}";
                            this._PreviousSupportButton.Enabled = true;
                        }
                    }

                    if (_NextUIDs.Count > 0)
                    {
                        using (DataTable dt = LDCManager.ConnectionInfo.GetDataTable(query, new object[]
                        {
                            "@UID",
                            _NextUIDs.First()
                        }))
                        {
                            double mp = System.Convert.ToDouble(dt.Rows[0]["MP"]);
                            string mutcdDesc = dt.Rows[0]["signsmutcddesc"].ToSafeString();
                            mutcdDesc = mutcdDesc.Length >= 15 ? mutcdDesc.Substring(0, 13) + "..." : mutcdDesc;
                            this._NextSupportButton.Text = $"MP: {mp:0.000}{Environment.NewLine}{mutcdDesc}";
                            this._NextSupportButton.Enabled = true;
                        }
                    }
                }
                else
                {
                    //First row - only used on loading.
                    string query = @"
                  SELECT ttk.uid, s.id, s.mp, s.signsmutcddesc
                     FROM sign_support AS s INNER JOIN ttk_sign_fea AS ttk ON s.ID = ttk.ID 
                     WHERE s.IsDeleted = 0 
                        AND s.PRNo = @PRNo 
                        {0} 
                        AND s.ID <> @ID 
                     {1}
               ";
                    // Slot {0} takes the milepoint filter and {1} the ordering. Example: current
                    // mp 1.200 with ID 5. Others are 1.200 with ID 3, 0.800 with ID 8, and 1.500
                    // with ID 2. Previous becomes [3's UID, 8's UID] and Next becomes [2's UID].
                    string param_last = String.Format(query, "AND s.mp <= @MP", "ORDER BY s.mp DESC, s.id DESC");
                    string param_next = String.Format(query, "AND s.mp > @MP", "ORDER BY s.mp, s.id");
                    // Shared by both queries. The support's own ID is excluded so it never appears
                    // as its own neighbour.
                    var parameters = new object[]
                    {
                "@PRNo",
                this._SignDataManager.CurrentSupport.PR.PRNo,
                "@MP",
                this._SignDataManager.CurrentSupport.Milepoint,
                "@ID",
                this._SignDataManager.CurrentSupport.ID
                    };

                    using (DataTable dt = LDCManager.ConnectionInfo.GetDataTable(param_last, parameters))
                    {
                        _PreviousUIDs = dt.AsEnumerable()
                            .Select(r => System.Convert.ToInt32(r["UID"]))
                            .ToList();
                    }

                    using (DataTable dt = LDCManager.ConnectionInfo.GetDataTable(param_next, parameters))
                    {
                        _NextUIDs = dt.AsEnumerable()
                            .Select(r => System.Convert.ToInt32(r["UID"]))
                            .ToList();
                    }
                    // Now previousPR equals the current PR, so this call only labels and enables
                    // the buttons.
                    SetFlankingSupports(this._SignDataManager.CurrentSupport.PR.PRNo);
                }
            }
            finally
            {
                this.ResumeLayout();
            }

        }

        /// <summary>
        /// Only the first selected map shape counts, and 0 means nothing is selected. The support's
        /// ID comes from the feature table by UID. previousPR keeps the old PR only while hushed,
        /// meaning button navigation, so a plain map click always queries the neighbour lists
        /// again.
        /// </summary>
        private void SetSelectedSupportFromSelection()
        {
            int shapeUID = this.PluginMapLayer.SelectedUIDs.FirstOrDefault();

            //When the focus shifts away from this module, the CurrentSupport is explicitly set to null on every event. So this is a pretty sneaky way of identifying whether the support was previously cleared, so that we can recreate the PR No for use in _SetFlankingSupports.
            //This only works if the previously selected support has not moved PR and all the frames have aligning support id.
            int previousPR = this._SignDataManager.CurrentSupport == null || !HushHelper.IsKeyHushed(this) ? -1 : this._SignDataManager.CurrentSupport.PR.PRNo;

            if (shapeUID <= 0)
            {
                this._SelectedSignButton.Text = "MP: [0.000]" + Environment.NewLine + "[No Support/Sign Selected]";
                this._SignDataManager.CurrentSupport = null;
            }
            else
            {
                // Converts the map shape UID to the support record ID, which SupportDetails loads
                // from.
                string getSupportID = "SELECT s.ID FROM TTK_Sign_FEA s WHERE s.UID = @UID";
                SupportDetails so = new SupportDetails(
                    System.Convert.ToInt32(
                        LDCManager.ConnectionInfo.GetScalar(getSupportID, new object[] { "@UID", shapeUID })));

                this._SignDataManager.CurrentSupport = so;

                // The centre button shows the support's own summary text.
                this._SelectedSignButton.Text = this._SignDataManager.CurrentSupport.ToPrettyString();
            }

            this.SetFlankingSupports(previousPR);
        }

        /// <summary>
        /// After confirmation, one source of defaults is chosen in priority order. Code-level rows
        /// (TreeLevel 2) matching the sign's MUTCD come first, then type-level rows (TreeLevel 1)
        /// for its sign type, then global rows (TreeLevel 0). When no level has rows, nothing
        /// changes.
        /// </summary>
        private void SetSignToDefaults()
        {
            if (MessageBox.Show(this, $"Apply default values to the current sign?{Environment.NewLine}{Environment.NewLine}NOTE: Roadsoft will set the values in the following priority (if default exists):{Environment.NewLine}   1 - Code: {this._SignDataManager.CurrentSign.Mutcd.Code}{Environment.NewLine}   2 - Sign Type: {PortableUtils.GetEnumDescription(((SignLibraryItem)this._SignDataManager.CurrentSign).Type)}{Environment.NewLine}   3 - Global Defaults", "Set Sign to Default?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            SignDefault signDefault = null;

            string query = "SELECT COUNT(SIGN_SignDef.SignType) AS 'CountOfRecords' FROM SIGN_SignDef WHERE SIGN_SignDef.MMUTCD = @MUTCD AND TreeLevel = 2";
            // Each level is tested by counting its rows. A null scalar becomes 0 and counts as
            // having no defaults.
            long hasSignCodeDefaults = this.LDCManager.ConnectionInfo.GetScalar(query, new object[] { "@MUTCD", _SignDataManager.CurrentSign.Mutcd.Code }).ToValueOrDefault<long>();
            if (hasSignCodeDefaults > 0)
            {
                signDefault = new SignCodeDefault();
                signDefault.Load(((SignLibraryItem)this._SignDataManager.CurrentSign).Type, _SignDataManager.CurrentSign.Mutcd);
            }
            else
            {
                query = "SELECT COUNT(SIGN_SignDef.SignType) AS 'CountOfRecords' FROM SIGN_SignDef WHERE SIGN_SignDef.SignType = @SignType AND TreeLevel = 1";
                // The sign type enum is stored as a byte in SignType, so the parameter is cast to
                // match.
                long hasSignTypeDefaults = this.LDCManager.ConnectionInfo.GetScalar(query, new object[] { "@SignType", (byte)((SignLibraryItem)this._SignDataManager.CurrentSign).Type }).ToValueOrDefault<long>();
                if (hasSignTypeDefaults > 0)
                {
                    signDefault = new SignTypeDefault();
                    signDefault.Load(((SignLibraryItem)this._SignDataManager.CurrentSign).Type, null);
                }
                else
                {
                    query = "SELECT COUNT(SIGN_SignDef.SignType) AS 'CountOfRecords' FROM SIGN_SignDef WHERE TreeLevel = 0 ";
                    long hasGlobalDefaults = this.LDCManager.ConnectionInfo.GetScalar(query, new object[] { "@SignType", (byte)((SignLibraryItem)this._SignDataManager.CurrentSign).Type }).ToValueOrDefault<long>();
                    if (hasGlobalDefaults > 0)
                    {
                        signDefault = new SignDefault();
                    }
                }
            }


            // Reached only when no defaults level holds rows.
            if (signDefault == null)
            {
                return;
            }

            //Apply the defaults

            if (!signDefault.InventoryNumber.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.InventoryNumber = signDefault.InventoryNumber;
            }

            if (signDefault.DirectionFaces != DirectionFaces.TBD)
            {
                this._SignDataManager.CurrentSign.DirectionFaces = signDefault.DirectionFaces;
            }

            if (!signDefault.BottomHeight.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.BottomHeight = signDefault.BottomHeight;
            }
            if (!signDefault.SubstrateMaterial.Description.EqualsIgnoreCase("undefined"))
            {
                this._SignDataManager.CurrentSign.SubstrateMaterial = signDefault.SubstrateMaterial;
            }
            if (!signDefault.BackgroundMaterial.Description.EqualsIgnoreCase("undefined"))
            {
                this._SignDataManager.CurrentSign.BackgroundMaterial = signDefault.BackgroundMaterial;
            }
            if (!signDefault.LegendMaterial.Description.EqualsIgnoreCase("undefined"))
            {
                this._SignDataManager.CurrentSign.LegendMaterial = signDefault.LegendMaterial;
            }
            if (!signDefault.Description.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.Description = signDefault.Description;
            }

            if (signDefault.RetroReflectivity != Visibility.TBD)
            {
                this._SignDataManager.CurrentSign.RetroReflectivity = signDefault.RetroReflectivity;
            }

            if (!signDefault.SightDistance.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.SightDistance = signDefault.SightDistance;
            }
            if (!signDefault.Memo.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.Memo = signDefault.Memo;
            }
            if (signDefault.PayCode != SignPayCode.TBD)
            {
                this._SignDataManager.CurrentSign.PayCode = signDefault.PayCode;
            }
            if (signDefault.Height > 0)
            {
                this._SignDataManager.CurrentSign.Height = signDefault.Height;
            }
            if (signDefault.HeightUnit != Unit.TBD)
            {
                this._SignDataManager.CurrentSign.HeightUnit = signDefault.HeightUnit;
            }
            if (signDefault.Width > 0)
            {
                this._SignDataManager.CurrentSign.Width = signDefault.Width;
            }
            if (signDefault.WidthUnit != Unit.TBD)
            {
                this._SignDataManager.CurrentSign.WidthUnit = signDefault.WidthUnit;
            }
            if (!signDefault.BackgroundRetroType.Description.EqualsIgnoreCase("undefined"))
            {
                this._SignDataManager.CurrentSign.BackgroundRetroType = signDefault.BackgroundRetroType;
            }
            // Products count as set when their ID is positive.
            if (signDefault.BackgroundRetroProduct.ID > 0)
            {
                this._SignDataManager.CurrentSign.BackgroundRetroProduct = signDefault.BackgroundRetroProduct;
            }
            if (!signDefault.BackgroundLotNumber.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.BackgroundLotNumber = signDefault.BackgroundLotNumber;
            }
            if (!signDefault.LegendRetroType.Description.EqualsIgnoreCase("undefined"))
            {
                this._SignDataManager.CurrentSign.LegendRetroType = signDefault.LegendRetroType;
            }

            if (signDefault.LegendRetroProduct.ID > 0)
            {
                this._SignDataManager.CurrentSign.LegendRetroProduct = signDefault.LegendRetroProduct;
            }
            if (!signDefault.LegendLotNumber.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.LegendLotNumber = signDefault.LegendLotNumber;
            }
            if (!signDefault.TCONumber.IsNullOrEmpty())
            {
                this._SignDataManager.CurrentSign.TCONumber = signDefault.TCONumber;
            }
            // Saved immediately, then the sign grid is redrawn through the backing field, which
            // the loaded layout created.
            this._SignDataManager.CurrentSign.Save();
            this._SignForm.PopulateSignGrid();
        }
        /// <summary>
        /// Copies the DockLockState setting straight onto every pane's drag-and-drop flag. The host
        /// calls it through LockDelegate.
        /// </summary>
        public void SetLockPanelState()
        {
            foreach (DockPane pane in this._DockPanel.Panes)
            {
                pane.AllowDockDragAndDrop = this._SignDataManager.LDCManager.Settings.DockLockState;
            }
        }
        /// <summary>
        /// True shows Save in bold red as an unsaved marker. False restores the regular font and
        /// system text colour. A new Font is built from the current one each time.
        /// </summary>
        private void Toggle_SaveButton_State(bool unsavedInformation)
        {
            if (unsavedInformation)
            {
                this._SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Bold);
                this._SaveButton.ForeColor = Color.Red;
            }
            else
            {
                this._SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Regular);
                this._SaveButton.ForeColor = SystemColors.ControlText;
            }
        }
        #endregion

        #region WinForms Designer
        /// <summary>
        /// Disposes the designer components, then unhooks the data manager by assigning null
        /// through its property. Each child form is then disposed and set to null through its
        /// setter. Every step has its own try, so one failure is traced and the rest still run.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                try
                {
                    if (this._SignDataManager != null)
                    {
                        // Going through the property rather than the field runs the setter's
                        // unhooking, including the LDCManager shortcut event.
                        this.SignDataManager = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) Unhooking SignDataManager events: {ex.ToString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._DocsForm != null)
                    {
                        _DocsForm.Dispose();
                        this.DocsForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the DocsForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._InspectionForm != null)
                    {
                        _InspectionForm.Dispose();
                        this.InspectionForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the InspectionForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._MaintenanceForm != null)
                    {
                        _MaintenanceForm.Dispose();
                        this.MaintenanceForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the MaintenanceForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._WorkOrderListForm != null)
                    {
                        _WorkOrderListForm.Dispose();
                        this.WorkOrderListForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the WorkOrderListForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._RetroForm != null)
                    {
                        _RetroForm.Dispose();
                        this.RetroForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the RetroForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._RetroRatingForm != null)
                    {
                        _RetroRatingForm.Dispose();
                        this.RetroRatingForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the RetroRatingForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._InspectionOnTheMoveForm != null)
                    {
                        _InspectionOnTheMoveForm.Dispose();
                        this.InspectionOnTheMoveForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the InspectionOnTheMoveForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._SupportForm != null)
                    {
                        _SupportForm.Dispose();
                        this.SupportForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the SupportForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }

                try
                {
                    if (this._SignForm != null)
                    {
                        _SignForm.Dispose();
                        this.SignForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the SignForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._SupportCustomFieldsForm != null)
                    {
                        this._SupportCustomFieldsForm.Dispose();
                        this.SupportCustomFieldsForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the SupportCustomFieldsForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
                try
                {
                    if (this._SignCustomFieldsForm != null)
                    {
                        this._SignCustomFieldsForm.Dispose();
                        this.SignCustomFieldsForm = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) trying to close/dispose the SignCustomFieldsForm: {ex.ToHumanReadableString()}", nameof(SignModuleDockParent));
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignModuleDockParent));
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this._SignListDataGridView = new System.Windows.Forms.DataGridView();
            this._SaveButton = new System.Windows.Forms.Button();
            this._DefaultsButton = new System.Windows.Forms.Button();
            this._AddButton = new System.Windows.Forms.Button();
            this._AdjustButton = new System.Windows.Forms.Button();
            this._DefaultsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._EditSupportDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SetSupportToDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._EditSignDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SetSignToDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._JustForLooksPanel = new System.Windows.Forms.Panel();
            this._TriTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._NextSupportButton = new System.Windows.Forms.Button();
            this._MTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SelectedSignButton = new System.Windows.Forms.Button();
            this._RTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._PreviousSupportButton = new System.Windows.Forms.Button();
            this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
            this._SignContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._MoveRight = new System.Windows.Forms.ToolStripMenuItem();
            this._MoveLeft = new System.Windows.Forms.ToolStripMenuItem();
            this._ReorderSignsButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._SignListDataGridView)).BeginInit();
            this._DefaultsContextMenuStrip.SuspendLayout();
            this._RootTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this._JustForLooksPanel.SuspendLayout();
            this._TriTableLayoutPanel.SuspendLayout();
            this._LTableLayoutPanel.SuspendLayout();
            this._MTableLayoutPanel.SuspendLayout();
            this._RTableLayoutPanel.SuspendLayout();
            this._SignContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _DockPanel
            // 
            this._DockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.DockLeftPortion = 0.45D;
            this._DockPanel.DockRightPortion = 0.45D;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this._DockPanel.Location = new System.Drawing.Point(3, 214);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(414, 456);
            this._DockPanel.TabIndex = 0;
            // 
            // _SignListDataGridView
            // 
            this._SignListDataGridView.AllowUserToAddRows = false;
            this._SignListDataGridView.AllowUserToDeleteRows = false;
            this._SignListDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SignListDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._SignListDataGridView.Location = new System.Drawing.Point(3, 133);
            this._SignListDataGridView.MultiSelect = false;
            this._SignListDataGridView.Name = "_SignListDataGridView";
            this._SignListDataGridView.ReadOnly = true;
            this._SignListDataGridView.RowHeadersVisible = false;
            this._SignListDataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this._SignListDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            this._SignListDataGridView.Size = new System.Drawing.Size(414, 75);
            this._SignListDataGridView.TabIndex = 3;
            this._SignListDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._SignListDataGridView_MouseDown);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(359, 1);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Size = new System.Drawing.Size(58, 60);
            this._SaveButton.TabIndex = 29;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _DefaultsButton
            // 
            this._DefaultsButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this._DefaultsButton.AutoSize = true;
            this._DefaultsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DefaultsButton.Location = new System.Drawing.Point(3, 1);
            this._DefaultsButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._DefaultsButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._DefaultsButton.Name = "_DefaultsButton";
            this._DefaultsButton.Size = new System.Drawing.Size(72, 60);
            this._DefaultsButton.TabIndex = 31;
            this._DefaultsButton.Text = "Defaults";
            this._DefaultsButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._DefaultsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DefaultsButton.UseVisualStyleBackColor = true;
            this._DefaultsButton.Click += new System.EventHandler(this._DefaultsButton_Click);
            // 
            // _AddButton
            // 
            this._AddButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._AddButton.AutoSize = true;
            this._AddButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddButton.Location = new System.Drawing.Point(301, 1);
            this._AddButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AddButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddButton.Name = "_AddButton";
            this._AddButton.Size = new System.Drawing.Size(52, 60);
            this._AddButton.TabIndex = 32;
            this._AddButton.Text = "Add";
            this._AddButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._AddButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddButton.UseVisualStyleBackColor = true;
            this._AddButton.Click += new System.EventHandler(this._AddButton_Click);
            // 
            // _AdjustButton
            // 
            this._AdjustButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this._AdjustButton.AutoSize = true;
            this._AdjustButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AdjustButton.Location = new System.Drawing.Point(233, 1);
            this._AdjustButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AdjustButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AdjustButton.Name = "_AdjustButton";
            this._AdjustButton.Size = new System.Drawing.Size(62, 60);
            this._AdjustButton.TabIndex = 33;
            this._AdjustButton.Text = "Adjust";
            this._AdjustButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._AdjustButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AdjustButton.UseVisualStyleBackColor = true;
            this._AdjustButton.Click += new System.EventHandler(this._AdjustButton_Click);
            // 
            // _DefaultsContextMenuStrip
            // 
            this._DefaultsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._EditSupportDefaultsToolStripMenuItem,
            this._SetSupportToDefaultsToolStripMenuItem,
            this.toolStripSeparator1,
            this._EditSignDefaultsToolStripMenuItem,
            this._SetSignToDefaultsToolStripMenuItem});
            this._DefaultsContextMenuStrip.Name = "_DefaultsContextMenuStrip";
            this._DefaultsContextMenuStrip.Size = new System.Drawing.Size(196, 98);
            // 
            // _EditSupportDefaultsToolStripMenuItem
            // 
            this._EditSupportDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("_EditSupportDefaultsToolStripMenuItem.Image")));
            this._EditSupportDefaultsToolStripMenuItem.Name = "_EditSupportDefaultsToolStripMenuItem";
            this._EditSupportDefaultsToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this._EditSupportDefaultsToolStripMenuItem.Text = "Edit Support Defaults...";
            this._EditSupportDefaultsToolStripMenuItem.Click += new System.EventHandler(this._EditSupportDefaultsToolStripMenuItem_Click);
            // 
            // _SetSupportToDefaultsToolStripMenuItem
            // 
            this._SetSupportToDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("_SetSupportToDefaultsToolStripMenuItem.Image")));
            this._SetSupportToDefaultsToolStripMenuItem.Name = "_SetSupportToDefaultsToolStripMenuItem";
            this._SetSupportToDefaultsToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this._SetSupportToDefaultsToolStripMenuItem.Text = "Set S&upport to Defaults";
            this._SetSupportToDefaultsToolStripMenuItem.Click += new System.EventHandler(this._SetSupportToDefaultsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(192, 6);
            // 
            // _EditSignDefaultsToolStripMenuItem
            // 
            this._EditSignDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("_EditSignDefaultsToolStripMenuItem.Image")));
            this._EditSignDefaultsToolStripMenuItem.Name = "_EditSignDefaultsToolStripMenuItem";
            this._EditSignDefaultsToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this._EditSignDefaultsToolStripMenuItem.Text = "Edit Sign Defaults...";
            this._EditSignDefaultsToolStripMenuItem.Click += new System.EventHandler(this._EditSignDefaultsToolStripMenuItem_Click);
            // 
            // _SetSignToDefaultsToolStripMenuItem
            // 
            this._SetSignToDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("_SetSignToDefaultsToolStripMenuItem.Image")));
            this._SetSignToDefaultsToolStripMenuItem.Name = "_SetSignToDefaultsToolStripMenuItem";
            this._SetSignToDefaultsToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this._SetSignToDefaultsToolStripMenuItem.Text = "Set &Sign to Defaults";
            this._SetSignToDefaultsToolStripMenuItem.Click += new System.EventHandler(this._SetSignToDefaultsToolStripMenuItem_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._JustForLooksPanel, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._DockPanel, 0, 3);
            this._RootTableLayoutPanel.Controls.Add(this._SignListDataGridView, 0, 2);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 4;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(420, 673);
            this._RootTableLayoutPanel.TabIndex = 33;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this._ReorderSignsButton, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this._SaveButton, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this._DefaultsButton, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._AddButton, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this._AdjustButton, 2, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 68);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(420, 62);
            this.tableLayoutPanel2.TabIndex = 34;
            // 
            // _JustForLooksPanel
            // 
            this._JustForLooksPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._JustForLooksPanel.AutoSize = true;
            this._JustForLooksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._JustForLooksPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._JustForLooksPanel.Controls.Add(this._TriTableLayoutPanel);
            this._JustForLooksPanel.Location = new System.Drawing.Point(3, 3);
            this._JustForLooksPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this._JustForLooksPanel.Name = "_JustForLooksPanel";
            this._JustForLooksPanel.Padding = new System.Windows.Forms.Padding(1);
            this._JustForLooksPanel.Size = new System.Drawing.Size(414, 64);
            this._JustForLooksPanel.TabIndex = 41;
            // 
            // _TriTableLayoutPanel
            // 
            this._TriTableLayoutPanel.AutoSize = true;
            this._TriTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TriTableLayoutPanel.ColumnCount = 3;
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TriTableLayoutPanel.Controls.Add(this._LTableLayoutPanel, 2, 0);
            this._TriTableLayoutPanel.Controls.Add(this._MTableLayoutPanel, 1, 0);
            this._TriTableLayoutPanel.Controls.Add(this._RTableLayoutPanel, 0, 0);
            this._TriTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TriTableLayoutPanel.Location = new System.Drawing.Point(1, 1);
            this._TriTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._TriTableLayoutPanel.Name = "_TriTableLayoutPanel";
            this._TriTableLayoutPanel.RowCount = 1;
            this._TriTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TriTableLayoutPanel.Size = new System.Drawing.Size(412, 62);
            this._TriTableLayoutPanel.TabIndex = 0;
            // 
            // _LTableLayoutPanel
            // 
            this._LTableLayoutPanel.AutoSize = true;
            this._LTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._LTableLayoutPanel.ColumnCount = 1;
            this._LTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LTableLayoutPanel.Controls.Add(this._NextSupportButton, 0, 0);
            this._LTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LTableLayoutPanel.Location = new System.Drawing.Point(322, 0);
            this._LTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._LTableLayoutPanel.Name = "_LTableLayoutPanel";
            this._LTableLayoutPanel.RowCount = 1;
            this._LTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LTableLayoutPanel.Size = new System.Drawing.Size(90, 62);
            this._LTableLayoutPanel.TabIndex = 41;
            // 
            // _NextSupportButton
            // 
            this._NextSupportButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this._NextSupportButton.AutoSize = true;
            this._NextSupportButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._NextSupportButton.Location = new System.Drawing.Point(1, 1);
            this._NextSupportButton.Margin = new System.Windows.Forms.Padding(1);
            this._NextSupportButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._NextSupportButton.Name = "_NextSupportButton";
            this._NextSupportButton.Size = new System.Drawing.Size(88, 60);
            this._NextSupportButton.TabIndex = 3;
            this._NextSupportButton.Text = "MP: [0.000]\r\n[MUTCD]";
            this._NextSupportButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._NextSupportButton.UseVisualStyleBackColor = true;
            this._NextSupportButton.Click += new System.EventHandler(this._NextSupportButton_Click);
            // 
            // _MTableLayoutPanel
            // 
            this._MTableLayoutPanel.AutoSize = true;
            this._MTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._MTableLayoutPanel.ColumnCount = 1;
            this._MTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Controls.Add(this._SelectedSignButton, 0, 0);
            this._MTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MTableLayoutPanel.Location = new System.Drawing.Point(91, 0);
            this._MTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._MTableLayoutPanel.Name = "_MTableLayoutPanel";
            this._MTableLayoutPanel.RowCount = 1;
            this._MTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Size = new System.Drawing.Size(230, 62);
            this._MTableLayoutPanel.TabIndex = 40;
            // 
            // _SelectedSignButton
            // 
            this._SelectedSignButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._SelectedSignButton.AutoSize = true;
            this._SelectedSignButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SelectedSignButton.BackColor = System.Drawing.Color.Yellow;
            this._SelectedSignButton.Location = new System.Drawing.Point(1, 1);
            this._SelectedSignButton.Margin = new System.Windows.Forms.Padding(1);
            this._SelectedSignButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SelectedSignButton.Name = "_SelectedSignButton";
            this._SelectedSignButton.Size = new System.Drawing.Size(228, 60);
            this._SelectedSignButton.TabIndex = 2;
            this._SelectedSignButton.Text = "[PRName] - MP: [0.000]\r\n[MUTCD]";
            this._SelectedSignButton.UseVisualStyleBackColor = false;
            this._SelectedSignButton.Click += new System.EventHandler(this._SelectedSignButton_Click);
            // 
            // _RTableLayoutPanel
            // 
            this._RTableLayoutPanel.AutoSize = true;
            this._RTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._RTableLayoutPanel.ColumnCount = 1;
            this._RTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RTableLayoutPanel.Controls.Add(this._PreviousSupportButton, 0, 0);
            this._RTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this._RTableLayoutPanel.Name = "_RTableLayoutPanel";
            this._RTableLayoutPanel.RowCount = 1;
            this._RTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RTableLayoutPanel.Size = new System.Drawing.Size(90, 62);
            this._RTableLayoutPanel.TabIndex = 39;
            // 
            // _PreviousSupportButton
            // 
            this._PreviousSupportButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
            this._PreviousSupportButton.AutoSize = true;
            this._PreviousSupportButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PreviousSupportButton.Location = new System.Drawing.Point(1, 1);
            this._PreviousSupportButton.Margin = new System.Windows.Forms.Padding(1);
            this._PreviousSupportButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._PreviousSupportButton.Name = "_PreviousSupportButton";
            this._PreviousSupportButton.Size = new System.Drawing.Size(88, 60);
            this._PreviousSupportButton.TabIndex = 1;
            this._PreviousSupportButton.Text = "MP: [0.000]\r\n[MUTCD]";
            this._PreviousSupportButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._PreviousSupportButton.UseVisualStyleBackColor = true;
            this._PreviousSupportButton.Click += new System.EventHandler(this._PreviousSupportButton_Click);
            // 
            // _SignContextMenuStrip
            // 
            this._SignContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._MoveRight,
            this._MoveLeft});
            this._SignContextMenuStrip.Name = "_SignContextMenuStrip";
            this._SignContextMenuStrip.ShowItemToolTips = false;
            this._SignContextMenuStrip.Size = new System.Drawing.Size(136, 48);
            this._SignContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._SignContextMenuStrip_ItemClicked);
            // 
            // _MoveRight
            // 
            this._MoveRight.Enabled = false;
            this._MoveRight.Name = "_MoveRight";
            this._MoveRight.Size = new System.Drawing.Size(135, 22);
            this._MoveRight.Tag = "right";
            this._MoveRight.Text = "Move Right";
            this._MoveRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _MoveLeft
            // 
            this._MoveLeft.Enabled = false;
            this._MoveLeft.Name = "_MoveLeft";
            this._MoveLeft.Size = new System.Drawing.Size(135, 22);
            this._MoveLeft.Tag = "left";
            this._MoveLeft.Text = "Move Left";
            this._MoveLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _ReorderSignsButton
            // 
            this._ReorderSignsButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this._ReorderSignsButton.AutoSize = true;
            this._ReorderSignsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ReorderSignsButton.Location = new System.Drawing.Point(127, 1);
            this._ReorderSignsButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._ReorderSignsButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._ReorderSignsButton.Name = "_ReorderSignsButton";
            this._ReorderSignsButton.Size = new System.Drawing.Size(100, 60);
            this._ReorderSignsButton.TabIndex = 34;
            this._ReorderSignsButton.Text = "Reorder Signs";
            this._ReorderSignsButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._ReorderSignsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ReorderSignsButton.UseVisualStyleBackColor = true;
            this._ReorderSignsButton.Click += new System.EventHandler(this._ReorderSignsButton_Click);
            // 
            // SignModuleDockParent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(420, 673);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Icon = global::VELVATEC.Roadsoft.LDC.Sign.Properties.Resources.sign_module;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = nameof(SignModuleDockParent);
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Text = "Sign";
            this.ToolTipText = "You can click-drag this tab to \'tear\' it out and position it wherever you would" +
    " like on your screen.\"";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SignModuleDockParent_FormClosing);
            this.Load += new System.EventHandler(this.SignModuleDockParent_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SignListDataGridView)).EndInit();
            this._DefaultsContextMenuStrip.ResumeLayout(false);
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this._JustForLooksPanel.ResumeLayout(false);
            this._JustForLooksPanel.PerformLayout();
            this._TriTableLayoutPanel.ResumeLayout(false);
            this._TriTableLayoutPanel.PerformLayout();
            this._LTableLayoutPanel.ResumeLayout(false);
            this._LTableLayoutPanel.PerformLayout();
            this._MTableLayoutPanel.ResumeLayout(false);
            this._MTableLayoutPanel.PerformLayout();
            this._RTableLayoutPanel.ResumeLayout(false);
            this._RTableLayoutPanel.PerformLayout();
            this._SignContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Owns the tooltip and both context menus created in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DockPanel _DockPanel;
        /// <summary>
        /// Read-only, one row, with column header selection. Its columns are rebuilt by
        /// PopulateSignListDGV on every support or sign change.
        /// </summary>
        private DataGridView _SignListDataGridView;
        private Button _SaveButton;
        private Button _DefaultsButton;
        private ContextMenuStrip _DefaultsContextMenuStrip;
        private ToolStripMenuItem _EditSupportDefaultsToolStripMenuItem;
        private ToolStripMenuItem _SetSupportToDefaultsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem _EditSignDefaultsToolStripMenuItem;
        private ToolStripMenuItem _SetSignToDefaultsToolStripMenuItem;
        private Button _AddButton;
        private Button _AdjustButton;
        private TableLayoutPanel _RootTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel _JustForLooksPanel;
        private TableLayoutPanel _TriTableLayoutPanel;
        /// <summary>
        /// The "L" panel holds the Next button yet sits in the right-hand cell, while the "R" panel
        /// holds Previous in the left-hand cell.
        /// </summary>
        private TableLayoutPanel _LTableLayoutPanel;
        private Button _NextSupportButton;
        private TableLayoutPanel _MTableLayoutPanel;
        private Button _SelectedSignButton;
        private TableLayoutPanel _RTableLayoutPanel;
        private Button _PreviousSupportButton;
        /// <summary>
        /// Used for short status messages shown at a button's location for 2000 ms.
        /// </summary>
        private ToolTip _ToolTips;
        private ContextMenuStrip _SignContextMenuStrip;
        /// <summary>
        /// The "right" and "left" tags on these items are what _SignContextMenuStrip_ItemClicked
        /// reads to pick the neighbour.
        /// </summary>
        private ToolStripMenuItem _MoveRight;
        private ToolStripMenuItem _MoveLeft;
        private Button _ReorderSignsButton;
        #endregion
    }
}
