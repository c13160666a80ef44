using System.Data;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage.TSQL
{
    /// <summary>SQL Server (Transact-SQL) dialect: tables are [schema].[name].</summary>
    public sealed class TsqlLanguageService : ISQLLanguageService
    {
        public static TsqlLanguageService Current { get; } = new TsqlLanguageService();

        private TsqlLanguageService()
        {
        }

        /// <summary>Makes this the dialect <see cref="SQLLanguageService"/> gives for SQL Server.</summary>
        public static void Install() => SQLLanguageService.Install(Current);

        public SqlImplementation Implementation => SqlImplementation.MicrosoftSql;

        public string TableKey(TableAttribute table)
        {
            // Each part is bracketed separately with ] doubled. Schema dbo and name Culvert give
            // [dbo].[Culvert].
            return string.IsNullOrEmpty(table.Schema) ? Quote(table.Name) : Quote(table.Schema) + "." + Quote(table.Name);
        }

        public string CreateColumnDefinition(ColumnAttribute column, string defaultValue = null)
        {
            var definition = Quote(column.Name) + " " + SqlType(column);
            return defaultValue == null ? definition : definition + " DEFAULT (" + defaultValue + ")";
        }

        public string Count(TableAttribute table) => "SELECT COUNT(*) FROM " + TableKey(table);

        public string TableExists(TableAttribute table)
        {
            var key = TableKey(table).Replace("'", "''");
            // 'U' looks for a user table and 'V' for a view; the result is 1 if either exists. The
            // key sits inside a string literal, so its quotes are doubled.
            return "SELECT CASE WHEN OBJECT_ID('" + key + "', 'U') IS NULL AND OBJECT_ID('" + key + "', 'V') IS NULL THEN 0 ELSE 1 END";
        }

        private static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";

        private static string SqlType(ColumnAttribute column)
        {
            // The type name comes from the enum name in lower case; for example,
            // SqlDbType.NVarChar gives nvarchar. This relies on the enum names matching T-SQL type
            // names.
            var type = column.Type.ToString().ToLowerInvariant();
            switch (column.Type)
            {
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Binary:
                case SqlDbType.VarBinary:
                    // A Size of 0 or less gives max; for example, nvarchar(max). Size 50 gives
                    // nvarchar(50).
                    return type + "(" + (column.Size > 0 ? column.Size.ToString() : "max") + ")";
                case SqlDbType.Decimal:
                    return column.Precision > 0 ? "decimal(" + column.Precision + "," + column.Scale + ")" : type;
                default:
                    return type;
            }
        }
    }
}
