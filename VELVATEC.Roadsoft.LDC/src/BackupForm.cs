/*
 * Backs up the data behind a small folder-picking dialog. ValidateBackupToPath must run first,
 * because it sets _FinalPath, which BackupData and the success step both read. BackupData copies
 * the database file and any -shm and -wal companions into a fresh temp folder and calls
 * LDCUtils.BackupExportPhotosAndDocs on that folder. It then zips the folder into a time-stamped
 * .ldcz file in the chosen path. The combo box is bound to the recent-paths list in settings, and
 * a path joins that list only after a backup succeeds.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC
{
    public partial class BackupForm : RSLDCBaseForm
    {
        private LDCManager _LDCManager;
        /// <summary>
        /// Holds the trimmed combo text once validation passes; it stays stale if the user later
        /// edits the box without pressing Backup.
        /// </summary>
        private string _FinalPath;

        public BackupForm(LDCManager ldcManager)
        {
            InitializeComponent();

            _CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            _BrowseFolderButton.Image = VELVATEC.Roadsoft.LDC.Properties.Resources.browse_folder;
            _BackupButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            _LDCManager = ldcManager;

            // Seeds the list on first use so the combo box opens with a starting value, the
            // LDC_Backups folder under the user's Personal folder.
            if (_LDCManager.Settings.RecentBackupPaths.Count == 0)
            {
                string defaultBackupPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LDC_Backups");
                _LDCManager.Settings.AddRecentBackupPath(defaultBackupPath);
            }

            _PathComboBox.DataSource = _LDCManager.Settings.RecentBackupPaths;
        }

        private void _BrowseFolderButton_Click(object sender, EventArgs e)
        {
            try
            {
                var folderPath = string.Empty;
                using (FolderBrowserDialog osFolder = new FolderBrowserDialog())
                {
                    osFolder.Description = "Select a folder to save the Backup to:";
                    // The dialog starts from whatever is typed, falling back to the Personal
                    // folder when the box is empty.
                    var currPath = _PathComboBox.Text;
                    if (string.IsNullOrEmpty(currPath))
                    {
                        currPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }

                    osFolder.SelectedPath = currPath;
                    osFolder.ShowNewFolderButton = true;
                    if (osFolder.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    folderPath = osFolder.SelectedPath;
                }

                if (string.IsNullOrEmpty(folderPath))
                {
                    return;
                }

                // This only changes the text. The path is not added to the recent list until a
                // backup made to it succeeds.
                _PathComboBox.Text = folderPath;
            }
            catch (Exception exc)
            {
                exc.DisplayException(this);
            }
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }


        private void _BackupButton_Click(object sender, EventArgs e)
        {
            // This order matters: validation stores _FinalPath, and BackupData and
            // AddRecentBackupPath depend on it.
            if (!ValidateBackupToPath())
            {
                return;
            }

            if (BackupData(_LDCManager))
            {
                // remember this path on scucess
                _LDCManager.Settings.AddRecentBackupPath(_FinalPath);
                MessageBox.Show(this, $"Backup created in: {_FinalPath}", "Backup Created", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // The dialog closes only on success; after a failure it stays open so the user can
                // pick another path.
                Close();
            }
        }

        private bool BackupData(LDCManager ldcManager)
        {
            try
            {
                // The year is written in full, and month, day, hour and minute are padded to two
                // digits by "0#", so 7 becomes "07". Two backups within the same minute get the
                // same name.
                string backupFileName = $"LDC_BKUP_{DateTime.Now.Year}_{DateTime.Now.Month:0#}_{DateTime.Now.Day:0#}_{DateTime.Now.Hour:0#}_{DateTime.Now.Minute:0#}{".ldcz"}";
                string tmpPath = SharedUtils.CreateTempDirectoryForLDCImportsAndExports(SharedUtils.LDCImportExportStep.Backup);
                string dbPath = Path.Combine(tmpPath, Path.GetFileName(_LDCManager.Settings.DBPath));

                // The copy overwrites any earlier file. The -shm and -wal files, when present, are
                // copied beside it under the same base name so the database and its companions
                // stay together.
                File.Copy(_LDCManager.Settings.DBPath, dbPath, true);
                // backup existing -shm and -wal files to /tmp folder
                if (File.Exists(_LDCManager.Settings.DBPath + "-shm"))
                {
                    File.Copy(_LDCManager.Settings.DBPath + "-shm", dbPath + "-shm", true);
                }
                if (File.Exists(_LDCManager.Settings.DBPath + "-wal"))
                {
                    File.Copy(_LDCManager.Settings.DBPath + "-wal", dbPath + "-wal", true);
                }

                LDCUtils.BackupExportPhotosAndDocs(ldcManager, tmpPath, false);
                FastZip fastZip = new FastZip();
                // Backup zip
                var fullZipName = Path.Combine(_FinalPath, backupFileName);
                // The true argument recurses into subfolders, and a null filter includes every
                // file in the temp folder.
                fastZip.CreateZip(fullZipName, tmpPath, true, null);
                // The temp folder is removed only when every step above succeeded.
                Directory.Delete(tmpPath, true);
            }
            catch (Exception exc)
            {
                exc.DisplayException(this);
                return false;
            }
            return true;
        }

        private bool ValidateBackupToPath()
        {
            _FinalPath = _PathComboBox.Text.Trim();
            if (string.IsNullOrEmpty(_FinalPath))
            {
                MessageBox.Show(this, "You must enter/select a valid path for the Backup.", "Backup Path", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            try
            {
                // A missing folder is created only if the user answers Yes; answering No aborts
                // the backup with nothing written.
                if (!Directory.Exists(_FinalPath))
                {
                    // Prompt to create folder if it doesn't yet exist
                    if (MessageBox.Show(this, "Selected path does not exist.  Create it?", "Backup Path", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }

                    Directory.CreateDirectory(_FinalPath);
                }
            }
            catch (Exception exc)
            {
                // Errors such as an invalid path or denied access when creating the folder are
                // shown here and stop the backup.
                exc.DisplayException(this);
                return false;
            }

            return true;
        }
    }
}
