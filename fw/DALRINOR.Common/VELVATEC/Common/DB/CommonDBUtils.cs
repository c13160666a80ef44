using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;

namespace VELVATEC.Common.DB
{
    /// <summary>
    /// Schema queries that work on SQLite and SQL Server databases. Table names may be bracketed; on SQLite a dotted
    /// name such as dbo.Culvert is one table name, on SQL Server it is schema and table.
    /// </summary>
    public static class CommonDBUtils
    {
        private const string SQLITE_TABLE_EXISTS = "SELECT COUNT(*) FROM sqlite_master WHERE type IN ('table','view') AND (name COLLATE NOCASE = @Name OR (@Dbo=1 AND name COLLATE NOCASE = 'dbo.'||@Name))";
        private const string TSQL_TABLE_EXISTS = "SELECT COUNT(*) FROM sys.objects WHERE type IN ('U','V') AND (object_id=OBJECT_ID(@Name) OR (@Dbo=1 AND object_id=OBJECT_ID('dbo.'+@Name)))";

        /// <summary>Whether the table (or view) exists; with <paramref name="includeDbo"/> a table named dbo.<paramref name="tableName"/> counts too.</summary>
        public static bool TableExists(IDBConnectionProvider connectionProvider, string tableName, bool includeDbo = false)
        {
            // [dbo].[X] and [dbo.X] both reach the queries as dbo.X.
            return Count(DALUtils.Inline.GetScalar(connectionProvider, IsSQLite(connectionProvider) ? SQLITE_TABLE_EXISTS : TSQL_TABLE_EXISTS,
                "@Name", Unbracket(tableName), "@Dbo", includeDbo ? 1 : 0)) > 0;
        }

        public static bool TableExists(DbTransaction transaction, string tableName)
        {
            // Runs inside the caller's transaction, and never also tries the dbo-prefixed name.
            return Count(DALUtils.Inline.GetScalar(transaction, IsSQLite(transaction.Connection) ? SQLITE_TABLE_EXISTS : TSQL_TABLE_EXISTS,
                "@Name", Unbracket(tableName), "@Dbo", 0)) > 0;
        }

        /// <summary>Runs the check with the caller's command (its connection and transaction); the command's text and parameters are replaced.</summary>
        public static bool TableExists(DbCommand command, string tableName)
        {
            return Count(Run(command, IsSQLite(command.Connection) ? SQLITE_TABLE_EXISTS : TSQL_TABLE_EXISTS, c => c.ExecuteScalar(),
                "@Name", Unbracket(tableName), "@Dbo", 0)) > 0;
        }

        public static void DropTable(DbCommand command, string tableName)
        {
            // Names already starting with [ are used as given; others are quoted for the dialect.
            Run(command, "DROP TABLE " + QuoteTable(tableName, IsSQLite(command.Connection)), c => c.ExecuteNonQuery());
        }

        /// <summary>The table's columns in their order, bracketed and comma separated: [ID],[Name],...</summary>
        public static string GetCSVTableFields(DbTransaction transaction, string tableName)
        {
            // Sorting by cid or column_id keeps the columns in declaration order.
            var sql = IsSQLite(transaction.Connection)
                ? "SELECT name FROM pragma_table_info(@Name) ORDER BY cid"
                : "SELECT name FROM sys.columns WHERE object_id=OBJECT_ID(@Name) ORDER BY column_id";
            using (var table = DALUtils.Inline.GetDataTable(transaction, sql, "@Name", Unbracket(tableName)))
                return Join(table.Rows.Cast<DataRow>().Select(r => (string)r[0]));
        }

        public static string GetCSVTableFields(DbCommand command, string tableName)
        {
            var sql = IsSQLite(command.Connection)
                ? "SELECT name FROM pragma_table_info(@Name) ORDER BY cid"
                : "SELECT name FROM sys.columns WHERE object_id=OBJECT_ID(@Name) ORDER BY column_id";
            return Run(command, sql, c =>
            {
                var names = new List<string>();
                using (var reader = c.ExecuteReader())
                    while (reader.Read())
                        names.Add(reader.GetString(0));
                return Join(names);
            }, "@Name", Unbracket(tableName));
        }

        public static bool IndexExists(IDBConnectionProvider connectionProvider, string indexName)
        {
            var sql = IsSQLite(connectionProvider)
                ? "SELECT COUNT(*) FROM sqlite_master WHERE type='index' AND name COLLATE NOCASE = @Name"
                : "SELECT COUNT(*) FROM sys.indexes WHERE name=@Name";
            return Count(DALUtils.Inline.GetScalar(connectionProvider, sql, "@Name", Unbracket(indexName))) > 0;
        }

        public static void DropIndex(IDBConnectionProvider connectionProvider, string indexName, string tableName)
        {
            var index = "[" + Unbracket(indexName).Replace("]", "]]") + "]";
            // SQL Server names the table in DROP INDEX. On SQLite, tableName is not used.
            DALUtils.Inline.ExecuteNonQuery(connectionProvider, IsSQLite(connectionProvider)
                ? "DROP INDEX " + index
                : "DROP INDEX " + index + " ON " + QuoteTable(tableName, false));
        }

        private static T Run<T>(DbCommand command, string sql, Func<DbCommand, T> execute, params object[] nameValuePairs)
        {
            command.CommandType = CommandType.Text;
            command.CommandText = sql;
            // Parameters are cleared before and after the call, so none carry over to or from
            // other uses of the caller's command.
            command.Parameters.Clear();
            // Names and values alternate: "@Name", "X", "@Dbo", 0.
            for (var i = 0; i < nameValuePairs.Length; i += 2)
                command.AddParameterWithValue((string)nameValuePairs[i], nameValuePairs[i + 1]);
            try
            {
                return execute(command);
            }
            finally
            {
                command.Parameters.Clear();
            }
        }

        /// <summary>
        /// A provider counts as SQLite by its type or by its dialect.
        /// </summary>
        private static bool IsSQLite(IDBConnectionProvider connectionProvider) => connectionProvider is SQLiteConnectionInfo || connectionProvider.LanguageService?.Implementation == SqlImplementation.SQLite;

        private static bool IsSQLite(DbConnection connection) => connection is SQLiteConnection;

        /// <summary>
        /// A null result counts as 0. Convert.ToInt64 takes the count whether the provider returns
        /// long or int.
        /// </summary>
        private static long Count(object value) => value == null ? 0 : Convert.ToInt64(value);

        private static string Join(IEnumerable<string> columns) => string.Join(",", columns.Select(c => "[" + c.Replace("]", "]]") + "]"));

        /// <summary>[dbo].[X] becomes dbo.X and [dbo.X] becomes dbo.X.</summary>
        private static string Unbracket(string name) => name.Replace("[", "").Replace("]", "");

        private static string QuoteTable(string tableName, bool sqlite)
        {
            if (tableName.StartsWith("[", StringComparison.Ordinal))
                return tableName;
            if (sqlite)
                return "[" + tableName.Replace("]", "]]") + "]";
            // Each dotted part is bracketed separately: dbo.Culvert gives [dbo].[Culvert], while
            // on SQLite the whole name stays one identifier, [dbo.Culvert].
            return string.Join(".", tableName.Split('.').Select(part => "[" + part + "]"));
        }
    }
}
