/*
 * Presents a modal dialog that picks the LDC database and the crew names before the collector
 * starts, and shows statistics for the current database. A database arrives in one of three ways.
 * A plain file chosen in the open dialog sets LDCManager.Settings.DBPath directly. A file whose
 * path contains BKUP, or a file downloaded through CloudImportForm, goes through LoadDatabase,
 * which unpacks it as a zip into SharedUtils.RSToLDCFolder. The form reacts to the manager's
 * DBInfo property change by refreshing the statistics grid and reshaping the crew fields for the
 * Paser QR, RALLANEX or default mode. Pressing Open checks the connection, the exact version and
 * the crew texts, then CheckForOldDatabase rearranges the side folders before the form closes with
 * OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Properties;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using Settings = VELVATEC.Roadsoft.LDC.Properties.Settings;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// Holds the one LDCManager passed to the constructor, subscribing to its PropertyChanged there
    /// and unsubscribing in Dispose, so the manager does not keep calling into a disposed form.
    /// </summary>
    public class LoginForm : RSLDCBaseForm
    {
        /// <summary>
        /// Same as passing false for both hideCrew and onlyDBStats, giving the full login layout.
        /// </summary>
        public LoginForm(LDCManager LDCM)
            : this(LDCM, false, false)
        {
        }

        public LoginForm(LDCManager LDCM, bool hideCrew)
            : this(LDCM, hideCrew, false)
        {
        }

        /// <summary>
        /// hideCrew hides all three crew rows and retitles the form for choosing a database only.
        /// onlyDBStats hides the top panel and the Open/Cancel row and turns the control box back
        /// on, since with those buttons gone the title-bar close is the only way out. If both are
        /// set, the onlyDBStats title is the one kept, and the load handler later appends the
        /// version to it.
        /// </summary>
        public LoginForm(LDCManager LDCM, bool hideCrew, bool onlyDBStats)
        {
            // Every handler uses _LDCM without a null check, so a null manager is rejected before
            // any controls are built.
            if (LDCM == null)
                throw new ArgumentNullException("LDCM", "Parameter 'LDCM' can not be null.");

            this.InitializeComponent();

            _OKButton.Image = Shared.Properties.Resources.accept;
            _CancelButton.Image = Shared.Properties.Resources.cancel;
            _DownloadDatabase.Image = Shared.Properties.Resources.weather_clouds;
            _BrowseForDBButton.Image = Resources.database_go;

            // Starts as Cancel so that closing the form any way other than a successful Open
            // reports Cancel; only _OKButton_Click sets OK.
            DialogResult = DialogResult.Cancel;

            this._LDCM = LDCM;
            // Removed again in Dispose; the handler acts only on the DBInfo property.
            this._LDCM.PropertyChanged += this._LDCM_PropertyChanged;

            if (hideCrew)
            {
                this._WorkCrewLabel.Visible = false;
                this._WorkCrewCombobox.Visible = false;

                this._RegionCrewLabel.Visible = false;
                this._RegionCrewCombobox.Visible = false;

                this._JALLETECCrewLabel.Visible = false;
                this._JALLETECCrewCombobox.Visible = false;

                this.Text = "Browse for LDC database";
            }

            if (onlyDBStats)
            {
                _TopTableLayoutPanel.Visible = false;
                _OkayCancelPanel.Visible = false;
                this.ControlBox = true;

                this.Text = "Current DB Statistics";
            }
        }

        /// <summary>
        /// Lets the user pick a .ldcdb or .ldcz file. A path containing BKUP in any letter case is
        /// treated as a zipped backup and unpacked by LoadDatabase, and any other path is stored in
        /// DBPath as is. For example, roads_bkup.ldcz goes to LoadDatabase, while roads.ldcdb
        /// becomes DBPath directly.
        /// </summary>
        private void _BrowseForDBButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog odOpenDBFileDialog = new OpenFileDialog())
                {
                    odOpenDBFileDialog.CheckFileExists = true;
                    odOpenDBFileDialog.CheckPathExists = true;
                    odOpenDBFileDialog.Filter = @"LDC DB Files (*.ldcdb, *.ldcz)|*.ldcdb;*.ldcz";
                    odOpenDBFileDialog.Title = @"Select an LDC Database File:";

                    if (odOpenDBFileDialog.ShowDialog(this) != DialogResult.OK) return;

                    // The wait cursor is set before the unpack, and DoEvents lets it appear before
                    // the UI thread gets busy; the finally block clears it on every exit from the
                    // try, including errors.
                    Application.UseWaitCursor = true;
                    Application.DoEvents();

                    var path = odOpenDBFileDialog.FileName;

                    // ToUpper makes the match ignore case, so bkup, Bkup and BKUP all match
                    // anywhere in the folder or file name.
                    if (path.ToUpper().Contains("BKUP"))
                    {
                        LoadDatabase(path);

                    }

                    else
                    {
                        // Only the setting is changed here; no file is copied or unpacked.
                        _LDCM.Settings.DBPath = path;
                        this._BrowseForDBButton.Text = @"Change Database";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }

            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Resolves the cloud key before showing the import dialog. A saved key is reused;
        /// otherwise the user may type one in, and it is saved. Declining leaves
        /// SharedUtils.AzureContainerKey as it was, and the method stops only if that static key is
        /// empty.
        /// </summary>
        private void _DownloadDBButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Settings.Default.CloudKey.IsNullOrEmpty())
                {
                    if (MessageBox.Show(this, "Enter key to download from cloud?", "Cloud Key Needed", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        SharedUtils.AzureContainerKey = CloudServices.EnterRoadsoftCloudKey();
                        // The entered key is saved even when it is empty, so an empty entry makes
                        // the next click ask again.
                        Settings.Default.CloudKey = SharedUtils.AzureContainerKey;
                    }
                }
                else
                {
                    SharedUtils.AzureContainerKey = Settings.Default.CloudKey;
                }

                if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
                {
                    return;
                }

                // The dialog gets the folder of the last download, and the folder of each new
                // download is written back below for next time.
                using (CloudImportForm cloudForm = new CloudImportForm(true, this._LDCM.Settings.LastLDCCloudDownloadPath))
                {
                    cloudForm.ShowDialog(this);

                    // Set after the dialog closes, so the wait cursor covers only the unpack and
                    // not the time spent in the dialog.
                    Application.UseWaitCursor = true;
                    Application.DoEvents();

                    // An empty location means the dialog produced no downloaded file, and nothing
                    // is loaded or remembered.
                    if (!cloudForm.DownloadedFileLocation.IsNullOrEmpty())
                    {
                        LoadDatabase(cloudForm.DownloadedFileLocation);

                        this._LDCM.Settings.LastLDCCloudDownloadPath = Path.GetDirectoryName(cloudForm.DownloadedFileLocation);
                    }


                    Application.UseWaitCursor = false;
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Runs on load to rebuild every binding from scratch, fill the statistics grid, shape the
        /// crew rows for the manager's mode, append the release version to the title and label the
        /// browse button.
        /// </summary>
        private void CrewForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Clearing first means leftover bindings cannot make the Add calls below bind the
                // same Text property twice, which WinForms rejects with an exception.
                ClearAllDataBindings();


                this._StatusPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.ReadOnlyWithoutComments);

                // The box is read-only and shows the formatted name, so it never writes back: Mono
                // would otherwise push the display name into DBPath when the formatted text is set.
                var dbPathBinding = new Binding("Text", this._LDCM.Settings, "DBPath", false,
                    DataSourceUpdateMode.Never);

                // Shows only the bare file name, e.g. C:\LDC\County.ldcdb shows as County; an
                // empty value is left unchanged.
                dbPathBinding.Format += (s, cea) =>
                {
                    var conversionString = cea.Value.ToSafeString();

                    if (!conversionString.IsNullOrEmpty())
                        cea.Value = Path.GetFileNameWithoutExtension(conversionString);

                };

                this._DatabaseTextBox.DataBindings.Add(dbPathBinding);

                // Earlier crews fill the drop-down, while the Text binding writes the typed or
                // chosen crew back to Settings.WorkCrew only when the box is validated, such as
                // when focus leaves it.
                this._WorkCrewCombobox.DataSource = _LDCM.Settings.PreviousWorkCrews;
                this._WorkCrewCombobox.DataBindings.Add("Text", this._LDCM.Settings, "WorkCrew", false, DataSourceUpdateMode.OnValidation);

                PopulateStatistics();

                // The same three-way mode switch appears in _LDCM_PropertyChanged and must be kept
                // in step with it. The two copies differ only in label punctuation and in the
                // rebinding guard there.
                if (_LDCM.IsPaserQR)
                {
                    this._RegionCrewLabel.Visible = false;
                    this._RegionCrewCombobox.Visible = false;

                    this._JALLETECCrewLabel.Visible = false;
                    this._JALLETECCrewCombobox.Visible = false;

                    // Data source and bindings are detached before Text is cleared, so the emptied
                    // box is no longer tied to the settings and the stored RegionCrew and
                    // JALLETECCrew values stay as they were.
                    this._RegionCrewCombobox.DataSource = null;
                    this._RegionCrewCombobox.DataBindings.Clear();
                    this._RegionCrewCombobox.Text = string.Empty;

                    this._JALLETECCrewCombobox.DataSource = null;
                    this._JALLETECCrewCombobox.DataBindings.Clear();
                    this._JALLETECCrewCombobox.Text = string.Empty;

                    this._WorkCrewLabel.Text = @"Paser QR Crew";

                    Refresh();
                }
                else if (_LDCM.IsRALLANEX)
                {
                    this._RegionCrewLabel.Visible = true;
                    this._RegionCrewCombobox.Visible = true;

                    this._JALLETECCrewLabel.Visible = true;
                    this._JALLETECCrewCombobox.Visible = true;

                    // No duplicate-binding guard is needed here because ClearAllDataBindings has
                    // just emptied both boxes.
                    this._RegionCrewCombobox.DataSource = _LDCM.Settings.PreviousRegionCrews;
                    this._RegionCrewCombobox.DataBindings.Add("Text", this._LDCM.Settings, "RegionCrew", false, DataSourceUpdateMode.OnValidation);

                    this._JALLETECCrewCombobox.DataSource = _LDCM.Settings.PreviousJALLETECCrews;
                    this._JALLETECCrewCombobox.DataBindings.Add("Text", this._LDCM.Settings, "JALLETECCrew", false, DataSourceUpdateMode.OnValidation);

                    this._WorkCrewLabel.Text = @"Local Crew:";
                }
                else
                {                    
                    this._RegionCrewLabel.Visible = false;
                    this._RegionCrewCombobox.Visible = false;

                    this._JALLETECCrewLabel.Visible = false;
                    this._JALLETECCrewCombobox.Visible = false;

                    this._RegionCrewCombobox.DataSource = null;
                    this._RegionCrewCombobox.DataBindings.Clear();
                    this._RegionCrewCombobox.Text = string.Empty;

                    this._JALLETECCrewCombobox.DataSource = null;
                    this._JALLETECCrewCombobox.DataBindings.Clear();
                    this._JALLETECCrewCombobox.Text = string.Empty;

                    this._WorkCrewLabel.Text = @"Crew:";
                }

                // Uses whichever title the constructor left, so a hideCrew form reads "Browse for
                // LDC database v<version> Login".
                this.Text = string.Format("{0} v{1} Login", this.Text, LDCUtils.ReleaseVersionString);

                // A non-null ConnectionInfo counts as an open database; the same test decides
                // whether the statistics grid is shown and whether Open may proceed.
                if (this._LDCM.ConnectionInfo != null)
                {
                    this._BrowseForDBButton.Text = @"Change Database";
                }else
                {
                    this._BrowseForDBButton.Text = @"Select Database";
                }

                this.CenterToScreen();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Acts only when DBInfo changes, matched without regard to case. It resets the cursor,
        /// rebuilds the statistics grid and reapplies the crew layout for the manager's current
        /// mode, which can differ from one database to the next.
        /// </summary>
        private void _LDCM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName.EqualsIgnoreCase("DBInfo"))
                {
                    // Resets the form's own cursor; Application.UseWaitCursor is left to the
                    // button handlers.
                    this.Cursor = Cursors.Default;
                    this.Refresh();

                    PopulateStatistics();

                    if (_LDCM.IsPaserQR)
                    {
                        this._RegionCrewLabel.Visible = false;
                        this._RegionCrewCombobox.Visible = false;

                        this._JALLETECCrewLabel.Visible = false;
                        this._JALLETECCrewCombobox.Visible = false;

                        this._RegionCrewCombobox.DataSource = null;
                        this._RegionCrewCombobox.DataBindings.Clear();
                        this._RegionCrewCombobox.Text = string.Empty;

                        this._JALLETECCrewCombobox.DataSource = null;
                        this._JALLETECCrewCombobox.DataBindings.Clear();
                        this._JALLETECCrewCombobox.Text = string.Empty;

                        this._WorkCrewLabel.Text = @"Paser QR Crew";

                        Refresh();
                    }
                    else if (_LDCM.IsRALLANEX)
                    {
                        this._RegionCrewLabel.Visible = true;
                        this._RegionCrewCombobox.Visible = true;

                        this._JALLETECCrewLabel.Visible = true;
                        this._JALLETECCrewCombobox.Visible = true;

                        // Unlike the load handler, this can run many times. Binding only when a
                        // data source is missing keeps a second Text binding off boxes that
                        // already have one.
                        if(this._RegionCrewCombobox.DataSource == null || this._JALLETECCrewCombobox.DataSource == null)
                        {
                            this._RegionCrewCombobox.DataSource = _LDCM.Settings.PreviousRegionCrews;
                            this._RegionCrewCombobox.DataBindings.Add("Text", this._LDCM.Settings, "RegionCrew", false, DataSourceUpdateMode.OnValidation);

                            this._JALLETECCrewCombobox.DataSource = _LDCM.Settings.PreviousJALLETECCrews;
                            this._JALLETECCrewCombobox.DataBindings.Add("Text", this._LDCM.Settings, "JALLETECCrew", false, DataSourceUpdateMode.OnValidation);
                        }                            

                        this._WorkCrewLabel.Text = @"Local Crew";

                        Refresh();
                    }
                    else
                    {
                        this._RegionCrewLabel.Visible = false;
                        this._RegionCrewCombobox.Visible = false;

                        this._JALLETECCrewLabel.Visible = false;
                        this._JALLETECCrewCombobox.Visible = false;

                        this._RegionCrewCombobox.DataSource = null;
                        this._RegionCrewCombobox.DataBindings.Clear();
                        this._RegionCrewCombobox.Text = string.Empty;

                        this._JALLETECCrewCombobox.DataSource = null;
                        this._JALLETECCrewCombobox.DataBindings.Clear();
                        this._JALLETECCrewCombobox.Text = string.Empty;

                        this._WorkCrewLabel.Text = @"Crew";

                        Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Checks in a fixed order: connection, then database version, then crew texts. It shows
        /// one warning and returns at the first failure. Only when all pass does it move old side
        /// folders and close with OK.
        /// </summary>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set only after every check passes, as setting it closes a modal
                // form. Each early return below leaves the form open and the result unchanged.
                if (this._LDCM.ConnectionInfo == null)
                {
                    MessageBox.Show(this, "You must specify a valid database.", "Invalid Database Specified", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The version must equal 2026.3 exactly. System.Version compares field by field,
                // so 2026.3.0 is not equal to 2026.3, because the missing build field counts as
                // lower. A malformed DBVersion makes the constructor throw, and the catch below
                // shows it.
                Version dbVersion = new Version(_LDCM.DBVersion);
                Version minVersion = new Version("2026.3");

                if (dbVersion != minVersion)
                {
                    // An older database first gets an offer to export through ExportForm;
                    // execution then falls into the else branch below, so it also gets the
                    // choose-a-valid-database warning. For example, 2025.1 asks about export and
                    // then warns, while 2027.1 only says LDC needs updating.
                    if (dbVersion < minVersion)
                    {
                        if(MessageBox.Show(this, string.Format("The specified database ({0}) does not match the expected minimum version ({1}).{2}{2}Due to changes to Roadsoft and LDC, you will need to get a new export from Roadsoft to collect data in LDC. {2}{2}Would you like to export data from this database?",
                     _LDCM.DBVersion, "2026.3", Environment.NewLine), "Database Out of Date: Export Data?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            using(ExportForm exForm = new ExportForm(this._LDCM))
                            {
                                exForm.ShowDialog(this);
                            }                           
                        }
                    }
                    if (dbVersion > minVersion)
                    {

                        MessageBox.Show(this, string.Format("The specified database ({0}) does not match the expected minimum version ({1}). Please update the LDC in order to edit the chosen database.",
                            _LDCM.DBVersion, "2026.3"), "Invalid Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {

                        MessageBox.Show(this, string.Format("The specified database ({0}) does not match the expected minimum version ({1}). Please choose a valid database in order to run the LDC.",
                            _LDCM.DBVersion, "2026.3"), "Invalid Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Any mismatch returns here and leaves the form open, whatever the user chose
                    // in the export dialog.
                    return;
                }

                // The warning wording follows the same mode order as the layout: Paser QR takes
                // precedence over RALLANEX.
                var crewDescription = "Work Crew";

                if (_LDCM.IsPaserQR)
                {
                    crewDescription = "Paser QR Crew";
                }
                else if (_LDCM.IsRALLANEX)
                {
                    crewDescription = "Local Crew";
                }

                
                // Trimmed text is checked, so a crew made only of spaces counts as empty. The
                // 50-character limit matches the MaxLength the designer sets on each crew box.
                if (this._WorkCrewCombobox.Text.Trim().IsNullOrEmpty())
                {
                    MessageBox.Show(this, string.Format("You must specify a {0}.", crewDescription), string.Format("Invalid {0} Specified", crewDescription), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (this._WorkCrewCombobox.Text.Trim().Length > 50)
                {
                    MessageBox.Show(this, string.Format("{0} Description length must be {1} characters or less.", crewDescription, 50),
                        string.Format("Invalid {0} Length", crewDescription), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }                
                else if(_LDCM.IsRALLANEX && !_LDCM.IsPaserQR)
                {
                    if (this._RegionCrewCombobox.Text.Trim().IsNullOrEmpty())
                    {
                        MessageBox.Show(this, "You must specify a Region Crew.", "Invalid Region Crew Specified", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else if (this._RegionCrewCombobox.Text.Trim().Length > 50)
                    {
                        MessageBox.Show(this, string.Format("Region Crew Description length must be {0} characters or less.", 50), "Invalid Region Crew Length", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else if (this._JALLETECCrewCombobox.Text.Trim().IsNullOrEmpty())
                    {
                        MessageBox.Show(this, "You must specify an JALLETEC Crew.", "Invalid JALLETEC Crew Specified", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else if (this._JALLETECCrewCombobox.Text.Trim().Length > 50)
                    {
                        MessageBox.Show(this, string.Format("JALLETEC Crew Description length must be {0} characters or less.", 50), "Invalid JALLETEC Crew Length", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                
                // Folder moves run before OK is set, so an exception there is shown by the catch
                // and the form stays open.
                this.CheckForOldDatabase();
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Works with two folders beside the database file: one named after the file without its
        /// extension, and LDCFiles. For D:\LDC\County.ldcdb these are D:\LDC\County and
        /// D:\LDC\LDCFiles. If the per-database folder exists, its files move into LDCFiles, or the
        /// whole folder is renamed when LDCFiles is absent, and files ending in NEW lose that
        /// extension. Otherwise an empty per-database folder is created.
        /// </summary>
        private void CheckForOldDatabase()
        {
            DBStatisticsViewModel result = this._LDCM.DBInfo;

            string newPath = Path.Combine(Path.GetDirectoryName(result.DBPath), Path.GetFileNameWithoutExtension(result.DBPath));
            string ldcFilesFolder = Path.Combine(Path.GetDirectoryName(result.DBPath), "LDCFiles");            

            if (Directory.Exists(newPath))
            {
                if (Directory.Exists(ldcFilesFolder))
                {
                    // EndsWith on the extension is case-sensitive, so .FSF matches and .fsf does
                    // not.
                    var files = new List<string>(Directory.GetFiles(newPath)).Where(f => Path.GetExtension(f).EndsWith("FSF")).ToList();

                    foreach (string file in files)
                    {
                        string destination = Path.Combine(ldcFilesFolder, Path.GetFileName(file));

                        // A file of the same name already in LDCFiles wins, and the older copy
                        // stays in the per-database folder.
                        if(!File.Exists(destination))
                        {

                            File.Move(file, destination);
                        }


                    }

                        
                    // The folder is listed again after the FSF moves, so only files still present
                    // are considered.
                    files = new List<string>(Directory.GetFiles(newPath)).Where(f => Path.GetExtension(f).EndsWith("NEW")).ToList();

                    foreach (string file in files)
                    {
                        // Dropping the last extension renames while moving, e.g. photo.jpg.NEW
                        // becomes photo.jpg in LDCFiles.
                        string destination = Path.Combine(ldcFilesFolder, Path.GetFileNameWithoutExtension(file));
                        if (!File.Exists(destination))
                        {

                            File.Move(file, destination);
                        }
                    }
                }else
                {
                    // With no LDCFiles yet, the whole per-database folder becomes LDCFiles in one
                    // move, and an empty folder is then recreated under the old name.
                    Directory.Move(newPath, ldcFilesFolder);
                    if (!Directory.Exists(newPath))
                        Directory.CreateDirectory(newPath);
                }

                // This pass renames NEW files that arrived with the folder rename or were already
                // in LDCFiles; files skipped above because a target existed stay in the
                // per-database folder.
                var necessaryFiles = new List<string>(Directory.GetFiles(ldcFilesFolder)).Where(f => Path.GetExtension(f).EndsWith("NEW")).ToList();

                foreach (string file in necessaryFiles)
                {
                    string destination = Path.Combine(ldcFilesFolder, Path.GetFileNameWithoutExtension(file));
                    if (!File.Exists(destination))
                    {
                        File.Move(file, destination);
                    }
                }
            }else
            {
                Directory.CreateDirectory(newPath);
            }
            
            if(!Directory.Exists(ldcFilesFolder))
                Directory.CreateDirectory(ldcFilesFolder);

            // Called on every successful Open, whether or not any folder was moved.
            this._LDCM.FixCulvertPhotos();            
        }

        /// <summary>
        /// Detaches every bound control and nulls the crew data sources so the next bind starts
        /// from nothing. Failures are only traced, so this can also run from Dispose without
        /// stopping the rest of disposal.
        /// </summary>
        private void ClearAllDataBindings()
        {
            try
            {
                this._DatabaseTextBox.DataBindings.Clear();

                this._WorkCrewCombobox.DataSource = null;
                this._WorkCrewCombobox.DataBindings.Clear();

                this._RegionCrewCombobox.DataSource = null;
                this._RegionCrewCombobox.DataBindings.Clear();

                this._JALLETECCrewCombobox.DataSource = null;
                this._JALLETECCrewCombobox.DataBindings.Clear();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(@"Swallowed exception (" + ex.GetType().Name + @") clearing Login Form Data Bindings: " +
                                ex.ToHumanReadableString(), @"LoginForm");
            }
        }

        /// <summary>
        /// Unpacks the zip at path into SharedUtils.RSToLDCFolder in one of two ways. If any entry
        /// name matches a file already there, it asks before restoring: the replaced paths are
        /// logged, matching entries are written beside the originals with .ldcTemp added, other
        /// entries go to LDCFiles, DBPath is set and the application restarts. Otherwise database
        /// files go to the folder itself, all other entries go to LDCFiles, matching cloud exports
        /// are deleted, and DBPath becomes the extracted .ldcdb.
        /// </summary>
        private async void LoadDatabase(string path)
        {
            bool changeDBPath = true;

            var names = new List<string>();
            // This first pass only collects names. FullName keeps any folder part, so an entry
            // inside a zip folder never matches a bare local file name.
            using (ZipArchive archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    names.Add(entry.FullName);
                }
            }


            var replacing = new List<string>();

            // Lists only the files directly in the folder; the contents of LDCFiles are not
            // compared.
            string[] localDirectories = Directory.GetFiles(SharedUtils.RSToLDCFolder);

            foreach (string file in localDirectories)
            {
                string fileName = Path.GetFileName(file);

                if (names.Contains(fileName))
                {
                    replacing.Add(file);
                }
            }

            if (replacing.Count > 0)
            {
                // With any clash, the final DBPath update is skipped. On Yes the branch sets
                // DBPath itself and restarts; on No nothing is extracted or changed.
                changeDBPath = false;

                string message = @"A database already exists. Would you like to overwrite existing database with selected backup";
                if (MessageBox.Show(this, message, @"Restore Backup?", MessageBoxButtons.YesNo) ==
                    DialogResult.Yes)
                {
                    // Writes the full path of each replaced file, one per line, then an EOF line,
                    // to Replaced_Databases in the same folder; File.CreateText overwrites any
                    // earlier list.
                    string info = Path.Combine(SharedUtils.RSToLDCFolder, "Replaced_Databases");
                    var originalDBName = string.Empty;
                    using (var stream = File.CreateText(info))
                    {
                        foreach (var file in replacing)
                        {
                            stream.WriteLine(file);
                        }

                        stream.WriteLine("EOF");
                        stream.Close();
                    }

                    using (ZipArchive archive = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Matching here uses entry.Name, the bare file name, while the clash
                            // check used FullName, so the two agree only for entries at the zip
                            // root.
                            if (replacing.Contains(Path.Combine(SharedUtils.RSToLDCFolder, entry.Name)))
                            {
                                // Each matching entry overwrites originalDBName, so with several
                                // clashes it holds the last one in archive order.
                                originalDBName = Path.Combine(SharedUtils.RSToLDCFolder, entry.Name);
                                // FileMode.Create truncates any earlier temp file. For example,
                                // County.ldcdb is written as County.ldcdb.ldcTemp, and
                                // County.ldcdb itself is left in place.
                                using (FileStream stream = new FileStream(Path.Combine(SharedUtils.RSToLDCFolder, entry.Name + ".ldcTemp"), FileMode.Create))
                                {
                                    entry.Open().CopyTo(stream);
                                }


                                continue;
                            }
                            string path2 = Path.Combine(SharedUtils.RSToLDCFolder, "LDCFiles");
                            // A null result means the name would resolve outside LDCFiles, and
                            // that entry is skipped.
                            string destination = GetExtractionPath(path2, entry.Name);
                            if (destination == null)
                                continue;
                            // Files already in LDCFiles are kept, not replaced.
                            if (!File.Exists(Path.Combine(path2, Path.GetFileName(entry.Name))))
                            {
                                if (!File.Exists(path2))
                                    Directory.CreateDirectory(path2);

                                using (FileStream stream = new FileStream(destination, FileMode.Create))
                                {
                                    entry.Open().CopyTo(stream);
                                }
                            }
                        }
                    }

                    // Removing -wal and -shm turns a sidecar name into the main database name,
                    // e.g. County.ldcdb-wal becomes County.ldcdb. DBPath then points at the
                    // database whichever of the three matched last.
                    originalDBName = originalDBName.Replace("-wal", "");
                    originalDBName = originalDBName.Replace("-shm", "");
                    _LDCM.Settings.DBPath = originalDBName;

                    // Application.Restart closes this instance and starts a new one, so the new
                    // DBPath is read by a fresh process.
                    Application.Restart();
                }
            }
            else
            {
                using (ZipArchive zip = new ZipArchive(
                   File.OpenRead(path), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        List<string> CloudExports;

                        // With no cloud key the export list stays empty and no cloud file is
                        // deleted; otherwise the list is fetched again for each entry.
                        if(SharedUtils.AzureContainerKey.IsNullOrEmpty())
                        {
                            CloudExports = new List<string>();
                        }
                        else
                        {
                            var StringURIList = await CloudServices.ListAvailableExportsFromRoadsoftToLDC();
                            CloudExports = StringURIList.Keys.ToList();
                        }

                        

                        // Entries ending in shm, wal or ldcdb go straight into RSToLDCFolder. Only
                        // the one ending in neither shm nor wal replaces path, so with several
                        // .ldcdb entries the last one wins.
                        if (entry.FullName.EndsWith("shm") || entry.FullName.EndsWith("wal") || entry.FullName.EndsWith("ldcdb"))
                        {
                            string destination = GetExtractionPath(SharedUtils.RSToLDCFolder, entry.Name);
                            if (destination == null)
                                continue;

                            // FileMode.Create overwrites a file of the same name here, unlike the
                            // LDCFiles branch below.
                            using (FileStream stream = new FileStream(destination, FileMode.Create))
                            {
                                if (!entry.FullName.EndsWith("shm") && !entry.FullName.EndsWith("wal"))
                                {
                                    path = destination;
                                }

                                entry.Open().CopyTo(stream);
                            }
                            // The export name drops only the last extension, so County.ldcdb,
                            // County.ldcdb-wal and County.ldcdb-shm all look for County.ldcCloud.
                            if (CloudExports.Contains(Path.GetFileNameWithoutExtension(entry.FullName) + ".ldcCloud"))
                            {
                                CloudServices.DeleteFile(Path.GetFileNameWithoutExtension(entry.FullName) + ".ldcCloud");
                            }
                        }
                        else
                        {
                            string ldcFilesFolder = Path.Combine(SharedUtils.RSToLDCFolder, "LDCFiles");
                            string destination = GetExtractionPath(ldcFilesFolder, entry.Name);
                            if (destination == null)
                                continue;
                            // LDCFiles is created on demand, and existing files there are kept.
                            if (!File.Exists(Path.Combine(ldcFilesFolder, Path.GetFileName(entry.Name))))
                            {
                                Directory.CreateDirectory(ldcFilesFolder);
                                using (FileStream stream = new FileStream(destination, FileMode.Create))
                                {
                                    entry.Open().CopyTo(stream);
                                }
                            }
                        }
                    }
                }
            }

            // True only when there was no clash. path now holds the extracted .ldcdb, or still the
            // zip path if the archive had no such entry.
            if (changeDBPath)
            {
                _LDCM.Settings.DBPath = path;
                this._BrowseForDBButton.Text = @"Change Database";
            }
        }

        /// <summary>
        /// Resolves entryName against folder and returns the full path only if it stays inside that
        /// folder; otherwise it returns null. The trailing separator stops a sibling such as
        /// C:\LDCFiles2 from passing as inside C:\LDCFiles, and the comparison ignores case.
        /// Example: folder C:\LDC with ..\x.txt resolves to C:\x.txt, which does not start with
        /// C:\LDC\, so null. An empty entry name, as for a zip folder entry, also gives null. An
        /// empty folder means the current directory.
        /// </summary>
        private static string GetExtractionPath(string folder, string entryName)
        {
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string destination = Path.GetFullPath(Path.Combine(baseFolder, entryName));

            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFolder += Path.DirectorySeparatorChar;

            return destination.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase) ? destination : null;
        }

        /// <summary>
        /// Clears the grid every time, then shows and fills it only when a database is connected;
        /// without a connection it stays hidden and empty.
        /// </summary>
        private void PopulateStatistics()
        {
            this._StatusPropertyGrid.Clear();

            this._StatusPropertyGrid.Visible = this._LDCM.ConnectionInfo != null;

            if (this._LDCM.ConnectionInfo != null)
            {
                DatabaseStatisticsGridPopluator.PopulateStatistics(this._StatusPropertyGrid, this._LDCM.DBInfo, this._LDCM, "RSVersion");
            }

            this.Refresh();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }

                // The unhook and binding clear sit in their own try, so a failure is only traced
                // and base.Dispose still runs.
                if (this._LDCM != null)
                {
                    try
                    {
                        this._LDCM.PropertyChanged -= this._LDCM_PropertyChanged;

                        ClearAllDataBindings();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(@"Swallowed exception (" + ex.GetType().Name +
                                        @") trying to unhook the PropertyChanged event handler form LDCManager: " +
                                        ex.ToHumanReadableString(), GetType().Name);
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The root table stacks the database panel, the statistics grid, which takes all spare
        /// height, and the Open/Cancel row. The top table holds the database row, the browse and
        /// download buttons, a divider, and then the work, region and JALLETEC crew rows.
        /// </summary>
        private void InitializeComponent()
        {
            this._OkayCancelPanel = new System.Windows.Forms.TableLayoutPanel();
            this._OKButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DBPanel = new System.Windows.Forms.Panel();
            this._TopTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._JALLETECCrewLabel = new System.Windows.Forms.Label();
            this._DatabaseLabel = new System.Windows.Forms.Label();
            this._WorkCrewLabel = new System.Windows.Forms.Label();
            this._WorkCrewCombobox = new System.Windows.Forms.ComboBox();
            this._DatabaseTextBox = new System.Windows.Forms.TextBox();
            this._RegionCrewLabel = new System.Windows.Forms.Label();
            this._RegionCrewCombobox = new System.Windows.Forms.ComboBox();
            this._JALLETECCrewCombobox = new System.Windows.Forms.ComboBox();
            this._DownloadDatabase = new DALRINOR.WinForms.Controls.ResponsiveControl.Button();
            this._BrowseForDBButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this._StatusPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._OkayCancelPanel.SuspendLayout();
            this._RootTableLayoutPanel.SuspendLayout();
            this._DBPanel.SuspendLayout();
            this._TopTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._StatusPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _OkayCancelPanel
            // 
            this._OkayCancelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._OkayCancelPanel.AutoSize = true;
            this._OkayCancelPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OkayCancelPanel.ColumnCount = 4;
            this._OkayCancelPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._OkayCancelPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._OkayCancelPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._OkayCancelPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._OkayCancelPanel.Controls.Add(this._OKButton, 1, 0);
            this._OkayCancelPanel.Controls.Add(this._CancelButton, 2, 0);

            this._OkayCancelPanel.Location = new System.Drawing.Point(2, 324);
            this._OkayCancelPanel.Margin = new System.Windows.Forms.Padding(2);
            this._OkayCancelPanel.Name = "_OkayCancelPanel";
            this._OkayCancelPanel.RowCount = 1;
            this._OkayCancelPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._OkayCancelPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));

            this._OkayCancelPanel.Size = new System.Drawing.Size(585, 31);

            this._OkayCancelPanel.TabIndex = 2;
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._OKButton.AutoSize = true;
            this._OKButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OKButton.Location = new System.Drawing.Point(474, 2);
            this._OKButton.Margin = new System.Windows.Forms.Padding(2);
            this._OKButton.MinimumSize = new System.Drawing.Size(40, 15);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this._OKButton.Size = new System.Drawing.Size(49, 27);

            this._OKButton.TabIndex = 1;
            this._OKButton.Text = "Open";
            this._OKButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.Location = new System.Drawing.Point(527, 2);
            this._CancelButton.Margin = new System.Windows.Forms.Padding(2);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 15);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);

            this._CancelButton.Size = new System.Drawing.Size(56, 27);

            this._CancelButton.TabIndex = 2;
            this._CancelButton.TabStop = false;
            this._CancelButton.Text = "Cancel";
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.AutoSize = true;
            this._RootTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RootTableLayoutPanel.Controls.Add(this._DBPanel, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._StatusPropertyGrid, 0, 1);            
            this._RootTableLayoutPanel.Controls.Add(this._OkayCancelPanel, 0, 2);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 3;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());

            this._RootTableLayoutPanel.Size = new System.Drawing.Size(589, 357);

            this._RootTableLayoutPanel.TabIndex = 0;
            // 
            // _DBPanel
            // 
            this._DBPanel.AutoSize = true;
            this._DBPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DBPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this._DBPanel.Controls.Add(this._TopTableLayoutPanel);
            this._DBPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DBPanel.Location = new System.Drawing.Point(2, 2);
            this._DBPanel.Margin = new System.Windows.Forms.Padding(2);
            this._DBPanel.Name = "_DBPanel";
            this._DBPanel.Padding = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this._DBPanel.Size = new System.Drawing.Size(585, 139);
            this._DBPanel.TabIndex = 0;
            // 
            // _TopTableLayoutPanel
            // 
            this._TopTableLayoutPanel.AutoSize = true;
            this._TopTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TopTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._TopTableLayoutPanel.ColumnCount = 3;
            this._TopTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TopTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._TopTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._TopTableLayoutPanel.Controls.Add(this._JALLETECCrewLabel, 0, 5);
            this._TopTableLayoutPanel.Controls.Add(this._DatabaseLabel, 0, 0);
            this._TopTableLayoutPanel.Controls.Add(this._WorkCrewLabel, 0, 3);
            this._TopTableLayoutPanel.Controls.Add(this._WorkCrewCombobox, 1, 3);
            this._TopTableLayoutPanel.Controls.Add(this._DatabaseTextBox, 1, 0);
            this._TopTableLayoutPanel.Controls.Add(this._RegionCrewLabel, 0, 4);
            this._TopTableLayoutPanel.Controls.Add(this._RegionCrewCombobox, 1, 4);
            this._TopTableLayoutPanel.Controls.Add(this._JALLETECCrewCombobox, 1, 5);
            this._TopTableLayoutPanel.Controls.Add(this._DownloadDatabase, 2, 1);
            this._TopTableLayoutPanel.Controls.Add(this._BrowseForDBButton, 1, 1);
            this._TopTableLayoutPanel.Controls.Add(this.panel1, 0, 2);
            this._TopTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TopTableLayoutPanel.Location = new System.Drawing.Point(2, 1);
            this._TopTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            this._TopTableLayoutPanel.Name = "_TopTableLayoutPanel";
            this._TopTableLayoutPanel.RowCount = 6;
            this._TopTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TopTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TopTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TopTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TopTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TopTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());

            this._TopTableLayoutPanel.Size = new System.Drawing.Size(581, 137);

            this._TopTableLayoutPanel.TabIndex = 0;
            // 
            // _JALLETECCrewLabel
            // 
            this._JALLETECCrewLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._JALLETECCrewLabel.AutoSize = true;
            this._JALLETECCrewLabel.Location = new System.Drawing.Point(4, 118);
            this._JALLETECCrewLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._JALLETECCrewLabel.Name = "_JALLETECCrewLabel";
            this._JALLETECCrewLabel.Size = new System.Drawing.Size(69, 13);
            this._JALLETECCrewLabel.TabIndex = 7;
            this._JALLETECCrewLabel.Text = "JALLETEC Crew:";
            // 
            // _DatabaseLabel
            // 
            this._DatabaseLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._DatabaseLabel.AutoSize = true;
            this._DatabaseLabel.Location = new System.Drawing.Point(17, 4);
            this._DatabaseLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._DatabaseLabel.Name = "_DatabaseLabel";
            this._DatabaseLabel.Size = new System.Drawing.Size(56, 13);
            this._DatabaseLabel.TabIndex = 0;
            this._DatabaseLabel.Text = "Database:";
            // 
            // _WorkCrewLabel
            // 
            this._WorkCrewLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._WorkCrewLabel.AutoSize = true;
            this._WorkCrewLabel.Location = new System.Drawing.Point(39, 67);
            this._WorkCrewLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._WorkCrewLabel.Name = "_WorkCrewLabel";
            this._WorkCrewLabel.Size = new System.Drawing.Size(34, 13);
            this._WorkCrewLabel.TabIndex = 3;
            this._WorkCrewLabel.Text = "Crew:";
            // 
            // _WorkCrewCombobox
            // 
            this._TopTableLayoutPanel.SetColumnSpan(this._WorkCrewCombobox, 2);
            this._WorkCrewCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._WorkCrewCombobox.FormattingEnabled = true;
            this._WorkCrewCombobox.Location = new System.Drawing.Point(77, 64);
            this._WorkCrewCombobox.Margin = new System.Windows.Forms.Padding(2, 4, 2, 2);
            this._WorkCrewCombobox.MaxLength = 50;
            this._WorkCrewCombobox.Name = "_WorkCrewCombobox";
            this._WorkCrewCombobox.Size = new System.Drawing.Size(502, 21);
            this._WorkCrewCombobox.TabIndex = 4;
            // 
            // _DatabaseTextBox
            // 
            this._DatabaseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._TopTableLayoutPanel.SetColumnSpan(this._DatabaseTextBox, 2);
            this._DatabaseTextBox.Location = new System.Drawing.Point(77, 1);
            this._DatabaseTextBox.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this._DatabaseTextBox.Name = "_DatabaseTextBox";
            this._DatabaseTextBox.ReadOnly = true;
            this._DatabaseTextBox.Size = new System.Drawing.Size(502, 20);
            this._DatabaseTextBox.TabIndex = 1;
            // 
            // _RegionCrewLabel
            // 
            this._RegionCrewLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._RegionCrewLabel.AutoSize = true;
            this._RegionCrewLabel.Location = new System.Drawing.Point(2, 93);
            this._RegionCrewLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._RegionCrewLabel.Name = "_RegionCrewLabel";
            this._RegionCrewLabel.Size = new System.Drawing.Size(71, 13);
            this._RegionCrewLabel.TabIndex = 5;
            this._RegionCrewLabel.Text = "Region Crew:";
            // 
            // _RegionCrewCombobox
            // 
            this._TopTableLayoutPanel.SetColumnSpan(this._RegionCrewCombobox, 2);
            this._RegionCrewCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._RegionCrewCombobox.FormattingEnabled = true;
            this._RegionCrewCombobox.Location = new System.Drawing.Point(77, 89);
            this._RegionCrewCombobox.Margin = new System.Windows.Forms.Padding(2);
            this._RegionCrewCombobox.MaxLength = 50;
            this._RegionCrewCombobox.Name = "_RegionCrewCombobox";
            this._RegionCrewCombobox.Size = new System.Drawing.Size(502, 21);
            this._RegionCrewCombobox.TabIndex = 6;
            // 
            // _JALLETECCrewCombobox
            // 
            this._TopTableLayoutPanel.SetColumnSpan(this._JALLETECCrewCombobox, 2);
            this._JALLETECCrewCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._JALLETECCrewCombobox.FormattingEnabled = true;
            this._JALLETECCrewCombobox.Location = new System.Drawing.Point(77, 114);
            this._JALLETECCrewCombobox.Margin = new System.Windows.Forms.Padding(2);
            this._JALLETECCrewCombobox.MaxLength = 50;
            this._JALLETECCrewCombobox.Name = "_JALLETECCrewCombobox";
            this._JALLETECCrewCombobox.Size = new System.Drawing.Size(502, 21);
            this._JALLETECCrewCombobox.TabIndex = 8;
            // 
            // _DownloadDatabase
            // 
            this._DownloadDatabase.AutoSize = true;
            this._DownloadDatabase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DownloadDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DownloadDatabase.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._DownloadDatabase.Location = new System.Drawing.Point(330, 23);
            this._DownloadDatabase.Margin = new System.Windows.Forms.Padding(2, 1, 2, 4);
            this._DownloadDatabase.Name = "_DownloadDatabase";
            this._DownloadDatabase.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this._DownloadDatabase.Size = new System.Drawing.Size(249, 25);
            this._DownloadDatabase.TabIndex = 9;
            this._DownloadDatabase.Text = "Download Database";
            this._DownloadDatabase.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DownloadDatabase.UseVisualStyleBackColor = true;
            this._DownloadDatabase.Click += new System.EventHandler(this._DownloadDBButton_Click);
            // 
            // _BrowseForDBButton
            // 
            this._BrowseForDBButton.AutoSize = true;
            this._BrowseForDBButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._BrowseForDBButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._BrowseForDBButton.Location = new System.Drawing.Point(77, 23);
            this._BrowseForDBButton.Margin = new System.Windows.Forms.Padding(2, 1, 2, 4);
            this._BrowseForDBButton.MinimumSize = new System.Drawing.Size(0, 9);
            this._BrowseForDBButton.Name = "_BrowseForDBButton";
            this._BrowseForDBButton.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this._BrowseForDBButton.Size = new System.Drawing.Size(249, 25);
            this._BrowseForDBButton.TabIndex = 2;
            this._BrowseForDBButton.Text = "Load Database";
            this._BrowseForDBButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._BrowseForDBButton.UseVisualStyleBackColor = true;
            this._BrowseForDBButton.Click += new System.EventHandler(this._BrowseForDBButton_Click);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._TopTableLayoutPanel.SetColumnSpan(this.panel1, 3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 54);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(575, 4);
            this.panel1.TabIndex = 10;
            // 
            // _StatusPropertyGrid
            // 
            this._StatusPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._StatusPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._StatusPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._StatusPropertyGrid.LabelColumnWidthRatio = 0.32;
            this._StatusPropertyGrid.Location = new System.Drawing.Point(2, 145);
            this._StatusPropertyGrid.Margin = new System.Windows.Forms.Padding(2);
            this._StatusPropertyGrid.Name = "_StatusPropertyGrid";
            this._StatusPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.ControlLight;
            this._StatusPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._StatusPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.ControlText;
            this._StatusPropertyGrid.ReadOnlyVisual = VisualHint.SmartPropertyGrid.PropertyGrid.ReadOnlyVisuals.Greyed;
            this._StatusPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._StatusPropertyGrid.Size = new System.Drawing.Size(585, 175);
            this._StatusPropertyGrid.TabIndex = 1;
            this._StatusPropertyGrid.TabStop = false;
            this._StatusPropertyGrid.Text = "propertyGrid1";
            this._StatusPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Property;
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(589, 357);
            this.ControlBox = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Roadsoft Laptop Data Collector";
            this.Load += new System.EventHandler(this.CrewForm_Load);
            this._OkayCancelPanel.ResumeLayout(false);
            this._OkayCancelPanel.PerformLayout();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this._DBPanel.ResumeLayout(false);
            this._DBPanel.PerformLayout();
            this._TopTableLayoutPanel.ResumeLayout(false);
            this._TopTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._StatusPropertyGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Nothing in this form adds to this container, so it can stay null, which Dispose checks
        /// for.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Set once by the constructor, which rejects null. Its Settings are the binding source for
        /// the database and crew fields.
        /// </summary>
        private LDCManager _LDCM;

        private Button _CancelButton;
        private Button _OKButton;
        private TableLayoutPanel _OkayCancelPanel;
        private TableLayoutPanel _RootTableLayoutPanel;

        private Panel _DBPanel;

        private TableLayoutPanel _TopTableLayoutPanel;

        private Label _WorkCrewLabel;
        private ComboBox _WorkCrewCombobox;

        private VisualHint.SmartPropertyGrid.PropertyGrid _StatusPropertyGrid;
        private Label _DatabaseLabel;
        private TextBox _DatabaseTextBox;
        private Button _BrowseForDBButton;
        private Label _JALLETECCrewLabel;
        private Label _RegionCrewLabel;
        private ComboBox _RegionCrewCombobox;
        private ComboBox _JALLETECCrewCombobox;
        private DALRINOR.WinForms.Controls.ResponsiveControl.Button _DownloadDatabase;
        /// <summary>
        /// A sunken border spanning all three columns, used as the divider between the database
        /// buttons and the crew rows.
        /// </summary>
        private Panel panel1;
    }
}
