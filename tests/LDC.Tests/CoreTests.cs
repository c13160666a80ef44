/*
 * Drives the LDC program's forms end to end against a fresh sample database. A typical test opens
 * the database with TestProgram and often names it in the saved settings. It then shows a form and
 * clicks its buttons or calls its private handlers by reflection. Message boxes and child forms
 * are answered through Dialogs, and the files, settings and database rows left behind are checked.
 * The settings file at LDCManager.SettingsPath and the RSToLDC folder are shared between tests, so
 * some tests delete or clear them first. WithGps and GridRows build inputs and read grids, and
 * CapturingContext keeps errors thrown by async void code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using VELVATEC.Roadsoft.Shared.Forms;
using Xunit;
using static LDC.Tests.TestWindows;

namespace LDC.Tests
{
    /// <summary>The program's own jobs: login and database, backup, export, documents and lookup tables.</summary>
    public class CoreTests
    {
        /// <summary>
        /// The open database named in the settings, and its path and map in its statistics, as the login form finds them once
        /// the program opened it; disposing names none again, so the next start does not reopen it.
        /// </summary>
        internal static IDisposable NameDatabaseInSettings(LDCManager manager, string path)
        {
            // The path is written into the settings' private field, and the statistics' DBPath is
            // set by reflection. This way the login form and the statistics window both point at
            // the database TestProgram opened.
            SetField(manager.Settings, "_DBPath", path);
            typeof(DBStatisticsViewModel).GetProperty("DBPath").SetValue(manager.DBInfo, path);
            // The jurisdiction name is read from the database's own FW_VersionInfo table, so the
            // statistics match the file.
            manager.DBInfo.FrameworkInfo.JurisdictionName = (string)Scalar(manager.ConnectionInfo, "SELECT JurisdictionName FROM FW_VersionInfo");
            // Disposing the guard clears only the settings path. The statistics path and the
            // jurisdiction name stay as set.
            return new Unnamed(manager);
        }

        sealed class Unnamed : IDisposable
        {
            readonly LDCManager _Manager;
            public Unnamed(LDCManager manager) => _Manager = manager;
            /// <summary>
            /// The path is cleared through the DBPath property. A later test that loads the
            /// settings then finds no database named.
            /// </summary>
            public void Dispose() => _Manager.Settings.DBPath = string.Empty;
        }

        [Fact]
        public void LoginMovesTheOldStoredFilesIntoLDCFilesAndKeepsTheCrewAndTheDatabasePath()
        {
            // The settings file is deleted so that the saved values checked at the end come from
            // this login alone.
            File.Delete(LDCManager.SettingsPath);
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using var named = NameDatabaseInSettings(manager, db.Database);
            string folder = Path.GetDirectoryName(db.Database);
            // The old-style folder is named after the database file ("sample"), next to it, and
            // LDCFiles is the folder the files must end up in.
            string legacy = Path.Combine(folder, "sample"), store = Path.Combine(folder, "LDCFiles");
            Directory.CreateDirectory(legacy);
            Directory.CreateDirectory(store);
            File.WriteAllText(Path.Combine(legacy, "AB12.FSF"), "document");
            // The ".NEW" suffix on this file is expected to be dropped by the move (see the
            // assertion after the login).
            File.WriteAllText(Path.Combine(legacy, "inlet.jpg.NEW"), "photo");
            File.WriteAllText(Path.Combine(legacy, "outlet.jpg"), "survey photo");
            // A survey row refers to outlet.jpg by name, and the file keeps that name when it is
            // moved.
            DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO CULV_StreamCrossingSurvey (ID, CulvertID, SurveyDate, PhotoOutlet) VALUES (1, 1, @Date, @Photo)",
                "@Date", new DateTime(2026, 5, 1), "@Photo", "outlet.jpg");

            using (var dialogs = new Dialogs())
            using (var login = new LoginForm(manager))
            {
                login.Show();
                Assert.Equal("sample", Field<TextBox>(login, "_DatabaseTextBox").Text);
                var crew = Field<ComboBox>(login, "_WorkCrewCombobox");
                // The crew is typed with focus in the combo box, and focus then moves to OK before
                // the click, as a user's typing and clicking would do.
                crew.Focus();
                crew.Text = "North crew";
                Field<Button>(login, "_OKButton").Focus();
                Field<Button>(login, "_OKButton").PerformClick();

                // The login passes without any message box.
                Assert.Empty(dialogs.Seen);
                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.False(login.Visible);
            }

            // All three files are now in LDCFiles, and inlet.jpg.NEW has become inlet.jpg.
            Assert.Equal(new[] { "AB12.FSF", "inlet.jpg", "outlet.jpg" }, Directory.GetFiles(store).Select(Path.GetFileName).OrderBy(f => f));
            var saved = LDCSettings.Load(LDCManager.SettingsPath);
            // The database path, the crew and the crew history are all written back to the
            // settings file.
            Assert.Equal(db.Database, saved.DBPath);
            Assert.Equal("North crew", saved.WorkCrew);
            Assert.Contains("North crew", saved.PreviousWorkCrews);
        }

        [Fact]
        public void LoginRefusesAMissingCrewAndADatabaseOfAnotherVersionAndOffersTheExportForAnOlderOne()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using var named = NameDatabaseInSettings(manager, db.Database);
            using (var login = new LoginForm(manager))
            {
                login.Show();
                var ok = Field<Button>(login, "_OKButton");
                // Four message boxes appear in this block, and this Dialogs answers them with "No"
                // and "OK".
                using (var dialogs = new Dialogs("No", "OK"))
                {
                    // A crew of only spaces counts as missing.
                    Field<ComboBox>(login, "_WorkCrewCombobox").Text = "  ";
                    ok.PerformClick();
                    // The stored version is changed behind the manager, and ReadDBVersion is
                    // called by reflection so the manager rereads it before the next click.
                    DALUtils.Inline.ExecuteNonQuery(db, "UPDATE DBVersion SET Version = '2025.9'");
                    Call(manager, "ReadDBVersion", db);
                    Field<ComboBox>(login, "_WorkCrewCombobox").Text = "North crew";
                    ok.PerformClick();
                    // This time the database claims a version newer than the program's.
                    DALUtils.Inline.ExecuteNonQuery(db, "UPDATE DBVersion SET Version = '2027.1'");
                    Call(manager, "ReadDBVersion", db);
                    ok.PerformClick();

                    // The older version is offered the export and is then refused as "Invalid
                    // Database". The newer version is refused outright.
                    Assert.Equal(new[] { "Invalid Work Crew Specified", "Database Out of Date: Export Data?", "Invalid Database", "Invalid Database" },
                        dialogs.Titles);
                    // The fourth message, shown for the newer database, tells the user to update
                    // the LDC.
                    Assert.Contains("Please update the LDC", dialogs.Seen[3]);
                }
                // After every refusal the login form stays open, and its result is still Cancel.
                Assert.True(login.Visible);
                Assert.Equal(DialogResult.Cancel, login.DialogResult);
            }
            // A refused login creates no LDCFiles folder.
            Assert.False(Directory.Exists(Path.Combine(Path.GetDirectoryName(db.Database), "LDCFiles")));
        }

        [Fact]
        public void MainWindowShowsTheStatisticsOfTheOpenDatabase()
        {
            var db = TestDatabase.Sample();
            // Two maintenance rows and one work order are added, so the statistics have known
            // "added" counts to show.
            DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO CULV_Maint (ID, CulvertID) VALUES (1, 1), (2, 1)");
            DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO CULV_WorkOrder (ID, UserWorkOrderID) VALUES (1, 'W1')");
            var manager = TestProgram.Open(db);
            using var named = NameDatabaseInSettings(manager, db.Database);
            var rows = new List<string>();
            using (var main = TestProgram.MainWindow(manager))
            using (new Dialogs(form =>
            {
                rows.Add(form.Text);
                rows.AddRange(GridRows(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_StatusPropertyGrid")));
                form.Close();
                return true;
            }))
            {
                main.Show();
                // The statistics window is opened from the menu and read by the callback above.
                Field<ToolStripMenuItem>(main, "_DBStatisticsMenuItem").PerformClick();
                main.Close();
            }

            Assert.StartsWith("Current DB Statistics v", rows[0]);
            Assert.Contains("Database Information/Database Path:=" + db.Database, rows);
            // The culvert total is compared with a live count from the sample database rather than
            // a fixed number.
            Assert.Contains("Culvert Data/Total Culverts:=" + Scalar(db, "SELECT COUNT(*) FROM Culvert"), rows);
            Assert.Contains("Culvert Data/Maintenance Added:=2", rows);
            Assert.Contains("Culvert Data/Work Orders Added:=1", rows);
        }

        /// <summary>The JPEG with an EXIF block (APP1) holding only the GPS position, as a camera writes it.</summary>
        static byte[] WithGps(byte[] jpeg, double latitude, double longitude)
        {
            var tiff = new MemoryStream();
            var w = new BinaryWriter(tiff);
            void Entry(ushort tag, ushort type, uint count, uint value) { w.Write(tag); w.Write(type); w.Write(count); w.Write(value); }
            w.Write(new byte[] { 0x49, 0x49, 42, 0, 8, 0, 0, 0, 1, 0 });
            Entry(0x8825, 4, 1, 26);
            w.Write(0u);
            w.Write((ushort)4);
            // The GPS directory follows at offset 26, which is the 10 header bytes, one 12-byte
            // entry and a 4-byte terminator. The two letter entries carry the hemisphere letter in
            // the value field itself.
            Entry(1, 2, 2, latitude < 0 ? 'S' : 'N');
            // The GPS directory is 2 count bytes, four 12-byte entries and a 4-byte terminator, so
            // the first rational triple starts at 26 + 54 = 80. Each triple is 3 × 8 bytes, so the
            // second starts at 104.
            Entry(2, 5, 3, 80);
            Entry(3, 2, 2, longitude < 0 ? 'W' : 'E');
            Entry(4, 5, 3, 104);
            w.Write(0u);
            // Each angle is written as degrees/1, minutes/1 and seconds×1000/1000. For example,
            // 84.52 gives 84, 31 and about 12000/1000.
            foreach (double angle in new[] { Math.Abs(latitude), Math.Abs(longitude) })
                foreach (uint part in new[] { (uint)angle, 1u, (uint)(angle * 60 % 60), 1u, (uint)Math.Round(angle * 3600 % 60 * 1000), 1000u })
                    w.Write(part);
            byte[] exif = System.Text.Encoding.ASCII.GetBytes("Exif\0\0").Concat(tiff.ToArray()).ToArray();
            // The APP1 segment is inserted right after the first two bytes of the JPEG. Its length
            // field counts its own two bytes, hence the + 2.
            return jpeg.Take(2).Concat(new byte[] { 0xFF, 0xE1, (byte)((exif.Length + 2) >> 8), (byte)(exif.Length + 2) }).Concat(exif).Concat(jpeg.Skip(2)).ToArray();
        }

        /// <summary>Category/label=value of each row of a property grid.</summary>
        static IEnumerable<string> GridRows(VisualHint.SmartPropertyGrid.PropertyGrid grid)
        {
            // Leaf rows become "path/label=value", and categories add their name and a slash. This
            // produces strings such as "Culvert Data/Maintenance Added:=2".
            IEnumerable<string> Rows(VisualHint.SmartPropertyGrid.Property property, string path)
            {
                var children = Field<List<VisualHint.SmartPropertyGrid.Property>>(property, "ChildList");
                string name = path + property.DisplayName;
                return children.Count == 0
                    ? new[] { name + "=" + property.Value?.DisplayString }
                    : children.SelectMany(c => Rows(c, name + "/"));
            }
            // The grid's private Roots and ChildList lists are read by reflection.
            return Field<List<VisualHint.SmartPropertyGrid.Property>>(grid, "Roots").SelectMany(r => Rows(r, string.Empty));
        }

        [Fact]
        public void BackupZipsTheDatabaseAndStoredFilesAndTheLoginRestoresIt()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using var named = NameDatabaseInSettings(manager, db.Database);
            // The memo marks culvert 1, so the restored copy can be recognised later.
            DALUtils.Inline.ExecuteNonQuery(db, "UPDATE Culvert SET Memo = 'Backed up' WHERE ID = 1");
            Directory.CreateDirectory(manager.FileStoreDirectory);
            File.WriteAllText(Path.Combine(manager.FileStoreDirectory, "CD34.FSF"), "stored document");
            string target = Path.Combine(Path.GetDirectoryName(db.Database), "backups");

            // The backups folder does not exist yet. A "Backup Path" message comes before "Backup
            // Created", and the answers let the backup go on into that folder.
            using (var dialogs = new Dialogs("Yes", "OK"))
            using (var backup = new BackupForm(manager))
            {
                backup.Show();
                Field<ComboBox>(backup, "_PathComboBox").Text = target;
                Field<Button>(backup, "_BackupButton").PerformClick();
                Assert.Equal(new[] { "Backup Path", "Backup Created" }, dialogs.Titles);
            }
            string zip = Directory.GetFiles(target).Single();
            // The backup's name is "LDC_BKUP_", a four-digit year and four two-digit parts, with
            // the .ldcz extension.
            Assert.Matches(@"LDC_BKUP_\d{4}_\d\d_\d\d_\d\d_\d\d\.ldcz$", zip);
            Assert.Contains(target, LDCSettings.Load(LDCManager.SettingsPath).RecentBackupPaths);

            string restored = Path.Combine(SharedUtils.RSToLDCFolder, "sample.ldcdb");
            // Any earlier restored database and its stored document are removed, so the checks
            // below see only what this restore writes.
            foreach (var file in Directory.GetFiles(SharedUtils.RSToLDCFolder, "sample.ldcdb*"))
                File.Delete(file);
            File.Delete(Path.Combine(SharedUtils.RSToLDCFolder, "LDCFiles", "CD34.FSF"));
            var context = new CapturingContext();
            var previous = SynchronizationContext.Current;
            using (new Dialogs("No"))
            using (var login = new LoginForm(manager, true))
            {
                login.Show();
                // LoadDatabase is run with CapturingContext installed, so its posted continuations
                // run inline and their exception is kept. The previous context is put back in
                // finally.
                SynchronizationContext.SetSynchronizationContext(context);
                try
                {
                    Call(login, "LoadDatabase", zip);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }

            // The restore ends with an error that mentions a license. The next two checks show
            // that the database and the stored document were restored anyway.
            Assert.Contains("License", context.Error?.Message ?? "");
            Assert.Equal("Backed up", Scalar(new DALRINOR.Entity.Storage.SQLite.SQLiteConnectionInfo(restored), "SELECT Memo FROM Culvert WHERE ID = 1"));
            Assert.Equal("stored document", File.ReadAllText(Path.Combine(SharedUtils.RSToLDCFolder, "LDCFiles", "CD34.FSF")));
        }

        [Fact]
        public void ExportWritesTheChangedRowsAndTheNewStoredFilesIntoAPackageTheDesktopReads()
        {
            // Deleting the settings ensures the recent export paths hold only this run's target.
            File.Delete(LDCManager.SettingsPath);
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using var named = NameDatabaseInSettings(manager, db.Database);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            // The culvert data layer is pointed at the test database, so Culvert(1).Save() writes
            // there.
            VELVATEC.Roadsoft.Culvert.OM.PCL.DAL.OMDAL = new VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL.CulvertSQLiteDataAccessLayer(db);
            // The memo contains an apostrophe, which the export script has to double.
            var culvert = new VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert(1) { Memo = "Outlet's apron washed out" };
            culvert.Save();
            string photo = Path.Combine(Path.GetDirectoryName(db.Database), "apron.txt");
            File.WriteAllText(photo, "apron notes");
            var stored = new LDCPhotoStoreManager(manager).AddFile(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Culvert, 1, photo, "");
            string target = Path.Combine(Path.GetDirectoryName(db.Database), "exports");
            Directory.CreateDirectory(target);

            using (var dialogs = new Dialogs("OK"))
            using (var export = new ExportForm(manager))
            {
                export.Show();
                Field<ComboBox>(export, "_PathComboBox").Text = target;
                Field<Button>(export, "_ExportButton").PerformClick();
                Assert.Equal(new[] { "Export Created" }, dialogs.Titles);
            }

            string package = Directory.GetFiles(target).Single();
            // The package is named "LDCtoRS_", a number, then the date and time parts, with the
            // .ldc2rs extension.
            Assert.Matches(@"LDCtoRS_\d+_\d{4}_\d\d_\d\d_\d\d_\d\d\.ldc2rs$", package);
            Assert.True(VELVATEC.Roadsoft.Shared.LDCUtils.LDCExportContainsData(package));
            Assert.Contains(target, LDCSettings.Load(LDCManager.SettingsPath).RecentExportPaths);
            using (var zip = System.IO.Compression.ZipFile.OpenRead(package))
            {
                // The package holds exactly the script and one stored file, named by the hash of
                // the added file.
                Assert.Equal(new[] { "LDCtoRS.sql", stored.Hash + ".FSF" }.OrderBy(n => n), zip.Entries.Select(e => e.FullName).OrderBy(n => n));
                string script;
                using (var reader = new StreamReader(zip.GetEntry("LDCtoRS.sql").Open()))
                    script = reader.ReadToEnd();
                var culvertRows = script.Split('\n').Where(l => l.StartsWith("INSERT INTO [#LDC_Culvert] ")).ToList();
                // There is one culvert INSERT for each row flagged as adjusted, deleted, updated
                // or new.
                Assert.Equal(Convert.ToInt32(Scalar(db, "SELECT COUNT(*) FROM Culvert WHERE IsAdjusted=1 OR IsDeleted=1 OR IsUpdated=1 OR IsNew=1")), culvertRows.Count);
                // The apostrophe appears doubled inside an N'...' literal.
                Assert.Contains(culvertRows, l => l.Contains("N'Outlet''s apron washed out'"));
                Assert.Contains("CREATE TABLE [#LDC_DBVersion]", script);
                Assert.Contains("INSERT INTO [#LDC_FS_FileStore] ", script);
            }
        }

        [Fact]
        public void ExportCarriesTheGpsLogOfTheEmulatedDrive()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using var named = NameDatabaseInSettings(manager, db.Database);
            // The position of map annotation 1 is the place the emulated drive goes to.
            var note = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            string target = Path.Combine(Path.GetDirectoryName(db.Database), "exports");
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                TestWindows.DriveGps(main, manager, Convert.ToDouble(note["Latitude"]), Convert.ToDouble(note["Longitude"])).Close();
                using (var dialogs = new Dialogs("Yes", "OK"))
                using (var export = new ExportForm(manager))
                {
                    export.Show();
                    Field<ComboBox>(export, "_PathComboBox").Text = target;
                    Field<Button>(export, "_ExportButton").PerformClick();
                    // Unlike the export without a drive, this one first shows an "Export to
                    // Roadsoft" message, which is answered Yes.
                    Assert.Equal(new[] { "Export to Roadsoft", "Export Created" }, dialogs.Titles);
                }
                main.Close();
            }

            string package = Directory.GetFiles(target).Single();
            Assert.True(VELVATEC.Roadsoft.Shared.LDCUtils.LDCExportContainsGPSLogs(package));
            using (var zip = System.IO.Compression.ZipFile.OpenRead(package))
            using (var log = new StreamReader(zip.Entries.Single(e => e.FullName.EndsWith(".log")).Open()))
            {
                // The first line of the log is split on commas. Fields 1 and 2 are read with the
                // invariant culture and compared with the drive target to 5 decimals.
                var position = log.ReadLine().Split(',');
                Assert.Equal(Convert.ToDouble(note["Latitude"]), double.Parse(position[1], System.Globalization.CultureInfo.InvariantCulture), 5);
                Assert.Equal(Convert.ToDouble(note["Longitude"]), double.Parse(position[2], System.Globalization.CultureInfo.InvariantCulture), 5);
            }
        }

        [Fact]
        public void DocumentsOfTheSelectedSupportAreStoredRenamedSearchedAndDeleted()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            string folder = Path.GetDirectoryName(db.Database);
            string report = Path.Combine(folder, "inspection report.txt"), photo = Path.Combine(folder, "post.jpg");
            File.WriteAllText(report, "cracked base");
            using (var image = new System.Drawing.Bitmap(40, 30))
                image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The photo is given an EXIF GPS position, so the store can record where it was taken.
            File.WriteAllBytes(photo, WithGps(File.ReadAllBytes(photo), 42.65, -84.52));
            using (var dialogs = new Dialogs("Yes"))
            using (var main = TestProgram.MainWindow(manager, new VELVATEC.Roadsoft.LDC.Sign.SignPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign);
                var layer = (LDCSqlMapLayer)manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(DALRINOR.Roadsoft.Shared.PCL.RoadsoftLayerType.Sign)];
                // Selecting sign 1 on the map makes the documents form list that sign's documents.
                // DoEvents then lets the selection handlers run.
                layer.SelectShape(Convert.ToInt32(Scalar(db, "SELECT UID FROM TTK_Sign_FEA WHERE ID = 1")), true);
                Application.DoEvents();
                var docs = Property<DocsForm>(window, "DocsForm");
                var data = Field<IModuleDataManager>(docs, "_DataManager");
                var grid = Field<DataGridView>(docs, "dataGrid");

                // The private AddItems overload that takes file paths is invoked by reflection, as
                // a drop or browse would add files.
                typeof(DocsForm).GetMethod("AddItems", Any, null, new[] { typeof(string[]) }, null).Invoke(docs, new object[] { new[] { report, photo } });
                data.UpdateFeature();
                // Column 1 of the documents grid holds the file name.
                Assert.Equal(new[] { "inspection report.txt", "post.jpg" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
                var position = DALUtils.Inline.GetDataTable(new DALRINOR.Entity.Storage.SQLite.SQLiteConnectionInfo(db.Database), "SELECT Latitude, Longitude FROM PS_PhotoStore").Rows[0];
                // The stored position matches the EXIF values written above, rounded to 5
                // decimals.
                Assert.Equal(new[] { 42.65, -84.52 }, new[] { (double)position["Latitude"], (double)position["Longitude"] }.Select(d => Math.Round(d, 5)));

                grid.ClearSelection();
                grid.Rows[0].Selected = true;
                // The first row is renamed through the menu handler, then committed by pressing
                // Return in the edit box. Yes answers the confirmation.
                Call(docs, "toolStripMenuItemRename_Click", null, EventArgs.Empty);
                var edit = Field<TextBox>(docs, "_EditFileName");
                edit.Text = "base report.txt";
                Call(docs, "_EditFileName_KeyDown", edit, new KeyEventArgs(Keys.Return));

                // The search is upper case, so the match ignores case. The filter is applied
                // later, so messages are pumped for up to 3 seconds until the second row hides.
                Field<TextBox>(docs, "_SearchTextBox").Text = "BASE";
                PumpUntil(() => !grid.Rows[1].Visible, milliseconds: 3000);
                Assert.Equal(new[] { "base report.txt" }, grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Cells[1].Value));

                grid.ClearSelection();
                // The row hidden by the filter (post.jpg) is deleted.
                grid.Rows[1].Selected = true;
                Call(docs, "ToolStripMenuItemDelete_Click", null, EventArgs.Empty);
                // Each seen message is compared only up to and including its " | " separator, so
                // only the titles are checked.
                Assert.Equal(new[] { "Change File Name? | ", "Delete Document | " }, dialogs.Seen.Select(d => d.Substring(0, d.IndexOf(" | ") + 3)));
                // The Yes answers are disposed of here, so the Details helper's own Dialogs
                // handles the forms that come next.
                dialogs.Dispose();
                Assert.Equal(1L, Count(db, "SELECT COUNT(*) FROM FS_FileStore WHERE OriginalFileName = 'base report.txt'"));

                string[] details = null;
                // Details waits until the background worker has finished and the list is down to
                // one row. It then opens Details for that row and acts once, only when the info
                // grid has loaded through its Comment row. After that it closes the form.
                void Details(Action<VisualHint.SmartPropertyGrid.PropertyGrid> act)
                {
                    bool done = false;
                    // The list is reloaded when Details closes.
                    PumpUntil(() => !Field<System.ComponentModel.BackgroundWorker>(docs, "backgroundWorker").IsBusy && grid.Rows.Count == 1);
                    grid.Rows[0].Selected = true;
                    using (var shown = new Dialogs(form =>
                    {
                        // Other forms are left unhandled by this callback.
                        if (!(form is VELVATEC.LDC.Core.DocAssetInfoForm))
                            return false;
                        var info = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_InfoGrid");
                        if (!done && info.LastProperty.Property?.DisplayName == "Comment")
                        {
                            done = true;
                            act(info);
                            form.Close();
                        }
                        return true;
                    }))
                    {
                        Click(docs, "ToolStripMenuItemDetails_Click");
                        Assert.True(shown.Seen.Count == 0, string.Join("\n", shown.Seen));
                    }
                }
                Details(info =>
                {
                    foreach (var (label, text) in new[] { ("Comment", "kerb side"), ("Filename", "kerb report.txt") })
                    {
                        // Each value is edited as a user would: the editor is opened, its text
                        // set, and the editor hidden with the commit flag.
                        Call(info, "ShowEditor", Row(info, label).Property);
                        Field<Control>(info, "_Editor").Text = text;
                        Call(info, "HideEditor", true);
                    }
                    // Messages are pumped until the comment reaches the database.
                    PumpUntil(() => Count(db, "SELECT COUNT(*) FROM FS_FileStore WHERE Comment = 'kerb side'") == 1, "the details were not saved");
                });
                // Details is opened again to read the values back after the reload.
                Details(info => details = new[] { "Filename", "Comment" }.Select(label => Row(info, label).Property.Value.DisplayString).ToArray());
                Assert.Equal(new[] { "kerb report.txt", "kerb side" }, details);
                main.Close();
            }

            // A fresh connection checks what was actually written to the file.
            var reopened = new DALRINOR.Entity.Storage.SQLite.SQLiteConnectionInfo(db.Database);
            var stored = DALUtils.Inline.GetDataTable(reopened, "SELECT s.ID, s.OriginalFileName, s.Comment, s.Hash FROM FS_FileStore s JOIN FS_Features f ON f.FSID = s.ID " +
                "WHERE f.ModuleID = @Module AND f.FeatureID = 1 AND f.Status <> 2", "@Module", DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign.ID).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(new object[] { "kerb report.txt", "kerb side" }, new[] { stored["OriginalFileName"], stored["Comment"] });
            string storedFile = Path.Combine(manager.FileStoreDirectory, stored["Hash"] + ".FSF");
            // The deleted photo's file is gone, and only the renamed report's file is left in the
            // store.
            Assert.Equal(new[] { storedFile }, Directory.GetFiles(manager.FileStoreDirectory));
            // Renaming changed only the recorded name, not the stored content.
            Assert.Equal("cracked base", File.ReadAllText(storedFile));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT IsUpdated FROM SIGN_Support WHERE ID = 1")));

            // Once the stored file is deleted, GetFile returns the bytes of FILE_NOT_FOUND.jpg
            // from the store folder instead.
            File.Delete(storedFile);
            var missing = new LDCPhotoStoreManager(manager).GetFile(Convert.ToInt32(stored["ID"]), DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign, 1);
            byte[] shown = ((LDCFileStoreFile)missing).File;
            Assert.Equal(File.ReadAllBytes(Path.Combine(manager.FileStoreDirectory, "FILE_NOT_FOUND.jpg")), shown);
        }

        [Fact]
        public void DocumentsListReloadedWhileThumbnailsLoadKeepsItsRowsAndDeletesEverySelectedDocument()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            string folder = Path.GetDirectoryName(db.Database);
            var store = new LDCPhotoStoreManager(manager);
            var sign = DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign;
            foreach (var name in new[] { "a.txt", "b.txt", "c.txt" })
            {
                File.WriteAllText(Path.Combine(folder, name), name);
                store.AddFile(sign, 1, Path.Combine(folder, name), "");
            }
            for (int i = 0; i < 20; i++)
            {
                string photo = Path.Combine(folder, "post " + i + ".jpg");
                // Each photo has a different width, so no two photos have the same bytes.
                using (var image = new System.Drawing.Bitmap(40 + i, 30))
                    image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
                store.AddPhoto(sign, 1, photo);
            }
            using (var dialogs = new Dialogs("Yes"))
            using (var main = TestProgram.MainWindow(manager, new VELVATEC.Roadsoft.LDC.Sign.SignPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(sign);
                var layer = (LDCSqlMapLayer)manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(DALRINOR.Roadsoft.Shared.PCL.RoadsoftLayerType.Sign)];
                layer.SelectShape(Convert.ToInt32(Scalar(db, "SELECT UID FROM TTK_Sign_FEA WHERE ID = 1")), true);
                Application.DoEvents();
                var docs = Property<DocsForm>(window, "DocsForm");
                var grid = Field<DataGridView>(docs, "dataGrid");
                var worker = Field<System.ComponentModel.BackgroundWorker>(docs, "backgroundWorker");
                // The first load, including its thumbnails, must finish before the quick reloads
                // below.
                PumpUntil(() => !worker.IsBusy);

                // A quick selection change: the list is reloaded while the thumbnails are being read.
                Call(docs, "_DataManager_CurrentDataChanged", null, EventArgs.Empty);
                // The test waits up to 10 seconds for the first queued photo's thumbnail, then
                // reloads again while the worker is still reading.
                var first = Field<Dictionary<DataGridViewRow, LDCPhotoStoreFile>>(docs, "_LoadLater").Values.First();
                SpinWait.SpinUntil(() => first.HasThumbnail, 10000);
                Call(docs, "_DataManager_CurrentDataChanged", null, EventArgs.Empty);
                // After the overlapping reloads there are still 3 documents plus 20 photos, and no
                // error was shown.
                Assert.Equal(23, grid.Rows.Count);
                PumpUntil(() => !worker.IsBusy);
                Assert.Empty(dialogs.Seen);

                grid.ClearSelection();
                foreach (DataGridViewRow row in grid.Rows)
                    row.Selected = row.Cells[1].Value.ToString().EndsWith(".txt");
                Call(docs, "ToolStripMenuItemDelete_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Delete Document" }, dialogs.Titles);
                Assert.Equal(20, grid.Rows.Cast<DataGridViewRow>().Count(r => r.Cells[1].Value.ToString().EndsWith(".jpg")));
                Assert.Equal(20, grid.Rows.Count);
                // None of the .txt documents is still linked to sign 1 through the query below.
                Assert.Equal(0L, Count(db, "SELECT COUNT(*) FROM FS_FileStore s JOIN FS_Features f ON f.FSID = s.ID " +
                    "WHERE f.ModuleID = @Module AND f.FeatureID = 1 AND f.Status <> 2 AND s.OriginalFileName LIKE '%.txt'", "@Module", sign.ID));
                main.Close();
            }
        }

        [Fact]
        public void StoredDocumentsAndPhotosWrittenOutKeepAFileAlreadyThereUnlessToldToOverwriteIt()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            string folder = Path.GetDirectoryName(db.Database), target = Path.Combine(folder, "out");
            Directory.CreateDirectory(target);
            string report = Path.Combine(folder, "report.txt"), photo = Path.Combine(folder, "post.jpg");
            File.WriteAllText(report, "cracked base");
            using (var image = new System.Drawing.Bitmap(40, 30))
                image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
            var store = new LDCPhotoStoreManager(manager);
            var culvert = DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Culvert;
            // The loop covers one stored document and one stored photo, and each is written into a
            // folder that already has a file of that name.
            foreach (var (file, source) in new[] { (store.AddFile(culvert, 1, report, ""), report), (store.AddPhoto(culvert, 1, photo), photo) })
            {
                string copy = Path.Combine(target, Path.GetFileName(source));
                File.WriteAllText(copy, "kept");
                // Without the overwrite flag, WriteFile returns the path but leaves the existing
                // file as it was.
                Assert.Equal(copy, file.WriteFile(target));
                Assert.Equal("kept", File.ReadAllText(copy));
                file.WriteFile(target, true);
                // With the overwrite flag, the copy now holds the source's bytes.
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(copy));
            }
        }

        [Fact]
        public void DetailsShowEachSelectedPhotoWithoutTouchingThePictureFromTheLoadingThread()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            var store = new LDCPhotoStoreManager(manager);
            // One wide and one tall photo mean the shown picture's shape tells which photo loaded.
            foreach (var (name, width, height) in new[] { ("wide.jpg", 40, 30), ("tall.jpg", 30, 40) })
            {
                string photo = Path.Combine(Path.GetDirectoryName(db.Database), name);
                using (var image = new System.Drawing.Bitmap(width, height))
                    image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
                store.AddPhoto(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign, 1, photo);
            }
            string broken = Path.Combine(Path.GetDirectoryName(db.Database), "broken.jpg");
            File.WriteAllText(broken, "not a picture");
            // A text file saved with a .jpg name is stored as a file whose bytes are not a
            // picture.
            store.AddFile(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign, 1, broken, "");
            // Listed as the documents window lists them; broken.jpg is a stored photo whose bytes are no picture.
            var photos = store.GetFiles(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign, 1).ToList();
            var details = new VELVATEC.LDC.Core.DocAssetInfoForm(photos, store, DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign);
            // Cross-thread checks are turned on, so setting the picture from the loading thread
            // would throw. They are turned off again in finally.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (var dialogs = new Dialogs("OK"))
                {
                    details.Show();
                    var picture = Field<PictureBox>(details, "_pictureBox");
                    var worker = Field<System.ComponentModel.BackgroundWorker>(details, "backgroundWorker");
                    PumpUntil(() => picture.Image?.Width > picture.Image?.Height && !worker.IsBusy, "the first photo was not shown");
                    var grid = Field<DataGridView>(details, "_ValuesGrid");
                    grid.CurrentCell = grid.Rows[1].Cells[1];
                    // The wait also stops on any message box, so a failure does not run out the
                    // timeout, and the next line then asserts that none appeared.
                    PumpUntil(() => picture.Image?.Width < picture.Image?.Height && !worker.IsBusy || dialogs.Seen.Count > 0, "the second photo was not shown");
                    Assert.Empty(dialogs.Seen);
                    // The second photo selected again while the first still loads.
                    grid.CurrentCell = grid.Rows[0].Cells[1];
                    grid.CurrentCell = grid.Rows[1].Cells[1];
                    PumpUntil(() => !worker.IsBusy);
                    Assert.True(picture.Image.Width < picture.Image.Height, "the photo loading first was shown for the one selected");
                    Assert.Equal("tall.jpg", Row(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(details, "_InfoGrid"), "Filename").Property.Value.DisplayString);
                    grid.CurrentCell = grid.Rows[2].Cells[1];
                    PumpUntil(() => dialogs.Seen.Count > 0 && !worker.IsBusy, "a broken photo gave no error");
                    // The broken file produces an error naming it, and the picture is cleared.
                    Assert.Contains("(broken.jpg) does not appear to be a valid image format", dialogs.Seen.Single());
                    Assert.Null(picture.Image);
                }
            }
            finally
            {
                details.Close();
                Control.CheckForIllegalCrossThreadCalls = false;
            }
        }

        [Fact]
        public void DetailsSaveEachEditedCommentWhenAnotherFileIsSelectedRightAway()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            Directory.CreateDirectory(manager.FileStoreDirectory);
            var store = new LDCPhotoStoreManager(manager);
            var files = new List<LDCDocStoreFile>();
            foreach (var name in new[] { "first.txt", "second.txt" })
            {
                string file = Path.Combine(Path.GetDirectoryName(db.Database), name);
                File.WriteAllText(file, name);
                files.Add((LDCDocStoreFile)store.AddFile(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign, 1, file, ""));
            }
            var details = new VELVATEC.LDC.Core.DocAssetInfoForm(files, store, DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Sign);
            using (var dialogs = new Dialogs("OK"))
            {
                details.Show();
                var info = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(details, "_InfoGrid");
                var worker = Field<System.ComponentModel.BackgroundWorker>(details, "backgroundWorker");
                var grid = Field<DataGridView>(details, "_ValuesGrid");
                // Each row's comment is edited only after its info grid has loaded through the
                // Comment row.
                foreach (var (row, comment) in new[] { (0, "leaning"), (1, "faded") })
                {
                    grid.CurrentCell = grid.Rows[row].Cells[1];
                    PumpUntil(() => info.LastProperty.Property?.DisplayName == "Comment" && !worker.IsBusy);
                    Edit(info, "Comment", comment);
                }
                // Selecting another file straight after the second edit must still save it. The
                // test waits until both comments are in the database.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                PumpUntil(() => Count(db, "SELECT COUNT(*) FROM FS_FileStore WHERE Comment IN ('leaning', 'faded')") == 2, "an edit was lost");
                Assert.Empty(dialogs.Seen);
                details.Close();
            }
        }

        [Fact]
        public void LinearMarkColourAddedInTheLookupEditorIsStored()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            var colours = VELVATEC.Roadsoft.PavementMark.OM.Lookups.ColorLookup;
            bool added = false, saved = false;
            var listed = new List<string>();
            using (var main = TestProgram.MainWindow(manager, new VELVATEC.LDC.PavementMark.Linear.LinearPavementMarkPluginManager()))
            using (var dialogs = new Dialogs(form =>
            {
                // The first table editor gets an Add click, and the first value editor is filled
                // in and saved. Later value editors are closed, and a later call for a table
                // editor records its descriptions and closes it.
                switch (form)
                {
                    case EnhancedLookupTableEditForm table when !added:
                        added = true;
                        // The click is posted with BeginInvoke, so it runs after this callback
                        // returns and once the form handles messages.
                        table.BeginInvoke(new Action(() => Field<Button>(table, "_AddButton").PerformClick()));
                        return true;
                    case EnhancedLookupValueEditForm editor when !saved:
                        saved = true;
                        editor.LookupValue.Description = "Lime";
                        editor.LookupValue.Abbreviation = "LM";
                        editor.BeginInvoke(new Action(() => Field<Button>(editor, "_SaveButton").PerformClick()));
                        return true;
                    case EnhancedLookupValueEditForm editor:
                        editor.Close();
                        return true;
                    case EnhancedLookupTableEditForm table:
                        listed.AddRange(Field<DataGridView>(table, "_DefinitionEditGridView").Rows.Cast<DataGridViewRow>()
                            .Select(r => ((EnhancedLookupValue)r.DataBoundItem).Description));
                        table.Close();
                        return true;
                }
                return false;
            }))
            {
                main.Show();
                main.InstancePluginForm(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.LinearPavementMarking);
                // The colour lookup is refreshed from the test database before it is edited.
                colours.Refresh();
                EnhancedLookupTableEditForm.ShowDialogSingleModule(VELVATEC.Roadsoft.PavementMark.OM.Lookups.Instance().ModuleType.Name, colours, ModulePermissions.ReadWrite);
                Assert.Empty(dialogs.Seen);
                main.Close();
            }

            Assert.Contains("Lime", listed);
            Assert.Equal("LM", Scalar(new DALRINOR.Entity.Storage.SQLite.SQLiteConnectionInfo(db.Database), "SELECT Abbreviation FROM LMARK_zlk_Color WHERE Description = 'Lime'"));
            var yellowAgain = new VELVATEC.Roadsoft.PavementMark.OM.Linear.ColorLookupValue { Description = "Lemon", Color = System.Drawing.Color.Yellow };
            // A new value with the colour yellow fails validation, even though its description is
            // new.
            Assert.False(yellowAgain.IsValid());
        }

        [Fact]
        public void ErrorsAreShownInADialogThatClosesAndGridsSortTheirBindingLists()
        {
            using (var dialogs = new Dialogs("OK"))
            using (var owner = new Form())
            {
                owner.Show();
                // DisplayException with an owner shows an "Error" message box that contains the
                // exception's message.
                new InvalidOperationException("Layer could not be opened").DisplayException(owner);
                Assert.Equal(new[] { "Error" }, dialogs.Titles);
                Assert.Contains("Layer could not be opened", dialogs.Seen[0]);

                var list = new DALRINOR.Common.WinForms.BindingLists.SortableBindingList<System.IO.FileInfo>(
                    new[] { "b.txt", "c.txt", "a.txt" }.Select(n => new System.IO.FileInfo(n)).ToList());
                var grid = new DataGridView { DataSource = list };
                // The grid is added to the shown form so it binds and creates its Name column
                // before sorting.
                owner.Controls.Add(grid);
                grid.Sort(grid.Columns["Name"], System.ComponentModel.ListSortDirection.Descending);
                // Sorting the grid reorders the SortableBindingList itself.
                Assert.Equal(new[] { "c.txt", "b.txt", "a.txt" }, list.Select(f => f.Name));
            }
        }

        /// <summary>Runs what an async void method posts back, keeping the error it throws there.</summary>
        sealed class CapturingContext : SynchronizationContext
        {
            /// <summary>
            /// Holds the last exception thrown by a posted callback, and stays null when none
            /// threw.
            /// </summary>
            public Exception Error;

            /// <summary>
            /// Post runs the callback at once on the calling thread instead of queueing it, so the
            /// code that posted it has finished by the time control returns.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    d(state);
                }
                catch (Exception ex)
                {
                    Error = ex;
                }
            }
        }
    }
}
