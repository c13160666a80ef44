using System.Data.Common;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// A database the program can open connections to, with the SQL dialect spoken there.
    /// </summary>
    public interface IDBConnectionProvider
    {
        ISQLLanguageService LanguageService { get; }

        /// <summary>Database name (SQL Server) or database file path (SQLite).</summary>
        string Database { get; }

        string ADONETConnectionString { get; }

        /// <summary>
        /// Returns a new, closed connection. With <paramref name="useTransactionScope"/> the connection enlists in
        /// the ambient System.Transactions scope when it is opened.
        /// </summary>
        DbConnection CreateConnection(bool useTransactionScope = false);
    }

    /// <summary>
    /// Base of every data access layer interface: the layer works against one database.
    /// </summary>
    public interface IDAL
    {
        IDBConnectionProvider ConnectionProvider { get; }
    }

    public enum SqlImplementation
    {
        MicrosoftSql,
        SQLite
    }
}
