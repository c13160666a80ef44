/*
 * Shows the maintenance records of the guardrail currently selected in a shared
 * GuardrailDataManager, as a property grid with one category per record, headed by its work date.
 * The constructor subscribes to the manager's selection-changed and maintenance-changed events.
 * Those events, the Load event and the add, edit and delete actions all end by calling
 * PopulateData, which clears the grid and rebuilds it from a fresh query. Records flagged IsNew
 * get button rows that open an ActivityForm for editing, plus a hyperlink row for deletion. Other
 * records are read-only and collapsed. Dispose unhooks the manager events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Utils;

using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;
using System.Diagnostics;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Dockable form listing the maintenance items of the current guardrail
    /// </summary>
    internal class MaintenanceForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Source of the current guardrail and of the two change events; held until Dispose so the
        /// handlers can be removed.
        /// </summary>
        private GuardrailDataManager _GuardrailDataManager;
        /// <summary>
        /// Result of the last PopulateData query; the delete handler looks records up here by grid
        /// property Id, so it must match what the grid currently shows.
        /// </summary>
        private IEnumerable<Maintenance> _MaintenanceItems;
        /// <summary>
        /// Crew name handed to ActivityForm when adding a record; editing does not pass it.
        /// </summary>
        private string _Crew;
        private System.ComponentModel.IContainer components;

        #region Constructors and Init

        /// <summary>
        /// Maintenance form constructor.
        /// </summary>
        public MaintenanceForm(GuardrailDataManager grailDataManager, string crew)
        {
            InitializeComponent();
            // Set after InitializeComponent because the button only exists once that call has
            // created it.
            _AddMaintenanceButton.Image = Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _GuardrailDataManager = grailDataManager;
            _Crew = crew;
            // The in-place-control and button-click handlers are wired here, while the hyperlink
            // and mouse-enter handlers are wired inside InitializeComponent.
            _SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            _SmartPropertyGrid.PropertyButtonClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);
            // These two subscriptions are removed in Dispose; otherwise the manager would keep
            // raising events into a disposed form.
            _GuardrailDataManager.GuardrailSelectionChanged += _GuardrailDataManager_GuardrailSelectionChanged;
            _GuardrailDataManager.MaintenanceChanged += _GuardrailDataManager_MaintenanceChanged;
        }


        private void _AddMaintenanceButton_Click(object sender, EventArgs e)
        {
            try
            {
                // PopulateData already disables the button when nothing is selected, but this
                // guard still stops a dialog from opening without a guardrail.
                if ((GuardrailLocation)_GuardrailDataManager.CurrentGuardrail == null)
                {
                    return;
                }
                // ShowDialog is modal, so the refresh below runs only after the dialog closes,
                // whatever its result.
                using (ActivityForm form = new ActivityForm(ActivityFormLoad.AddMaintenance, _GuardrailDataManager.CurrentGuardrail, _Crew))
                {
                    form.ShowDialog(this);
                }
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

        }

        private void MaintenanceForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Selecting another guardrail rebuilds the grid for that guardrail, or shows the
        /// no-selection text.
        /// </summary>
        private void _GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

        }

        /// <summary>
        /// Raised when maintenance data changes elsewhere, so the list is re-queried rather than
        /// patched.
        /// </summary>
        private void _GuardrailDataManager_MaintenanceChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
           
        }

       

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Relabels every in-place button as "Edit"; PopulateData gives the button feel
                // only to rows of new records.
                if ((e.InPlaceCtrl) is PropInPlaceButton)
                {
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

        }

        private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                // Every row of a record is appended with that record's maintenance ID as its
                // property Id, so a click on any of its button rows edits that record.
                using (ActivityForm form = new ActivityForm(ActivityFormLoad.EditMaintenance, _GuardrailDataManager.CurrentGuardrail, e.PropertyEnum.Property.Id))
                {
                    form.ShowDialog(this);
                }
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }    
        }

        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (MessageBox.Show("Delete Maintenance?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
                // The hyperlink row was appended with the record's ID, so this is the ID of the
                // record to delete.
                var mId = e.PropertyEnum.Property.Id;
                // First throws if no cached item has the ID; the catch below then shows the
                // exception instead of deleting anything.
                _MaintenanceItems.First(maint => maint.ID == mId).Delete();
                PopulateData();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }      
        }

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the label column width each time the pointer enters the grid.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
           
        }

        /// <summary>
        /// Rebuilds the whole grid; the Add button is disabled first so it stays disabled on the
        /// no-guardrail return and is re-enabled only once a guardrail exists, even if it has no
        /// records.
        /// </summary>
        public void PopulateData()
        {
            _AddMaintenanceButton.Enabled = false;
            _SmartPropertyGrid.Clear();
            if ((GuardrailLocation)_GuardrailDataManager.CurrentGuardrail == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
                return;
            }
            _AddMaintenanceButton.Enabled = true;
            var gId = ((GuardrailLocation)_GuardrailDataManager.CurrentGuardrail).ID;
            // Stored for the delete handler; Count below enumerates this sequence.
            _MaintenanceItems = Maintenance.GetMaintenanceList(gId);
            if (_MaintenanceItems.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No maintanence items entered");
                return;
            }
            else
            {
                PropertyEnumerator pEnum = null;
                foreach (var maintenance in _MaintenanceItems)
                {
                    // One root category per record, labelled with the work date in short date
                    // form; the rows below all hang under it.
                    pEnum = _SmartPropertyGrid.AppendRootCategory(0, maintenance.WorkDate.ToShortDateString());
                    PropertyEnumerator prop = _SmartPropertyGrid.AppendManagedProperty(pEnum, maintenance.ID, "Crew",
                                                           typeof (String), maintenance.Crew);
                    // The same rule repeats for each of the five rows: new records get a clickable
                    // button feel, saved ones are made read-only.
                    if (maintenance.IsNew)
                    {
                        prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    }
                    else
                    {
                        prop.SetPropertyReadOnly();
                    }
                    prop = _SmartPropertyGrid.AppendManagedProperty(pEnum, maintenance.ID, "Work Type",
                                                           typeof(String), maintenance.WorkType.Description);
                    if (maintenance.IsNew)
                    {
                        prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    }
                    else
                    {
                        prop.SetPropertyReadOnly();
                    }
                    prop = _SmartPropertyGrid.AppendManagedProperty(pEnum, maintenance.ID, "Reason",
                                                           typeof(String), maintenance.WorkReason.Description);
                    if (maintenance.IsNew)
                    {
                        prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    }
                    else
                    {
                        prop.SetPropertyReadOnly();
                    }
                    prop = _SmartPropertyGrid.AppendManagedProperty(pEnum, maintenance.ID, "Authorization",
                                                                   typeof(String), maintenance.WorkAuth.Description);
                    if (maintenance.IsNew)
                    {
                        prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    }
                    else
                    {
                        prop.SetPropertyReadOnly();
                    }
                    prop = _SmartPropertyGrid.AppendManagedProperty(pEnum, maintenance.ID, "Memo",
                                                           typeof(String), maintenance.Memo.ToString());
                    if (maintenance.IsNew)
                    {
                        prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                    }
                    else
                    {
                        prop.SetPropertyReadOnly();
                        // Only read-only memos with visible text get the multi-line look at triple
                        // height; blank or whitespace memos stay single-line.
                        if (!string.IsNullOrWhiteSpace(maintenance.Memo))
                        {
                            prop.Property.Look = new PropertyMultilineEditLook();
                            prop.Property.HeightMultiplier = 3;
                        }
                    }
                    // Only new records get a delete link; clicking it raises
                    // HyperLinkPropertyClicked.
                    if (maintenance.IsNew)
                    {
                        prop = _SmartPropertyGrid.AppendHyperLinkProperty(pEnum, maintenance.ID, "Delete Maintenance...");
                    }
                    if (!maintenance.IsNew)
                    {
                        // Saved records are collapsed to their date heading, while new records
                        // keep their rows visible.
                        _SmartPropertyGrid.ExpandProperty(pEnum, false);
                    }
                   
                }
            }
            // Reached only when at least one record was listed, since both empty cases return
            // earlier.
            _SmartPropertyGrid.AdjustLabelColumn();
            // Caps the label column: an adjusted ratio of 0.6 is reset to 0.40, while exactly 0.5
            // or less is kept.
            if (_SmartPropertyGrid.LabelColumnWidthRatio > .5)
            {
                _SmartPropertyGrid.LabelColumnWidthRatio = .40;
            }
        }
        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on explicit disposal, not from the finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // A failure while unhooking is written to Trace and swallowed, so base.Dispose
                // below still runs.
                try
                {
                    if (_GuardrailDataManager != null)
                    {
                        _GuardrailDataManager.GuardrailSelectionChanged -= _GuardrailDataManager_GuardrailSelectionChanged;
                        _GuardrailDataManager.MaintenanceChanged -= _GuardrailDataManager_MaintenanceChanged;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _GuardrailDataManager events: " + ex.ToString(), typeof(MaintenanceForm).Name);
                }                            
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out a single-column table: row 0 auto-sizes to the 60-pixel-high Add button, and
        /// row 1 gives the grid the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceForm));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._AddMaintenanceButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this.tableLayoutPanel.Controls.Add(this._AddMaintenanceButton, 0, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(284, 281);
            this.tableLayoutPanel.TabIndex = 5;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 55;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(278, 209);
            this._SmartPropertyGrid.TabIndex = 3;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Multiline;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // _AddMaintenanceButton
            // 
            this._AddMaintenanceButton.AutoSize = true;
            this._AddMaintenanceButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddMaintenanceButton.Location = new System.Drawing.Point(3, 3);
            this._AddMaintenanceButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddMaintenanceButton.Name = "_AddMaintenanceButton";
            this._AddMaintenanceButton.Padding = new System.Windows.Forms.Padding(2);
            this._AddMaintenanceButton.Size = new System.Drawing.Size(121, 60);
            this._AddMaintenanceButton.TabIndex = 2;
            this._AddMaintenanceButton.Text = "Add Maintenance";
            this._AddMaintenanceButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddMaintenanceButton.UseVisualStyleBackColor = true;
            this._AddMaintenanceButton.Click += new System.EventHandler(this._AddMaintenanceButton_Click);
            // 
            // MaintenanceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 281);
            this.Controls.Add(this.tableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MaintenanceForm";
            this.Text = "Maintenance";
            this.Load += new System.EventHandler(this.MaintenanceForm_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Containers and controls created by InitializeComponent; they are null until it runs.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private Button _AddMaintenanceButton;
        #endregion



    }
}
