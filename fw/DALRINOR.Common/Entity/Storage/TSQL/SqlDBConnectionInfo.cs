using System;
using System.Data.Common;
using System.Data.SqlClient;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Entity.Storage.TSQL
{
    /// <summary>A SQL Server database, described by its ADO.NET connection settings.</summary>
    public abstract class SqlDBConnectionInfo : IDBConnectionProvider, ICloneable
    {
        /// <summary>
        /// The builder is mutable through MultipleActiveResultSets, so Clone gives each copy its
        /// own builder.
        /// </summary>
        private SqlConnectionStringBuilder _Builder;

        protected SqlDBConnectionInfo(SqlConnectionStringBuilder builder)
        {
            _Builder = builder ?? throw new ArgumentNullException(nameof(builder));
        }

        protected SqlConnectionStringBuilder Builder => _Builder;

        public ISQLLanguageService LanguageService => TsqlLanguageService.Current;

        public string Database => _Builder.InitialCatalog;

        public string Username => _Builder.IntegratedSecurity ? Environment.UserDomainName + "\\" + Environment.UserName : _Builder.UserID;

        public bool MultipleActiveResultSets
        {
            get => _Builder.MultipleActiveResultSets;
            set => _Builder.MultipleActiveResultSets = value;
        }

        public string ADONETConnectionString => _Builder.ConnectionString;

        /// <summary>The connection string with enlistment in ambient (distributed) transactions switched off.</summary>
        public string ADONETDTCSafeConnectionString => new SqlConnectionStringBuilder(_Builder.ConnectionString) { Enlist = false }.ConnectionString;

        public DbConnection CreateConnection(bool useTransactionScope = false)
        {
            // A connection joins the ambient transaction only when asked to. By default Enlist is
            // off, so opening it inside a TransactionScope leaves it outside that transaction.
            return new SqlConnection(useTransactionScope ? new SqlConnectionStringBuilder(_Builder.ConnectionString) { Enlist = true }.ConnectionString : ADONETDTCSafeConnectionString);
        }

        /// <summary>An empty SQL Server data adapter; the caller sets its commands.</summary>
        public DbDataAdapter CreateDataAdapter() => new SqlDataAdapter();

        public object Clone()
        {
            // MemberwiseClone would share the builder. Rebuilding it from the string keeps later
            // changes from reaching the original.
            var clone = (SqlDBConnectionInfo)MemberwiseClone();
            clone._Builder = new SqlConnectionStringBuilder(_Builder.ConnectionString);
            return clone;
        }

        public override bool Equals(object obj)
        {
            // Equality needs the same concrete type and the same connection string, ignoring case.
            // GetHashCode uses the same comparer.
            return obj is SqlDBConnectionInfo other && other.GetType() == GetType()
                && string.Equals(other.ADONETConnectionString, ADONETConnectionString, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ADONETConnectionString);

        /// <summary>
        /// Server and database joined by a backslash, e.g. srv\Sales.
        /// </summary>
        public override string ToString() => _Builder.DataSource + "\\" + Database;
    }

    /// <summary>A database on a SQL Server instance, reached with SQL Server or Windows authentication.</summary>
    public class SqlServerConnectionInfo : SqlDBConnectionInfo
    {
        /// <summary>An empty <paramref name="username"/> selects Windows (integrated) authentication.</summary>
        public SqlServerConnectionInfo(string server, string database, string username, string password)
            : base(new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = database,
                IntegratedSecurity = string.IsNullOrEmpty(username),
                UserID = username ?? string.Empty,
                Password = password ?? string.Empty
            })
        {
        }

        public string Server => Builder.DataSource;

        public string Password => Builder.Password;

        /// <summary>An adapter on this database whose select command is <paramref name="selectCommand"/>.</summary>
        public DbDataAdapter CreateDataAdapter(DbCommand selectCommand)
        {
            // The command must be a SqlCommand; a command from another provider throws
            // InvalidCastException.
            return new SqlDataAdapter((SqlCommand)selectCommand);
        }
    }
}
