using System;
using System.Data;
using System.IO;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Folders of the LDC on this machine and small queries against the open LDC (SQLite) database.
    /// </summary>
    public static class CoreUtils
    {
        private const string NEAREST_INTERSECTION = @"SELECT i.PtID, i.MP AS RefMP FROM FWIntersection i
                                                      WHERE i.PRNo=@PRNo AND i.ptType IN (1,9) {0}
                                                      ORDER BY Abs(@MP-i.MP)";

        /// <summary>The LDC's folder under the user's local application data, ending in a directory separator.</summary>
        public static string LocalAppDataPath => EnsureFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VELVATEC", "Roadsoft", "LDC")) + Path.DirectorySeparatorChar;

        public static string TraceLogPath => LocalAppDataPath + "LDCTrace.log";

        /// <summary>Where stored documents are copied to be opened, ending in a directory separator.</summary>
        public static string TempDocsPath => EnsureFolder(Path.Combine(Path.GetTempPath(), "LDCDocs")) + Path.DirectorySeparatorChar;

        private static string EnsureFolder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The intersections (point types 1 and 9) of route <paramref name="prNo"/>, nearest to <paramref name="mp"/> first:
        /// PtID and RefMP (the intersection's measure point, as decimal). <paramref name="filter"/> is appended to the
        /// WHERE clause (alias i, parameter @MP), e.g. " AND i.MP&lt;=@MP ".
        /// </summary>
        public static DataTable GetNearestIntersection(IDBConnectionProvider connection, int prNo, decimal mp, string filter = "")
        {
            var result = new DataTable();
            result.Columns.Add("PtID", typeof(string));
            result.Columns.Add("RefMP", typeof(decimal));
            using (var table = DALUtils.Inline.GetDataTable(connection, string.Format(NEAREST_INTERSECTION, filter ?? string.Empty),
                "@PRNo", prNo, "@MP", mp))
            {
                foreach (DataRow row in table.Rows)
                    result.Rows.Add(row["PtID"].ToString(), Convert.ToDecimal(row["RefMP"]));
            }
            return result;
        }

        /// <summary>Whether the database has a table or view of this name, e.g. "dbo.CulvertCustomFields".</summary>
        public static bool SQLiteTableExists(IDBConnectionProvider connection, string tableName)
        {
            return CommonDBUtils.TableExists(connection, tableName);
        }

        /// <summary>One more than the highest <paramref name="idColumn"/> of <paramref name="table"/> (1 for an empty table).</summary>
        public static int GenerateNewID(IDBConnectionProvider connection, string table, string idColumn)
        {
            return Convert.ToInt32(DALUtils.Inline.GetScalar(connection, "SELECT IFNULL(MAX(" + idColumn + "),0)+1 FROM " + table));
        }

        /// <summary>One more than the highest <paramref name="idColumn"/> among the rows of one parent.</summary>
        public static int GenerateNewID(IDBConnectionProvider connection, string table, string idColumn, string parentColumn, int parentID)
        {
            return Convert.ToInt32(DALUtils.Inline.GetScalar(connection,
                "SELECT IFNULL(MAX(" + idColumn + "),0)+1 FROM " + table + " WHERE " + parentColumn + "=@ParentID", "@ParentID", parentID));
        }
    }
}
