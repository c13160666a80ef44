/*
 * Shows the retroreflectivity control groups in a read-only grid and lets the user pick one,
 * returning the pick through the ControlGroup property after OK or Cancel. The choice lives in
 * _RetroControlGroup. The constructor seeds it, the Load handler fills the grid and highlights it,
 * and a mouse press on a row replaces it. The seed must be set before the form loads for the
 * highlight to appear.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DALRINOR.WinForms.Controls;

using DALRINOR.Common.Utils;

using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    internal partial class RetroControlGroupListForm : RSLDCBaseForm
    {
        /// <summary>
        /// Rebuilt and bound on each load, so grid row indexes match list indexes.
        /// </summary>
        private BindingList<RetroControlGroup> _RetroControlGroups;
        private RetroControlGroup _RetroControlGroup;

        public RetroControlGroupListForm()
        {
            InitializeComponent();

            // add images to button controls
            _OKButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            _CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;

            // The designer's Description and Condition columns bind by DataPropertyName, so
            // automatic columns are turned off to keep other properties out of the grid.
            _GroupDataGridView.AutoGenerateColumns = false;
            Utilities.SetDataGridViewDefaults(_GroupDataGridView);
        }

        public RetroControlGroupListForm(RetroControlGroup RetroControlGroup)
            : this()
        {
            // The group is later found in the loaded list with IndexOf, which compares with
            // Equals.
            _RetroControlGroup = RetroControlGroup;
        }

        public RetroControlGroup ControlGroup
        {
            get { return _RetroControlGroup; }
            set
            {
                // Only stores the value. It does not change the grid's highlighted row.
                if (_RetroControlGroup != value)
                {
                    _RetroControlGroup = value;
                }
            }
        }

        private void RetroControlGroupListForm_Load(object sender, EventArgs e)
        {
            try
            {
                PopulateGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _GroupDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Presses are ignored while no row is selected, so the choice then stays as it
                // was.
                if (_GroupDataGridView.SelectedRows.Count < 1) return;

                DataGridView.HitTestInfo hti = _GroupDataGridView.HitTest(e.X, e.Y);

                // HitTest returns -1 for the column header or the empty area below the rows, and
                // those presses change nothing.
                if (hti.RowIndex == -1) return;

                // Clearing first leaves the hit row as the only selected one, so SelectedRows[0]
                // below is that row.
                _GroupDataGridView.ClearSelection();

                _GroupDataGridView.Rows[hti.RowIndex].Selected = true;

                DataGridViewRow row = _GroupDataGridView.SelectedRows[0];

                // DataBoundItem is the list item behind the row, so the cast matches the bound
                // BindingList.
                _RetroControlGroup = (RetroControlGroup)row.DataBoundItem;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult ends a ShowDialog call with this value, which the caller
                // reads before taking ControlGroup.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PopulateGrid()
        {
            // GetRetroControlGroups is called each time the form loads.
            _RetroControlGroups = new BindingList<RetroControlGroup>(RetroControlGroup.GetRetroControlGroups());

            _GroupDataGridView.DataSource = _RetroControlGroups;

            if (_RetroControlGroup != null)
            {
                _GroupDataGridView.ClearSelection();

                // IndexOf returns -1 when the preset group is not in the list. Rows[-1] then
                // throws, and the Load handler catches and displays that exception.
                int index = _RetroControlGroups.IndexOf(_RetroControlGroup);

                _GroupDataGridView.Rows[index].Selected = true;

                // Scrolls only when the row is off-screen, making it the top visible row.
                if (!_GroupDataGridView.Rows[index].Displayed)
                {
                    _GroupDataGridView.FirstDisplayedScrollingRowIndex = _GroupDataGridView.Rows[index].Index;
                }
            }
        }
    }
}
