using System.Data;
using System.Data.Common;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>SQL text run directly on a provider, as <see cref="DALUtils.Inline"/> does.</summary>
    public static class ConnectionProviderExtensions
    {
        /// <summary>
        /// Every overload here goes through Inline, so the SQL always runs as text, never as a
        /// stored procedure.
        /// </summary>
        public static int ExecuteNonQuery(this IDBConnectionProvider provider, string sql, params object[] nameValuePairs)
            => DALUtils.Inline.ExecuteNonQuery(provider, sql, nameValuePairs);

        public static int ExecuteNonQuery(this IDBConnectionProvider provider, bool inTransaction, string sql, params object[] nameValuePairs)
            => DALUtils.Inline.ExecuteNonQuery(provider, inTransaction, sql, nameValuePairs);

        public static object GetScalar(this IDBConnectionProvider provider, string sql, params object[] nameValuePairs)
            => DALUtils.Inline.GetScalar(provider, sql, nameValuePairs);

        public static DataTable GetDataTable(this IDBConnectionProvider provider, string sql, params object[] nameValuePairs)
            => DALUtils.Inline.GetDataTable(provider, sql, nameValuePairs);

        /// <summary>An empty data adapter of the provider's database kind; the caller sets its commands.</summary>
        public static DbDataAdapter CreateDataAdapter(this IDBConnectionProvider provider)
        {
            // The connection is only used to find the provider factory. It is never opened and is
            // disposed before the adapter is returned, so the adapter carries no connection.
            using (var connection = provider.CreateConnection())
                return DbProviderFactories.GetFactory(connection).CreateDataAdapter();
        }
    }
}
