using System;
using System.Collections.Generic;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.Storage.TSQL;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// The SQL a database dialect needs for entity tables: how a table is named, how a column is declared, and the
    /// statements that count rows and test that a table exists.
    /// </summary>
    public interface ISQLLanguageService
    {
        SqlImplementation Implementation { get; }

        /// <summary>The quoted table name to use in statements.</summary>
        string TableKey(TableAttribute table);

        /// <summary>Quoted column name and SQL type, followed by DEFAULT (<paramref name="defaultValue"/>) when given.</summary>
        string CreateColumnDefinition(ColumnAttribute column, string defaultValue = null);

        /// <summary>A SELECT returning the row count of the table; a WHERE clause may be appended.</summary>
        string Count(TableAttribute table);

        /// <summary>A SELECT returning 1 when the table exists and 0 otherwise.</summary>
        string TableExists(TableAttribute table);
    }

    /// <summary>
    /// The installed SQL dialects, by implementation. <see cref="SQLiteLanguageService.Install"/> and
    /// <see cref="TsqlLanguageService.Install"/> register theirs; a dialect asked for before it was installed is
    /// installed then.
    /// </summary>
    public static class SQLLanguageService
    {
        private static readonly Dictionary<SqlImplementation, ISQLLanguageService> _Installed = new Dictionary<SqlImplementation, ISQLLanguageService>();

        public static ISQLLanguageService SQLite => GetImplementation(SqlImplementation.SQLite);

        public static ISQLLanguageService GetImplementation(SqlImplementation implementation)
        {
            lock (_Installed)
            {
                if (!_Installed.TryGetValue(implementation, out var service))
                {
                    service = implementation == SqlImplementation.SQLite ? (ISQLLanguageService)SQLiteLanguageService.Current : TsqlLanguageService.Current;
                    _Installed[implementation] = service;
                }
                return service;
            }
        }

        internal static void Install(ISQLLanguageService service)
        {
            if (service == null)
                throw new ArgumentNullException(nameof(service));
            lock (_Installed)
                _Installed[service.Implementation] = service;
        }
    }
}
