using System;
using System.Data;
using System.Data.Common;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Helpers that build parameters and commands on ADO.NET commands and transactions for the
    /// name/value pair convention used by DALUtils.
    /// </summary>
    public static class CommandExtensions
    {
        /// <summary>Adds a parameter holding <paramref name="value"/> (null becomes DBNull, enums their number).</summary>
        public static IDbDataParameter AddParameterWithValue(this IDbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // Passing the value through ToDbValue means a null never reaches the provider as a
            // plain null. An enum is sent as its underlying number rather than as the enum object.
            parameter.Value = ToDbValue(value);
            command.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>Adds a typed parameter bound to <paramref name="sourceColumn"/> of the rows a data adapter writes.</summary>
        public static IDbDataParameter AddParameter(this IDbCommand command, string name, DbType type, int size = 0, string sourceColumn = null)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = type;
            // A size of 0 or less leaves Size at the provider's default instead of fixing a
            // length.
            if (size > 0)
                parameter.Size = size;
            if (sourceColumn != null)
                parameter.SourceColumn = sourceColumn;
            command.Parameters.Add(parameter);
            return parameter;
        }

        /// <summary>A command on the transaction's connection that runs inside the transaction.</summary>
        public static DbCommand CreateCommand(this DbTransaction transaction)
        {
            var command = transaction.Connection.CreateCommand();
            command.Transaction = transaction;
            return command;
        }

        /// <summary>Whether a SQL Server temporary table (#name, brackets allowed) exists for this session.</summary>
        public static bool TempTableExists(this DbTransaction transaction, string tableName)
        {
            // OBJECT_ID gives NULL for an unknown name, and Scalar turns DBNull into null, so null
            // means the table is missing. The name goes in as a parameter and is joined to
            // 'tempdb..' on the server, so "#Work" looks up "tempdb..#Work".
            return DALUtils.Inline.GetScalar(transaction, "SELECT OBJECT_ID('tempdb..' + @TableName)", "@TableName", tableName) != null;
        }

        /// <summary>Whether the SQL Server temporary table has every column of the comma separated list.</summary>
        public static bool TempTableColumnsExists(this DbTransaction transaction, string tableName, string columnNames)
        {
            // A missing table answers false with one query instead of one query per column.
            if (!transaction.TempTableExists(tableName))
                return false;
            // Empty entries are dropped, so "A,,B" checks A and B. A list with no names returns
            // true once the table exists.
            foreach (var column in columnNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var found = DALUtils.Inline.GetScalar(transaction, "SELECT COL_LENGTH('tempdb..' + @TableName, @ColumnName)",
                    "@TableName", tableName, "@ColumnName", column.Trim().Trim('[', ']'));
                // COL_LENGTH is NULL for a missing column. The loop stops at the first one
                // missing.
                if (found == null)
                    return false;
            }
            return true;
        }

        internal static void AddParameters(this IDbCommand command, object[] nameValuePairs)
        {
            // A null list means the command gets no parameters.
            if (nameValuePairs == null)
                return;
            // An odd count throws before any parameter is added, so the command is never left half
            // filled.
            if (nameValuePairs.Length % 2 != 0)
                throw new ArgumentException("Parameters must come in name/value pairs.", nameof(nameValuePairs));
            for (var i = 0; i < nameValuePairs.Length; i += 2)
            {
                var name = nameValuePairs[i] as string;
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentException("Parameter " + (i / 2 + 1) + " has no name.", nameof(nameValuePairs));
                command.AddParameterWithValue(name, nameValuePairs[i + 1]);
            }
        }

        internal static object ToDbValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            var type = value.GetType();
            if (type.IsEnum)
                return Convert.ChangeType(value, Enum.GetUnderlyingType(type));
            return value;
        }
    }
}
