/*
 * Lets the user export data either to a local folder or to the cloud, with two radio buttons
 * choosing the target. The constructor fills the path combo box from the manager's list of recent
 * export paths. If that list is empty, it first adds a default folder. The Export button calls
 * Export, which validates the chosen target before exporting. For the cloud, validation makes sure
 * a container key exists and otherwise offers to enter or request one. For a folder, it trims the
 * typed path, stores it in _FinalPath, and creates the folder if the user agrees; a successful
 * folder export records that path and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using Microsoft.SqlServer.MessageBox;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Properties;

namespace VELVATEC.Roadsoft.LDC
{   
	public class ExportForm : RSLDCBaseForm
	{		
        #region Private variables
        /// <summary>
        /// Passed to every LDCUtils export call; its Settings hold the recent-path list that the
        /// combo box is bound to.
        /// </summary>
        private LDCManager _LDCManager;
        /// <summary>
        /// Written by ValidateExportToPath and read by Export afterwards, so validation must run
        /// before the folder export.
        /// </summary>
        private string _FinalPath;
        #endregion
        #region Constructor
		public ExportForm(LDCManager ldcManager)
		{
			InitializeComponent();

            _CancelButton.Image = Shared.Properties.Resources.cancel;
            _BrowseFolderButton.Image = Shared.Properties.Resources.folder_find;
            _ExportButton.Image = Resources.ExportFromDatabase_16x16;

            _LDCManager = ldcManager;
            // Seeding the empty list means the combo box offers at least one folder on first use.
            if (_LDCManager.Settings.RecentExportPaths.Count == 0)
                _LDCManager.Settings.AddRecentExportPath(SharedUtils.LDCToRSFolder);

            // Bound to the settings list itself, so paths added after a successful export appear
            // there.
            _PathComboBox.DataSource = _LDCManager.Settings.RecentExportPaths;
		}
        #endregion
        #region Event handlers
        private void _BrowseFolderButton_Click(object sender, EventArgs e)
        {
            try
            {
                string path = String.Empty;
                using (FolderBrowserDialog fwBrowseDialog = new FolderBrowserDialog())
                {
                    fwBrowseDialog.Description = "Select a folder to save the Export to:";
                    // The dialog opens at whatever is typed in the combo box, falling back to the
                    // user's Personal folder when the text is empty.
                    string folder = _PathComboBox.Text;
                    if (String.IsNullOrEmpty(folder))
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    fwBrowseDialog.SelectedPath = folder;
                    fwBrowseDialog.ShowNewFolderButton = true;
                    // Cancelling leaves the combo box text unchanged.
                    if (fwBrowseDialog.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    path = fwBrowseDialog.SelectedPath;
                }
                if (String.IsNullOrEmpty(path))
                    return;
                _PathComboBox.Text = path;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void _ExportButton_Click(object sender, EventArgs e)
        {
            try
            {
                Export();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void ExportRadio_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                // Both handlers are detached while this method sets the other radio's Checked, so
                // that change does not re-enter this method; they are reattached below.
                _ExportCloudRadio.CheckedChanged -= ExportRadio_CheckChanged;
                _ExportPathRadio.CheckedChanged -= ExportRadio_CheckChanged;
                // Only the cloud radio turning on hides the path controls. Every other event shows
                // them and unchecks the cloud radio. For example, a click on the path radio
                // arrives with it as sender, takes the else branch, and restores the combo box and
                // browse button.
                if (_ExportCloudRadio.Equals(sender) && _ExportCloudRadio.Checked)
                {
                    _ExportPathRadio.Checked = false;
                    _PathComboBox.Hide();
                    _BrowseFolderButton.Hide();
                }
                else
                {
                    _ExportCloudRadio.Checked = false;
                    _PathComboBox.Show();
                    _BrowseFolderButton.Show();
                }

                _ExportCloudRadio.CheckedChanged += ExportRadio_CheckChanged;
                _ExportPathRadio.CheckedChanged += ExportRadio_CheckChanged;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Declared async void and awaited from nowhere, so it catches its own exceptions; the
        /// caller's try only sees failures thrown before the first await.
        /// </summary>
        private async void Export()
        {
            try
            {
                if (_ExportCloudRadio.Checked)
                {

                    if (!ValidateExportToCloud()) return;
                
                    var exportingTask = LDCUtils.ExportDataToCloud(_LDCManager, this);                
                    await exportingTask;                                                 

                    // Read after the await, so Result does not block. On false the form stays open
                    // and no message is shown here.
                    if (exportingTask.Result)
                    {
                        MessageBox.Show(this, "Export successfully uploaded to the cloud", "Export Successful",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.Close();
                    }
                }
                else
                {

                    if (!ValidateExportToPath()) return;

                    // The wait cursor covers the synchronous export and is also cleared in the
                    // catch, so a failure does not leave it on.
                    Application.UseWaitCursor = true;
                    bool exported = LDCUtils.ExportData(_FinalPath, _LDCManager);
                    Application.UseWaitCursor = false;
                    // Only a successful export adds the path to the recent list, and the form
                    // stays open otherwise.
                    if (exported)
                    {
                        _LDCManager.Settings.AddRecentExportPath(_FinalPath);
                        MessageBox.Show(this, "Export created in: " + _FinalPath, "Export Created", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Application.UseWaitCursor = false;
                CommonUtils.DisplayException(ex, this);
            }
        }

        private bool ValidateExportToCloud()
        {
            // With a key already stored, no prompt is shown.
            if (!SharedUtils.AzureContainerKey.IsNullOrEmpty()) return true;

            var box = new ExceptionMessageBox($"A cloud key is required to export. If you already have a cloud key you can enter it. If you do not have a cloud key, you can request one.",
                "Cloud Key Required")
            { Buttons = ExceptionMessageBoxButtons.Custom };
            box.SetButtonText("Enter Cloud Key", "Request Cloud Key", "Cancel");
            box.ShowCheckBox = false;
            box.ShowToolBar = false;
            box.Symbol = ExceptionMessageBoxSymbol.Warning;
            box.DefaultButton = ExceptionMessageBoxDefaultButton.Button1;
            box.Show(this);

            // Button1 to Button3 match the three texts given to SetButtonText, in that order.
            var result = box.CustomDialogResult;
            switch (result)
            {
                case ExceptionMessageBoxDialogResult.Button3:
                    return false;
                case ExceptionMessageBoxDialogResult.Button2:
                    //Key Request
                    CloudServices.RequestRoadsoftCloudKey(this);
                    return false;
                case ExceptionMessageBoxDialogResult.Button1:
                    //Enter key
                    if (!CloudServices.EnterRoadsoftCloudKey().IsNullOrEmpty()) return true;
                    break;
            }

            // Reached when key entry returned empty or the box was closed without a matching
            // button. The result depends on whether a key is now stored.
            return !SharedUtils.AzureContainerKey.IsNullOrEmpty();
        }

        private bool ValidateExportToPath()
        {
            // Trimming makes a whitespace-only entry count as empty.
            _FinalPath = _PathComboBox.Text.Trim();
            if (string.IsNullOrEmpty(_FinalPath))
            {
                MessageBox.Show(this, "You must enter/select a valid path to export to.", "Export to Roadsoft", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // create path if it doesn't exist
            try
            {
                // An existing folder is used as is. A missing one is created only after the user
                // answers Yes.
                if (!System.IO.Directory.Exists(_FinalPath))
                {
                    if (DialogResult.No == MessageBox.Show(this, "Selected path does not exist.  Create it?", "Export to Roadsoft", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        return false;
                    System.IO.Directory.CreateDirectory(_FinalPath);
                }
            }
            catch (Exception ex)
            {
                // Any error from checking or creating the folder is shown and stops the export.
                CommonUtils.DisplayException(ex, this);
                return false;
            }

            return true;
        }
        #endregion

        #region Windows designer generated code
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container; base disposal handles the
            // controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cloud radio sits in the top row, and the path panel spans all three columns below
        /// it. Export and Cancel sit at the bottom right. The path radio starts checked. The form's
        /// AcceptButton and CancelButton make Enter and Esc trigger Export and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ExportForm));
            _TableLayoutPanelMain = new TableLayoutPanel();
            _CancelButton = new Button();
            _TableLayoutPanelExportPath = new TableLayoutPanel();
            _PathComboBox = new ComboBox();
            _BrowseFolderButton = new Button();
            _ExportPathRadio = new RadioButton();
            _ExportButton = new Button();
            _ExportCloudRadio = new RadioButton();
            _TableLayoutPanelMain.SuspendLayout();
            _TableLayoutPanelExportPath.SuspendLayout();
            SuspendLayout();
            //
            // _TableLayoutPanelMain
            //
            _TableLayoutPanelMain.AutoSize = true;
            _TableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _TableLayoutPanelMain.ColumnCount = 3;
            _TableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _TableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            _TableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle());
            _TableLayoutPanelMain.Controls.Add(_CancelButton, 2, 3);
            _TableLayoutPanelMain.Controls.Add(_TableLayoutPanelExportPath, 0, 1);
            _TableLayoutPanelMain.Controls.Add(_ExportButton, 1, 3);
            _TableLayoutPanelMain.Controls.Add(_ExportCloudRadio, 0, 0);
            _TableLayoutPanelMain.Dock = DockStyle.Fill;
            _TableLayoutPanelMain.Location = new Point(0, 0);
            _TableLayoutPanelMain.Name = "_TableLayoutPanelMain";
            _TableLayoutPanelMain.RowCount = 3;
            _TableLayoutPanelMain.RowStyles.Add(new RowStyle());
            _TableLayoutPanelMain.RowStyles.Add(new RowStyle());
            _TableLayoutPanelMain.RowStyles.Add(new RowStyle());
            _TableLayoutPanelMain.RowStyles.Add(new RowStyle());
            _TableLayoutPanelMain.Size = new Size(443, 142);
            _TableLayoutPanelMain.TabIndex = 1;
            //
            // _CancelButton
            //
            _CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _CancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _CancelButton.DialogResult = DialogResult.Cancel;
            _CancelButton.Location = new Point(374, 83);
            _CancelButton.MinimumSize = new Size(0, 60);
            _CancelButton.Name = "_CancelButton";
            _CancelButton.Size = new Size(66, 60);
            _CancelButton.TabIndex = 11;
            _CancelButton.Text = "&Cancel";
            _CancelButton.TextAlign = ContentAlignment.MiddleRight;
            _CancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _CancelButton.UseVisualStyleBackColor = true;
            _CancelButton.Click += _CancelButton_Click;
            //
            // _TableLayoutPanelExportPath
            //
            _TableLayoutPanelExportPath.AutoSize = true;
            _TableLayoutPanelExportPath.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _TableLayoutPanelExportPath.ColumnCount = 2;
            _TableLayoutPanelMain.SetColumnSpan(_TableLayoutPanelExportPath, 3);
            _TableLayoutPanelExportPath.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            _TableLayoutPanelExportPath.ColumnStyles.Add(new ColumnStyle());
            _TableLayoutPanelExportPath.Controls.Add(_PathComboBox, 0, 1);
            _TableLayoutPanelExportPath.Controls.Add(_BrowseFolderButton, 1, 1);
            _TableLayoutPanelExportPath.Controls.Add(_ExportPathRadio, 0, 0);
            _TableLayoutPanelExportPath.Dock = DockStyle.Fill;
            _TableLayoutPanelExportPath.Location = new Point(3, 24);
            _TableLayoutPanelExportPath.Name = "_TableLayoutPanelExportPath";
            _TableLayoutPanelExportPath.RowCount = 2;
            _TableLayoutPanelExportPath.RowStyles.Add(new RowStyle());
            _TableLayoutPanelExportPath.RowStyles.Add(new RowStyle());
            _TableLayoutPanelExportPath.Size = new Size(437, 53);
            _TableLayoutPanelExportPath.TabIndex = 7;
            //
            // _PathComboBox
            //
            _PathComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            _PathComboBox.FormattingEnabled = true;
            _PathComboBox.Location = new Point(3, 26);
            _PathComboBox.Name = "_PathComboBox";
            _PathComboBox.Size = new Size(399, 21);
            _PathComboBox.TabIndex = 6;
            //
            // _BrowseFolderButton
            //
            _BrowseFolderButton.AutoSize = true;
            _BrowseFolderButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _BrowseFolderButton.Location = new Point(408, 24);
            _BrowseFolderButton.Name = "_BrowseFolderButton";
            _BrowseFolderButton.Padding = new Padding(2, 2, 2, 2);
            _BrowseFolderButton.Size = new Size(26, 26);
            _BrowseFolderButton.TabIndex = 7;
            _BrowseFolderButton.UseVisualStyleBackColor = true;
            _BrowseFolderButton.Click += _BrowseFolderButton_Click;
            //
            // _ExportPathRadio
            //
            _ExportPathRadio.AutoSize = true;
            _ExportPathRadio.Checked = true;
            _ExportPathRadio.Location = new Point(3, 2);
            _ExportPathRadio.Margin = new Padding(3, 2, 3, 2);
            _ExportPathRadio.Name = "_ExportPathRadio";
            _ExportPathRadio.Size = new Size(95, 17);
            _ExportPathRadio.TabIndex = 8;
            _ExportPathRadio.TabStop = true;
            _ExportPathRadio.Text = "Export to Path:";
            _ExportPathRadio.UseVisualStyleBackColor = true;
            _ExportPathRadio.CheckedChanged += ExportRadio_CheckChanged;
            //
            // _ExportButton
            //
            _ExportButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _ExportButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _ExportButton.Location = new Point(305, 83);
            _ExportButton.MinimumSize = new Size(0, 60);
            _ExportButton.Name = "_ExportButton";
            _ExportButton.Size = new Size(63, 60);
            _ExportButton.TabIndex = 1;
            _ExportButton.Text = "&Export";
            _ExportButton.TextAlign = ContentAlignment.MiddleRight;
            _ExportButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _ExportButton.UseVisualStyleBackColor = true;
            _ExportButton.Click += _ExportButton_Click;
            //
            // _ExportCloudRadio
            //
            _ExportCloudRadio.AutoSize = true;
            _ExportCloudRadio.Location = new Point(3, 2);
            _ExportCloudRadio.Margin = new Padding(3, 2, 3, 2);
            _ExportCloudRadio.Name = "_ExportCloudRadio";
            _ExportCloudRadio.Padding = new Padding(3, 0, 0, 0);
            _ExportCloudRadio.Size = new Size(100, 17);
            _ExportCloudRadio.TabIndex = 12;
            _ExportCloudRadio.TabStop = true;
            _ExportCloudRadio.Text = "Export to Cloud";
            _ExportCloudRadio.UseVisualStyleBackColor = true;
            _ExportCloudRadio.CheckedChanged += ExportRadio_CheckChanged;
            //
            // ExportForm
            //
            AcceptButton = _ExportButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _CancelButton;
            ClientSize = new Size(443, 142);
            Controls.Add(_TableLayoutPanelMain);
            Icon = Resources.ExportFromDatabase_32x32;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExportForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Export Data To Roadsoft";
            _TableLayoutPanelMain.ResumeLayout(false);
            _TableLayoutPanelMain.PerformLayout();
            _TableLayoutPanelExportPath.ResumeLayout(false);
            _TableLayoutPanelExportPath.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        /// <summary>
        /// Created in InitializeComponent, which the constructor calls before it sets any button
        /// images.
        /// </summary>
        private TableLayoutPanel _TableLayoutPanelMain;
        private Button _ExportButton;
        private Button _CancelButton;
        private TableLayoutPanel _TableLayoutPanelExportPath;
        private ComboBox _PathComboBox;
        private Button _BrowseFolderButton;
        private RadioButton _ExportPathRadio;
        private RadioButton _ExportCloudRadio;
	}
	#endregion
}
