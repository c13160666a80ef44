using System;
using System.Data.Common;
using System.Data.SQLite;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage.SQLite
{
    /// <summary>A SQLite database file.</summary>
    public class SQLiteConnectionInfo : IDBConnectionProvider
    {
        public SQLiteConnectionInfo(string databasePath)
        {
            // An empty path is rejected as well, with the same exception as null.
            if (string.IsNullOrEmpty(databasePath))
                throw new ArgumentNullException(nameof(databasePath));
            Database = databasePath;
        }

        public ISQLLanguageService LanguageService => SQLiteLanguageService.Current;

        /// <summary>The database file path.</summary>
        public string Database { get; }

        public string ADONETConnectionString => Build(false);

        public DbConnection CreateConnection(bool useTransactionScope = false)
        {
            return new SQLiteConnection(Build(useTransactionScope));
        }

        private string Build(bool enlist)
        {
            // Enlist lets the connection join an ambient System.Transactions transaction.
            // ADONETConnectionString never enlists.
            return new SQLiteConnectionStringBuilder { DataSource = Database, Enlist = enlist }.ConnectionString;
        }

        public override bool Equals(object obj)
        {
            // Paths compare ignoring case. GetHashCode uses the same comparer so equal objects
            // hash alike.
            return obj is SQLiteConnectionInfo other && string.Equals(other.Database, Database, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Database);

        public override string ToString() => Database;
    }
}
