using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// Creation of the local LDC database from the scripts of <see cref="LDCTableDefinitions"/>: framework tables and
    /// the version row first, then the common tables, each module's tables, views and indexes.
    /// </summary>
    public static partial class LDCUtils
    {
        private static readonly Regex CreatedObject = new Regex(@"CREATE\s+(?:UNIQUE\s+)?(TABLE|VIEW|INDEX)\s+(?:IF\s+NOT\s+EXISTS\s+)?(\[[^\]]+\]|[^\s(]+)", RegexOptions.IgnoreCase);
        private static readonly Regex SourceTable = new Regex(@"\b(?:FROM|JOIN)\s+(\[[^\]]+\]|[A-Za-z_][\w.]*)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Creates the tables that belong to no module (file and photo stores, change requests, layer defaults ...);
        /// DBRoadsoftSpecs is left to PopulateRoadsoftSpecsTable, which creates it with its row.
        /// </summary>
        public static void CreateCommonTables(SQLiteConnectionInfo liteConnectionInfo)
        {
            foreach (var table in LDCTableDefinitions.ModuleTableList.Where(t => t.Module == RoadsoftModuleType.Unspecified && t.TableName != "DBRoadsoftSpecs"))
                CreateDBTable(liteConnectionInfo, table.CreateScript, table.TableName);
        }

        public static void CreateModuleDBTables(SQLiteConnectionInfo liteConnectionInfo, RoadsoftModuleType module)
        {
            foreach (var table in LDCTableDefinitions.ModuleTableList.Where(t => t.Module == module))
                CreateDBTable(liteConnectionInfo, table.CreateScript, table.TableName);
        }

        public static void CreateModuleDBViews(SQLiteConnectionInfo liteConnectionInfo, RoadsoftModuleType module)
        {
            foreach (var view in LDCTableDefinitions.ModuleViewList.Where(t => t.Module == module))
                CreateDBTable(liteConnectionInfo, view.CreateScript, view.TableName);
        }

        public static void CreateModuleDBIndexes(SQLiteConnectionInfo liteConnectionInfo, RoadsoftModuleType module)
        {
            foreach (var index in LDCTableDefinitions.ModuleIndexList.Where(t => t.Module == module))
                CreateDBTable(liteConnectionInfo, index.CreateScript, index.TableName);
        }

        /// <summary>
        /// Creates the remaining views whose source tables the database holds (e.g. the road and guardrail views,
        /// which no module step creates).
        /// </summary>
        public static void CreateCommonViews(SQLiteConnectionInfo liteConnectionInfo)
        {
            var existing = ExistingObjects(liteConnectionInfo);
            foreach (var view in LDCTableDefinitions.ModuleViewList)
            {
                string name = CreatedObjectName(view.CreateScript);
                if (name == null || existing.Contains(name))
                    continue;
                var sources = SourceTable.Matches(view.CreateScript).Cast<Match>().Select(m => Unbracket(m.Groups[1].Value));
                if (sources.All(existing.Contains))
                    CreateDBTable(liteConnectionInfo, view.CreateScript, view.TableName);
            }
        }

        /// <summary>
        /// Runs the script that creates <paramref name="tableName"/> (a table, view or index, with the rows the script
        /// adds, e.g. to zlkExportTables) unless the database already holds the object the script creates, so scripts
        /// shared by two modules run once.
        /// </summary>
        public static void CreateDBTable(SQLiteConnectionInfo liteConnectionInfo, string createScript, string tableName)
        {
            string name = CreatedObjectName(createScript) ?? tableName;
            using (var connection = (SQLiteConnection)liteConnectionInfo.CreateConnection())
            {
                connection.Open();
                using (var check = connection.CreateCommand())
                {
                    check.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE name = @Name COLLATE NOCASE";
                    check.Parameters.AddWithValue("@Name", name);
                    if (Convert.ToInt32(check.ExecuteScalar()) > 0)
                        return;
                }
                using (var transaction = connection.BeginTransaction())
                using (var command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.CommandType = CommandType.Text;
                    command.CommandText = createScript;
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }

        private static string CreatedObjectName(string script)
        {
            var match = CreatedObject.Match(script ?? string.Empty);
            return match.Success ? Unbracket(match.Groups[2].Value) : null;
        }

        private static string Unbracket(string name)
        {
            return name.Trim().TrimStart('[').TrimEnd(']');
        }

        private static HashSet<string> ExistingObjects(SQLiteConnectionInfo liteConnectionInfo)
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var table = VELVATEC.Common.DB.DALUtils.Inline.GetDataTable(liteConnectionInfo, "SELECT name FROM sqlite_master"))
                foreach (DataRow row in table.Rows)
                    names.Add(row["name"].ToString());
            return names;
        }
    }
}
