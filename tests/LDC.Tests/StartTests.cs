using System;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using Xunit;

namespace LDC.Tests
{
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
                    var refusal = Record.Exception(() => manager.Settings.DBPath = db.Database);

                    Assert.Contains("License", refusal?.Message ?? "");
                    Assert.False(announced);
                    Assert.Null(manager.ConnectionInfo);
                    Assert.Null(manager.DBInfo);
                }
                finally
                {
                    manager.Settings.DBPath = string.Empty;
                }
            }
        }
    }
}
