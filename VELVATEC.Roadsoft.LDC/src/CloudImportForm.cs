using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// Lists the exports waiting in the cloud container (Roadsoft to LDC database packages, or LDC to Roadsoft
    /// exports) and downloads the chosen one into a folder. <see cref="DownloadedFileLocation"/> is the downloaded
    /// file, or empty when nothing was downloaded.
    /// </summary>
    public partial class CloudImportForm : RSLDCBaseForm
    {
        private readonly bool _RoadsoftToLDC;

        public CloudImportForm(bool roadsoftToLDC, string lastPath)
        {
            InitializeComponent();

            _DownloadButton.Image = Shared.Properties.Resources.Download_from_Cloud_16x16;
            _CancelButton.Image = Shared.Properties.Resources.cancel;
            _BrowseFolderButton.Image = Shared.Properties.Resources.folder_find;

            _RoadsoftToLDC = roadsoftToLDC;
            // A remembered folder is reused only while it still exists; otherwise the user's
            // Personal folder is offered.
            _FolderTextBox.Text = !lastPath.IsNullOrEmpty() && Directory.Exists(lastPath)
                ? lastPath
                : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// Stays empty after a cancel, a failed listing or a failed download.
        /// </summary>
        public string DownloadedFileLocation { get; private set; } = string.Empty;

        /// <summary>
        /// This is an async void event handler, so every exception has to be caught here. The
        /// finally re-evaluates the Download button even when the listing fails.
        /// </summary>
        private async void CloudImportForm_Load(object sender, EventArgs e)
        {
            try
            {
                UseWaitCursor = true;
                Dictionary<string, DBStatisticsModel> exports = _RoadsoftToLDC
                    ? await CloudServices.ListAvailableExportsFromRoadsoftToLDC()
                    : await CloudServices.ListAvailableExportsFromLDCToRoadsoft();

                // Rows are ordered by the DateString text, descending; the date parsed below plays
                // no part in the order.
                foreach (var export in exports.OrderByDescending(kvp => kvp.Value.DateString))
                {
                    // An unparsable DateString leaves DateTime.MinValue in the Date column.
                    // Parsing uses the current culture.
                    DateTime.TryParse(export.Value.DateString, out DateTime date);
                    // The key is kept in the File column, and the download reads it back from
                    // there as the name to fetch.
                    _ExportsGrid.Rows.Add(export.Value.DisplayName, date, export.Key);
                }
                _StatusLabel.Text = exports.Count == 0 ? "No exports are waiting in the cloud." : exports.Count + " export(s) available.";
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
            finally
            {
                UseWaitCursor = false;
                UpdateDownloadButton();
            }
        }

        private void _BrowseFolderButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { Description = "Select a folder to download the export to:", SelectedPath = _FolderTextBox.Text, ShowNewFolderButton = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _FolderTextBox.Text = dialog.SelectedPath;
            }
        }

        private async void _DownloadButton_Click(object sender, EventArgs e)
        {
            if (_ExportsGrid.CurrentRow == null)
                return;
            string folder = _FolderTextBox.Text.Trim();
            if (folder.IsNullOrEmpty())
            {
                MessageBox.Show(this, "Select a folder to download the export to.", "No Folder Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                UseWaitCursor = true;
                // Disabled across the await so a second click cannot start a parallel download.
                _DownloadButton.Enabled = false;
                _StatusLabel.Text = "Downloading...";
                FileInfo file = await CloudServices.DownloadFile((string)_ExportsGrid.CurrentRow.Cells[_FileNameColumn.Index].Value, folder);
                DownloadedFileLocation = file.FullName;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The form stays open and DownloadedFileLocation keeps its value, so another
                // export or folder can be tried.
                _StatusLabel.Text = "The download failed.";
                CommonUtils.DisplayException(ex, this);
            }
            finally
            {
                UseWaitCursor = false;
                UpdateDownloadButton();
            }
        }

        private void _ExportsGrid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDownloadButton();
        }

        private void UpdateDownloadButton()
        {
            _DownloadButton.Enabled = _ExportsGrid.CurrentRow != null;
        }
    }
}
