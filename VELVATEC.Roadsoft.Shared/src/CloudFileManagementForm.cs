/*
 * Fills three tabbed grids with file listings fetched from cloud storage and lets the user delete
 * an entry or, on the Mobile tab, download one. Form_Shown loads all three listings into
 * DataTables wrapped in DataViews, sorts them, binds them to the grids, and only then enables the
 * tab control and the buttons. The DataView fields are shared by loading, deleting and
 * downloading, so a row removed through a view disappears from its bound grid. Delete and download
 * both read the hidden FullFileName column of the current row to name the cloud file they act on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.WinForms.Controls;

namespace VELVATEC.Roadsoft.Shared
{
    public partial class CloudFileManagementForm : RSLDCBaseForm
    {
        /// <summary>
        /// Null until Form_Shown finishes loading; the controls that use these views stay disabled
        /// until then.
        /// </summary>
        private DataView _RoadsoftDataView;
        private DataView _MobileDataView;
        private DataView _LDCDataView;
        private const string HINT_ROADSOFT = "Files uploaded to the cloud from Roadsoft.";
        private const string HINT_MOBILE = "Files uploaded to the cloud from Roadsoft Mobile app.";
        private const string HINT_BACKUPS = "Files uploaded to the cloud from the Online Backup Form in Roadsoft.";
        private const string HINT_LDC = "Files uploaded to the cloud from LDC in Roadsoft.";

        public CloudFileManagementForm()
        {
            this.InitializeComponent();
            this._ManualDownloadButton.Image = Properties.Resources.Download_from_Cloud_16x16;
            this._DeleteButton.Image = Properties.Resources.delete;

            // Columns are not generated from the table, so only the designer columns (date, name,
            // file name) appear and FullFileName stays hidden while still reachable through the
            // row view.
            this._RoadsoftGrid.SetDataGridViewDefaults();
            this._MobileGrid.SetDataGridViewDefaults();
            this._LDCGrid.SetDataGridViewDefaults();

            this._RoadsoftGrid.AutoGenerateColumns = false;
            this._MobileGrid.AutoGenerateColumns = false;
            this._LDCGrid.AutoGenerateColumns = false;
            // With the backups tab removed, the backups branches in the click and tab handlers are
            // only reached if the page is added back.
            this._TabControl.TabPages.Remove(this._TabPageBackups);
            this._LabelHint.Text = HINT_ROADSOFT;
        }

        /// <summary>
        /// Also wired to double-click on the Roadsoft and Mobile grids. It picks the grid and view
        /// of the selected tab, and exceptions from the cloud call end up in the error display
        /// here.
        /// </summary>
        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._TabControl.SelectedTab != this._TabPageBackups)
                {
                    if (this._TabControl.SelectedTab == this._TabPageMobile)
                    {
                        this.DeleteSelectedFile(
                            this._MobileGrid,
                            this._MobileDataView,
                            "Mobile");
                    }
                    else if (this._TabControl.SelectedTab == this._TabPageRoadsoft)
                    {
                        this.DeleteSelectedFile(
                            this._RoadsoftGrid,
                            this._RoadsoftDataView,
                            "Roadsoft");
                    }
                    else if (this._TabControl.SelectedTab == this._TabPageLDC)
                    {
                        this.DeleteSelectedFile(
                            this._LDCGrid,
                            this._LDCDataView,
                            "LDC");
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// With no connection string the form stays inert, because the designer leaves the tab
        /// control and both buttons disabled.
        /// </summary>
        private async void Form_Shown(object sender, EventArgs e)
        {
            if (SharedUtils.AzureConnectionString.IsNullOrEmpty())
            {
                return;
            }
            try
            {
                // Listings load one after another. An exception from any loader (a bad file name
                // or an unparseable date) jumps to the catch, leaving the grids unbound and the
                // controls disabled.
                this._RoadsoftDataView = await this.LoadRoadsoftUploadList();
                this._MobileDataView = await this.LoadMobileUploadList();
                this._LDCDataView = await this.LoadLDCUploadList();
                // Ascending sort, so the oldest upload is first; name and file name only break
                // ties between equal dates.
                string sortStr = "FileDate, DisplayName, FileName";
                this._RoadsoftDataView.Sort = sortStr;
                this._MobileDataView.Sort = sortStr;
                this._LDCDataView.Sort = sortStr;
                this._RoadsoftGrid.DataSource = this._RoadsoftDataView;
                this._MobileGrid.DataSource = this._MobileDataView;
                this._LDCGrid.DataSource = this._LDCDataView;
                this._TabControl.Enabled = true;
                this._DeleteButton.Enabled = true;
                this._ManualDownloadButton.Enabled = true;
                // The download button is enabled for every tab but shown only on the Mobile tab,
                // matching what the tab handler does on later changes.
                if (this._TabControl.SelectedTab != this._TabPageMobile)
                {
                    this._ManualDownloadButton.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Keeps the hint text and the download button's visibility in step with the selected tab;
        /// only the Mobile tab shows the button.
        /// </summary>
        private void _TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this._TabControl.SelectedTab == this._TabPageBackups)
                {
                    this._LabelHint.Text = HINT_BACKUPS;
                    this._ManualDownloadButton.Visible = false;
                }
                else if (this._TabControl.SelectedTab == this._TabPageRoadsoft)
                {
                    this._LabelHint.Text = HINT_ROADSOFT;
                    this._ManualDownloadButton.Visible = false;
                }
                else if (this._TabControl.SelectedTab == this._TabPageMobile)
                {
                    this._LabelHint.Text = HINT_MOBILE;
                    this._ManualDownloadButton.Visible = true;
                }
                else if (this._TabControl.SelectedTab == this._TabPageLDC)
                {
                    this._LabelHint.Text = HINT_LDC;
                    this._ManualDownloadButton.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Deletes the cloud file behind the grid's current row, then removes that row from the
        /// view. Nothing happens when there is no current row or when the row is not bound to a
        /// DataRowView.
        /// </summary>
        private void DeleteSelectedFile(DataGridView grid, DataView dataView, string fileOrigin)
        {
            if (grid.CurrentRow == null)
            {
                return;
            }

            if (!(grid.CurrentRow.DataBoundItem is DataRowView rowView))
            {
                return;
            }

            // The second button (Cancel) is the default, so pressing Enter does not delete.
            if (MessageBox.Show(
                    this,
                    string.Format(
                        "Delete the selected {0} upload, {1}, from online storage?",
                        fileOrigin,
                        rowView["DisplayName"]),
                    "Delete " + fileOrigin + " Upload",
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                return;
            }
            // The cloud file is removed first. If that throws, the row stays in the grid and the
            // caller shows the error.
            CloudServices.DeleteFile(rowView["FullFileName"].ToString());
            // The grid is bound to this view, so the grid row index is the position in the sorted
            // view, and deleting there removes the same row the user selected.
            dataView.Delete(grid.CurrentRow.Index);
            this._SuperTooltip.Show(
                fileOrigin + " upload removed from online storage.",
                grid,
                2000);
        }

        /// <summary>
        /// Builds the Mobile table from a plain list of cloud names, keeping only names that start
        /// with the RStoLDC prefix.
        /// </summary>
        private async Task<DataView> LoadMobileUploadList()
        {
            List<string> backups = await CloudServices.ListAvailableExportsFromMobiletoRoadsoft();

            var table = new DataTable();
            table.Columns.Add(new DataColumn("FileDate", typeof(DateTime)));
            table.Columns.Add(new DataColumn("DisplayName", typeof(string)));
            table.Columns.Add(new DataColumn("FileName", typeof(string)));
            table.Columns.Add(new DataColumn("FullFileName", typeof(string)));
            DataRow row;
            foreach (string fullFileName in backups)
            {
                if (!fullFileName.StartsWith("RStoLDC"))
                {
                    continue;
                }
                // Removes the first 8 characters (the 7-character prefix plus its underscore),
                // then splits on underscores. Piece 0 is skipped, and pieces 1 through 5 must be
                // year, month, day, hour and minute, or int.Parse or the DateTime constructor
                // throws and the whole load fails.
                string[] pieces = Path.GetFileNameWithoutExtension(fullFileName).Substring(8).Split(new[] { "_" }, StringSplitOptions.None);
                DateTime fileDate = new DateTime(
                    int.Parse(pieces[1]),
                    int.Parse(pieces[2]),
                    int.Parse(pieces[3]),
                    int.Parse(pieces[4]),
                    int.Parse(pieces[5]),
                    0);

                row = table.NewRow();
                row["FileDate"] = fileDate;
                // Display name and file name are the same here, both the cloud name without its
                // extension.
                row["DisplayName"] = Path.GetFileNameWithoutExtension(fullFileName);
                row["FileName"] = Path.GetFileNameWithoutExtension(fullFileName);
                row["FullFileName"] = fullFileName;
                table.Rows.Add(row);
            }

            return new DataView(table);
        }

        /// <summary>
        /// Builds the Roadsoft table from a dictionary keyed by cloud file name, with the date
        /// parsed from each entry's DBPath and a fallback date string from the model.
        /// </summary>
        private async Task<DataView> LoadRoadsoftUploadList()
        {
            Dictionary<string, DALRINOR.Roadsoft.Shared.PCL.DBStatisticsModel> backupDict = await CloudServices.ListAvailableExportsFromRoadsoftToLDC();

            var table = new DataTable();
            table.Columns.Add(new DataColumn("FileDate", typeof(DateTime)));
            table.Columns.Add(new DataColumn("FileName", typeof(string)));
            table.Columns.Add(new DataColumn("FullFileName", typeof(string)));
            table.Columns.Add(new DataColumn("DisplayName", typeof(string)));
            foreach (string key in backupDict.Keys)
            {
                string[] pieces = Path.GetFileNameWithoutExtension(backupDict[key].DBPath).Substring(8).Split(new[] { "_" }, StringSplitOptions.None);
                DataRow row = table.NewRow();
                // Starts at the minimum value, so a name that does not parse always loses the
                // comparison below and the model's DateString is used.
                DateTime fileDate = DateTime.MinValue;
                try
                {
                    fileDate = new DateTime(
                        int.Parse(pieces[1]),
                        int.Parse(pieces[2]),
                        int.Parse(pieces[3]),
                        int.Parse(pieces[4]),
                        int.Parse(pieces[5]),
                        0);
                }
                catch (Exception)
                {
                  //ignore, we will get the date from the gpkg 
                }

                // Keeps the later of the name-derived date and the model's DateString. For
                // example, a MinValue parse result compares as earlier, so DateString wins.
                // DateString itself must parse, or the exception ends the whole load.
                row["FileDate"] = DateTime.Compare(fileDate, DateTime.Parse(backupDict[key].DateString)) > 0 ? fileDate.ToString() : backupDict[key].DateString;
                row["DisplayName"] = backupDict[key].DisplayName;
                // The key is the cloud name: it is stored whole for deletion and without its
                // extension for display.
                row["FileName"] = Path.GetFileNameWithoutExtension(key);
                row["FullFileName"] = key;
                table.Rows.Add(row);
            }
            return new DataView(table);
        }

        /// <summary>
        /// Same shape as the Roadsoft loader, but it skips keys without the LDCtoRS prefix and
        /// parses the date from the key itself, with no fallback if parsing fails.
        /// </summary>
        private async Task<DataView> LoadLDCUploadList()
        {
            Dictionary<string, DALRINOR.Roadsoft.Shared.PCL.DBStatisticsModel> backupDict =
                await CloudServices.ListAvailableExportsFromLDCToRoadsoft();

            var table = new DataTable();
            table.Columns.Add(new DataColumn("FileDate", typeof(DateTime)));
            table.Columns.Add(new DataColumn("DisplayName", typeof(string)));
            table.Columns.Add(new DataColumn("FileName", typeof(string)));
            table.Columns.Add(new DataColumn("FullFileName", typeof(string)));
            foreach (string key in backupDict.Keys)
            {
                if (!key.StartsWith("LDCtoRS"))
                {
                    continue;
                }
                // LDCtoRS_ is also 8 characters, so the same piece positions 1 through 5 hold
                // year, month, day, hour and minute.
                string[] pieces = Path.GetFileNameWithoutExtension(key).Substring(8).Split(new[] { "_" },
                    StringSplitOptions.None);
                DateTime fileDate = new DateTime(
                    int.Parse(pieces[1]),
                    int.Parse(pieces[2]),
                    int.Parse(pieces[3]),
                    int.Parse(pieces[4]),
                    int.Parse(pieces[5]),
                    0);

                DataRow row = table.NewRow();
                // As in the Roadsoft loader, the later of the two dates is stored.
                row["FileDate"] = DateTime.Compare(fileDate, DateTime.Parse(backupDict[key].DateString)) > 0 ? fileDate.ToString() : backupDict[key].DateString;
                row["DisplayName"] = backupDict[key].DisplayName;
                row["FileName"] = Path.GetFileNameWithoutExtension(key);
                row["FullFileName"] = key;
                table.Rows.Add(row);
            }

            return new DataView(table);
        }

        /// <summary>
        /// Checks the current row here because ManuallyDownloadFile reads CurrentRow without a null
        /// test. The handler always acts on the Mobile grid, the only tab where the button is
        /// visible.
        /// </summary>
        private void _ManualDownloadButton_Click(object sender, EventArgs e)
        {
            if (this._MobileGrid.CurrentRow == null)
            {
                return;
            }

            this.ManuallyDownloadFile();
        }

        /// <summary>
        /// Asks for confirmation, then a target folder, downloads the file, renames it, and offers
        /// to delete the cloud copy. Cancel at either prompt stops before any download.
        /// </summary>
        private async void ManuallyDownloadFile()
        {
            if (!(this._MobileGrid.CurrentRow.DataBoundItem is DataRowView rowView))
            {
                return;
            }

            string fullFileName = rowView["FullFileName"].ToString();
            string fileName = rowView["FileName"].ToString();

            try
            {
                string msg = string.Format("Download the selected Mobile upload from online storage?{0}{0}{1}", Environment.NewLine, fileName);
                if (MessageBox.Show(this, msg, "Download from Cloud?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }

                string downloadFolder = string.Empty;
                using (var dlg = new FolderBrowserDialog())
                {
                    dlg.Description = "Select a folder to save the Mobile upload to:";
                    // The folder dialog starts in the user's documents folder.
                    string initFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    dlg.SelectedPath = initFolder;
                    dlg.ShowNewFolderButton = true;
                    if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    downloadFolder = dlg.SelectedPath;
                }

                if (string.IsNullOrEmpty(downloadFolder))
                {
                    return;
                }

                // The download is awaited, so the rename below works on a completed local file.
                FileInfo backupFile = await CloudServices.DownloadFile(fullFileName, downloadFolder);
                string newFileName = backupFile.FullName;
                // Replace acts on the whole path string, so every RStoLDC_ in the folder path as
                // well as in the file name becomes LDCtoRS_.
                newFileName = newFileName.Replace("RStoLDC_", "LDCtoRS_");
                // File.Move throws if the target exists, so an earlier file with the new name is
                // deleted first.
                if (File.Exists(newFileName))
                {
                    File.Delete(newFileName);
                }
                File.Move(backupFile.FullName, newFileName);

                msg = string.Format("File was downloaded. Would you like to delete the original file from online storage?");
                // Here OK, not Cancel, is the action choice. The default stays on Cancel, so the
                // cloud copy is kept unless the user picks OK.
                if (MessageBox.Show(this, msg, "Downloaded: Delete from Cloud?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                {
                    CloudServices.DeleteFile(fullFileName);
                    // Uses the grid's current row at this moment, which after the awaited download
                    // is whatever row is then selected in the Mobile grid.
                    this._MobileDataView.Delete(this._MobileGrid.CurrentRow.Index);
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }
    }
}
