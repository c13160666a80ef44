using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DALRINOR.LDC.Core;
using DALRINOR.Roadsoft.Custom.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;
using VELVATEC.Common.DB;
using VELVATEC.LDC.PavementMark.Linear;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using Xunit;
using static LDC.Tests.TestWindows;

namespace LDC.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseHoldsTheVersionTheLoginAcceptsAndTheModuleTables()
        {
            var db = TestDatabase.Create(RoadsoftModuleType.Culvert);
            // The version written must be one the login accepts, so this string moves together
            // with that check.
            Assert.Equal("2026.3", DALUtils.Inline.GetScalar(db, "SELECT Version FROM DBVersion"));
            Assert.True(CommonDBUtils.TableExists(db, "Culvert"));
            Assert.True(CommonDBUtils.TableExists(db, "zlkCULV_Shape"));
            // Only the chosen module's tables are created.
            Assert.False(CommonDBUtils.TableExists(db, "SIGN_Support"));
            VELVATEC.Roadsoft.Shared.LDCUtils.PopulateRoadsoftSpecsTable(db, null, true, "office", "RS", "pw", "crew", "pw");
            Assert.Equal("office", DALUtils.Inline.GetScalar(db, "SELECT Server FROM DBRoadsoftSpecs"));
        }

        [Fact]
        public void GetDataSetReadsTheNumberOfResultTablesItIsGiven()
        {
            // Three statements but a count of 2: only the first two result sets are read, so C
            // never appears.
            using (var set = DALUtils.Inline.GetDataSet(TestDatabase.Create(), "SELECT 1 AS A; SELECT 2 AS B; SELECT 3 AS C", 2))
                Assert.Equal(new[] { "A", "B" }, set.Tables.Cast<System.Data.DataTable>().Select(t => t.Columns[0].ColumnName));
        }

        [Fact]
        public void ModuleLookupLoadsItsZlkTableWithUnknownAndUndefinedLast()
        {
            var db = TestDatabase.Create(RoadsoftModuleType.Culvert);
            foreach (var (code, description) in new[] { (1, "Unknown"), (2, "Culvert"), (3, "Undefined"), (4, "Box") })
                DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO zlkCULV_Shape (Code, Description, Abbreviation) VALUES (@Code, @Description, @Description)",
                    "@Code", code, "@Description", description);

            // Refresh is needed so the lookup reads the rows inserted above.
            Lookups.ShapeLookup.Refresh();
            var shapes = Lookups.ShapeLookup.ToArray();

            // Box and Culvert come first in that order, even though Box has the higher code.
            // Unknown and Undefined are always kept last.
            Assert.Equal(new[] { "Box", "Culvert", "Unknown", "Undefined" }, shapes.Select(s => s.Description));
            // GetByID goes by code, not by position in the sorted list.
            Assert.Equal("Culvert", Lookups.ShapeLookup.GetByID(2).Description);
        }

        /// <summary>
        /// These providers give drainage structures and the custom modules their own connections,
        /// which must follow the swap too.
        /// </summary>
        static readonly Type[] MirrorProviders = { typeof(EntityMirrorDrainageStructureProvider), typeof(CustomPointModuleProvider), typeof(CustomLineModuleProvider) };

        /// <summary>
        /// "Browse for LDC database" from the main window: the program closes the module windows, opens the
        /// database picked and restarts (splash, login) in the same process. The licence check refuses the sample, so the
        /// restart begins again behind it on B, keeping everything the first database left; the module then shows B.
        /// </summary>
        [Fact]
        public void BrowsingToAnotherDatabaseShowsItsLookupsAssetsLayersAndModules()
        {
            var a = TestDatabase.Sample();
            var b = TestDatabase.Sample();
            DALUtils.Inline.ExecuteNonQuery(b, "INSERT INTO LMARK_zlk_Color (ID, Name, Description, Abbreviation, UserDefined, Multiplier) VALUES (3, 'Blue', 'Blue', 'B', 0, @Argb)",
                "@Argb", System.Drawing.Color.Blue.ToArgb());
            DALUtils.Inline.ExecuteNonQuery(b, "INSERT INTO LMARK_LinearPartial (ID, Name, Description, Abbreviation, UserDefined, LineStyle, Color, UseShapeA) VALUES (5, 'Solid blue', 'Solid blue', 'SB', 0, 0, 3, 0)");
            DALUtils.Inline.ExecuteNonQuery(b, "INSERT INTO LMARK_LinearType (ID, Name, Description, Abbreviation, UserDefined, DisplayPriority, SafetyPriority, LeftPartial, RightPartial, IsDouble) " +
                "VALUES (5, 'Blue parking line', 'Blue parking line', 'LT5', 1, 5, 3, 5, 5, 0)");
            DALUtils.Inline.ExecuteNonQuery(b, "UPDATE LMARK_Linear SET MarkType = 5 WHERE ID = 11");
            DALUtils.Inline.ExecuteNonQuery(b, "UPDATE [dbo.zlkMAP_LayerDefaults] SET DescriptiveName = 'Catch basins', Color = 1193046 WHERE Name = 'Drainage Structure'");

            using (var w = new ModuleWindow(TestProgram.Open(a, MirrorProviders), new LinearPavementMarkPluginManager()))
            try
            {
                Assert.Equal("Double solid yellow center line", MarkType(w, 11).Description);
                // StartupContext is made without running its constructor. The three members set
                // below point it at this window's main form, manager and plugin manager, so the
                // restart from the menu runs on them.
                var startup = (StartupContext)FormatterServices.GetUninitializedObject(typeof(StartupContext));
                typeof(StartupContext).GetProperty("MainForm", Any | System.Reflection.BindingFlags.DeclaredOnly).SetValue(startup, w.Main);
                SetField(startup, "_LDCManager", w.Manager);
                SetField(startup, "_PluginManager", PluginInstanceManager.InstanceManager);
                Exception refused = null;
                // When the restarted login shows, setting DBPath to b is expected to throw the
                // licence refusal. That exception is kept, and the login is answered OK so the
                // restart goes on.
                w.Answer(f => f is LoginForm && (refused = Record.Exception(() => w.Manager.Settings.DBPath = b.Database)) != null
                              && (f.DialogResult = DialogResult.OK) == DialogResult.OK);
                w.Answer(DialogResult.OK);
                Click(w.Main, "_BrowseDatabaseMenuItem_Click");
                PumpUntil(() => w.Shown.Count == 2, "the restart did not reach the licence check");

                Assert.Contains("License", refused.Message);
                Assert.Contains("License", Assert.Single(w.Errors));
                // The restart swaps _LDCManager for a new manager, which must already hold b. No
                // window owns it, so it is disposed here.
                var restarted = Field<LDCManager>(startup, "_LDCManager");
                Assert.Equal(b.Database, restarted.Settings.DBPath);
                restarted.Dispose();
            }
            finally
            {
                // The finally block clears the saved DBPath in the settings file, also when an
                // assert fails, so the next program opened does not start on b.
                var settings = LDCSettings.Load(LDCManager.SettingsPath);
                settings.DBPath = string.Empty;
                settings.Save(LDCManager.SettingsPath);
            }

            // b opened fresh stands for the module window the restart shows.
            var manager = TestProgram.Open(b, MirrorProviders);
            using (var w = new ModuleWindow(manager, new LinearPavementMarkPluginManager()))
            {
                var type = MarkType(w, 11);
                Assert.Equal(("Blue parking line", "Blue"), (type.Description, type.LeftPartial.Color.Description));
                Assert.Contains(VELVATEC.Roadsoft.PavementMark.OM.Lookups.ColorLookup, c => c.Description == "Blue");

                var module = RoadsoftModuleType.Modules.Single(m => m.Name == "Drainage Structure");
                // Both the mirrored module and its map layer must have reconnected to b, not kept
                // a's connection.
                Assert.Equal(b.Database, ModuleProviderManager.GetEntityMirrorPluginManager(module).ShapeDBSet.DBContext.ConnectionProvider.Database);
                var layer = (LDCSqlMapLayer)manager.MapLayers[RoadsoftLayerType.Modules.Single(l => l.ID == module.LayerID).TatukLayerName];
                Assert.Equal(b.Database, layer.ConnectionInfo.Database);
                Assert.Equal(("Catch basins", 1193046), (layer.DisplayName, layer.VectorParameters.Point.ColorOle));
                w.NoErrors();
            }
        }

        /// <summary>
        /// The rule the swap rests on: a module's lookup (built once per run, here on the marking data layer's connection)
        /// reloads when it is read after another database opened, through its own Refresh; the same database opened again
        /// keeps its values; a database without its table fails the read until one with it opens.
        /// </summary>
        [Fact]
        public void ALookupReadAfterAnotherDatabaseOpenedReloadsFromIt()
        {
            var a = TestDatabase.Sample();
            VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL = (LinearMarkSQLiteDataAccessLayer)Activator.CreateInstance(typeof(LinearMarkSQLiteDataAccessLayer), Any, null, new object[] { a }, null);
            var types = VELVATEC.Roadsoft.PavementMark.OM.Lookups.LinearMarkTypeLookup;
            var centre = types.GetByID(1);
            // Opening a again must not reload: the lookup hands back the same object it built
            // first.
            SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(new DALRINOR.Entity.Storage.SQLite.SQLiteConnectionInfo(a.Database));
            Assert.Same(centre, types.GetByID(1));

            // b is created and changed after the lookup was built from a. The next read must
            // reload and show b's description.
            var b = TestDatabase.Sample();
            DALUtils.Inline.ExecuteNonQuery(b, "UPDATE LMARK_LinearType SET Description = 'Centre line' WHERE ID = 1");
            Assert.Equal("Centre line", types.Single(t => t.ID == 1).Description);
            Assert.Equal(5, VELVATEC.Roadsoft.PavementMark.OM.Lookups.LineStyleLookup.Count);

            // A culvert-only database has no marking tables. From here until b opens again, every
            // read of the lookup throws.
            TestDatabase.Create(RoadsoftModuleType.Culvert);
            Assert.ThrowsAny<Exception>(() => types.GetByID(1));
            Assert.ThrowsAny<Exception>(() => types.ToArray());
            SharedDAL.OM = new DALRINOR.Roadsoft.Shared.Sqlite.PCL.DAL(b);
            Assert.Equal("Centre line", types.GetByID(1).Description);
        }

        /// <summary>
        /// Selecting a marking shape loads its marks into the data manager. DoEvents lets the
        /// selection be handled first, and the mark must be listed exactly once.
        /// </summary>
        static VELVATEC.Roadsoft.PavementMark.OM.Linear.LinearMarkType MarkType(ModuleWindow w, int markID)
        {
            w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
            Application.DoEvents();
            return w.Get<LinearMarkDataManager>("_LinearMarkDataManager").MarkList.Single(m => m.ID == markID).MarkType;
        }
    }
}
