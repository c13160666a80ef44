/*
 * Shows the maintenance records of the support currently selected in the sign data manager as a
 * property grid, with one root category per date and one subcategory per support or sign under it.
 * PopulateData rebuilds the whole grid from Maintenance.GetMaintenanceList. It runs when the form
 * is first shown, when the manager raises its support-selection or maintenance events, and after
 * the add, edit and delete actions. Adding runs two ActivityForm dialogs in turn and then updates
 * and saves through the manager. Editing opens an ActivityForm for one record, and deleting
 * removes a record found in the cached list. The manager handlers hooked in Form_Load are removed
 * in Dispose.
 */
using System;
using System.Windows.Forms;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using DALRINOR.Common.Utils;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Contains the maintenance property grid form.
    /// </summary>
    internal partial class MaintenanceForm : RSLDCBaseDockableForm
    {
        LDCManager _LDCManager;
        /// <summary>
        /// Source of the current support and of the update and save calls. Its events drive
        /// PopulateData, and it must be set before Form_Load subscribes to it.
        /// </summary>
        SignDataManager _SignDataManager;

        /// <summary>
        /// Holds the list from the last PopulateData call that had a support selected, and is null
        /// before that. The delete handler looks up the clicked record here by ID, so the list must
        /// match what the grid currently shows.
        /// </summary>
        IEnumerable<VELVATEC.Roadsoft.Sign.PCL.OM.Maintenance> _MaintenanceItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaintenanceForm"/> class.
        /// </summary>
        public MaintenanceForm(SignDataManager signDataManager, LDCManager ldcManager)
        {
            // The check runs before any control is built, so a null ldcManager throws before the
            // designer controls exist.
            if (ldcManager == null) { throw new ArgumentNullException("viewManager"); }

            // Must run first, because the next lines set the image and the style on controls that
            // it creates.
            InitializeComponent();

            _AddMaintenanceButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            SmartPropertyGridExtensions.SetStyle(_SmartPropertyGrid, DALRINOR.SmartPropertyGrid.SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            _SignDataManager = signDataManager;
            _LDCManager = ldcManager;
        }

        private void _AddMaintenanceButton_Click(object sender, EventArgs e)
        {
            try
            {
                // With no support selected there is nothing to attach maintenance to, so the click
                // returns without reloading the grid.
                if (_SignDataManager.CurrentSupport == null) return;

                _SignDataManager.CheckForChanges();

                SupportDetails deets = new SupportDetails(_SignDataManager.CurrentSupport.ID);
                // The first dialog only picks the work type, starting from the work crew in the
                // settings. Its Crew and ActivityDate then seed the second dialog.
                using (ActivityForm f = new ActivityForm(ActivityFormLoad.PickWorkTypeOnly, deets, _SignDataManager.LDCManager.Settings.WorkCrew))
                {
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        // Need to do add for each sign on the support - resetting each time.
                        using (ActivityForm af = new ActivityForm(ActivityFormLoad.PickActivityForList, deets, f.Crew, f.ActivityDate))
                        {
                            // The second dialog's result is not checked. The inspection update,
                            // maintenance update and save run whenever the first dialog returned
                            // OK.
                            af.ShowDialog(this);
                            _SignDataManager.UpdateInspections();
                        }

                        _SignDataManager.UpdateMaintenance();

                        _SignDataManager.SaveSignAndSupportData();
                    }
                }
                // Reloads the grid whether or not the dialogs were confirmed, so it shows whatever
                // the dialogs and the save left behind.
                PopulateData();

            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }



        private void Form_Load(object sender, System.EventArgs e)
        {
            // Hooked at load rather than in the constructor. The two manager subscriptions below
            // are undone in Dispose.
            _SmartPropertyGrid.InPlaceCtrlVisible += _SmartPropertyGrid_InPlaceCtrlVisible;
            _SmartPropertyGrid.PropertyButtonClicked += _SmartPropertyGrid_PropertyButtonClicked;
            _SignDataManager.SupportSelectionChanged += _SignDataManager_SupportSelectionChanged;
            _SignDataManager.MaintenanceChanged += _SignDataManager_MaintenanceChanged;
            // The first fill waits for Shown, so PopulateData builds the grid once the form is
            // displayed.
            this.Shown += Form_Shown;
        }


        private void Form_Shown(object sender, System.EventArgs e)
        {
            PopulateData();
        }

        /// <summary>
        /// Handles the form mouse-enter event, used to set the column widths.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MaintenanceForm_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Refits the label column each time the pointer enters the form. The grid's own
                // MouseEnter handler does the same for the grid area.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }


        #region Events we are listening to
        /// <summary>
        /// Handles the SupportSelectionChanged event of the _SignDataManager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // A selection change rebuilds the whole grid for the newly selected support.
                PopulateData();
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SignDataManager_MaintenanceChanged(object sender, EventArgs e)
        {
            try
            {
                // Any maintenance change rebuilds the grid from a fresh list.
                PopulateData();
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region SmartPropertyGrid events
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Only in-place button controls are relabelled. These come from the "button" feel
                // that PopulateData gives to the properties of new records.
                if (e.InPlaceCtrl is PropInPlaceButton)
                {
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                _SignDataManager.CheckForChanges();

                SupportDetails deets = new SupportDetails(_SignDataManager.CurrentSupport.ID);
                // Property.Id is the maintenance ID, which PopulateData gives to every property of
                // a record. Any of a new record's button rows therefore opens that same record.
                using (ActivityForm f = new ActivityForm(ActivityFormLoad.PickSupportActivity, deets, e.PropertyEnum.Property.Id, _SignDataManager.LDCManager.Settings.WorkCrew))
                {
                    f.ShowDialog(this);
                }
                // Reloads the grid after the dialog closes, whatever its result.
                PopulateData();

            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Handles the HyperLinkPropertyClicked event of the _SmartPropertyGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs"/> instance containing the event data.</param>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Any answer other than Yes cancels, leaving both the record and the grid
                // unchanged.
                if (MessageBox.Show("Delete Maintenance?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;

                // The hyperlink row exists only for new records, and its Id is that record's ID.
                int maintenanceId = e.PropertyEnum.Property.Id;

                // First throws if no cached record has the ID. The catch below reports that, and
                // the grid is then not reloaded.
                _MaintenanceItems.First(maint => maint.ID == maintenanceId).Delete();

                PopulateData();
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                DALRINOR.Common.Utils.CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Populates the data.
        /// </summary>
        public void PopulateData()
        {
            // Clears the grid and disables the button first, so every path starts from empty. The
            // button is re-enabled only when a support is selected.
            _SmartPropertyGrid.Clear();
            _AddMaintenanceButton.Enabled = false;

            if (_SignDataManager.CurrentSupport == null)
            {
                // The same placeholder category is used both for no selected support and for a
                // support that has no records.
                _SmartPropertyGrid.AppendRootCategory(0, "No Maintenance Items Found");
            }
            else
            {
                _AddMaintenanceButton.Enabled = true;

                int id = _SignDataManager.CurrentSupport.ID;
                _MaintenanceItems = Maintenance.GetMaintenanceList(id);

                if (_MaintenanceItems.Count() <= 0)
                {
                    _SmartPropertyGrid.AppendRootCategory(0, "No Maintenance Items Found");
                }
                else
                {
                    // Records are grouped by runs of equal Date: a new root category starts
                    // whenever a record's full date-time string differs from the previous
                    // record's. The label uses only the short date, so two records from the same
                    // day at different times get two categories with the same label. Grouping also
                    // follows the order the list is returned in, so equal dates that are not
                    // adjacent form separate categories.
                    string dateStr = "";
                    PropertyEnumerator category = null;
                    foreach (Maintenance m in _MaintenanceItems)
                    {
                        PropertyEnumerator f = null;
                        if (dateStr != m.Date.ToString())
                        {
                            category = _SmartPropertyGrid.AppendRootCategory(0, m.Date.ToShortDateString());
                            dateStr = m.Date.ToString();
                        }


                        // A SignID of 0 marks support-level maintenance. Any other SignID is used
                        // as the subcategory key and labelled with the sign's MUTCD.
                        if (m.SignID == 0)
                        {
                            f = _SmartPropertyGrid.AppendSubCategory(category, m.SignID, "Support");
                        }
                        else
                        {
                            f = _SmartPropertyGrid.AppendSubCategory(category, m.SignID, ("Sign : " + m.MUTCD.ToString()));
                        }

                        if (f != null)
                        {
                            // Each property is keyed by m.ID so the button and hyperlink handlers
                            // can map a row back to its record. The attribute links the displayed
                            // value to the work type lookup.
                            var p = _SmartPropertyGrid.AppendManagedProperty(f, m.ID, "Activity", typeof(string), m.Type.Description
                                                                             , "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkTypeLookup.ToArray()));
                            // New records get the "button" feel, which shows an Edit button that
                            // opens ActivityForm. Saved records become read-only.
                            if (m.IsNew) { p.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }
                            else { p.SetPropertyReadOnly(); }

                            p = _SmartPropertyGrid.AppendManagedProperty(f, m.ID, "Reason", typeof(string), m.Reason.Description
                                                                        , "", new PropertyValueDisplayedAsAttribute(false, Lookups.WorkReasonLookup.ToArray()));
                            if (m.IsNew) { p.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }
                            else { p.SetPropertyReadOnly(); }


                            p = _SmartPropertyGrid.AppendManagedProperty(f, m.ID, "Authorized By", typeof(string), m.Authorization);
                            if (m.IsNew) { p.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }
                            else { p.SetPropertyReadOnly(); }

                            p = _SmartPropertyGrid.AppendManagedProperty(f, m.ID, "Work Crew", typeof(string), m.Crew.ToString());
                            if (m.IsNew) { p.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }
                            else { p.SetPropertyReadOnly(); }

                            p = _SmartPropertyGrid.AppendManagedProperty(f, m.ID, "Memo", typeof(string), m.Memo.ToString());
                            if (m.IsNew) { p.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button"); }
                            else
                            {
                                p.SetPropertyReadOnly();
                                // Only saved records with a non-blank memo get a three-line
                                // multiline look. New records keep the single-line button row.
                                if (!string.IsNullOrWhiteSpace(m.Memo))
                                {
                                    p.Property.Look = new VisualHint.SmartPropertyGrid.PropertyMultilineEditLook();
                                    p.Property.HeightMultiplier = 3;
                                }
                            }


                            // Only new records get a delete link, so saved maintenance cannot be
                            // removed from this grid.
                            if (m.IsNew) { p = _SmartPropertyGrid.AppendHyperLinkProperty(f, m.ID, "Delete Maintenance...", ""); }
                        }

                        // Any saved record collapses its date category. A category that holds only
                        // new records stays expanded.
                        if (m.IsNew == false)
                        {
                            _SmartPropertyGrid.ExpandProperty(category, false);
                        }

                    }
                }
            }


            // After the labels are fitted, a ratio above 0.5 is cut to 0.4 so values keep most of
            // the width. For example, 0.55 becomes 0.4, while 0.5 is left as it is.
            _SmartPropertyGrid.AdjustLabelColumn();
            if (_SmartPropertyGrid.LabelColumnWidthRatio > .5)
            {
                _SmartPropertyGrid.LabelColumnWidthRatio = .4;
            }
        }

        #endregion

        #region Clean up
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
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
                    // Remove event handlers from managers and other app objects to keep from leaking memory.
                    if (_SignDataManager != null)
                    {
                        // Unhooking stops the longer-lived manager from holding this disposed form
                        // and calling PopulateData on it.
                        _SignDataManager.SupportSelectionChanged -= _SignDataManager_SupportSelectionChanged;
                        _SignDataManager.MaintenanceChanged -= _SignDataManager_MaintenanceChanged;
                    }
                }
                catch (Exception ex)
                {
                    // Errors while unhooking are traced rather than rethrown, so base.Dispose
                    // below still runs.
                    Trace.WriteLine(string.Format("Swallowed exception ({0}) Unhooking _SignDataManager events: {1}", ex.GetType().Name, ex.ToString()), this.GetType().Name);
                }
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
