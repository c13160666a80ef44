/*
 * Shows the maintenance records of the culvert currently selected in a shared CulvertDataManager
 * as a SmartPropertyGrid, one root category per record. PopulateData rebuilds the grid from
 * Maintenance.GetMaintenanceList and keeps the list in _MaintenanceItems, which the delete handler
 * later searches by ID. Adding and editing open a modal ActivityForm. After an add, a handler
 * hooked to that dialog's accept button can move the culvert's DateBuilt forward for replacement
 * or new-install activities. Selection and maintenance events from the data manager trigger the
 * rebuild, and Dispose unhooks both; most UI handlers catch exceptions and show them with
 * CommonUtils.DisplayException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using WeifenLuo.WinFormsUI.Docking;

using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.Utils;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Culvert.DAL.SQLite;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal class MaintenanceForm : VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm
    {

        private CulvertDataManager _CulvertDataManager;
        private CulvertForm _CulvertForm;
        /// <summary>
        /// Holds the list loaded by the most recent PopulateData with a culvert selected; the
        /// delete handler looks up records in it by the ID stored on grid rows.
        /// </summary>
        private IEnumerable<Maintenance> _MaintenanceItems;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _AddMaintenanceButton;
        private PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        public MaintenanceForm(CulvertDataManager culvertDataManager, CulvertForm culvertForm)
        {
            InitializeComponent();

            _AddMaintenanceButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);

            _CulvertDataManager = culvertDataManager;
            _CulvertForm = culvertForm;

            // Relabels in-place grid buttons as "Edit" and opens the edit dialog when one is
            // clicked; the hyperlink and MouseEnter handlers are wired in InitializeComponent
            // instead.
            _SmartPropertyGrid.InPlaceCtrlVisible += new
                PropertyGrid.InPlaceCtrlVisibleEventHandler(_SmartPropertyGrid_InPlaceCtrlVisible);
            _SmartPropertyGrid.PropertyButtonClicked += new
                PropertyGrid.PropertyButtonClickedEventHandler(_SmartPropertyGrid_PropertyButtonClicked);

            // MaintenanceChanged is hooked here, while CulvertSelectionChanged is hooked in the
            // Load handler; Dispose removes both.
            _CulvertDataManager.MaintenanceChanged += new EventHandler(_CulvertDataManager_MaintenanceChanged);

        }

        private void _AddMaintenanceButton_Click(object sender, EventArgs e)
        {
            try
            {
                // PopulateData already disables the button when no culvert is selected; this also
                // guards a click that arrives anyway.
                if (_CulvertDataManager.CurrentCulvert == null)
                {
                    return;
                }

                // The replacement check is attached to the dialog's AcceptButton, which is cast to
                // Button, so it fails if that accept button is not a Button. It runs after any
                // Click handlers that were already attached when the dialog was constructed.
                using (ActivityForm frm = new ActivityForm(ActivityFormLoad.Add, _CulvertDataManager.CurrentCulvert))
                {
                    //Add replace culvert date check
                    ((Button)frm.AcceptButton).Click += 
                                _CheckForCulvertReplacement;

                    frm.ShowDialog(this);
                }

                // The culvert grid is refreshed as well, because the replacement check may have
                // changed the culvert's DateBuilt.
                _CulvertForm.PopulateCulvertGrid();

                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        /// <summary>
        /// Throws CulvertOMException when the database update fails; the catch in the add-button
        /// handler does not surround this handler, because it runs from the dialog's button click.
        /// </summary>
        private void _CheckForCulvertReplacement(object sender, EventArgs e)
        {
            // Culvert replacement logic
            var frm = ((Button)sender).FindForm();
            // Assumes the activity dialog's property grid is the first child of its first control.
            PropertyGrid pGrid = (PropertyGrid)frm.Controls[0].Controls[0];

            // Grid rows are looked up by fixed IDs: -2 is read as the date, -3 as the activity, -4
            // as the activity type and -5 as the work authorization, each cast to the matching
            // lookup type.
            string maintenanceDate = pGrid.FindProperty(-2).Property.Value.GetValue().ToString();
            ActivityLookupValue act = (ActivityLookupValue)pGrid.FindProperty(-3).Property.Value.GetValue();
            ActivityTypeLookupValue actType = (ActivityTypeLookupValue)pGrid.FindProperty(-4).Property.Value.GetValue();
            WorkAuthorizationLookupValue workAuth = (WorkAuthorizationLookupValue)pGrid.FindProperty(-5).Property.Value.GetValue();
            // This value is replaced by the TryParse below, which reparses the string taken from
            // the same row.
            DateTime maintDate = (DateTime)pGrid.FindProperty(-2).Property.Value.GetValue();
            string activity = act.Description;

            // Leaves the culvert unchanged unless the date parses and its year is after 1900; a
            // year of exactly 1900 returns here.
            if (string.IsNullOrEmpty(maintenanceDate) || !DateTime.TryParse(maintenanceDate, out maintDate) || maintDate.Year <= 1900)
            {
                return;
            }
            // An ID of 0 on any of the three lookups is treated as "nothing chosen", so nothing is
            // written until all three are set.
            if (act.ID == 0)
            {
                return;
            }
            if (actType.ID == 0)
            {
                return;
            }
            if (workAuth.ID == 0)
            {
                return;
            }


            // The activity description is compared exactly and case-sensitively against these two
            // texts.
            if (activity.Equals("Replace Culvert") || activity.Equals("Install New Culvert"))
            {

                // DateBuilt only moves forward: a culvert built in 1990 with a replacement dated
                // 2015 is updated, while a maintenance dated 1985 leaves it unchanged.
                if (_CulvertDataManager.CurrentCulvert.DateBuilt < maintDate)
                {
                    using (var conn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                    {
                        conn.Open();
                        using (var transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                // The date is written as yyyy-MM-dd text on its own connection and
                                // transaction; on failure the transaction is rolled back and the
                                // error is wrapped and rethrown.
                                DALUtils.Inline.ExecuteNonQuery(transaction,
                                           @"UPDATE Culvert
                           SET DateBuilt = @MaintDate
                           WHERE ID = @CulvertID", new object[] { "@MaintDate", String.Format("{0:yyyy-MM-dd}", maintDate), "@CulvertID", _CulvertDataManager.CurrentCulvert.ID });
                                transaction.Commit();
                            }
                            catch (Exception ex)
                            {
                                transaction.Rollback();
                                throw new CulvertOMException("Failed updating Culvert build date.", ex);
                            }

                        }

                        conn.Close();
                    }


                    // The in-memory culvert is updated and saved too, so DateBuilt is written a
                    // second time through the object model after the direct SQL.
                    _CulvertDataManager.CurrentCulvert.DateBuilt = maintDate;
                    _CulvertDataManager.CurrentCulvert.Save();

                }
            }
        }


        /// <summary>
        /// Hooked in the Load handler, so selection changes are followed only after the form has
        /// loaded.
        /// </summary>
        private void _CulvertDataManager_CulvertSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _CulvertDataManager_MaintenanceChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void MaintenanceForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The grid is filled before the selection event is subscribed, so the first fill
                // happens here and later ones happen through the event.
                PopulateData();

                _CulvertDataManager.CulvertSelectionChanged +=
                    _CulvertDataManager_CulvertSelectionChanged;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(
            object sender
            , InPlaceCtrlVisibleEventArgs e
            )
        {
            try
            {
                // Only in-place buttons are relabelled; other in-place controls keep their default
                // appearance.
                if (e.InPlaceCtrl is PropInPlaceButton)
                {
                    (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_PropertyButtonClicked(
            object sender
            , PropertyButtonClickedEventArgs e
            )
        {
            try
            {
                // The property Id is the maintenance ID that PopulateData gave every row of a
                // record, so the dialog opens that record for editing.
                using (ActivityForm frm = new ActivityForm(ActivityFormLoad.Edit, _CulvertDataManager.CurrentCulvert
                    , e.PropertyEnum.Property.Id))
                {
                    frm.ShowDialog(this);
                }

                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        private void _SmartPropertyGrid_HyperLinkPropertyClicked(
           object sender
           , PropertyHyperLinkClickedEventArgs e
           )
        {
            try
            {
                // Any answer other than Yes leaves the record untouched.
                if (MessageBox.Show("Delete Maintenance?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) !=
                    DialogResult.Yes)
                {
                    return;
                }

                //delete the selected maintenance item.
                int maintenanceId = e.PropertyEnum.Property.Id;

                // First throws if no cached record has this ID, and the catch below displays that
                // error; the search uses the list cached by the last PopulateData.
                _MaintenanceItems.First(maint => maint.ID == maintenanceId).Delete();

                PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // The label column is fitted again whenever the pointer enters the grid.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Populates the smart property grid.
        /// </summary>
        public void PopulateData()
        {
            // The button is disabled first, so it stays disabled on the no-culvert return path.
            _AddMaintenanceButton.Enabled = false;

            _SmartPropertyGrid.Clear();

            if (_CulvertDataManager.CurrentCulvert == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Culvert Selected");
                return;
            }

            _AddMaintenanceButton.Enabled = true;

            int culvertId = _CulvertDataManager.CurrentCulvert.ID;

            _MaintenanceItems = Maintenance.GetMaintenanceList(culvertId);

            // An empty list shows a placeholder category and no rows.
            if (_MaintenanceItems.Count() <= 0)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No maintanence items entered");
                return;
            }

            PropertyEnumerator pe = null;
            // Each record becomes a root category titled with its short date. Every row under it
            // uses the record ID as its property ID, which the edit and delete handlers read back.
            foreach (Maintenance maintenance in _MaintenanceItems)
            {
    
                // This just creates the date row (belike level1)
                pe = _SmartPropertyGrid.AppendRootCategory(
                        0
                        , maintenance.Date.ToShortDateString()
                        );

                int propId = maintenance.ID;
                string date = maintenance.Date.ToString();

                PropertyEnumerator propertyEnumerator =
                _SmartPropertyGrid.AppendManagedProperty(pe
                    , propId
                    , "Activity"
                    , typeof(string)
                    , maintenance.Activity.Description
                    , ""
                    , new Attribute[]{new PropertyValueDisplayedAsAttribute( //adds the look that autofill looks like
                                                 false
                                                , Lookups.ActivityTypeLookup.ToArray()
                                                )}
                    );

                // Records with IsNew set get the registered "button" feel, which shows an Edit
                // button; all others are made read-only. The same choice is repeated for every row
                // below.
                if (maintenance.IsNew)
                {
                    propertyEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propertyEnumerator.SetPropertyReadOnly();
                }

                propertyEnumerator = _SmartPropertyGrid.AppendManagedProperty(pe
                    , propId
                    , "Activity Type"
                    , typeof(string)
                    , maintenance.ActivityType.Description
                    , "");

                if (maintenance.IsNew)
                {
                    propertyEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propertyEnumerator.SetPropertyReadOnly();
                }

                propertyEnumerator = _SmartPropertyGrid.AppendManagedProperty(pe
                    , propId
                    , "Authorization"
                    , typeof(string)
                    , maintenance.Authorization.Description
                    , ""
                    , new Attribute[]{new PropertyValueDisplayedAsAttribute( //adds the look that autofill looks like
                                                 false
                                                , Lookups.WorkAuthorizationLookup.ToArray()
                                                )});

                if (maintenance.IsNew)
                {
                    propertyEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propertyEnumerator.SetPropertyReadOnly();
                }

                propertyEnumerator = _SmartPropertyGrid.AppendManagedProperty(pe
                    , propId
                    , "Memo"
                    , typeof(string)
                    , maintenance.Memo.ToString()
                    , "");


                if (maintenance.IsNew)
                {
                    propertyEnumerator.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
                }
                else
                {
                    propertyEnumerator.SetPropertyReadOnly();
                    //Big collection of comments, increase height.
                    if (!string.IsNullOrWhiteSpace(maintenance.Memo))
                    {

                        propertyEnumerator.Property.Look = new PropertyMultilineEditLook();
                        propertyEnumerator.Property.HeightMultiplier = 3;
                    }
                }

                // Only records with IsNew set get a delete link; clicking it goes to
                // _SmartPropertyGrid_HyperLinkPropertyClicked.
                if (maintenance.IsNew)
                {
                    propertyEnumerator =
                        _SmartPropertyGrid.AppendHyperLinkProperty(pe, propId, "Delete Maintenance...", "");
                }
           
                // Categories of records without IsNew are passed to ExpandProperty with false, so
                // only records with IsNew set are left open.
                if (!maintenance.IsNew)
                {
                    _SmartPropertyGrid.ExpandProperty(pe, false);
                }
            }

            // After the label column is fitted, a width ratio above 0.5 is cut to 0.4: for
            // example, 0.6 becomes 0.4, while exactly 0.5 is left unchanged.
            _SmartPropertyGrid.AdjustLabelColumn();

            if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
            {
                _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;
            }
        }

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
                    // Both data-manager events are unhooked so the manager no longer calls this
                    // form after disposal; any error here is traced and not rethrown.
                    if (_CulvertDataManager != null)
                    {
                        _CulvertDataManager.CulvertSelectionChanged -= 
                            _CulvertDataManager_CulvertSelectionChanged;

                        _CulvertDataManager.MaintenanceChanged -= 
                            _CulvertDataManager_MaintenanceChanged;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Concat("Swallowed exception (", ex.GetType().Name, ") Unhooking _CulvertDataManager events: ", ex.ToString()), this.GetType().Name);
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a single-column table: an auto-sized add button in the top row and the grid
        /// filling the second row. The panel is hidden rather than closed, its close button is
        /// turned off, and the hyperlink, MouseEnter and Load handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaintenanceForm));
            this._AddMaintenanceButton = new System.Windows.Forms.Button();
            this._SmartPropertyGrid = new PropertyGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _AddMaintenanceButton
            // 
            this._AddMaintenanceButton.AutoSize = true;
            this._AddMaintenanceButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddMaintenanceButton.Location = new System.Drawing.Point(3, 3);
            this._AddMaintenanceButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddMaintenanceButton.Name = "_AddMaintenanceButton";
            this._AddMaintenanceButton.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this._AddMaintenanceButton.Size = new System.Drawing.Size(123, 60);
            this._AddMaintenanceButton.TabIndex = 2;
            this._AddMaintenanceButton.Text = "Add Maintenance";
            this._AddMaintenanceButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddMaintenanceButton.UseVisualStyleBackColor = true;
            this._AddMaintenanceButton.Click += new System.EventHandler(this._AddMaintenanceButton_Click);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(272, 511);
            this._SmartPropertyGrid.TabIndex = 3;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this._AddMaintenanceButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(278, 583);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // MaintenanceForm
            // 
            this.AutoHidePortion = 0.99D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 583);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MaintenanceForm";
            this.TabText = "Maintenance";
            this.Text = "Maintenance";
            this.Load += new System.EventHandler(this.MaintenanceForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
