using System;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using Xunit;

namespace LDC.Tests
{
    /// <summary>
    /// Starting the program against a database: a refused licence, and the main window reusing a
    /// module window.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void ChoosingADatabaseWithoutLicenceIsRefusedAndLeavesNothingOpen()
        {
            var db = TestDatabase.Create(RoadsoftModuleType.Culvert);
            TestDatabase.AddUnlicensedFrameworkVersion(db);
            using (var manager = new LDCManager())
            {
                manager.Initialize();
                bool announced = false;
                manager.ConnectionInfoSet += (s, e) => announced = true;
                try
                {
                    // Setting the path is what opens the database and runs the licence check.
                    // Record.Exception gives null when nothing throws, so the empty-string
                    // fallback makes that a failed Contains rather than a NullReferenceException.
                    var refusal = Record.Exception(() => manager.Settings.DBPath = db.Database);

                    Assert.Contains("License", refusal?.Message ?? "");
                    Assert.False(announced);
                    Assert.Null(manager.ConnectionInfo);
                    Assert.Null(manager.DBInfo);
                }
                finally
                {
                    // Clears the path in finally so the refused database is not left set, even
                    // when an assert fails.
                    manager.Settings.DBPath = string.Empty;
                }
            }
        }

        [Fact]
        public void MainWindowOpensAModuleWindowFromItsPlugin()
        {
            var manager = TestProgram.Open(TestDatabase.Sample());
            using (var main = TestProgram.MainWindow(manager, new VELVATEC.Roadsoft.LDC.Culvert.CulvertPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(RoadsoftModuleType.Culvert);

                Assert.True(window.Visible);
                // A second request for the same module returns the window already open, not a new
                // one.
                Assert.Same(window, main.InstancePluginForm(RoadsoftModuleType.Culvert));
                main.Close();
            }
        }
    }
}
