using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Azure.Storage.Blobs;
using DALRINOR.Common.AzureStorage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Properties;
using VELVATEC.Roadsoft.Shared;
using Xunit;
using static LDC.Tests.TestWindows;

namespace LDC.Tests
{
    /// <summary>
    /// Azure blob storage as Azurite (npm package azurite): the blob server on a free port in a temp folder for the
    /// tests of one class, from .build/azurite (npm install --prefix .build/azurite azurite@3.35.0), LDC_AZURITE or PATH.
    /// The agency's container (its cloud key) is made as the office makes it when it hands out the key.
    /// </summary>
    public sealed class AzuriteFixture : IDisposable
    {
        public const string Key = "ldc-test-county";
        const string DevelopmentAccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";
        readonly Process _Server;
        readonly string _Folder = Path.Combine(Path.GetTempPath(), "ldc-azurite", Guid.NewGuid().ToString("N"));

        public string ConnectionString { get; }

        public AzuriteFixture()
        {
            string server = FindServer() ?? throw new InvalidOperationException(
                "Azurite is not installed: run `npm install --prefix .build/azurite azurite@3.35.0` in the repository (needs node), or set LDC_AZURITE to an azurite-blob program.");
            Directory.CreateDirectory(_Folder);
            string script = Path.Combine(_Folder, "run.sh");
            // The shell runs the server in the background, waits on its own input, then kills the
            // server. Closing standard input in Dispose ends the read, so the server stops even if
            // the test host never calls Dispose and simply dies.
            File.WriteAllText(script, "\"$@\" &\nread line\nkill $!\n");
            var listening = new TaskCompletionSource<string>();
            var errors = new StringBuilder();
            _Server = new Process
            {
                // Through a shell that stops the server when its input closes, so a test host that dies leaves no server behind.
                StartInfo = new ProcessStartInfo("/bin/sh", "\"" + script + "\" \"" + server + "\" --blobHost 127.0.0.1 --blobPort 0 --location \"" + _Folder +
                    "\" --skipApiVersionCheck --disableTelemetry --loose")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true },
            };
            _Server.OutputDataReceived += (s, e) =>
            {
                // Port 0 lets the system pick a free port, so the address is only known from the
                // server's own "listens on" line.
                var match = Regex.Match(e.Data ?? string.Empty, @"listens on (http://\S+)");
                if (match.Success)
                    listening.TrySetResult(match.Groups[1].Value);
            };
            _Server.ErrorDataReceived += (s, e) => errors.AppendLine(e.Data);
            // A server that exits before announcing its address ends the wait with null at once,
            // so the constructor does not sit out the full 60 seconds. TrySetResult lets whichever
            // event comes first win.
            _Server.Exited += (s, e) => listening.TrySetResult(null);
            // Without this, Exited is never raised. It has to be set before Start.
            _Server.EnableRaisingEvents = true;
            _Server.Start();
            _Server.BeginOutputReadLine();
            _Server.BeginErrorReadLine();
            // False means the 60 seconds ran out, and null means the server exited. Either way the
            // server and folder are removed before the exception.
            if (!listening.Task.Wait(TimeSpan.FromSeconds(60)) || listening.Task.Result == null)
            {
                Dispose();
                throw new InvalidOperationException("Azurite (" + server + ") did not start: " + errors);
            }
            ConnectionString = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=" + DevelopmentAccountKey +
                ";BlobEndpoint=" + listening.Task.Result + "/devstoreaccount1;";
            new BlobContainerClient(ConnectionString, Key).CreateIfNotExists();
        }

        static string FindServer()
        {
            string configured = Environment.GetEnvironmentVariable("LDC_AZURITE");
            if (!string.IsNullOrEmpty(configured))
                return configured;
            // Walks up from the test binaries to find the repository's local install.
            for (var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); folder != null; folder = folder.Parent)
            {
                string installed = Path.Combine(folder.FullName, ".build", "azurite", "node_modules", ".bin", "azurite-blob");
                if (File.Exists(installed))
                    return installed;
            }
            // Null when nothing is found, and the constructor then throws.
            return (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator)
                .Select(p => Path.Combine(p, "azurite-blob")).FirstOrDefault(File.Exists);
        }

        public void Dispose()
        {
            try
            {
                // Closing input stops the server through the shell. The folder is deleted only
                // after the wait, while no process still holds its files.
                _Server.StandardInput.Close();
                _Server.WaitForExit(5000);
                Directory.Delete(_Folder, true);
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException)
            {
            }
        }
    }

    /// <summary>The cloud jobs (key, file management, download at login, export upload, documents, start-up clean-up) against Azurite.</summary>
    public class CloudTests : IClassFixture<AzuriteFixture>, IDisposable
    {
        readonly AzuriteFixture _Cloud;
        /// <summary>
        /// xUnit builds a new instance for every test, so these static values are captured before
        /// each test and put back in Dispose. No test leaves its key or connection for another test
        /// class.
        /// </summary>
        readonly string _PreviousConnection = SharedUtils.AzureConnectionString, _PreviousKey = SharedUtils.AzureContainerKey;
        readonly string _PreviousSettingsKey = Settings.Default.CloudKey;

        public CloudTests(AzuriteFixture cloud)
        {
            _Cloud = cloud;
            SharedUtils.AzureConnectionString = cloud.ConnectionString;
            SharedUtils.AzureContainerKey = AzuriteFixture.Key;
            // Done here and in Dispose, so no test starts with a helper CloudServices kept from
            // another connection string.
            SetField(typeof(CloudServices), "_CloudHelper", null);
        }

        public void Dispose()
        {
            SharedUtils.AzureConnectionString = _PreviousConnection;
            SharedUtils.AzureContainerKey = _PreviousKey;
            Settings.Default.CloudKey = _PreviousSettingsKey;
            SetField(typeof(CloudServices), "_CloudHelper", null);
        }

        static string Message(Form form) => form.Text + ": " + Dialogs.Message(form);

        /// <summary>Presses the named button of a dialog; a dialog without it is closed.</summary>
        static void Press(Form form, string button)
        {
            // Mnemonic ampersands are removed before comparing button text.
            var named = Descendants(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", string.Empty) == button);
            if (named != null)
                named.PerformClick();
            else
                form.Close();
        }

        /// <summary>The window thread's context, as Application.Run sets it, so the forms' awaits come back to the window thread.</summary>
        static void OnWindowThread() => System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

        List<string> Blobs(string container = AzuriteFixture.Key) =>
            new BlobContainerClient(_Cloud.ConnectionString, container).GetBlobs().Select(b => b.Name).OrderBy(n => n).ToList();

        /// <summary>A sample database under the name the desktop program gives the databases it sends (RStoLDC_...).</summary>
        static SQLiteConnectionInfo SentDatabase()
        {
            string sample = TestDatabase.Sample().Database;
            // The GUID prefix keeps files from different tests apart in the shared folder.
            string path = Path.Combine(Path.GetDirectoryName(sample), "RStoLDC_" + Guid.NewGuid().ToString("N").Substring(0, 8) + "_2026_05_01_10_30.ldcdb");
            File.Copy(sample, path);
            return new SQLiteConnectionInfo(path);
        }

        /// <summary>The program opened on a database the desktop program sent; its statistics name it, as OpenDatabase's statistics do.</summary>
        static LDCManager OpenSent(out SQLiteConnectionInfo db)
        {
            db = SentDatabase();
            var manager = TestProgram.Open(db);
            typeof(DBStatisticsViewModel).GetProperty("DBPath").SetValue(manager.DBInfo, db.Database);
            return manager;
        }

        static void Upload(string connection, string file, Dictionary<string, string> metadata) =>
            new AzureStorageHelper(connection).UploadFileToContainer(AzuriteFixture.Key, file, metadata).GetAwaiter().GetResult();

        [Fact]
        public void StorageHelperKeepsListsDownloadsAndDeletesTheFilesOfAContainer()
        {
            var helper = new AzureStorageHelper(_Cloud.ConnectionString);
            const string container = "storage-helper";
            new BlobContainerClient(_Cloud.ConnectionString, container).CreateIfNotExists();
            string folder = Path.Combine(Path.GetTempPath(), "ldc-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string export = Path.Combine(folder, "LDCtoRS_42_2026_05_01_10_30.LDC2RS"), other = Path.Combine(folder, "notes.txt");
            File.WriteAllText(export, "export");
            File.WriteAllText(other, "notes");

            Assert.True(helper.ContainerKeyIsValid(container));
            Assert.False(helper.ContainerKeyIsValid("no-such-county"));
            // Container names allow only lower-case letters, digits and single hyphens, 3 to 63
            // characters long. This key breaks those rules.
            Assert.False(helper.ContainerKeyIsValid("Bad--Key"));
            helper.UploadFileToContainer(container, export, new Dictionary<string, string> { ["DatabaseStatistics"] = "<stats/>" }).Wait();
            helper.UploadFileToContainer(container, other, new Dictionary<string, string>()).Wait();

            // The ".ldc2rs" filter matches the upper-case ".LDC2RS" name and leaves notes.txt out.
            var listed = helper.GetBlobList(container, ".ldc2rs").Result;
            Assert.Equal(new[] { "LDCtoRS_42_2026_05_01_10_30.LDC2RS" }, listed);
            // The metadata key comes back lower-cased.
            Assert.Equal("<stats/>", helper.GetMetadata(listed[0]).Result["databasestatistics"]);
            Assert.Null(helper.GetMetadata("missing.ldc2rs").Result);
            helper.DownloadFileFromContainer(container, listed[0], Path.Combine(folder, "down")).Wait();
            Assert.Equal("export", File.ReadAllText(Path.Combine(folder, "down", listed[0])));
            helper.DeleteFileFromContainer(container, listed[0]);
            helper.DeleteFileFromContainer(container, "notes.txt");
            Assert.DoesNotContain(listed[0], Blobs(container));
            Assert.DoesNotContain("notes.txt", Blobs(container));
        }

        [Fact]
        public void CloudKeyEnteredFromTheMainWindowIsCheckedKeptAndShown()
        {
            SharedUtils.AzureContainerKey = string.Empty;
            var manager = TestProgram.Open(TestDatabase.Sample());
            var seen = new List<string>();
            using (var main = TestProgram.MainWindow(manager))
            using (new Dialogs(form =>
            {
                seen.Add(Message(form));
                if (form is DALRINOR.Common.WinForms.InputBoxForm)
                {
                    // The spaces and capitals must be trimmed and lowered for the kept key to
                    // equal Key.
                    Descendants(form).OfType<TextBox>().Single().Text = "  LDC-Test-County ";
                    Press(form, "OK");
                }
                else if (form is ViewCloudKeyForm)
                {
                    seen.Add(Descendants(form).OfType<TextBox>().Single().Text);
                    form.DialogResult = DialogResult.OK;
                }
                else
                    Press(form, "OK");
            }))
            {
                main.Show();
                Field<ToolStripMenuItem>(main, "_SetCloudKeyMenuItem").PerformClick();
                Field<ToolStripMenuItem>(main, "_ViewCloudKeyMenuItem").PerformClick();
                main.Close();
            }

            Assert.Equal(AzuriteFixture.Key, Settings.Default.CloudKey);
            Assert.Equal(AzuriteFixture.Key, SharedUtils.AzureContainerKey);
            // Only the title before the colon is compared. The last entry is the key text shown by
            // the view form.
            Assert.Equal(new[] { "Roadsoft Cloud Key", "Set Cloud Key", "Roadsoft Cloud Key", AzuriteFixture.Key }, seen.Select(s => s.Split(':')[0]));
        }

        [Fact]
        public void CloudKeyEntryRefusesMalformedAndUnknownKeysAndAsksBeforeReplacingTheKeptOne()
        {
            SharedUtils.AzureContainerKey = "old-county";
            // Four entries are consumed. "a" is too short and gets a message. "" is refused inside
            // the input box, which stays open for "no-such-county", and that container does not
            // exist. The valid key then meets the replace question.
            var typed = new Queue<string>(new[] { "a", "", "no-such-county", AzuriteFixture.Key });
            var seen = new List<string>();
            string entered;
            using (new Dialogs(form =>
            {
                seen.Add(Message(form));
                if (form is DALRINOR.Common.WinForms.InputBoxForm)
                {
                    Descendants(form).OfType<TextBox>().Single().Text = typed.Dequeue();
                    Press(form, "OK");
                    // A dialog result still None means the input box refused the text and stayed
                    // open.
                    if (form.DialogResult == DialogResult.None)
                    {
                        seen.Add("refused: " + Descendants(form).OfType<Label>().Last().Text);
                        Descendants(form).OfType<TextBox>().Single().Text = typed.Dequeue();
                        Press(form, "OK");
                    }
                }
                else
                    Press(form, form.Text.StartsWith("Ovewrite") ? "No" : "Yes");
            }))
                entered = CloudServices.EnterRoadsoftCloudKey();

            Assert.Equal(string.Empty, entered);
            Assert.Equal("old-county", SharedUtils.AzureContainerKey);
            Assert.Equal(new[] { "Roadsoft Cloud Key", "Invalid Cloud Key", "Roadsoft Cloud Key", "refused", "Invalid Roadsoft Cloud Key", "Roadsoft Cloud Key", "Ovewrite Roadsoft Cloud Key" },
                seen.Select(s => s.Split(':')[0]));
            Assert.Contains("3 to 63 characters", seen[1]);
            Assert.Contains("Key cannot be zero length.", seen[3]);
        }

        [Fact]
        public void CloudManagementListsTheUploadsByOriginAndDeletesTheChosenOne()
        {
            OnWindowThread();
            var manager = OpenSent(out var db);
            string folder = Path.GetDirectoryName(db.Database);
            string package = Path.ChangeExtension(db.Database, ".ldcz"), mobile = Path.Combine(folder, "RStoLDC_m_2026_04_02_09_15.ldc2rs");
            File.WriteAllText(package, "package");
            File.WriteAllText(mobile, "mobile");
            // The package carries the database statistics metadata and is expected in the first
            // grid. The mobile file has no metadata.
            Upload(_Cloud.ConnectionString, package, VELVATEC.Roadsoft.LDC.LDCUtils.CloudBlobProperties(manager));
            Upload(_Cloud.ConnectionString, mobile, new Dictionary<string, string>());
            var rows = new List<string>();
            bool deleting = false;
            using (var main = TestProgram.MainWindow(manager))
            using (new Dialogs(form =>
            {
                if (!(form is CloudFileManagementForm))
                {
                    rows.Add(Message(form));
                    Press(form, "OK");
                }
            }))
            using (new Dialogs(form =>
            {
                if (form is CloudFileManagementForm management)
                {
                    // While the tab control is disabled, the listing is still loading, and the
                    // form is left for a later call. After the delete, the flag stops a second
                    // pass.
                    if (deleting || !Field<TabControl>(management, "_TabControl").Enabled)
                        return;
                    foreach (var grid in new[] { "_RoadsoftGrid", "_MobileGrid", "_LDCGrid" })
                        rows.AddRange(Field<DataGridView>(management, grid).Rows.Cast<DataGridViewRow>().Select(r => grid + " " + ((System.Data.DataRowView)r.DataBoundItem)["FullFileName"]));
                    var roadsoft = Field<DataGridView>(management, "_RoadsoftGrid");
                    roadsoft.CurrentCell = roadsoft.Rows.Cast<DataGridViewRow>()
                        .First(r => (string)((System.Data.DataRowView)r.DataBoundItem)["FullFileName"] == Path.GetFileName(package)).Cells[0];
                    deleting = true;
                    // The delete asks for confirmation. The other handler records that question
                    // and presses OK.
                    Field<Button>(management, "_DeleteButton").PerformClick();
                    management.Close();
                }
            }))
            {
                main.Show();
                Field<ToolStripMenuItem>(main, "_CloudCleanupMenuItem").PerformClick();
                main.Close();
            }

            Assert.Contains("_RoadsoftGrid " + Path.GetFileName(package), rows);
            Assert.Contains("_MobileGrid " + Path.GetFileName(mobile), rows);
            Assert.Contains(rows, r => r.StartsWith("Delete Roadsoft Upload: Delete the selected Roadsoft upload, " + Path.GetFileNameWithoutExtension(db.Database)));
            Assert.DoesNotContain(Path.GetFileName(package), Blobs());
            Assert.Contains(Path.GetFileName(mobile), Blobs());
        }

        [Fact]
        public void LoginsCloudDownloadListsTheDatabasePackagesAndLoadsTheChosenOne()
        {
            OnWindowThread();
            var manager = OpenSent(out var sent);
            using var named = CoreTests.NameDatabaseInSettings(manager, sent.Database);
            string package = Path.ChangeExtension(sent.Database, ".ldcz"), entry = Path.GetFileNameWithoutExtension(sent.Database) + ".ldcdb";
            // The changed value proves that the loaded database came out of the downloaded
            // package.
            DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(sent, "UPDATE Culvert SET UserCvrtNo = 'From the cloud' WHERE ID = 1");
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
                zip.CreateEntryFromFile(sent.Database, entry);
            Upload(_Cloud.ConnectionString, package, VELVATEC.Roadsoft.LDC.LDCUtils.CloudBlobProperties(manager));
            string downloads = Path.Combine(Path.GetDirectoryName(sent.Database), "downloads");
            Directory.CreateDirectory(downloads);
            manager.Settings.LastLDCCloudDownloadPath = downloads;
            Settings.Default.CloudKey = AzuriteFixture.Key;
            string loaded = Path.Combine(SharedUtils.RSToLDCFolder, entry);
            var seen = new List<string>();
            int waited = 0;

            using (var login = new LoginForm(manager))
            using (new Dialogs(form =>
            {
                var grid = form is CloudImportForm ? Field<DataGridView>(form, "_ExportsGrid") : null;
                if (grid == null)
                {
                    seen.Add(Message(form));
                    Press(form, "OK");
                }
                else if (++waited > 300)
                    form.Close();
                else if (grid.Rows.Count > 0 && seen.Count == 0)
                {
                    // Column 2 holds the blob file name and column 0 the display name, which is
                    // the database name without extension.
                    var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == Path.GetFileName(package));
                    seen.Add((string)row.Cells[0].Value);
                    grid.CurrentCell = row.Cells[0];
                    Field<Button>(form, "_DownloadButton").PerformClick();
                }
            }))
            {
                login.Show();
                Field<Button>(login, "_DownloadDatabase").PerformClick();
                PumpUntil(() => manager.Settings.DBPath == loaded, milliseconds: 20000);
            }

            Assert.Equal(new[] { Path.GetFileNameWithoutExtension(sent.Database) }, seen);
            Assert.Null(manager.ConnectionInfo);
            Assert.Equal(downloads, LDCSettings.Load(LDCManager.SettingsPath).LastLDCCloudDownloadPath);
            Assert.Equal("From the cloud", DALRINOR.Common.DB.PCL.DALUtils.Inline.GetScalar(new SQLiteConnectionInfo(loaded), "SELECT UserCvrtNo FROM Culvert WHERE ID = 1"));
        }

        [Fact]
        public void ExportToTheCloudUploadsThePackageDescribedByTheDatabaseStatistics()
        {
            OnWindowThread();
            var manager = OpenSent(out var db);
            // The row is marked as changed so that the export script includes it.
            DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(db, "UPDATE Culvert SET UserCvrtNo = 'Exported', IsUpdated = 1 WHERE ID = 1");
            // The new blob is found by difference, so blobs left by other tests do not matter.
            var before = Blobs();
            var seen = new List<string>();
            using (new Dialogs(form => { seen.Add(Message(form)); Press(form, "OK"); }))
            using (var export = new ExportForm(manager))
            {
                export.Show();
                Field<RadioButton>(export, "_ExportCloudRadio").Checked = true;
                Call(export, "Export");
                PumpUntil(() => seen.Count > 0, milliseconds: 20000);
                Assert.StartsWith("Export Successful:", seen.Single());
            }

            string uploaded = Blobs().Except(before).Single();
            Assert.Matches(@"^LDCtoRS_\d+_\d{4}_\d\d_\d\d_\d\d_\d\d\.ldc2rs$", uploaded);
            // Task.Run keeps the blocking Result off this thread. Its synchronization context
            // would send awaits back to a window thread that is blocked and not pumping.
            var listing = Task.Run(CloudServices.ListAvailableExportsFromLDCToRoadsoft).Result;
            Assert.Equal(Path.GetFileNameWithoutExtension(db.Database), listing[uploaded].DisplayName);
            string folder = Path.Combine(Path.GetDirectoryName(db.Database), "fetched");
            Task.Run(() => CloudServices.DownloadFile(uploaded, folder)).Wait();
            using (var zip = ZipFile.OpenRead(Path.Combine(folder, uploaded)))
            using (var script = new StreamReader(zip.GetEntry("LDCtoRS.sql").Open()))
                Assert.Contains("N'Exported'", script.ReadToEnd());
            // The upload is removed so that later listings of the container do not include it.
            new AzureStorageHelper(_Cloud.ConnectionString).DeleteFileFromContainer(AzuriteFixture.Key, uploaded);
        }

        [Fact]
        public void DocumentNotStoredLocallyIsFetchedFromTheDocsContainerElseShownAsNotFound()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            var store = new LDCPhotoStoreManager(manager);
            string source = Path.Combine(Path.GetDirectoryName(db.Database), "inspection.txt");
            File.WriteAllText(source, "inspection notes");
            File.WriteAllText(source.Replace("inspection", "other"), "other notes");
            var added = store.AddFile(RoadsoftModuleType.Culvert, 1, source, "notes");
            var missing = store.AddFile(RoadsoftModuleType.Culvert, 1, source.Replace("inspection", "other"), "lost");
            string local = Path.Combine(manager.FileStoreDirectory, added.Hash + ".FSF");
            // Documents live in a second container named after the key with "-docs".
            var docs = new BlobContainerClient(_Cloud.ConnectionString, AzuriteFixture.Key + "-docs");
            docs.CreateIfNotExists();
            docs.GetBlobClient(added.Hash).Upload(new BinaryData(File.ReadAllBytes(local)), true);
            // With the local copy gone, GetFile has to fetch from the docs container, and it
            // writes the file back.
            File.Delete(local);
            // This document is not in the cloud either, so the placeholder picture is returned.
            File.Delete(Path.Combine(manager.FileStoreDirectory, missing.Hash + ".FSF"));

            Assert.Equal("inspection notes", Encoding.UTF8.GetString(store.GetFile(added.Hash).File));
            Assert.Equal("inspection notes", File.ReadAllText(local));
            byte[] shown = store.GetFile(missing.Hash).File;
            Assert.Equal(File.ReadAllBytes(Path.Combine(manager.FileStoreDirectory, "FILE_NOT_FOUND.jpg")), shown);
        }

        [Fact]
        public void StartupFinishesARestoreThatReplacedTheOpenDatabase()
        {
            string database = Path.Combine(SharedUtils.RSToLDCFolder, "restored_" + Guid.NewGuid().ToString("N") + ".ldcdb");
            File.WriteAllText(database, "old database");
            File.WriteAllText(database + "-wal", "old journal");
            File.WriteAllText(database + ".ldcTemp", "restored database");
            // Paths are read up to "EOF", and the line after it is never used.
            File.WriteAllLines(Path.Combine(SharedUtils.RSToLDCFolder, "Replaced_Databases"), new[] { database, database + "-wal", "EOF", "ignored" });

            StartupContext.CleanUpReplacedDatabases().Wait();

            Assert.Equal("restored database", File.ReadAllText(database));
            Assert.False(File.Exists(database + "-wal"));
            Assert.False(File.Exists(database + ".ldcTemp"));
            Assert.False(File.Exists(Path.Combine(SharedUtils.RSToLDCFolder, "Replaced_Databases")));
        }

        /// <summary>A map image of a correction request as the desktop program stores it: a zip of the picture and its world file.</summary>
        static byte[] MapImage()
        {
            var stream = new MemoryStream();
            // The zip writes its directory when disposed, so ToArray has to follow the using.
            // Keeping the stream open allows that.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                using (var bitmap = new System.Drawing.Bitmap(40, 30))
                using (var entry = zip.CreateEntry("map.jpg").Open())
                    bitmap.Save(entry, System.Drawing.Imaging.ImageFormat.Jpeg);
                using (var world = new StreamWriter(zip.CreateEntry("map.jgw").Open()))
                    world.Write("10\n0\n0\n-10\n500005\n399995\n");
            }
            return stream.ToArray();
        }

        [Fact]
        public void FrameworkChangeRequestIsAddedEditedInTheListAndSubmittedToTheService()
        {
            OnWindowThread();
            var manager = TestProgram.Open(TestDatabase.Sample());
            string server = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."), "FWChangeRequestServer.exe", SearchOption.AllDirectories)
                .FirstOrDefault() ?? throw new InvalidOperationException("The stand-in server stubs/FWChangeRequestServer is not built.");
            string received = Path.Combine(Path.GetTempPath(), "ldc-tests", Guid.NewGuid().ToString("N"));
            var change = new VELVATEC.Roadsoft.Shared.OM.FWChange("2026.1") { Image = MapImage() };
            var shown = new List<string>();
            using (new Dialogs(form => { shown.Add(Message(form)); Press(form, "OK"); }))
            using (var add = new FWChangeAddForm(change))
            {
                add.Show();
                change.Title = "Missing cul-de-sac";
                change.SubmissionDescription = "Oak Ct is not on the map.";
                Field<Button>(add, "_OKButton").PerformClick();
            }

            using (var service = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\" " + DALRINOR.Roadsoft.FWChangeRequestUploader.FWChangeRequestService.UploadUrl + " \"" + received + "\"")
                { UseShellExecute = false }))
            using (new Dialogs(form => { shown.Add(Message(form)); Press(form, "OK"); }))
            using (var main = TestProgram.MainWindow(manager))
            {
                try
                {
                    var url = new Uri(DALRINOR.Roadsoft.FWChangeRequestUploader.FWChangeRequestService.UploadUrl);
                    // Waits until the service accepts connections before anything submits to it.
                    PumpUntil(() =>
                    {
                        try
                        {
                            using (new System.Net.Sockets.TcpClient(url.Host, url.Port))
                                return true;
                        }
                        catch (System.Net.Sockets.SocketException)
                        {
                            return false;
                        }
                    }, milliseconds: 20000);
                    main.Show();
                    Field<ToolStripMenuItem>(main, "_FWChangeMenuItem").PerformClick();
                    // The menu opens the list without blocking, so the form is found among the
                    // open forms.
                    var list = Application.OpenForms.OfType<FWChangeListForm>().Single();
                    PumpUntil(() => Field<DataGridView>(list, "_ChangeRequestsDataGridView").Rows.Count == 1, milliseconds: 20000);
                    var listed = Field<VELVATEC.Roadsoft.Shared.OM.FWChange>(list, "_FWChange");
                    Assert.Equal("Missing cul-de-sac", listed.Title);
                    Field<Button>(list, "_ApplyToMapButton").PerformClick();
                    var outline = Field<VELVATEC.Tatuk.ScratchMapLayer>(list, "_OutlineLayer").TGISLayer;
                    var placed = outline.FindFirst(outline.Extent, "ID=" + listed.ID).Extent;
                    // The world file gives 10 units per pixel and the top-left pixel centre at
                    // 500005, 399995. The 40 by 30 picture therefore covers 500000 to 500400 by
                    // 399700 to 400000. The asserted outline lies 8 units beyond that on every
                    // side.
                    Assert.Equal(new[] { 499992d, 399692, 500408, 400008 }, new[] { placed.XMin, placed.YMin, placed.XMax, placed.YMax });
                    listed.PersonalNotes = "Seen on the May drive.";
                    Field<Button>(list, "_SaveButton").PerformClick();
                    var submitting = (Task<bool>)Call(list, "SubmitToCloud", listed);
                    PumpUntil(() => submitting.IsCompleted, milliseconds: 20000);
                    Assert.True(submitting.Result);
                    list.Close();
                }
                finally
                {
                    // The service is killed in finally, so a failed assertion does not leave it
                    // running.
                    if (!service.HasExited)
                        service.Kill();
                }
                main.Close();
            }

            // The whole flow must finish without any message dialog.
            Assert.Empty(shown);
            var saved = VELVATEC.Roadsoft.Shared.OM.FWChange.GetList().Single();
            Assert.Equal("Seen on the May drive.", saved.PersonalNotes);
            Assert.Equal("Oak Ct is not on the map.", saved.SubmissionDescription);
            var request = System.Xml.Linq.XDocument.Load(Directory.GetFiles(received).Single()).Root;
            Assert.Equal("Missing cul-de-sac", request.Element("Title").Value);
            Assert.NotEmpty(request.Element("Image").Value);
        }
    }
}
