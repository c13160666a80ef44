using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using ICSharpCode.SharpZipLib.Zip;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC
{
    /// <summary>
    /// The export of the collected data to the desktop program and the backup of the stored files. An export is a zip
    /// (.ldc2rs) holding LDCtoRS.sql, a T-SQL script that loads every table listed in zlkExportTables (rows picked by
    /// its filter clause) into a temp table [#LDC_name], the files stored in the LDC since the database arrived and the GPS logs.
    /// </summary>
    internal static partial class LDCUtils
    {
        private const string ExportScriptName = "LDCtoRS.sql";
        private const string ExportExtension = ".ldc2rs";
        private const string StoredFileExtension = ".FSF";
        /// <summary>FS_FileStore.Status of a file added in the LDC.</summary>
        private const int NewStoredFileStatus = 1;

        /// <summary>Writes the export of the open database into <paramref name="folder"/>; false when no database is open.</summary>
        internal static bool ExportData(string folder, LDCManager ldcManager)
        {
            if (ldcManager.ConnectionInfo == null)
                return false;
            Directory.CreateDirectory(folder);
            CreateExport(ldcManager, folder);
            return true;
        }

        /// <summary>Uploads the export of the open database to the cloud container, described by the database's statistics.</summary>
        internal static async Task<bool> ExportDataToCloud(LDCManager ldcManager, Form owner)
        {
            if (ldcManager.ConnectionInfo == null)
                return false;
            owner.UseWaitCursor = true;
            // The export zip is written into this temp folder, and the whole folder is deleted
            // once the upload has finished or failed.
            string folder = SharedUtils.CreateTempDirectoryForLDCImportsAndExports(SharedUtils.LDCImportExportStep.Backup);
            try
            {
                string export = CreateExport(ldcManager, folder);
                return await CloudServices.UploadExportToLDCFromRoadsoftToCloud(export, CloudBlobProperties(ldcManager));
            }
            finally
            {
                owner.UseWaitCursor = false;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Copies the stored files of the open database (photos and documents, &lt;hash&gt;.FSF) into <paramref name="folder"/>;
        /// with <paramref name="onlyNewFiles"/> only those added in the LDC.
        /// </summary>
        internal static void BackupExportPhotosAndDocs(LDCManager ldcManager, string folder, bool onlyNewFiles)
        {
            string store = ldcManager.FileStoreDirectory;
            if (store == null || !Directory.Exists(store))
                return;

            IEnumerable<string> files;
            if (onlyNewFiles)
            {
                if (!CommonDBUtils.TableExists(ldcManager.ConnectionInfo, "FS_FileStore"))
                    return;
                using (var table = DALUtils.Inline.GetDataTable(ldcManager.ConnectionInfo, "SELECT Hash FROM FS_FileStore WHERE Status = @Status", "@Status", NewStoredFileStatus))
                    files = table.Rows.Cast<DataRow>().Select(row => Path.Combine(store, row["Hash"] + StoredFileExtension)).ToList();
            }
            else
            {
                files = Directory.GetFiles(store);
            }

            foreach (string file in files.Where(File.Exists))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
        }

        /// <summary>The blob metadata the cloud listings read: the database's statistics as a data contract.</summary>
        internal static Dictionary<string, string> CloudBlobProperties(LDCManager ldcManager)
        {
            var properties = new Dictionary<string, string>();
            // Without DBInfo the upload carries no statistics metadata.
            if (ldcManager.DBInfo == null)
                return properties;
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(DBStatisticsModel)).WriteObject(stream, ldcManager.DBInfo.Stats);
                properties["DatabaseStatistics"] = Encoding.UTF8.GetString(stream.ToArray());
            }
            return properties;
        }

        /// <summary>Builds the export zip in <paramref name="folder"/> and returns its path: LDCtoRS_&lt;jurisdiction&gt;_yyyy_MM_dd_HH_mm.ldc2rs.</summary>
        private static string CreateExport(LDCManager ldcManager, string folder)
        {
            var connection = ldcManager.ConnectionInfo;
            // The zip is built from a separate staging folder, so it is never written into the
            // folder it is zipping.
            string stagingFolder = SharedUtils.CreateTempDirectoryForLDCImportsAndExports(SharedUtils.LDCImportExportStep.Backup);
            try
            {
                File.WriteAllText(Path.Combine(stagingFolder, ExportScriptName), BuildExportScript(connection), Encoding.UTF8);
                BackupExportPhotosAndDocs(ldcManager, stagingFolder, true);
                if (Directory.Exists(ldcManager.GPSLogDirectory))
                    foreach (string log in Directory.GetFiles(ldcManager.GPSLogDirectory, "*.log"))
                        File.Copy(log, Path.Combine(stagingFolder, Path.GetFileName(log)));

                // A missing or NULL jurisdiction code becomes "0" in the file name.
                object jurisdiction = DALUtils.Inline.GetScalar(connection, "SELECT JurisdictionCode FROM DBVersion");
                // Jurisdiction 42 gives LDCtoRS_42_<local time to the minute>.ldc2rs. Two exports
                // within the same minute get the same name.
                string name = string.Format(CultureInfo.InvariantCulture, "LDCtoRS_{0}_{1:yyyy_MM_dd_HH_mm}{2}",
                    jurisdiction == null || jurisdiction == DBNull.Value ? "0" : jurisdiction.ToString(), DateTime.Now, ExportExtension);
                string export = Path.Combine(folder, name);
                // Takes only the top-level files of the staging folder (no recursion), with no
                // name filter.
                new FastZip().CreateZip(export, stagingFolder, false, null);
                return export;
            }
            finally
            {
                Directory.Delete(stagingFolder, true);
            }
        }

        private static string BuildExportScript(IDBConnectionProvider connection)
        {
            var script = new StringBuilder();
            // Ties on OrderNumber fall back to rowid, so the script's table order is stable.
            using (var exportTables = DALUtils.Inline.GetDataTable(connection, "SELECT Name, FilterClause FROM zlkExportTables ORDER BY OrderNumber, rowid"))
            {
                // Names are compared case-insensitively. A repeated name is skipped, so the first
                // row's filter clause wins, and tables absent from the database are skipped too.
                var written = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (DataRow exportTable in exportTables.Rows)
                {
                    string name = exportTable["Name"].ToString();
                    if (!written.Add(name) || !CommonDBUtils.TableExists(connection, name))
                        continue;
                    // A NULL FilterClause becomes null here and concatenates as empty, which
                    // selects every row. A non-null clause is appended verbatim after the table
                    // name.
                    AppendTable(script, connection, name, exportTable["FilterClause"] as string);
                }
            }
            return script.ToString();
        }

        /// <summary>CREATE TABLE [#LDC_name] with the table's columns in T-SQL types, then one INSERT per exported row.</summary>
        private static void AppendTable(StringBuilder script, IDBConnectionProvider connection, string name, string filterClause)
        {
            string tempTable = QuoteName("#LDC_" + name);
            using (var columns = DALUtils.Inline.GetDataTable(connection, "PRAGMA table_info(" + QuoteName(name) + ")"))
            using (var rows = DALUtils.Inline.GetDataTable(connection, "SELECT * FROM " + QuoteName(name) + " " + filterClause))
            {
                // Columns come from the schema, not from the SELECT result; a schema column
                // missing from the result is written as NULL.
                var columnNames = columns.Rows.Cast<DataRow>().Select(c => c["name"].ToString()).ToList();
                script.Append("CREATE TABLE ").Append(tempTable).Append(" (")
                    .Append(string.Join(", ", columns.Rows.Cast<DataRow>().Select(c => QuoteName(c["name"].ToString()) + " " + TsqlType(c["type"].ToString()))))
                    .AppendLine(");");

                string insert = "INSERT INTO " + tempTable + " (" + string.Join(", ", columnNames.Select(QuoteName)) + ") VALUES (";
                foreach (DataRow row in rows.Rows)
                {
                    script.Append(insert)
                        .Append(string.Join(", ", columnNames.Select(column => TsqlLiteral(rows.Columns.Contains(column) ? row[column] : DBNull.Value))))
                        .AppendLine(");");
                }
            }
        }

        private static string QuoteName(string name)
        {
            // Closing brackets are doubled, so a]b becomes [a]]b].
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>The T-SQL type of a column declared in the SQLite database.</summary>
        private static string TsqlType(string declared)
        {
            // Brackets are stripped, the text upper-cased and an unclosed size closed, so
            // "varchar(50" becomes VARCHAR(50). An empty declared type falls through to
            // nvarchar(max).
            string type = declared.Replace("[", string.Empty).Replace("]", string.Empty).Trim().ToUpperInvariant();
            if (type.Contains("(") && !type.EndsWith(")"))
                type += ")";
            // "VARCHAR (50)" yields VARCHAR. INTEGER and INT both map to the 32-bit int, while
            // BIGINT stays bigint.
            string baseType = type.Split('(')[0].Trim();
            switch (baseType)
            {
                case "INTEGER":
                case "INT":
                    return "int";
                case "BIGINT":
                case "SMALLINT":
                case "TINYINT":
                case "DATETIME":
                case "SMALLDATETIME":
                case "DATE":
                case "TIME":
                case "BIT":
                case "MONEY":
                case "SMALLMONEY":
                    return baseType.ToLowerInvariant();
                case "BOOLEAN":
                    return "bit";
                case "REAL":
                case "FLOAT":
                case "DOUBLE":
                    return "float";
                case "DECIMAL":
                case "NUMERIC":
                case "VARCHAR":
                case "NVARCHAR":
                case "CHAR":
                case "NCHAR":
                    // A declared size is kept, as with NVARCHAR(20) giving nvarchar(20). Unsized
                    // DECIMAL or NUMERIC become decimal(18,6), and unsized character types become
                    // nvarchar(max).
                    return type.Contains("(") ? type.ToLowerInvariant() : baseType == "DECIMAL" || baseType == "NUMERIC" ? "decimal(18,6)" : "nvarchar(max)";
                case "GUID":
                case "UNIQUEIDENTIFIER":
                    return "uniqueidentifier";
                case "BLOB":
                case "VARBINARY":
                case "IMAGE":
                    return "varbinary(max)";
                default:
                    return "nvarchar(max)";
            }
        }

        /// <summary>
        /// DateTime, TimeSpan and Guid implement IFormattable, so their cases must stay above the
        /// IFormattable case or they would be written unquoted.
        /// </summary>
        private static string TsqlLiteral(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case bool flag:
                    return flag ? "1" : "0";
                // T-SQL float has no literal for NaN or infinity, so these are written as NULL.
                case double number when double.IsNaN(number) || double.IsInfinity(number):
                    return "NULL";
                case float number when float.IsNaN(number) || float.IsInfinity(number):
                    return "NULL";
                case DateTime date:
                    // The ISO 8601 form with T is read the same way whatever the server's language
                    // or date format settings.
                    return "'" + date.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case TimeSpan time:
                    // The "c" format writes one hour, two minutes and three seconds as '01:02:03'.
                    return "'" + time.ToString("c", CultureInfo.InvariantCulture) + "'";
                case byte[] bytes:
                    // Bytes {0x0A, 0xFF} give 0x0AFF; an empty array gives 0x, an empty binary
                    // value.
                    return bytes.Length == 0 ? "0x" : "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
                case Guid guid:
                    return "'" + guid.ToString("D") + "'";
                case string text:
                    // Quotes are doubled, so O'Brien becomes N'O''Brien'.
                    return "N'" + text.Replace("'", "''") + "'";
                case IFormattable number:
                    // The invariant culture keeps the decimal point, so 1.5 stays 1.5 under a
                    // culture that would write 1,5.
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return "N'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
