/*
 * Shows the stored waterways in a read-only grid and lets the user add, rename and delete them.
 * The field _Waterway is the form's own record of the chosen waterway: the other steps read and
 * change it, and SelectedWaterway returns it to the caller. PopulateGrid reloads the list from
 * Waterway.GetWaterways, binds it to the grid, and then selects _Waterway or, if it is null, makes
 * the first row current. Adding and renaming share one flow: an InputBoxForm with a validator, an
 * empty-name check, a duplicate check through Waterway.IsDuplicate, and then Save. Deleting asks
 * the user to confirm, checks Waterway.InUse, then deletes the record and reloads the grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VELVATEC.Roadsoft.Culvert.OM.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using VELVATEC.Roadsoft.Shared;

using Properties = VELVATEC.Roadsoft.LDC.Culvert.Properties;
using VELVATEC.Roadsoft.Shared.Forms;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class WaterwayListForm : RSLDCBaseForm
    {

        /// <summary>
        /// Set once by the constructor that takes only a connection and kept for the life of the
        /// form.
        /// </summary>
        private SQLiteConnectionInfo _ConnectionInfo;
        /// <summary>
        /// Rebuilt on every PopulateGrid call and used as the grid's DataSource.
        /// </summary>
        private BindingList<Waterway> _Waterways;
        /// <summary>
        /// The current waterway, or null when none is chosen. It is set by the second constructor,
        /// a row click, adding a waterway or the first-row fallback in PopulateGrid, and cleared
        /// after a delete.
        /// </summary>
        private Waterway _Waterway;







        #region "Constructors"

        /// <summary>
        /// The button images are set after InitializeComponent because the buttons only exist once
        /// it has run.
        /// </summary>
        public WaterwayListForm(SQLiteConnectionInfo connectionInfo)
        {
            InitializeComponent();
            this._OKButton.Image = Shared.Properties.Resources.accept;
            this._CancelButton.Image = Shared.Properties.Resources.cancel;
            this._EditButton.Image = Properties.Resources.Doc_Edit;
            this._NewButton.Image = Shared.Properties.Resources.add;
            this._DeleteButton.Image = Shared.Properties.Resources.delete;
            this._ConnectionInfo = connectionInfo;
        }

        /// <summary>
        /// Gives a waterway that PopulateGrid selects and scrolls to when the form loads.
        /// </summary>
        public WaterwayListForm(Waterway waterway, SQLiteConnectionInfo connectionInfo)
            : this(connectionInfo)
        {
            this._Waterway = waterway;
        }

        #endregion

        /// <summary>
        /// Null only when no waterway was given or clicked and the grid loaded no rows.
        /// </summary>
        public Waterway SelectedWaterway
        {
            get { return this._Waterway; }
        }

        #region "Control Events"


        private void _DeleteButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only a waterway with a positive ID can be deleted. A null waterway, or one whose
                // ID is 0 or less, gets the "Select a waterway" message instead.
                if (this._Waterway != null && this._Waterway.ID > 0)
                {
                    if (MessageBox.Show(this, "Delete the selected Waterway:\n\n" + this._Waterway.Name + "?",
                        "Delete Waterway?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The in-use check runs after the user confirms, so the user can say Yes
                        // and still be told the waterway cannot be deleted.
                        if (Waterway.InUse(this._Waterway.ID))
                        {
                            MessageBox.Show(this, "This Waterway is currently in use and unable to be deleted.", "Delete Waterway", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        Waterway.Delete(this._Waterway.ID);
                        // Clearing the field before reloading makes PopulateGrid fall back to the
                        // first row.
                        this._Waterway = null;
                        this.PopulateGrid();
                    }
                }
                else
                {
                    MessageBox.Show(this, "Select a waterway to delete.", "Delete Waterway", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _EditButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._Waterway != null && this._Waterway.ID > 0)
                {
                    string waterwayName = this._Waterway.Name;
                    // Rejects text that is empty after trimming, or longer than 50 characters
                    // after trimming. For example, "  Mill Creek  " trims to 10 characters and
                    // passes. Setting Cancel to true keeps the input box open with the message.
                    InputBoxValidatingHandler validate = delegate(InputBoxValidatingArgs args)
                    {
                        if (string.IsNullOrEmpty(args.Text.Trim()))
                        {
                            args.Cancel = true;
                            args.Message = "Must specify a waterway name.";
                            return;
                        }
                        if (args.Text.Trim().Length > 50)
                        {
                            args.Cancel = true;
                            args.Message = "Waterway Name cannot be longer than 50 characters.";
                            return;
                        }
                        return;
                    };
                    // This overload starts the box with the current name and returns the new text
                    // through waterwayName.
                    if (InputBoxForm.Show("Specify Waterway Name", "Please specify a new name for the Waterway.", waterwayName, validate, out waterwayName) == DialogResult.Cancel)
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(waterwayName.Trim()))
                    {
                        MessageBox.Show(this, "Waterway Name cannot be empty.", "Edit Waterway", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Passes the waterway's own ID along with the name, while the add path passes
                    // only the name.
                    if (Waterway.IsDuplicate(waterwayName, this._Waterway.ID))
                    {
                        MessageBox.Show(this, "A waterway already exists with this name.", "Duplicate Waterway", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }

                    // The name is changed on the bound object before Save. The grid is not
                    // reloaded after the save.
                    this._Waterway.Name = waterwayName;
                    this._Waterway.Save();
                }
                else
                {
                    MessageBox.Show(this, "Select a Waterway to edit.", "Edit Waterway", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (System.Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // The grid is filled on Load, after either constructor has set _Waterway, so a
            // waterway given to the constructor gets selected.
            this.PopulateGrid();
        }

        private void _NewButton_Click(object sender, EventArgs e)
        {
            try
            {
                string waterwayName = string.Empty;
                InputBoxValidatingHandler validate = delegate(InputBoxValidatingArgs args)
                {
                    if (string.IsNullOrEmpty(args.Text.Trim()))
                    {
                        args.Cancel = true;
                        args.Message = "Must specify a waterway name.";
                        return;
                    }
                    if (args.Text.Trim().Length > 50)
                    {
                        args.Cancel = true;
                        args.Message = "Waterway Name cannot be longer than 50 characters.";
                        return;
                    }
                    return;
                };
                // Unlike the edit path, this overload shows no starting text.
                if (InputBoxForm.Show("Specify Waterway Name", "Please specify a name for the new Waterway.", validate, out waterwayName) == DialogResult.Cancel)
                {
                    return;
                }

                if (string.IsNullOrEmpty(waterwayName.Trim()))
                {
                    MessageBox.Show(this, "Waterway Name cannot be empty.", "Add Waterway", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (Waterway.IsDuplicate(waterwayName))
                {
                    MessageBox.Show(this, "A waterway already exists with this name.", "Duplicate Waterway", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                // The new waterway is saved and made current, so PopulateGrid selects it and
                // scrolls to it in the reloaded list.
                Waterway waterway = new Waterway(waterwayName);
                waterway.Save();
                this._Waterway = waterway;
                this.PopulateGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            // Sets OK as the result before closing, so the caller can read SelectedWaterway.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void _WaterwayListDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                //Basically this allows my user to right mouse click on something and have it selected
                if (this._WaterwayGrid.SelectedRows.Count < 1)
                {
                    // Does nothing until some row is already selected.
                    return;
                }

                DataGridView.HitTestInfo info = this._WaterwayGrid.HitTest(e.X, e.Y);
                // HitTest gives a RowIndex of -1 for the column header or the empty area below the
                // rows, and those clicks leave the selection unchanged.
                if (info.RowIndex == -1)
                {
                    return;
                }

                this._WaterwayGrid.ClearSelection();
                this._WaterwayGrid.Rows[info.RowIndex].Selected = true;

                DataGridViewRow row = this._WaterwayGrid.SelectedRows[0];
                // DataBoundItem is the Waterway from the bound BindingList, so the current
                // waterway tracks the clicked row.
                this._Waterway = (Waterway)row.DataBoundItem;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion 'Control Events

        #region "Methods"

        /// <summary>
        /// Populate our waterway grid on display.
        /// </summary>
        private void PopulateGrid()
        {
            // Each call fetches a fresh list and drops the previous one, so the grid shows what is
            // stored after every add or delete.
            this._Waterways = new BindingList<Waterway>(Waterway.GetWaterways());
            this._WaterwayGrid.DataSource = this._Waterways;

            if (this._Waterway != null)
            {
                this._WaterwayGrid.ClearSelection();
                // Finds the current waterway's row with IndexOf in the newly loaded list.
                int rowIndex = this._Waterways.IndexOf(this._Waterway);
                this._WaterwayGrid.Rows[rowIndex].Selected = true;
                // Scrolls only when the row is off screen, so the view does not move if the row is
                // already visible.
                if (!this._WaterwayGrid.Rows[rowIndex].Displayed)
                {
                    this._WaterwayGrid.FirstDisplayedScrollingRowIndex = this._WaterwayGrid.Rows[rowIndex].Index;
                }
            }
            else if (this._WaterwayGrid.Rows.Count > 0)
            {
                // With nothing chosen, the first row becomes current so Edit and Delete have a
                // target without a click. An empty grid leaves the field null.
                this._Waterway = (Waterway)this._WaterwayGrid.Rows[0].DataBoundItem;
            }
        }
        #endregion
    }
}
