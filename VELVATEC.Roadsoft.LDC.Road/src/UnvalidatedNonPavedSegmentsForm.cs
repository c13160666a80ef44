/*
 * Lists road segments with status 2 whose surface subtype belongs to surface type 32 or 33, lets
 * the user tick them and marks the ticked ones as validated. When the form is shown, PopulateData
 * builds _SegmentDataTable from a SQL query and binds it to the grid, and the DataSourceChanged
 * handler then formats the columns. Selecting a row selects the matching shape, by UID, on the
 * plugin map layer. The Validate button runs ValidateCheckedSegments, which passes each ticked,
 * not yet validated segment to SaveData to update its LDC rating, the TotalRated figure and the
 * map shape's Status field, then saves the layer once.
 */
using System;
using System.Windows.Forms;
using System.Data;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.WinForms.Controls;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public partial class UnvalidatedNonPavedSegmentsForm : RSLDCBaseForm
    {
        /// <summary>
        /// Supplies the active layer, settings such as WorkCrew and AutoZoomToSelection, and
        /// DBInfo.TotalRated.
        /// </summary>
        private LDCManager _LDCManager;
        /// <summary>
        /// Map layer whose shapes are looked up by the UID column for selection and status updates.
        /// </summary>
        private LDCSqlMapLayer _PluginMapLayer;
        /// <summary>
        /// Grid data source, rebuilt on each PopulateData; the check menu items and validation read
        /// it, so they depend on the Shown handler having run.
        /// </summary>
        private DataTable _SegmentDataTable;
        
        public UnvalidatedNonPavedSegmentsForm(LDCManager ldcManager, LDCSqlMapLayer pluginMapLayer)
        {
            InitializeComponent();

            _ValidateButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            Utilities.SetDataGridViewDefaults(_SegmentsDataGridView);
           

            _LDCManager = ldcManager;
            _PluginMapLayer = pluginMapLayer;
        }

        private void _CheckAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Edits the bound table, not the grid cells, so every row changes, including rows
            // scrolled out of view.
            foreach (DataRow row in _SegmentDataTable.Rows)
                row["IsSelected"] = true;
        }

        private void _UnCheckAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataRow row in _SegmentDataTable.Rows)
                row["IsSelected"] = false;
        }

        private void UnratedSegmentsForm_Shown(object sender, EventArgs e)
        {
            PopulateData();
        }

        private void _ValidateButton_Click(object sender, EventArgs e)
        {
            ValidateCheckedSegments();
        }

        private void _SegmentsDataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            // Nothing to format when the grid has no columns.
            if (_SegmentsDataGridView.Columns.Count <= 0) return;

            try
            {
                foreach (DataGridViewColumn c in _SegmentsDataGridView.Columns)
                {
                    // UID and SegmentID stay in the table for selection and validation but are
                    // hidden from the user.
                    if (c.HeaderText.Equals("UID", StringComparison.OrdinalIgnoreCase) || c.HeaderText.Equals("SegmentID", StringComparison.OrdinalIgnoreCase))
                    {
                        c.DefaultCellStyle.ForeColor = System.Drawing.Color.Red;
                        c.Visible = false;
                    }

                    c.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

                    // Only the check-box column can be edited; every data column stays read-only.
                    if (c.Name.Equals("IsSelected", StringComparison.OrdinalIgnoreCase))
                        c.ReadOnly = false;
                    else
                        c.ReadOnly = true;
                }
                // The road name column takes the remaining width; an error here is reported by the
                // catch below.
                _SegmentsDataGridView.Columns["PR : Road Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                _SegmentsDataGridView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                _SegmentsDataGridView.ReadOnly = false;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SegmentsDataGridView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;

            _CheckContextMenuStrip.Show(Cursor.Position);
        }

        private void _SegmentsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (_SegmentsDataGridView.SelectedRows.Count < 1)
                    return;

                // highlight selected segment 
                if (((LDCSqlMapLayer)_LDCManager.ActiveLayer).LayerType != RoadsoftLayerType.Road)
                    return;

                // The hidden UID column holds the shape id used by the map layer.
                int ID = (int)_SegmentsDataGridView.SelectedRows[0].Cells["UID"].Value; ;
                _PluginMapLayer.SelectShape(ID, true);

                _PluginMapLayer.Update();
                _LDCManager.IsSelectionLocked = true;// dont want the gps interupting the select and zoom 

                // The layer zooms to the selection here only when the AutoZoomToSelection setting
                // is off.
                if (!_LDCManager.Settings.AutoZoomToSelection)
                    _PluginMapLayer.ZoomToSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void PopulateUnvalidatedNonPavementSegments()
        {

            // Typed columns are declared before Load, so the casts to bool and int elsewhere in
            // this class see these types.
            _SegmentDataTable = new DataTable();
            _SegmentDataTable.Columns.Add("IsSelected", typeof(bool));
            _SegmentDataTable.Columns.Add("UID", typeof(int));
            _SegmentDataTable.Columns.Add("SegmentID", typeof(int));
            _SegmentDataTable.Columns.Add("BMP", typeof (decimal));
            _SegmentDataTable.Columns.Add("EMP", typeof (decimal));
            _SegmentDataTable.Columns.Add("PR : Road Name", typeof(string));


            using (var dbcon = OMDAL.Segment.ConnectionProvider.CreateConnection())
            {
                dbcon.Open();

                using (var dbcom = dbcon.CreateCommand())
                {
                    dbcom.CommandType = CommandType.Text;
                    // Rows are ordered by road name, then PR number, then BMP, so the segments of
                    // one road appear together in milepoint order.
                    dbcom.CommandText =
                        @"SELECT 0 as 'IsSelected', TTK_RptSeg_FEA.UID, r.SegmentID, r.BMP, r.EMP, r.PRNo || ' : ' || FWPRNames.Name as 'PR : Road Name'
                                       FROM TTK_RptSeg_FEA
                                          INNER JOIN ROAD_Segment r ON TTK_RptSeg_FEA.SegmentID = r.SegmentID 
                                          INNER JOIN FWPRNames ON r.PRNO = FWPRNames.PRNo
                                          INNER JOIN ROAD_zlk_SurfaceSubType z ON r.SurfSubtype=z.Code
                                       WHERE r.Status=2 AND (z.SurfTypeID=32 OR z.SurfTypeID=33)
                                       ORDER BY FWPRNames.Name, r.PRNo, r.BMP";

                    using (var dreader = dbcom.ExecuteReader())
                    {
                        _SegmentDataTable.Load(dreader);
                    }
                }
                dbcon.Close();
            }

        }




        private void PopulateData()
        {
            using (new HushHelper(this))
            {
                // Assigning the new table afterwards raises DataSourceChanged, which applies the
                // column formatting.
                _SegmentsDataGridView.DataSource = null;

                PopulateUnvalidatedNonPavementSegments();

                _SegmentsDataGridView.DataSource = _SegmentDataTable;
            }
            // This check runs after the grid is filled, so the list still shows even when the Road
            // layer is not active.
            if (((LDCSqlMapLayer)_LDCManager.ActiveLayer).LayerType != RoadsoftLayerType.Road)
            {
                MessageBox.Show(this, "Change the Data to Road in order for this form to work properly", "Activate Road Data");
                return;
            }
        }

        private void SaveData(Segment segment)
        {
            segment.LDCRating.Date = DateTime.Now;
            segment.LDCRating.Treatment = null;
            
            // A lane count of 0 is saved as 2.
            if (segment.Lanes == 0)
                segment.Lanes = 2;
                        
            segment.LDCRating.Crew = _LDCManager.Settings.WorkCrew;
            segment.LDCRating.Status = LDCRatingStatus.Validated;

            segment.LDCRating.SurfaceRating = PavementPaserRatings.NA;

            OMDAL.Segment.SaveLDCRating(segment);

            // The segment length is added to the running total; for example, BMP 1.25 and EMP 1.75
            // add 0.5. If TotalRated cannot be parsed, TryParse leaves actualtotal at 0 and the
            // total becomes just this length.
            double ActualDistToAdd = (double) (segment.EMP - segment.BMP);
            double actualtotal = 0;
            double.TryParse(_LDCManager.DBInfo.TotalRated, out actualtotal);
            _LDCManager.DBInfo.TotalRated = (actualtotal + ActualDistToAdd).ToString();

            int ID = segment.UID;
            // Writes the new status onto the map shape; these edits are saved by SaveAll in
            // ValidateCheckedSegments.
            _PluginMapLayer.GetShape(ID).MakeEditable().SetField("Status", segment.LDCRating.Status);
        }




        private void ValidateCheckedSegments()
        {
            // Set to true as soon as any row is checked; if it stays false, the message box is
            // shown and nothing is saved.
            bool allunchecked = false;
            foreach (DataRow dr in _SegmentDataTable.Rows)
            {
                if ((bool)dr["IsSelected"])
                {
                    allunchecked = true;
                    // The segment is loaded by SegmentID, and segments already validated are
                    // skipped, so their length is not added to TotalRated again.
                    Segment segment = new Segment((int) dr["SegmentID"]);
                    if (segment.LDCRating.Status != LDCRatingStatus.Validated)
                        SaveData(segment);
                }
            }
            if (!allunchecked)
            {
                MessageBox.Show(this, "Please check Segment(s) to Validate.", "Check Segment", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Saves all shape edits made by SaveData in one call.
            _PluginMapLayer.SaveAll();

            int ID = (int)_SegmentsDataGridView.SelectedRows[0].Cells["UID"].Value;
            // Clears the layer's selections and reselects the shape of the grid's current row.
            _PluginMapLayer.ClearSelections(false);
            _PluginMapLayer.SelectShape(ID, true);
            _PluginMapLayer.Update();
        }
    }
}
