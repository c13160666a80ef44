using System.IO;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using Xunit;

namespace LDC.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void SqliteRoundTrip()
        {
            var path = Path.Combine(Path.GetTempPath(), "probe.ldcdb");
            if (File.Exists(path)) File.Delete(path);
            var c = new SQLiteConnectionInfo(path);
            DALUtils.Inline.ExecuteNonQuery(c, "CREATE TABLE T (ID INTEGER, Name TEXT)");
            DALUtils.Inline.ExecuteNonQuery(c, "INSERT INTO T VALUES (@ID, @Name)", "@ID", 1, "@Name", "a");
            Assert.Equal("a", DALUtils.Inline.GetScalar(c, "SELECT Name FROM T WHERE ID=@ID", "@ID", 1));
        }
    }
}
