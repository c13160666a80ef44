using System.Data;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage.SQLite
{
    /// <summary>
    /// SQLite dialect. Tables of the SQL Server schema live in SQLite under their dotted name as one identifier:
    /// [dbo.Culvert], [CustomFields.CustomColumn].
    /// </summary>
    public sealed class SQLiteLanguageService : ISQLLanguageService
    {
        public static SQLiteLanguageService Current { get; } = new SQLiteLanguageService();

        private SQLiteLanguageService()
        {
        }

        /// <summary>Makes this the dialect <see cref="SQLLanguageService"/> gives for SQLite.</summary>
        public static void Install() => SQLLanguageService.Install(Current);

        public SqlImplementation Implementation => SqlImplementation.SQLite;

        /// <summary>
        /// Schema and name form one bracketed identifier, with any ] doubled. Schema dbo and name
        /// Culvert give [dbo.Culvert].
        /// </summary>
        public string TableKey(TableAttribute table) => "[" + TableName(table).Replace("]", "]]") + "]";

        public string CreateColumnDefinition(ColumnAttribute column, string defaultValue = null)
        {
            var definition = "[" + column.Name.Replace("]", "]]") + "] " + SqlType(column);
            // The default value is inserted as raw SQL text, so the caller passes a literal or
            // expression already written in SQL.
            return defaultValue == null ? definition : definition + " DEFAULT (" + defaultValue + ")";
        }

        public string Count(TableAttribute table) => "SELECT COUNT(*) FROM " + TableKey(table);

        public string TableExists(TableAttribute table)
        {
            // Views count as existing tables. The name compares ignoring case, and quotes are
            // doubled so the literal stays closed.
            return "SELECT COUNT(*) FROM sqlite_master WHERE type IN ('table','view') AND name COLLATE NOCASE = '" + TableName(table).Replace("'", "''") + "'";
        }

        private static string TableName(TableAttribute table) => string.IsNullOrEmpty(table.Schema) ? table.Name : table.Schema + "." + table.Name;

        private static string SqlType(ColumnAttribute column)
        {
            switch (column.Type)
            {
                case SqlDbType.BigInt:
                case SqlDbType.Int:
                case SqlDbType.SmallInt:
                case SqlDbType.TinyInt:
                    return "INTEGER";
                case SqlDbType.Bit:
                    return "BIT";
                case SqlDbType.Decimal:
                    // Precision 0 means unset and gives plain DECIMAL. Scale is written only
                    // together with precision.
                    return column.Precision > 0 ? "DECIMAL(" + column.Precision + "," + column.Scale + ")" : "DECIMAL";
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return "DECIMAL(19,4)";
                case SqlDbType.Float:
                    return "FLOAT";
                case SqlDbType.Real:
                    return "REAL";
                case SqlDbType.Date:
                case SqlDbType.DateTime:
                case SqlDbType.DateTime2:
                case SqlDbType.SmallDateTime:
                case SqlDbType.DateTimeOffset:
                    return "DATETIME";
                case SqlDbType.Time:
                    return "TIME";
                case SqlDbType.UniqueIdentifier:
                    return "GUID";
                case SqlDbType.Binary:
                case SqlDbType.VarBinary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                    return "BLOB";
                default:
                    // Text and any other unlisted type: a Size above 0 gives VARCHAR(Size),
                    // otherwise TEXT.
                    return column.Size > 0 ? "VARCHAR(" + column.Size + ")" : "TEXT";
            }
        }
    }
}
