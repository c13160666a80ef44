using System;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Common.Mobile.DB
{
    /// <summary>
    /// Runs SQL text with the provider's asynchronous calls on a worker thread and waits for the result, so a caller
    /// on the UI thread cannot deadlock on its own synchronization context. Parameters as in <see cref="DALUtils"/>.
    /// </summary>
    public static class DALUtilsAsync
    {
        public static AsyncDAL Inline { get; } = new AsyncDAL();

        public sealed class AsyncDAL
        {
            internal AsyncDAL()
            {
            }

            public object GetScalar(IDBConnectionProvider provider, string sql, params object[] nameValuePairs)
            {
                return Run(provider, sql, nameValuePairs, async command =>
                {
                    var value = await command.ExecuteScalarAsync().ConfigureAwait(false);
                    // DBNull and null both come back as null.
                    return value is DBNull ? null : value;
                });
            }

            public DataTable GetDataTable(IDBConnectionProvider provider, string sql, params object[] nameValuePairs)
            {
                return Run(provider, sql, nameValuePairs, async command =>
                {
                    var table = new DataTable();
                    using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        for (var i = 0; i < reader.FieldCount; i++)
                            table.Columns.Add(UniqueName(table, reader.GetName(i)), reader.GetFieldType(i) ?? typeof(object));
                        // One array serves every row; Rows.Add copies its values into the new row.
                        var values = new object[reader.FieldCount];
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            reader.GetValues(values);
                            table.Rows.Add(values);
                        }
                    }
                    return table;
                });
            }

            private static string UniqueName(DataTable table, string name)
            {
                var unique = name;
                for (var n = 1; table.Columns.Contains(unique); n++)
                    unique = name + n;
                return unique;
            }

            private static T Run<T>(IDBConnectionProvider provider, string sql, object[] nameValuePairs, Func<DbCommand, Task<T>> work)
            {
                if (provider == null)
                    throw new ArgumentNullException(nameof(provider));
                // Task.Run leaves the caller's synchronization context, and ConfigureAwait(false)
                // keeps continuations on pool threads, so blocking here waits on nothing queued to
                // the blocked thread. GetResult rethrows the original exception, not an
                // AggregateException.
                return Task.Run(async () =>
                {
                    // Each call opens and disposes its own connection, which never enlists in an
                    // ambient transaction.
                    using (var connection = provider.CreateConnection())
                    {
                        await connection.OpenAsync().ConfigureAwait(false);
                        using (var command = connection.CreateCommand())
                        {
                            command.CommandText = sql;
                            command.AddParameters(nameValuePairs);
                            return await work(command).ConfigureAwait(false);
                        }
                    }
                }).GetAwaiter().GetResult();
            }
        }
    }
}
