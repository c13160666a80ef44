using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Runs SQL against a connection provider, an open connection or a running transaction. Every statement takes its
    /// values as parameters given in name/value pairs: "@Name", value, "@Name2", value2 ... (null is sent as DBNull).
    /// <see cref="Inline"/> runs SQL text, <see cref="Procs"/> runs stored procedures (SQL Server only).
    /// </summary>
    public static class DALUtils
    {
        /// <summary>
        /// DAL keeps no state except its command type, so one shared instance per type serves every
        /// caller.
        /// </summary>
        public static readonly DAL Inline = new DAL(CommandType.Text);
        public static readonly DAL Procs = new DAL(CommandType.StoredProcedure);

        public static int ExecuteNonQuery(IDBConnectionProvider provider, string sql, CommandType commandType, params object[] nameValuePairs)
        {
            return For(commandType).ExecuteNonQuery(provider, sql, nameValuePairs);
        }

        public static object GetScalar(IDBConnectionProvider provider, string sql, CommandType commandType, params object[] nameValuePairs)
        {
            return For(commandType).GetScalar(provider, sql, nameValuePairs);
        }

        public static DataTable GetDataTable(IDBConnectionProvider provider, string sql, CommandType commandType, params object[] nameValuePairs)
        {
            return For(commandType).GetDataTable(provider, sql, nameValuePairs);
        }

        private static DAL For(CommandType commandType)
        {
            // Any value other than StoredProcedure, TableDirect included, runs as text.
            return commandType == CommandType.StoredProcedure ? Procs : Inline;
        }

        /// <summary>
        /// Executes commands of one <see cref="CommandType"/>. The overloads differ only in where the command runs:
        /// a provider (a connection is opened and closed for the call; with <c>inTransaction</c> the call runs in its
        /// own transaction), an open or closed connection, or a running transaction. <c>commandTimeoutSeconds</c>
        /// follows the SQL where given.
        /// </summary>
        public class DAL
        {
            private readonly CommandType _CommandType;

            /// <summary>
            /// Only this assembly or derived types can create instances. Everyone else uses Inline
            /// or Procs.
            /// </summary>
            protected internal DAL(CommandType commandType)
            {
                _CommandType = commandType;
            }

            /// <summary>
            /// Lets callers write DAL.Inline as well as DALUtils.Inline. Both give the same
            /// instance.
            /// </summary>
            public static DAL Inline => DALUtils.Inline;

            public static DAL Procs => DALUtils.Procs;

            #region ExecuteNonQuery
            public int ExecuteNonQuery(IDBConnectionProvider provider, string sql, params object[] nameValuePairs) => OnProvider(provider, false, sql, null, nameValuePairs, c => c.ExecuteNonQuery());
            public int ExecuteNonQuery(IDBConnectionProvider provider, bool inTransaction, string sql, params object[] nameValuePairs) => OnProvider(provider, inTransaction, sql, null, nameValuePairs, c => c.ExecuteNonQuery());
            public int ExecuteNonQuery(IDBConnectionProvider provider, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnProvider(provider, false, sql, commandTimeoutSeconds, nameValuePairs, c => c.ExecuteNonQuery());
            /// <summary>
            /// Connection overloads take no timeout, so the provider default applies.
            /// </summary>
            public int ExecuteNonQuery(DbConnection connection, string sql, params object[] nameValuePairs) => OnConnection(connection, sql, nameValuePairs, c => c.ExecuteNonQuery());
            public int ExecuteNonQuery(DbTransaction transaction, string sql, params object[] nameValuePairs) => OnTransaction(transaction, sql, null, nameValuePairs, c => c.ExecuteNonQuery());
            public int ExecuteNonQuery(DbTransaction transaction, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnTransaction(transaction, sql, commandTimeoutSeconds, nameValuePairs, c => c.ExecuteNonQuery());

            /// <summary>
            /// Executes with extra parameters (typically output parameters) whose values the caller reads afterwards.
            /// </summary>
            public int ExecuteNonQueryWithOutput(DbTransaction transaction, string sql, List<IDbDataParameter> outputParameters, params object[] nameValuePairs)
            {
                return OnTransaction(transaction, sql, null, nameValuePairs, c =>
                {
                    // The caller's parameters are added after those built from nameValuePairs.
                    foreach (var parameter in outputParameters)
                        c.Parameters.Add(parameter);
                    try
                    {
                        return c.ExecuteNonQuery();
                    }
                    finally
                    {
                        // Clearing in finally detaches every parameter from the command even when
                        // execution throws. The caller's parameter objects then keep their output
                        // values and can be added to another command.
                        c.Parameters.Clear();
                    }
                });
            }
            #endregion

            #region GetScalar
            public object GetScalar(IDBConnectionProvider provider, string sql, params object[] nameValuePairs) => OnProvider(provider, false, sql, null, nameValuePairs, Scalar);
            public object GetScalar(IDBConnectionProvider provider, bool inTransaction, string sql, params object[] nameValuePairs) => OnProvider(provider, inTransaction, sql, null, nameValuePairs, Scalar);
            public object GetScalar(IDBConnectionProvider provider, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnProvider(provider, false, sql, commandTimeoutSeconds, nameValuePairs, Scalar);
            public object GetScalar(DbConnection connection, string sql, params object[] nameValuePairs) => OnConnection(connection, sql, nameValuePairs, Scalar);
            public object GetScalar(DbTransaction transaction, string sql, params object[] nameValuePairs) => OnTransaction(transaction, sql, null, nameValuePairs, Scalar);
            public object GetScalar(DbTransaction transaction, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnTransaction(transaction, sql, commandTimeoutSeconds, nameValuePairs, Scalar);
            #endregion

            #region GetDataTable
            public DataTable GetDataTable(IDBConnectionProvider provider, string sql, params object[] nameValuePairs) => OnProvider(provider, false, sql, null, nameValuePairs, Table);
            public DataTable GetDataTable(IDBConnectionProvider provider, bool inTransaction, string sql, params object[] nameValuePairs) => OnProvider(provider, inTransaction, sql, null, nameValuePairs, Table);
            public DataTable GetDataTable(IDBConnectionProvider provider, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnProvider(provider, false, sql, commandTimeoutSeconds, nameValuePairs, Table);
            public DataTable GetDataTable(IDBConnectionProvider provider, bool inTransaction, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnProvider(provider, inTransaction, sql, commandTimeoutSeconds, nameValuePairs, Table);
            public DataTable GetDataTable(DbConnection connection, string sql, params object[] nameValuePairs) => OnConnection(connection, sql, nameValuePairs, Table);
            public DataTable GetDataTable(DbTransaction transaction, string sql, params object[] nameValuePairs) => OnTransaction(transaction, sql, null, nameValuePairs, Table);
            public DataTable GetDataTable(DbTransaction transaction, string sql, int commandTimeoutSeconds, params object[] nameValuePairs) => OnTransaction(transaction, sql, commandTimeoutSeconds, nameValuePairs, Table);
            #endregion

            #region GetDataRow
            /// <summary>Returns the first row of the result, or null when there is none.</summary>
            public DataRow GetDataRow(IDBConnectionProvider provider, string sql, params object[] nameValuePairs) => FirstRow(GetDataTable(provider, sql, nameValuePairs));
            public DataRow GetDataRow(IDBConnectionProvider provider, bool inTransaction, string sql, params object[] nameValuePairs) => FirstRow(GetDataTable(provider, inTransaction, sql, nameValuePairs));
            public DataRow GetDataRow(DbConnection connection, string sql, params object[] nameValuePairs) => FirstRow(GetDataTable(connection, sql, nameValuePairs));
            public DataRow GetDataRow(DbTransaction transaction, string sql, params object[] nameValuePairs) => FirstRow(GetDataTable(transaction, sql, nameValuePairs));
            #endregion

            #region GetDataSet / GetDataReader
            /// <summary>Reads <paramref name="tableCount"/> result tables, in the order the SQL returns them.</summary>
            public DataSet GetDataSet(IDBConnectionProvider provider, string sql, int tableCount, params object[] nameValuePairs) => OnProvider(provider, false, sql, null, nameValuePairs, c => Set(c, tableCount));
            public DataSet GetDataSet(IDBConnectionProvider provider, bool inTransaction, string sql, int tableCount, params object[] nameValuePairs) => OnProvider(provider, inTransaction, sql, null, nameValuePairs, c => Set(c, tableCount));

            /// <summary>
            /// Opens a reader on the caller's connection (opened here if closed); the caller disposes the reader and
            /// the connection.
            /// </summary>
            public DbDataReader GetDataReader(DbConnection connection, string sql, params object[] nameValuePairs)
            {
                // A connection opened here is left open. The reader is created without
                // CommandBehavior.CloseConnection, so disposing it does not close the connection.
                if (connection.State != ConnectionState.Open)
                    connection.Open();
                var command = Prepare(connection, null, sql, null, nameValuePairs);
                return command.ExecuteReader();
            }
            #endregion

            /// <summary>
            /// Each call opens its own connection and disposes it before returning, so nothing from
            /// one call reaches the next.
            /// </summary>
            private T OnProvider<T>(IDBConnectionProvider provider, bool inTransaction, string sql, int? timeout, object[] nameValuePairs, Func<DbCommand, T> run)
            {
                if (provider == null)
                    throw new ArgumentNullException(nameof(provider));
                using (var connection = provider.CreateConnection())
                {
                    connection.Open();
                    if (!inTransaction)
                    {
                        using (var command = Prepare(connection, null, sql, timeout, nameValuePairs))
                            return run(command);
                    }
                    // Commit runs only after run has returned. If run throws, Commit is skipped
                    // and disposing the uncommitted transaction rolls it back.
                    using (var transaction = connection.BeginTransaction())
                    {
                        T result;
                        // The command is disposed before Commit. By then run has already read its
                        // whole result.
                        using (var command = Prepare(connection, transaction, sql, timeout, nameValuePairs))
                            result = run(command);
                        transaction.Commit();
                        return result;
                    }
                }
            }

            private T OnConnection<T>(DbConnection connection, string sql, object[] nameValuePairs, Func<DbCommand, T> run)
            {
                if (connection == null)
                    throw new ArgumentNullException(nameof(connection));
                // Only a connection opened here is closed afterwards. A connection passed in open
                // stays open for the caller.
                var opened = connection.State != ConnectionState.Open;
                if (opened)
                    connection.Open();
                try
                {
                    using (var command = Prepare(connection, null, sql, null, nameValuePairs))
                        return run(command);
                }
                finally
                {
                    if (opened)
                        connection.Close();
                }
            }

            private T OnTransaction<T>(DbTransaction transaction, string sql, int? timeout, object[] nameValuePairs, Func<DbCommand, T> run)
            {
                // A null transaction is rejected here too, as is one whose Connection is null, as
                // it becomes after commit or rollback.
                if (transaction?.Connection == null)
                    throw new ArgumentException("The transaction is not active.", nameof(transaction));
                using (var command = Prepare(transaction.Connection, transaction, sql, timeout, nameValuePairs))
                    return run(command);
            }

            private DbCommand Prepare(DbConnection connection, DbTransaction transaction, string sql, int? timeout, object[] nameValuePairs)
            {
                // This check runs before any command is created. The message carries the procedure
                // name.
                if (_CommandType == CommandType.StoredProcedure && connection is SQLiteConnection)
                    throw new NotSupportedException("Stored procedure '" + sql + "' cannot run on a SQLite database.");
                var command = connection.CreateCommand();
                command.CommandText = sql;
                command.CommandType = _CommandType;
                // A null transaction is used by the connection overloads and by provider calls
                // without inTransaction.
                command.Transaction = transaction;
                // A null timeout keeps the provider's default command timeout.
                if (timeout.HasValue)
                    command.CommandTimeout = timeout.Value;
                command.AddParameters(nameValuePairs);
                return command;
            }

            private static object Scalar(DbCommand command)
            {
                var value = command.ExecuteScalar();
                // Both an empty result (ExecuteScalar gives null) and a NULL value come back as
                // null, so callers cannot tell them apart.
                return value is DBNull ? null : value;
            }

            private DataTable Table(DbCommand command)
            {
                var table = new DataTable();
                using (var adapter = CreateAdapter(command))
                {
                    adapter.Fill(table);
                    // FillSchema executes the command again in schema-only mode, so stored
                    // procedure results are left without a key.
                    if (_CommandType == CommandType.Text)
                        ApplyPrimaryKey(adapter, table);
                }
                return table;
            }

            private static DataSet Set(DbCommand command, int tableCount)
            {
                var set = new DataSet();
                // The tables are made first so that result set i fills tables[i].
                var tables = new DataTable[tableCount];
                for (var i = 0; i < tableCount; i++)
                    tables[i] = set.Tables.Add();
                using (var adapter = CreateAdapter(command))
                    adapter.Fill(0, 0, tables);
                return set;
            }

            private static DbDataAdapter CreateAdapter(DbCommand command)
            {
                // The factory is chosen from the command's own connection, so the adapter matches
                // whichever provider ran the SQL.
                var adapter = DbProviderFactories.GetFactory(command.Connection).CreateDataAdapter();
                adapter.SelectCommand = command;
                return adapter;
            }

            /// <summary>
            /// Gives the table the primary key the source declares (so Rows.Find works), when the rows read satisfy it.
            /// </summary>
            private static void ApplyPrimaryKey(DbDataAdapter adapter, DataTable table)
            {
                // A result with no columns has nothing to key, which also saves the schema round
                // trip.
                if (table.Columns.Count == 0)
                    return;
                try
                {
                    var schema = new DataTable();
                    // The schema goes into a separate table so the rows already filled are not
                    // changed.
                    adapter.FillSchema(schema, SchemaType.Source);
                    var key = new List<DataColumn>();
                    foreach (DataColumn column in schema.PrimaryKey)
                    {
                        // If the result lacks any part of the source key, no key is set at all. A
                        // partial key could reject rows that are distinct.
                        if (!table.Columns.Contains(column.ColumnName))
                            return;
                        key.Add(table.Columns[column.ColumnName]);
                    }
                    if (key.Count > 0)
                        table.PrimaryKey = key.ToArray();
                }
                catch (Exception e) when (e is DbException || e is ArgumentException || e is DataException || e is InvalidOperationException)
                {
                }
            }

            private static DataRow FirstRow(DataTable table)
            {
                // A result with no rows gives null rather than throwing.
                return table.Rows.Count > 0 ? table.Rows[0] : null;
            }
        }
    }
}
