/*
 * Lists the maintenance records of the selected point mark in a property grid, one category per
 * record titled with its work date. The user adds, edits and deletes records through ActivityForm
 * dialogs, grid buttons and links. The constructor stores the data manager, crew and read-only
 * flag, then hooks selection-change and grid events. Load, selection changes, and each add, edit
 * or delete end in PopulateData, which clears the grid and re-reads the list from storage. Only
 * records whose IsNew is true get Edit buttons and a delete link. Read-only mode disables the grid
 * and the Add button, and Dispose unhooks the selection handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;

using DALRINOR.Entity.Storage;

using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.PointPMark.OM;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.Forms;
using System.Reflection;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Utils;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    #region public class MaintenanceForm

    /// <summary>
    /// Dockable form that contains maintenance information for the selected PointMark
    /// </summary>
    public class MaintenanceForm : RSLDCBaseDockableForm
    {
        #region Members
        private PointMarkDataManager _PointMarkDataManager;

        /// <summary>
        /// When true, the Add button stays disabled, Load disables the whole grid, and the
        /// work-type lookup editor opens with Read permission only.
        /// </summary>
        private bool _ReadOnly;

        /// <summary>
        /// Replaced on every PopulateData call. It is enumerated twice there: once by Count and
        /// once by the foreach.
        /// </summary>
        private IEnumerable<Maintenance> _MaintenanceItems;

        /// <summary>
        /// Crew name supplied at construction; the add handler copies it to a new Maintenance
        /// object.
        /// </summary>
        private string _Crew;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for maintenance form
        /// </summary>
        /// <param name="pointMarkDataManager">Pointers to point mark data</param>
        /// <param name="crew">the crew name</param>
        /// <param name="readOnly">readonly flag</param>
        public MaintenanceForm(PointMarkDataManager pointMarkDataManager, string crew, bool readOnly)
        {
            this.InitializeComponent();

            // The button image is set here from shared resources rather than in
            // InitializeComponent.
            _AddMaintenanceButton.Image = Shared.Properties.Resources.add;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            _PointMarkDataManager = pointMarkDataManager;
            _Crew = crew;

            _ReadOnly = readOnly;

            // Subscribed directly to the field. Dispose removes this same handler.
            _PointMarkDataManager.PointMarkSelectionChanged += this._PointMarkDataManager_PointMarkSelectionChanged;
            // The in-place control and button events are wired here, while
            // HyperLinkPropertyClicked and MouseEnter are wired in InitializeComponent.
            _SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
        }


        #endregion

        #region Events

        /// <summary>
        /// Event handler for add maintenance button; displays activity form
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _AddMaintenanceButton_Click(object sender, EventArgs e)
        {
            try
            {

                // Without a selected point mark there is nothing to attach maintenance to.
                if (_PointMarkDataManager.CurrentPointMark == null)
                    return;

                Maintenance mt = new Maintenance(_PointMarkDataManager.CurrentPointMark.ID);
                mt.Crew = _Crew;

                // ActivityForm opens modally for the current point mark. The grid is reloaded
                // afterwards whatever the dialog result.
                using (ActivityForm form = new ActivityForm(ActivityFormLoad.ExistingPointmark, _PointMarkDataManager.CurrentPointMark))
                {
                    form.ShowDialog();
                }

                PopulateData();
            }
            catch (LocalizedExceptionBase ex)
            {
                ex.DisplayException(this);
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

        }

        /// <summary>
        /// Event handler for load event; displays maintenance data
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void MaintenanceForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();

                // PopulateData runs first. Its early exits and read-only check already keep the
                // Add button disabled here, and this block also disables the grid.
                if (_ReadOnly)
                {
                    _SmartPropertyGrid.Enabled = false;
                    _AddMaintenanceButton.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Event handler for PointMarkChanged event; clears and repopulates display
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _PointMarkDataManager_PointMarkSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The placeholder added next stays visible only when no point mark is selected.
                // Otherwise PopulateData clears the grid again.
                _SmartPropertyGrid.Clear();

                _SmartPropertyGrid.AppendRootCategory(0, "No Maintenance Found");

                if (_PointMarkDataManager.CurrentPointMark == null)
                {
                    _AddMaintenanceButton.Enabled = false;
                    return;
                }

                // Outside read-only mode, any selected point mark re-enables the Add button.
                if (!_ReadOnly)
                    _AddMaintenanceButton.Enabled = true;

                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

            
        }

        /// <summary>
        /// delete a maintenance entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the record untouched.
                if (MessageBox.Show(("Delete Maintenance?"),"Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;

                // The clicked property's Id is the maintenance ID, because PopulateData appends
                // every row of a record with mt.ID. The delete link only exists on records whose
                // IsNew is true.
                Maintenance mt = Maintenance.GetMaintenance(e.PropertyEnum.Property.Id, _PointMarkDataManager.CurrentPointMark.ID);
                mt.Delete();

                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// InPlaceCtrlVisible Event Handler for _SmartPropertyGrid.
        /// Used to set the edit button text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Every in-place button gets the "Edit" label. These buttons come from the
                // "button" feel that PopulateData gives to rows of new records.
                if (e.InPlaceCtrl is PropInPlaceButton)
                { 
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (LocalizedExceptionBase ex)
            {
                ex.DisplayException(this);
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// PropertyButtonClicked Event Handler for _SmartPropertyGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // Any of a record's three rows yields the same ID, so clicking Crew, Work Type or
                // Memo opens the same record.
                int maintenanceId = e.PropertyEnum.Property.Id;

                Maintenance.GetMaintenance(maintenanceId, _PointMarkDataManager.CurrentPointMark.ID);

                // ExistingMaintenance mode passes the record ID, so the dialog edits that record
                // rather than creating one.
                using (ActivityForm form = new ActivityForm(ActivityFormLoad.ExistingMaintenance, _PointMarkDataManager.CurrentPointMark, maintenanceId))
                {
                    form.ShowDialog();
                }

                PopulateData();

            }
            catch (LocalizedExceptionBase ex)
            {
                ex.DisplayException(this);
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Trigger the proper column widths because of the new cell labels.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Re-fits the label column whenever the pointer enters the grid, so labels added
                // since the last build are measured.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (LocalizedExceptionBase ex)
            {
                ex.DisplayException(this);
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }


        #endregion

        #region Work Type stuff

        /// <summary>
        /// Event handler for the edit work types menu item; displays the work type lookup editor
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _EditWorkTypesToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Lookup editing defaults to read-write and drops to Read when the form is
                // read-only.
                ModulePermissions modulePermissions = ModulePermissions.ReadWrite;
                if (_ReadOnly)
                    modulePermissions = ModulePermissions.Read;

                // Opens the work-type lookup editor for the current module type only, with the
                // permission chosen above.
                EnhancedLookupTableEditForm.ShowDialogSingleModule(Lookups.Instance().ModuleType.ToString(), Lookups.WorkTypeLookup, modulePermissions);

                // Refreshed after the modal editor closes, so work types added or changed there
                // are picked up.
                Lookups.WorkTypeLookup.Refresh();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Update forms with current state.
        /// </summary>
        private void PopulateData()
        {
            // Disabled first so it stays disabled on both early returns: no point mark, or no
            // records.
            _AddMaintenanceButton.Enabled = false;

            _SmartPropertyGrid.Clear();

            var customAttributes = Attribute.GetCustomAttributes(typeof(Maintenance));
            var displayNameAttribute = customAttributes.OfType<DisplayNameAttribute>().FirstOrDefault();
            var title = (displayNameAttribute == null ? typeof(Maintenance).Name :
                                                        displayNameAttribute.DisplayName) + "s";

            if (_PointMarkDataManager.CurrentPointMark == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Point Mark Selected");
                return;
            }

            if (!_ReadOnly)
                _AddMaintenanceButton.Enabled = true;

            int parentId = _PointMarkDataManager.CurrentPointMark.ID;

            // Records are fetched by the selected point mark's ID on every call. Nothing is cached
            // between calls apart from this field.
            _MaintenanceItems = Maintenance.GetMaintenanceList(parentId);

            // An empty list shows one message category and skips the column adjustment at the end.
            if (_MaintenanceItems.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No maintanence items entered");
                return;
            }

            foreach (Maintenance mt in _MaintenanceItems)
            {
                // Categories are labelled only by short date, so two records on the same day give
                // two categories with identical titles.
                PropertyEnumerator category = _SmartPropertyGrid.AppendRootCategory(0, mt.WorkDate.ToShortDateString());

                string dataType = mt.WorkDate.ToString();

                PropertyEnumerator newProp = null;

                // Each record gets Crew, Work Type and Memo rows sharing mt.ID as their property
                // id. New records get the "button" feel (an Edit button); other records are
                // read-only.
                newProp = _SmartPropertyGrid.AppendManagedProperty(category, mt.ID, "Crew", typeof(string), mt.Crew, "");
                if (mt.IsNew)
                {
                    newProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    newProp.SetPropertyReadOnly();
                }

                newProp = _SmartPropertyGrid.AppendManagedProperty(category, mt.ID, "Work Type", typeof(string), mt.WorkType.Description, "");
                if (mt.IsNew)
                {
                    newProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    newProp.SetPropertyReadOnly();
                }

                newProp = _SmartPropertyGrid.AppendManagedProperty(category, mt.ID, "Memo", typeof(string), mt.Memo.ToString(), "");
                if (mt.IsNew)
                {
                    newProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    newProp.SetPropertyReadOnly();

                    // A read-only memo that is not blank is shown multiline at three times the
                    // normal row height. A new record's memo stays a single button row.
                    if (!String.IsNullOrWhiteSpace(mt.Memo))
                    {
                        newProp.Property.Look = new PropertyMultilineEditLook();
                        newProp.Property.HeightMultiplier = 3;
                    }
                }
                if (mt.IsNew)
                {
                    // The delete link shares the record's ID, which
                    // _SmartPropertyGrid_HyperLinkPropertyClicked uses to find the record.
                    newProp = _SmartPropertyGrid.AppendHyperLinkProperty(category, mt.ID, "Delete Maintenance...", "");
                }
            }
            _SmartPropertyGrid.AdjustLabelColumn();
            // Caps a wide label column after fitting. For example, a fitted ratio of 0.6 becomes
            // 0.4, while 0.45 is left as is.
            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
            {
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;
            }

        }


        #endregion
        #region Overridden Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (_PointMarkDataManager != null)
                {
                    try
                    {
                        // Unhooks the subscription made in the constructor. Any exception is
                        // traced and swallowed so that base.Dispose still runs.
                        _PointMarkDataManager.PointMarkSelectionChanged -= this._PointMarkDataManager_PointMarkSelectionChanged;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking PointMarkSelectionChanged event handler: " + ex.ToString(), this.GetType().Name);
                    }
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private ToolStripMenuItem _EditWorkTypesToolStripMenuItem;
        private ToolStripMenuItem _EditWorkReasonsToolStripMenuItem;
        private ToolStripMenuItem _EditWorkAuthorizationsToolStripMenuItem;
        private ToolTip _ToolTip;
        /// <summary>
        /// Holds the single "Add/Edit Work Types..." item, which is wired to
        /// _EditWorkTypesToolStripMenuItem_Click.
        /// </summary>
        private ContextMenuStrip _EditLookupsContextMenuStrip;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceForm));
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._AddMaintenanceButton = new System.Windows.Forms.Button();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();

            this._EditWorkTypesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._EditWorkReasonsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._EditWorkAuthorizationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._EditLookupsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            this._TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._EditLookupsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 3;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._AddMaintenanceButton, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 2;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.Size = new System.Drawing.Size(412, 552);
            this._TableLayoutPanel.TabIndex = 1;
            // 
            // _AddMaintenanceButton
            // 
            this._AddMaintenanceButton.AutoSize = true;
            this._AddMaintenanceButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddMaintenanceButton.Location = new System.Drawing.Point(0, 0);
            this._AddMaintenanceButton.Margin = new System.Windows.Forms.Padding(0);
            this._AddMaintenanceButton.Name = "_AddMaintenanceButton";
            this._AddMaintenanceButton.Padding = new System.Windows.Forms.Padding(1);
            this._AddMaintenanceButton.Size = new System.Drawing.Size(129, 31);
            this._AddMaintenanceButton.TabIndex = 0;
            this._AddMaintenanceButton.Text = "Add Maintenance";
            this._AddMaintenanceButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddMaintenanceButton.UseVisualStyleBackColor = true;
            this._AddMaintenanceButton.Click += new System.EventHandler(this._AddMaintenanceButton_Click);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TableLayoutPanel.SetColumnSpan(this._SmartPropertyGrid, 3);
            this._SmartPropertyGrid.CommentsHeight = 63;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 35);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(406, 513);
            this._SmartPropertyGrid.TabIndex = 1;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // _EditWorkTypesToolStripMenuItem
            // 
            this._EditWorkTypesToolStripMenuItem.Name = "_EditWorkTypesToolStripMenuItem";
            this._EditWorkTypesToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // _EditWorkReasonsToolStripMenuItem
            // 
            this._EditWorkReasonsToolStripMenuItem.Name = "_EditWorkReasonsToolStripMenuItem";
            this._EditWorkReasonsToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // _EditWorkAuthorizationsToolStripMenuItem
            // 
            this._EditWorkAuthorizationsToolStripMenuItem.Name = "_EditWorkAuthorizationsToolStripMenuItem";
            this._EditWorkAuthorizationsToolStripMenuItem.Size = new System.Drawing.Size(32, 19);
            // 
            // _EditLookupsContextMenuStrip
            // 
            this._EditLookupsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this._EditLookupsContextMenuStrip.Name = "EditLookupsContextMenuStrip";
            this._EditLookupsContextMenuStrip.Size = new System.Drawing.Size(194, 26);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(193, 22);
            this.toolStripMenuItem1.Text = "Add/Edit Work Types...";
            this.toolStripMenuItem1.Click += new System.EventHandler(this._EditWorkTypesToolStripMenuItem_Click);
            // 
            // MaintenanceForm
            // 
            this.AutoHidePortion = 0.4D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 552);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this._TableLayoutPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaintenanceForm";
            this.TabText = "Maintenance";
            this.Text = "MaintenanceForm";
            this.Load += new System.EventHandler(this.MaintenanceForm_Load);
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._EditLookupsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Two rows: an auto-sized first row for the Add button, and a second row where the grid
        /// spans all three columns and fills the remaining height.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private System.Windows.Forms.Button _AddMaintenanceButton;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        /// <summary>
        /// The only item in _EditLookupsContextMenuStrip.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        #endregion
    }

    #endregion
}
