using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using Xunit;

namespace LDC.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseHoldsTheVersionTheLoginAcceptsAndTheModuleTables()
        {
            var db = TestDatabase.Create(RoadsoftModuleType.Culvert);
            Assert.Equal("2026.3", DALUtils.Inline.GetScalar(db, "SELECT Version FROM DBVersion"));
            Assert.True(CommonDBUtils.TableExists(db, "Culvert"));
            Assert.True(CommonDBUtils.TableExists(db, "zlkCULV_Shape"));
            Assert.False(CommonDBUtils.TableExists(db, "SIGN_Support"));
        }

        [Fact]
        public void ModuleLookupLoadsItsZlkTableWithUnknownAndUndefinedLast()
        {
            var db = TestDatabase.Create(RoadsoftModuleType.Culvert);
            foreach (var (code, description) in new[] { (1, "Unknown"), (2, "Culvert"), (3, "Undefined"), (4, "Box") })
                DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO zlkCULV_Shape (Code, Description, Abbreviation) VALUES (@Code, @Description, @Description)",
                    "@Code", code, "@Description", description);

            Lookups.ShapeLookup.Refresh();
            var shapes = Lookups.ShapeLookup.ToArray();

            Assert.Equal(new[] { "Box", "Culvert", "Unknown", "Undefined" }, shapes.Select(s => s.Description));
            Assert.Equal("Culvert", Lookups.ShapeLookup.GetByID(2).Description);
        }
    }
}
