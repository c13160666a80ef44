/*
 * Runs the desktop app's startup, login, main-window and restart cycle as the Windows Forms
 * ApplicationContext that owns the message loop. The constructor reads the command line, sets up
 * tracing and settings, then shows a splash; the splash's Shown handler finishes pending database
 * swaps, builds the LDCManager and shows the login form. Closing the login form either shuts down
 * or opens the main form. The main form's Shown closes the splash, and its closing either ends the
 * loop or disposes the manager and shows a new splash, so the cycle repeats. The form properties
 * rewire event handlers on each assignment, and DisplayException ends the loop after reporting an
 * error.
 */
using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.DockPanelSuite;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Properties;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC
{
    class StartupContext : ApplicationContext
    {
        #region Fields

        /// <summary>
        /// Replaced on each pass through Initialize and disposed by Shutdown, so a restart works
        /// with a new instance.
        /// </summary>
        LDCManager _LDCManager;
        /// <summary>
        /// Kept by Shutdown(true) so it can survive a restart; it is disposed either when
        /// ConnectionInfoSet builds a new one or on a full shutdown.
        /// </summary>
        PluginManager _PluginManager;
        SplashForm _SplashForm;
        LoginForm _LoginForm;
        MainForm _MainForm;

        /// <summary>
        /// Non-null exactly while tracing is on; ToggleTrace uses it to avoid adding a second
        /// listener.
        /// </summary>
        private TimestampableTextWriterTraceListener _TraceWriter;
        /// <summary>
        /// Static, and doubles as a flag that a delayed settings save is pending; it is cleared
        /// once that save finishes.
        /// </summary>
        private static System.Threading.ThreadStart _Settings_DelayedEventHandler;

        #endregion

        #region Construction

        public StartupContext(string[] args)
            : base()
        {
            // Must run before Bootstrap, which reads the TraceEnabled value set here to decide
            // whether tracing starts.
            this.ProcessCommandLineArgs(args);

            this.Bootstrap();

            // Nothing more happens here; the rest of startup runs from the splash's Shown event.
            this.ShowSplashForm();
        }

        #endregion

        #region Event Handlers

        private void _CrewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Read before Dispose so the result is still available. Assigning null through the
                // property also detaches this handler.
                DialogResult dialogResult = this.LoginForm.DialogResult;
                this.LoginForm.Dispose();
                this.LoginForm = null;

                // Only Cancel ends the app; any other result, including OK, moves on to the main
                // form.
                if (dialogResult == DialogResult.Cancel)
                {
                    this.Shutdown();
                }
                else
                {
                    this.ShowMainForm();
                }
            }
            catch (Exception e2)
            {
                this.DisplayException(e2);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed object, so a thrown non-Exception gives null here and the
            // log gets only its header.
            Exception ex = e.ExceptionObject as Exception;

            string exceptionLog = "-----------------------------------------------------------------------" + Environment.NewLine
                + DateTime.Now.ToString() + Environment.NewLine
                + "Unhandled Application Exception was caught by the StartupContext:" + Environment.NewLine;

            // Walks the InnerException chain, so each nested exception adds its own Type, Message
            // and Stack block, outermost first.
            while (ex != null)
            {
                exceptionLog += "Type: " + ex.GetType().Name + Environment.NewLine
                            + "Message: " + ex.Message + Environment.NewLine
                            + "Stack: " + ex.StackTrace + Environment.NewLine;

                ex = ex.InnerException;
            }

            // Appends, so the log keeps every crash; it is written before the dialog so the record
            // survives if displaying fails.
            File.AppendAllText(CoreUtils.LocalAppDataPath + "UnhandledExceptions.txt", exceptionLog);

            if (e.ExceptionObject != null)
            {
                this.DisplayException(e.ExceptionObject as Exception);
            }
        }

        private void _MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            bool shutDownStuff = false;

            try
            {
                // The restart mode and the change-database flag are read before Dispose, while the
                // form is still alive.
                RestartMode restartMode = this.MainForm._RestartMode;

                shutDownStuff = MainForm.ChangeDBRequest;

                this.MainForm.Dispose();
                this.MainForm = null;

                switch (restartMode)
                {
                    // Shutdown(true) disposes the LDCManager but keeps the plugin manager and the
                    // message loop; the new splash then repeats the whole startup through its
                    // Shown handler.
                    case RestartMode.WipeAndSwap:
                        this.Shutdown(true);
                        this.ShowSplashForm();
                        // Marks the shutdown as done so the finally block does not also end the
                        // loop after a restart.
                        shutDownStuff = true;
                        break;
                    case RestartMode.Skip:
                        this.Shutdown(true);
                        this.ShowSplashForm();
                        shutDownStuff = true;
                        break;
                    // Ends the loop; unless ChangeDBRequest was true, the finally block still runs
                    // Shutdown() to dispose both managers.
                    case RestartMode.Quit:
                        this.ExitThread();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e2)
            {
                this.DisplayException(e2);
                this.ExitThread();
            }
            finally
            {
                // Also runs for an unknown restart mode or after an exception; a true
                // ChangeDBRequest with an unknown mode skips it.
                if (!shutDownStuff)
                {
                    this.Shutdown();
                }
            }

            return;
        }

        private void _MainForm_Shown(object sender, EventArgs e)
        {
            // The splash stays up behind the login and main form until the main form is painted;
            // its own FormClosed handler then disposes it.
            if (this.SplashForm != null)
            {
                this.SplashForm.Close();
            }
        }

        void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both trace settings go through ToggleTrace, which checks only TraceEnabled, and it
            // does nothing when the listener already matches that setting.
            if (e.PropertyName.Equals("TraceEnabled", StringComparison.OrdinalIgnoreCase))
            {
                this.ToggleTrace();
            }

            if (e.PropertyName.Equals("LTSTraceEnabled", StringComparison.OrdinalIgnoreCase))
            {
                this.ToggleTrace();
            }

            // While a save is pending, further changes do not schedule another one; the pending
            // save writes them too, since Save stores all current values.
            if (_Settings_DelayedEventHandler != null) { return; }

            //delay a bit to help with sql locking :\
            _Settings_DelayedEventHandler = delegate { Thread.Sleep(1000); };

            // BeginInvoke runs the one-second sleep on a pool thread, and the callback then saves
            // on that thread, off the UI thread.
            _Settings_DelayedEventHandler.BeginInvoke
            (
                ar =>
                {
                    _Settings_DelayedEventHandler.EndInvoke(ar);

                    Trace.WriteLine("Saving app.settings", typeof(StartupContext).Name);
                    Settings.Default.Save();

                    // Cleared only after Save returns, so changes arriving during the save are
                    // covered by it rather than by a new save.
                    _Settings_DelayedEventHandler = null;
                },
                null
            );
        }

        private void _SplashForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Setting the property to null detaches both splash handlers, so the next splash
                // made on a restart gets its own handlers.
                this.SplashForm.Dispose();
                this.SplashForm = null;
            }
            catch (Exception e2)
            {
                this.DisplayException(e2);
            }
        }

        /// <summary>
        /// async void, so failures must be caught here; the try block routes them to
        /// DisplayException, which ends the loop.
        /// </summary>
        private async void _SplashForm_Shown(object sender, EventArgs e)
        {
            try
            {

                // 4-25-25 Add New Methods to upload and download import .db objects from the Azure Blog Storage
                SharedUtils.AzureConnectionString = Settings.Default.OnlineBackupConnectionString;
                // Must be set before CleanUpReplacedDatabases, which reads AzureContainerKey to
                // decide whether to list and delete cloud copies.
                SharedUtils.AzureContainerKey = Settings.Default.CloudKey;
                // Runs before Initialize so swapped database files are in place before the
                // LDCManager opens one.
                await CleanUpReplacedDatabases();

                this.Initialize();

                this.LoginForm = new LoginForm(this._LDCManager);
                // Shown with the splash as owner; its FormClosed leads to _CrewForm_FormClosed.
                this.LoginForm.Show(this.SplashForm);//will close itself deep within the bowels of one of the plugins :P
            }
            catch (Exception e2)
            {
                this.DisplayException(e2);
            }
        }

        /// <summary>
        /// Finishes a restore that replaced the open database (LoginForm.LoadDatabase wrote Replaced_Databases and the
        /// .ldcTemp copies before restarting).
        /// </summary>
        internal static async System.Threading.Tasks.Task CleanUpReplacedDatabases()
        {
            // Allow Roadsoft to bomb or error if this breaks.
            // Clean up replaced databases before proceeding to Initialize() in case a user has pending updated databases.
            // If there is a "Replaced_Databases" file, we need to determine what to delete, move and delete from cloud.
            // First, we need to get a list of which files are on the cloud using ListAvailableExportsFromRoadsoftToLDC().
            // we don't need to use these values but we need to make sure that there's files to delete from the cloud.
            // Next, we need to look on disk what we find in the file, delete it if it exists, then move the temp file in if it exists.
            // Finally delete the "Replaced_Databases" file.
            // We should only be deleting .db files found in the "Replaced_Databases" file.
            string replacePath = Path.Combine(SharedUtils.RSToLDCFolder, "Replaced_Databases");
            // With no marker file there is nothing to do; this is the normal start.
            if (File.Exists(replacePath))
            {
                using (StreamReader read = new StreamReader(replacePath))
                {
                    List<string> cloudExports;
                    // An empty key gives an empty list, so the loop still swaps local files but
                    // deletes nothing in the cloud.
                    if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
                    {
                        cloudExports = new List<string>();
                    }
                    else
                    {
                        // Only the keys of the returned dictionary are used, as export file names
                        // to match against.
                        cloudExports = (await CloudServices.ListAvailableExportsFromRoadsoftToLDC()).Keys.ToList();
                    }
                    string filePath = read.ReadLine();
                    // Lines are read until end of stream or an "EOF" line, whichever comes first.
                    while (filePath != null && !filePath.Equals("EOF"))
                    {
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                        // If the listed path is absolute, Path.Combine returns it unchanged, so
                        // the temp copy sits beside the database, e.g. C:\x\db20210102.db.ldcTemp.
                        string tempPathSB = Path.Combine(SharedUtils.RSToLDCFolder, filePath + ".ldcTemp");
                        if (File.Exists(tempPathSB))
                        {
                            // Runs after the delete above, since File.Move fails when the
                            // destination exists.
                            File.Move(tempPathSB, filePath);
                        }

                        // The cloud name drops only the last extension, e.g. C:\x\db20210102.db
                        // becomes db20210102.ldcCloud.
                        if (cloudExports.Contains(Path.GetFileNameWithoutExtension(filePath) + ".ldcCloud"))
                        {
                            CloudServices.DeleteFile(Path.GetFileNameWithoutExtension(filePath) + ".ldcCloud");
                        }
                        filePath = read.ReadLine();
                    }
                }
                // Deleted only after the using block has closed the reader, which would otherwise
                // hold the file open.
                File.Delete(replacePath);
            }
        }

        public LoginForm LoginForm
        {
            get { return this._LoginForm; }
            set
            {
                // Skips the rewiring when the same form is assigned again, so a handler is never
                // attached twice.
                if (this._LoginForm != value)
                {
                    if (this._LoginForm != null)
                    {
                        this._LoginForm.FormClosed -= this._CrewForm_FormClosed;
                    }

                    this._LoginForm = value;

                    if (this._LoginForm != null)
                    {
                        this._LoginForm.FormClosed += this._CrewForm_FormClosed;
                    }
                }
            }
        }

        private MainForm MainForm
        {
            get { return this._MainForm; }
            set
            {
                if (this._MainForm != value)
                {
                    if (this._MainForm != null)
                    {
                        this._MainForm.Shown -= this._MainForm_Shown;
                        this._MainForm.FormClosed -= this._MainForm_FormClosed;
                    }

                    this._MainForm = value;

                    if (this._MainForm != null)
                    {
                        this._MainForm.Shown += this._MainForm_Shown;
                        this._MainForm.FormClosed += this._MainForm_FormClosed;
                    }
                }
            }
        }

        private SplashForm SplashForm
        {
            get { return this._SplashForm; }
            set
            {
                if (this._SplashForm != value)
                {
                    if (this._SplashForm != null)
                    {
                        this._SplashForm.FormClosed -= this._SplashForm_FormClosed;
                        this._SplashForm.Shown -= this._SplashForm_Shown;
                    }

                    this._SplashForm = value;

                    if (this._SplashForm != null)
                    {
                        this._SplashForm.FormClosed += this._SplashForm_FormClosed;
                        this._SplashForm.Shown += this._SplashForm_Shown;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs once, from the constructor; a restart through the splash does not repeat it.
        /// </summary>
        private void Bootstrap()
        {
            // Registered first so any failure in the steps below gets logged to the crash file.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            this.ToggleTrace();

            if (Settings.Default.CallUpgrade)
            {
                // Upgrade copies values from the previous version's settings; CallUpgrade is saved
                // as false so this happens only on the first start of a new version.
                Settings.Default.Upgrade();
                Settings.Default.CallUpgrade = false;
                Settings.Default.Save();
                ClearOldSettings(); // Since we call upgrade, we need to delete old settings files
                Settings.Default.ClearedLegacySettings = true;
                Settings.Default.Save();
            }
            else
            {
                // Covers installs that never ran the upgrade path, so the legacy folders are
                // cleared once either way.
                if (!Settings.Default.ClearedLegacySettings)
                {
                    ClearOldSettings(); // removes old .NET settings applicable to pre-2021 versions of Roadsoft LDC
                    Settings.Default.ClearedLegacySettings = true;
                    Settings.Default.Save();
                }
            }

            // Subscribed only after the settings writes above, so those assignments neither toggle
            // tracing nor schedule delayed saves.
            Settings.Default.PropertyChanged += Settings_PropertyChanged;

            ThemeUtils.DockPanelTheme = Settings.Default.DockPanelTheme;
        }


        /// <summary>
        /// Deletes every version folder under any sibling app folder whose name contains
        /// "velvatec.ldc.exe", except the current settings folder. An app folder is removed whole only
        /// if it does not hold the current one.
        /// </summary>
        private void ClearOldSettings()
        {
            try
            {
                string currSettings = Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
                DirectoryInfo currSettingsInfo = new DirectoryInfo(currSettings);

                // Two levels up is the company folder; its subfolders are the app folders compared
                // below.
                string[] companyDir = Directory.GetDirectories(Directory.GetParent(Directory.GetParent(currSettings).FullName).FullName);

                // Then we need to clean up the old settings.
                bool deleteCurr = false;
                foreach (string comp in companyDir)
                {
                    // Lowercasing the folder name makes the match case-insensitive.
                    if (comp.ToLower().Contains("velvatec.ldc.exe"))
                    {
                        DirectoryInfo appFolder = new DirectoryInfo(comp);
                        Debug.WriteLine(appFolder);
                        foreach (DirectoryInfo vDir in appFolder.GetDirectories())
                        {
                            if (vDir.FullName == currSettingsInfo.FullName)
                            {
                                deleteCurr = true;
                            }
                            else
                            {
                                vDir.Delete(true);
                            }

                        }
                        // An app folder holding the current version folder keeps it and loses its
                        // other version folders; any other matching app folder is deleted whole.
                        if (!deleteCurr)
                        {
                            appFolder.Delete(true);
                        }
                        // Reset for each app folder, so finding the current folder in one does not
                        // protect another.
                        deleteCurr = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Removing old Settings folders: " + ex.ToString(), typeof(StartupContext).Name);
                //Doesnt really matter if this fails, during start, will only fail if already deleted
            }
        }

        private void DisplayException(Exception ex)
        {
            Form parent = null;

            // The first live form in login, splash, main order becomes the dialog's owner; with
            // none, it is shown without one.
            if (this._LoginForm != null && !this._LoginForm.IsDisposed)
            {
                parent = this._LoginForm;
            }
            else if (this._SplashForm != null && !this._SplashForm.IsDisposed)
            {
                parent = this._SplashForm;
            }
            else if (this._MainForm != null && !this._MainForm.IsDisposed)
            {
                parent = this._MainForm;
            }

            CommonUtils.DisplayException(ex, parent);

            // The fields are cleared directly, not through the properties, so the form event
            // handlers stay attached to the disposed forms.
            if (this._LoginForm != null)
            {
                this._LoginForm.Dispose();
                this._LoginForm = null;
            }

            if (this._SplashForm != null)
            {
                this._SplashForm.Dispose();
                this._SplashForm = null;
            }

            if (this._MainForm != null)
            {
                this._MainForm.Dispose();
                this._MainForm = null;
            }

            // Every path through here ends the message loop, so any reported error closes the app.
            this.ExitThread();
        }

        [Conditional("DEBUG")]
        void InspectForTransactionScopes()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            byte[] publicKeyToken = entryAssembly.GetName().GetPublicKeyToken();
            AssemblyName[] referencedAssemblies = entryAssembly.GetReferencedAssemblies();

            // Trying to use Reflection against System.Transaction.dll gets us a System.BadImageFormatException against TransactionScope.IsCompatible

            AppDomain tempDomain = AppDomain.CreateDomain("VELVATECCommon_AboutForm_AppDomain", AppDomain.CurrentDomain.Evidence);
            try
            {
                foreach (AssemblyName a in referencedAssemblies)
                {
                    byte[] referencedPublicKeyToken = a.GetPublicKeyToken();
                    if (a != null && referencedPublicKeyToken.Length == publicKeyToken.Length && publicKeyToken.Intersect(referencedPublicKeyToken).Count() == publicKeyToken.Length)
                    {
                        Assembly tempAssembly = tempDomain.Load(a);
                    }
                }
            }
            finally
            {
                AppDomain.Unload(tempDomain);
            }
        }

        private void Initialize()
        {
            // A new manager on each call; Shutdown has already disposed the one from a previous
            // pass.
            this._LDCManager = new LDCManager();
            this.InitializeEntityMirror();

            // Attached before _LDCManager.Initialize, so each later connection change rebuilds the
            // plugin manager and entity storage.
            this._LDCManager.ConnectionInfoSet +=
            (object sender, EventArgs args) =>
            {
                try
                {
                    if (this._PluginManager != null)
                    {
                        // The old plugin manager is disposed before its replacement is registered,
                        // so only one is active at a time.
                        this._PluginManager.Dispose();
                    }

                    this._PluginManager = new PluginManager(this._LDCManager);
                    PluginInstanceManager.InstanceManager = this._PluginManager;

                    EntityStorageManager.Initialize(new CustomFieldDBContext(this._LDCManager.ConnectionInfo, this._LDCManager.ConnectionInfo.LanguageService));

                    this._PluginManager.LoadPlugins();
                }
                catch (Exception ex)
                {
                    // Reported without ending the loop, unlike this.DisplayException, so the app
                    // keeps running after a plugin load failure.
                    CommonUtils.DisplayException(ex);
                }
            };

            this._LDCManager.Initialize();
            this._LDCManager.ToggleSelectionsOnActiveLayerChanged = true;

            this._LDCManager.OrderLayersByType = true;

            // And assign our internal implementation of the SharedDAL
            if (_LDCManager.ConnectionInfo != null)
            {
                // Set only when a connection already exists at this point.
                SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(_LDCManager.ConnectionInfo);
            }
            // Move newly delivered .new databases into place.
            string[] backupFiles = Directory.GetFiles(SharedUtils.RSToLDCFolder, "*.new", SearchOption.TopDirectoryOnly);
            if (backupFiles.Length > 0)// no need to do this o nthe first launch
            {
                // The newest .new file by last write time picks which database opens. For example,
                // with db20210102.db.new and a newer db20210103.db.new, DBPath becomes
                // ...\db20210103.db.
                string mostRecentFile = backupFiles.OrderByDescending(f => new FileInfo(f).LastWriteTimeUtc).First();
                string LDCDBPath = string.Empty;
                foreach (string file in backupFiles)
                {
                    // ex db20210102.db.new -> db20210102.db
                    string dbPath = Path.Combine(SharedUtils.RSToLDCFolder, Path.GetFileNameWithoutExtension(file));
                    // File.Move fails when the target exists, so the older copy is deleted first.
                    if (File.Exists(dbPath))// If LDC stopped before loading all databases, its possible this db already exists
                    {
                        Trace.WriteLine(String.Format("Deleting pre-existing file '{0}' before moving '{1}' to '{0}'", dbPath, file), typeof(StartupContext).Name);
                        File.Delete(dbPath);
                    }
                    // mostRecentFile comes from the same array, so one file always matches and
                    // LDCDBPath is set by the end of the loop.
                    if (mostRecentFile.EqualsIgnoreCase(file))
                    {
                        LDCDBPath = dbPath;
                    }
                    File.Move(file, dbPath);
                }
                // Open the most recent database
                _LDCManager.Settings.DBPath = LDCDBPath;
            }
        }

        /// <summary>
        /// Must run before anything uses the entity mirror or the UI helpers set here; Initialize
        /// calls it right after making the LDCManager.
        /// </summary>
        private void InitializeEntityMirror()
        {
            EntityMirrorArchitecture.Initialize(new RoadsoftUserInterfaceHelper(), new DALRINOR.LDC.Core.ModuleProviderManager(LDCUtils.ReleaseVersion), DALRINOR.Entity.Storage.SQLite.SQLiteLanguageService.Current);

            UIDBHelper.Helper = (UIDBHelper.IUIDBHelper)RoadsoftUIHelper.Helper;
            DALRINOR.Entity.View.Core.UIHelper.Helper = (DALRINOR.Entity.View.Core.UIHelper.IUIHelper)RoadsoftUIHelper.Helper;

            EntityMirrorParserConfiguration.AddExcludedFromParseAttribute(typeof(ExportImportDisabledAttribute));
        }

        /// <summary>
        /// Runs before Bootstrap subscribes to PropertyChanged, so these writes do not trigger a
        /// settings save or ToggleTrace.
        /// </summary>
        private void ProcessCommandLineArgs(string[] args)
        {
            //always start with tracing off            
            Settings.Default.TraceEnabled = false;

            //Add/Remove trace listener based on /trace setting
            if (args == null || args.Length == 0)
            {
                return;
            }

            // Only an exact "/trace:on" argument, in any letter case, turns tracing on; any other
            // argument is ignored.
            if (args.Any(arg => arg.EqualsIgnoreCase("/trace:on")))
            {
                Settings.Default.TraceEnabled = true;
            }
        }

        private void ShowMainForm()
        {
            // Null when ConnectionInfoSet never fired and no earlier plugin manager exists, so
            // plugins are loaded here instead.
            if (this._PluginManager == null)
            {
                this._PluginManager = new PluginManager(this._LDCManager);
                PluginInstanceManager.InstanceManager = this._PluginManager;
                this._PluginManager.LoadPlugins();
            }
            else
            {
                // After a restart the plugin manager survived Shutdown(true) but the LDCManager is
                // the new one from Initialize, so it is reattached.
                this._PluginManager.LDCManager = this._LDCManager;
            }
            this.MainForm = new VELVATEC.Roadsoft.LDC.MainForm(_LDCManager, _PluginManager, SplashForm);
            // The property setter has already attached Shown, which closes the splash, and
            // FormClosed, which drives restart or exit.
            PluginInstanceManager.InstanceFormManager = this.MainForm;

            this.MainForm.Show();//will close itself deep within the bowels of one of the plugins :P
        }

        /// <summary>
        /// Refresh paints the splash right away, before the rest of the constructor work or the
        /// restart handler continues. Under Mono, Show raises Shown at once: a start that failed
        /// there has already closed the splash.
        /// </summary>
        private void ShowSplashForm()
        {
            this.SplashForm = new SplashForm(SplashForm.Mode.HideClose);
            this.SplashForm.Show();
            // The null-conditional covers a splash already set to null by its FormClosed handler
            // during Show.
            this.SplashForm?.Refresh();
        }

        private void Shutdown()
        {
            Shutdown(false);
        }

        /// <summary>
        /// The restart paths pass true, so the LDCManager is disposed but the plugin manager and
        /// the message loop are kept.
        /// </summary>
        private void Shutdown(bool dontExitThread)
        {
            if (this._LDCManager != null)
            {
                this._LDCManager.Dispose();
                this._LDCManager = null;
            }

            if (!dontExitThread)
            {
                if (this._PluginManager != null)
                {
                    this._PluginManager.Dispose();
                    this._PluginManager = null;
                }

                this.ExitThread();
            }
            //Without Exiting the ExitThread, the PluginManager won't be disposed. PLease make sure that the PluginManager is being disposed elsewhere before exiting. This was requested by a plugin writer.
        }

        private void ToggleTrace()
        {
            // Adds the listener only if none exists and removes it only if one does, so repeated
            // calls are harmless.
            if (Settings.Default.TraceEnabled)
            {
                if (this._TraceWriter != null)
                {
                    return;
                }

                this._TraceWriter = new TimestampableTextWriterTraceListener(CoreUtils.TraceLogPath);
                this._TraceWriter.TraceOutputOptions |= TraceOptions.DateTime;
                // AutoFlush makes each line reach the file at once; it is left on after the
                // listener is removed.
                Trace.AutoFlush = true;
                Trace.Listeners.Add(this._TraceWriter);

                Trace.WriteLine("****StartTrace****", typeof(StartupContext).Name);
            }
            else
            {
                if (this._TraceWriter == null)
                {
                    return;
                }

                // Removed before Flush and Dispose so no trace write can reach the disposed
                // listener.
                Trace.Listeners.Remove(this._TraceWriter);
                this._TraceWriter.Flush();
                this._TraceWriter.Dispose();
                this._TraceWriter = null;
            }
        }

        #endregion
    }
}
